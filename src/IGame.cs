/*
 * Keeps the game in progress: its scenario, disease type, diseases, state and speed, and the
 * abilities read from World/Abilities.txt when it is built. Main calls Update each frame, which
 * turns frame time into game time and has the World play one turn and then its events for each
 * whole day. Clicks, hides and vehicle arrivals from the map are recorded in this game's lists and
 * handed on to the World, while StartHideBonusIcon goes the other way, to the map's bubble.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game in progress: its type, state and speed, and what the map hands back to it.
/// </summary>
public class IGame
{
    public enum GameType
    {
        Invalid,
        Classic,
        SpeedRun,
        Official,
        Custom,
        Tutorial,
        Cure,
        CureTutorial,
        VersusMP,
        CoopMP
    }

    public enum GameState
    {
        Setup,
        InGame,
        EndGame
    }

    public enum EActualSpeed
    {
        ACT_PAUSED,
        ACT_NORMAL,
        ACT_FAST
    }

    public enum EndGameResult
    {
        None,
        Win,
        Lose
    }

    public class NewsItem
    {
        public ParameterisedString headline;
        public Disease disease;
        public Country country;
        public int priority;
        public int turn;

        public NewsItem(ParameterisedString headline, Disease disease, Country country, int priority)
        {
            this.headline = headline;
            this.disease = disease;
            this.country = country;
            this.priority = priority;
        }
    }

    public Scenario scenario;

    public Disease.EDiseaseType diseaseType;

    public List<Disease> diseases = new List<Disease>();

    public List<BonusIcon> clickedBonusIcons = new List<BonusIcon>();

    public List<BonusIcon> hiddenBonusIcons = new List<BonusIcon>();

    public List<Vehicle> arrivedVehicles = new List<Vehicle>();

    public GameState CurrentGameState { get; set; }

    public EActualSpeed ActualSpeed { get; set; } = EActualSpeed.ACT_NORMAL;

    public float DeltaGameTime { get; set; }

    public bool IsReplayActive { get; set; }

    public ReplayData ReplayData { get; } = new ReplayData();

    public Dictionary<EAbilityType, ActiveAbility> Abilities { get; } = new Dictionary<EAbilityType, ActiveAbility>();

    /// <summary>The game time, in seconds at normal speed, of one day.</summary>
    public const float DAY_LENGTH = 1f;

    /// <summary>
    /// Game time not yet spent on a day; after each Update it is below DAY_LENGTH.
    /// </summary>
    private float mfDayTime;

    public IGame(Scenario scenario, Disease.EDiseaseType diseaseType)
    {
        this.scenario = scenario;
        this.diseaseType = diseaseType;
        foreach (string[] row in DataImporter.Rows(DataImporter.ReadData("World/Abilities.txt"), '|'))
        {
            // Each row is ability type name|title|graphic; Enum.Parse throws on a name that is not
            // an EAbilityType, and a repeated name replaces the earlier entry.
            Abilities[(EAbilityType)System.Enum.Parse(typeof(EAbilityType), row[0])] = new ActiveAbility { aaTitle = row[1], aaGraphicPc = row[2] };
        }
    }

    public Disease GetMyDisease()
    {
        return CNetworkManager.network.LocalPlayerInfo.disease;
    }

    public Disease GetTheirDisease()
    {
        // Only a two-disease game has another disease: the one that is not the local player's, or
        // null if both are.
        return diseases.Count == 2 ? diseases.Find(d => d != GetMyDisease()) : null;
    }

    /// <summary>
    /// Runs each frame: while the game is in progress, game time runs at the game's speed (none
    /// while paused), and each whole day plays a turn and then its events.
    /// </summary>
    public void Update(float deltaTime)
    {
        // The speed's enum value is the multiplier: paused 0, normal 1, fast 2, so 0.4 seconds at
        // ACT_FAST gives 0.8.
        DeltaGameTime = CurrentGameState == GameState.InGame ? deltaTime * (int)ActualSpeed : 0f;
        mfDayTime += DeltaGameTime;
        // A long frame can play several days, and the rest carries over: 0.7 plus 0.8 plays one
        // day and leaves 0.5.
        while (mfDayTime >= DAY_LENGTH)
        {
            mfDayTime -= DAY_LENGTH;
            World.instance.GameUpdate();
            World.instance.EventUpdate();
        }
    }

    public void ClickBonusIcon(BonusIcon bonusIcon)
    {
        clickedBonusIcons.Add(bonusIcon);
        World.instance.ClickBonusIcon(bonusIcon, GetMyDisease());
    }

    /// <summary>
    /// Asks the map to hide the bubble of this icon.
    /// </summary>
    public void StartHideBonusIcon(BonusIcon bonusIcon)
    {
        // The `b &&` check skips list entries whose bubble was destroyed; with no interface
        // manager nothing is hidden.
        BonusObject bubble = CInterfaceManager.instance ? CInterfaceManager.instance.mpBonuses.Find(b => b && b.mpBonus == bonusIcon) : null;
        if (bubble)
            bubble.DoHide();
    }

    public void HideBonusIcon(BonusIcon bonusIcon)
    {
        hiddenBonusIcons.Add(bonusIcon);
        World.instance.HideBonusIcon(bonusIcon);
    }

    public void VehicleArrived(Vehicle vehicle, int? presetInt)
    {
        arrivedVehicles.Add(vehicle);
        // No preset reaches the World as -1.
        World.instance.VehicleArrived(vehicle, presetInt ?? -1);
    }
}
