using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map's interface: its markers, bubbles and sea routes.
/// </summary>
public class CInterfaceManager : MonoBehaviour
{
    public static CInterfaceManager instance;

    public float closedDestroyedFadedDelay = 5f;

    public bool mbBubbleClick;

    public BonusObject nukeBubble;

    public List<BonusObject> mpBonuses = new List<BonusObject>();

    public List<ScaleObject> scaleObjects = new List<ScaleObject>();

    public List<RouteBoat> routes = new List<RouteBoat>();

    public List<BonusObject> bonusTemplates = new List<BonusObject>();

    public BonusObject localBonusTemplate;

    public BonusObject otherBonusTemplate;

    public List<Country> destroyedNexuses = new List<Country>();

    private List<GameObject> recycled = new List<GameObject>();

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

    private void Update()
    {
        mbBubbleClick = false;
    }

    public void RecycleObject(GameObject obj)
    {
        obj.SetActive(false);
        recycled.Add(obj);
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
