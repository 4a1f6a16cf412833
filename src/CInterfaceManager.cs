using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's interface: its country views and sea routes, the markers that scale with the map,
/// and the bubbles and boats it shows for what the world reports.
/// </summary>
public class CInterfaceManager : MonoBehaviour
{
    public static CInterfaceManager instance;

    public float closedDestroyedFadedDelay = 5f;

    public bool mbBubbleClick;

    public BonusObject nukeBubble;

    public List<BonusObject> mpBonuses = new List<BonusObject>();

    public List<ScaleObject> scaleObjects = new List<ScaleObject>();

    public List<CountryView> countryViews = new List<CountryView>();

    public List<RouteBoat> routes = new List<RouteBoat>();

    public BonusObject localBonusTemplate;

    public BonusObject otherBonusTemplate;

    public BoatObject boatTemplate;

    public List<Country> destroyedNexuses = new List<Country>();

    private HashSet<Vehicle> shownVehicles = new HashSet<Vehicle>();

    private IGame mpCountrySelectGame;

    private void Awake()
    {
        instance = this;
    }

    public void RemoveScaleObject(ScaleObject obj)
    {
        scaleObjects.Remove(obj);
    }

    public RouteBoat GetRoute(string fromCountryId, string toCountryId)
    {
        return routes.Find(r => r.from == fromCountryId && r.to == toCountryId);
    }

    public CountryView GetCountryView(Country country)
    {
        return countryViews.Find(v => v.GetCountry() == country);
    }

    public void RegisterBubbleClick(BonusObject bonus)
    {
        mbBubbleClick = true;
    }

    /// <summary>
    /// One bubble click a frame.
    /// </summary>
    public bool CanClickBubble()
    {
        return !mbBubbleClick;
    }

    /// <summary>
    /// While a new game is set up, each country shows a bubble to choose it; afterwards the bubbles
    /// and boats of what the world reports are shown.
    /// </summary>
    private void Update()
    {
        mbBubbleClick = false;
        IGame game = CGameManager.game;
        if (game == null || World.instance == null)
            return;
        if (game.CurrentGameState == IGame.GameState.Setup && mpCountrySelectGame != game)
        {
            mpCountrySelectGame = game;
            foreach (CountryView view in countryViews)
            {
                if (view.GetCountry() != null)
                    World.instance.AddBonusIcon(new BonusIcon(game.GetMyDisease(), view.GetCountry(), BonusIcon.EBonusIconType.COUNTRY_SELECT) { disableAutoHide = true });
            }
        }
        else if (game.CurrentGameState != IGame.GameState.Setup && mpCountrySelectGame == game)
        {
            // The game has left its set-up: the bubbles not chosen go, once.
            mpCountrySelectGame = null;
            foreach (BonusObject bubble in mpBonuses.FindAll(b => b.type == BonusIcon.EBonusIconType.COUNTRY_SELECT && !b.IsEnding()))
                bubble.DoHide();
        }
        foreach (BonusIcon icon in World.instance.GetBonusIcons())
        {
            BonusObject bubble = BonusObject.CreateBonus(icon.type, icon.disease);
            bubble.gameObject.SetActive(true);
            bubble.Initialise(icon, GetCountryView(icon.country));
            mpBonuses.Add(bubble);
        }
        World.instance.ClearBonusIcons();
        foreach (Vehicle vehicle in World.instance.GetVehicles())
        {
            if (vehicle.type == Vehicle.EVehicleType.Boat && !vehicle.destroyed && shownVehicles.Add(vehicle))
            {
                BoatObject boat = Instantiate(boatTemplate);
                boat.transform.parent = transform;
                boat.Initialise(vehicle, GetCountryView(vehicle.source), GetCountryView(vehicle.destination), new Color(1f, 1f, 1f), new Color(1f, 1f, 1f));
            }
        }
    }

    /// <summary>
    /// Hides a bubble or boat that is done.
    /// </summary>
    public void RecycleObject(GameObject obj)
    {
        obj.SetActive(false);
        mpBonuses.Remove(obj.GetComponent<BonusObject>());
    }

    public void DestroyNexus(Country country)
    {
        destroyedNexuses.Add(country);
    }

    public BonusObject GetBonusTemplate(BonusIcon.EBonusIconType type, bool isLocalPlayer)
    {
        return isLocalPlayer ? localBonusTemplate : otherBonusTemplate;
    }
}
