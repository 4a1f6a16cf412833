using System.Collections.Generic;

public class Disease
{
    public enum EDiseaseType
    {
        BACTERIA,
        VIRUS,
        FUNGUS,
        PARASITE,
        PRION,
        NANO_VIRUS,
        BIO_WEAPON,
        NEURAX,
        NECROA,
        SIMIAN_FLU,
        VAMPIRE,
        CURE,
        TUTORIAL,
        CURETUTORIAL
    }

    public enum ECheatType
    {
        TURBO
    }

    public int id;

    public string name;

    public EDiseaseType diseaseType;

    public bool isSpeedRun;

    public bool mutatedThisTurn;

    public Country nexus;

    public Country secondNexus;

    public long apeHordeStash;

    public int daysSinceGlobalDrone;

    public int droneThreshold;

    public int bubblesPopped;

    public string endMessageImage;

    public ParameterisedString endMessageTitle;

    public ParameterisedString endMessageText;

    public List<ECheatType> cheats = new List<ECheatType>();

    public List<Technology> technologies = new List<Technology>();

    public List<BonusIcon> clickedBonusIcons = new List<BonusIcon>();

    public List<BonusIcon> hiddenBonusIcons = new List<BonusIcon>();

    public void Initialise()
    {
    }

    public void SetNexus(Country country)
    {
        nexus = country;
    }

    public LocalDisease GetLocalDisease(Country country)
    {
        return country.GetLocalDisease(this);
    }

    public bool HasCheat(ECheatType cheat)
    {
        return cheats.Contains(cheat);
    }

    public long GetCurrentTotalKilled()
    {
        return 0;
    }

    public long GetCurrentTotalControlledInfected()
    {
        return 0;
    }

    public void OnBonusIconClicked(BonusIcon bonusIcon)
    {
        clickedBonusIcons.Add(bonusIcon);
    }

    public void OnBonusIconHidden(BonusIcon bonusIcon)
    {
        hiddenBonusIcons.Add(bonusIcon);
    }

    public bool CanSteal(BonusIcon bonusIcon)
    {
        return false;
    }

    public void StealBonusIcon(BonusIcon bonusIcon)
    {
        bonusIcon.disease = this;
    }

    public Technology EvolveRandomTech(string[] randomTech)
    {
        return null;
    }

    public Technology DeEvolveRandomTech()
    {
        return null;
    }

    public Technology GetTechnology(string techId)
    {
        return technologies.Find(t => t.id == techId);
    }
}
