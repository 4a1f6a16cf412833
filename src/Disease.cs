/*
 * Holds a disease's state: its type, nexus countries, technologies, cheats, and the bonus icons it
 * has clicked, hidden or stolen. Per-country counts are not kept here. GetLocalDisease and the
 * world totals read them from each Country's LocalDisease for this disease. The evolve and
 * de-evolve methods pick at random from the technology list through RandomTech.
 */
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

    /// <summary>
    /// Starts with the technologies of the data file, none evolved.
    /// </summary>
    public void Initialise()
    {
        // Reads the file again on every call, so every Technology object is new and earlier
        // evolutions are lost.
        technologies = DataImporter.ImportTechnologies(DataImporter.ReadData("World/Technologies.txt"));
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
        long total = 0L;
        // Counts only World.instance.countries. Calling GetLocalDisease also creates an empty
        // entry in any country that had none.
        foreach (Country country in World.instance.countries)
        {
            total += GetLocalDisease(country).deadPopulation;
        }
        return total;
    }

    public long GetCurrentTotalControlledInfected()
    {
        long total = 0L;
        foreach (Country country in World.instance.countries)
        {
            total += GetLocalDisease(country).allInfected;
        }
        return total;
    }

    public void OnBonusIconClicked(BonusIcon bonusIcon)
    {
        clickedBonusIcons.Add(bonusIcon);
    }

    public void OnBonusIconHidden(BonusIcon bonusIcon)
    {
        hiddenBonusIcons.Add(bonusIcon);
    }

    /// <summary>
    /// Only another disease's icon can be stolen, and only in a versus game.
    /// </summary>
    public bool CanSteal(BonusIcon bonusIcon)
    {
        return bonusIcon.disease != this && CGameManager.gameType == IGame.GameType.VersusMP;
    }

    public void StealBonusIcon(BonusIcon bonusIcon)
    {
        // The icon passes to this disease and is listed as clicked here; its former owner's
        // clickedBonusIcons list is not touched.
        bonusIcon.disease = this;
        clickedBonusIcons.Add(bonusIcon);
    }

    /// <summary>
    /// Evolves one technology not yet evolved, chosen at random among the given ids (any when none
    /// are given); null when there is none left.
    /// </summary>
    public Technology EvolveRandomTech(string[] randomTech)
    {
        // A null array allows every unevolved technology, while an empty array allows none, which
        // gives null; ids that match no technology are ignored.
        Technology tech = RandomTech(t => !t.evolved && (randomTech == null || System.Array.IndexOf(randomTech, t.id) >= 0));
        if (tech != null)
            tech.evolved = true;
        return tech;
    }

    public Technology DeEvolveRandomTech()
    {
        Technology tech = RandomTech(t => t.evolved);
        if (tech != null)
            tech.evolved = false;
        return tech;
    }

    private Technology RandomTech(System.Predicate<Technology> match)
    {
        List<Technology> candidates = technologies.FindAll(match);
        // Unity's integer Random.Range excludes its upper bound, so with three candidates the
        // index is 0, 1 or 2.
        return candidates.Count == 0 ? null : candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }

    public Technology GetTechnology(string techId)
    {
        return technologies.Find(t => t.id == techId);
    }
}
