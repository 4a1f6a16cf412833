using System.Collections.Generic;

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

    public IGame(Scenario scenario, Disease.EDiseaseType diseaseType)
    {
        this.scenario = scenario;
        this.diseaseType = diseaseType;
    }

    public Disease GetMyDisease()
    {
        return diseases.Count > 0 ? diseases[0] : null;
    }

    public Disease GetTheirDisease()
    {
        return diseases.Count > 1 ? diseases[1] : null;
    }

    public void ClickBonusIcon(BonusIcon bonusIcon)
    {
        clickedBonusIcons.Add(bonusIcon);
    }

    public void StartHideBonusIcon(BonusIcon bonusIcon)
    {
        bonusIcon.disableAutoHide = false;
    }

    public void HideBonusIcon(BonusIcon bonusIcon)
    {
        hiddenBonusIcons.Add(bonusIcon);
    }

    public void VehicleArrived(Vehicle vehicle, object unknown)
    {
        arrivedVehicles.Add(vehicle);
    }
}
