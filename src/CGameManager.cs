/*
 * Keeps the game in progress, its type and the official scenarios, and builds new games. The
 * static constructor loads the scenarios once, on first use of the class. CreateGame makes the
 * game, a world from the World data files, one disease that becomes the local player's, and a
 * fresh country selector, then shows the set-up screen. The other helpers turn types, star counts
 * and the day count into names and text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the game in progress and the official scenarios.
/// </summary>
public class CGameManager
{
    public static IGame game;

    public static IGame.GameType gameType;

    /// <summary>
    /// These flags come from gameType alone. CureTutorial counts as both a cure game and a tutorial
    /// game.
    /// </summary>
    public static bool IsCureGame => gameType == IGame.GameType.Cure || gameType == IGame.GameType.CureTutorial;

    public static bool IsTutorialGame => gameType == IGame.GameType.Tutorial || gameType == IGame.GameType.CureTutorial;

    public static bool IsMultiplayerGame => gameType == IGame.GameType.VersusMP || gameType == IGame.GameType.CoopMP;

    public static bool IsCoopMPGame => gameType == IGame.GameType.CoopMP;

    public static bool IsAIGame { get; set; }

    public static List<string> DefaultScenarios { get; } = new List<string>();

    public static List<ScenarioInformation> OfficialScenarios { get; } = new List<ScenarioInformation>();

    /// <summary>
    /// The official scenarios, read once from the files that Data/Scenarios/Official.txt lists.
    /// </summary>
    static CGameManager()
    {
        // The first field of each row names a scenario file. A second field of "default" also adds
        // that scenario's id to DefaultScenarios; for example, the row "a.txt,default" does both.
        foreach (string[] row in DataImporter.Rows(DataImporter.ReadData("Scenarios/Official.txt"), ','))
        {
            ScenarioInformation si = Scenario.LoadScenario(Path.Combine(AppContext.BaseDirectory, "Data", "Scenarios", row[0]), true).scenarioInformation;
            OfficialScenarios.Add(si);
            if (row.Length > 1 && row[1] == "default")
                DefaultScenarios.Add(si.id);
        }
    }

    /// <summary>
    /// A game of the current type on a world made from the data files (or the scenario's countries
    /// and routes), with the local player's disease; then the set-up screen is shown.
    /// </summary>
    public static void CreateGame(Scenario scenario, Disease.EDiseaseType diseaseType)
    {
        game = new IGame(scenario, diseaseType);
        World world = World.Initialise(new GameWorld(), scenario, DataImporter.ReadData("World/Countries.txt"), DataImporter.ReadData("World/Routes.txt"), DataImporter.ReadData("World/CountryOrder.txt"), DataImporter.ReadData("World/Symptoms.txt"));
        world.LoadEvents();
        world.LoadGovernmentActions(DataImporter.ReadData("World/GovernmentActions.txt"), GovernmentAction.EActionDiseaseType.STANDARD);
        world.LoadDynamicNews(DataImporter.ReadData("World/DynamicNews.txt"));
        Disease disease = world.CreateDisease();
        disease.diseaseType = diseaseType;
        // The disease is named with the localised text for its type.
        disease.name = GetDiseaseNameLoc(diseaseType);
        world.AddDisease(disease);
        game.diseases.Add(disease);
        // The local player's disease is set here because CountrySelected later makes it the holder
        // of the nexus.
        CNetworkManager.network.LocalPlayerInfo.disease = disease;
        CCountrySelect.instance = new CCountrySelect();
        Debug.Log("Game created: " + gameType + " " + diseaseType + (scenario == null ? "" : " " + scenario.scenarioInformation.id));
        // The screen switches only if a CUIManager has awoken.
        if (CUIManager.instance)
            CUIManager.instance.SetActiveScreen("GameSetupScreen");
    }

    public static ScenarioInformation GetOfficialScenario(string id)
    {
        // Returns null when no scenario has the id.
        return OfficialScenarios.Find(si => si.id == id);
    }

    public static void UnlockAllScenariosForPlayer()
    {
        PlayerPrefs.SetString(IPlayerInfo.ALL_SCENARIOS_UNLOCKED, "1");
    }

    public static string GetDiseaseNameLoc(Disease.EDiseaseType type)
    {
        return CLocalisationManager.GetText("Disease_Name_" + type);
    }

    public static string GetDiseaseSprite(Disease.EDiseaseType type)
    {
        return "disease_" + type.ToString().ToLowerInvariant();
    }

    public static string GetDifficultyIcon(int stars)
    {
        // For example, 3 stars gives difficulty_3.
        return "difficulty_" + stars;
    }

    public static string GetDisplayDate()
    {
        // Returns an empty string when there is no world. Otherwise startDate is read as ticks,
        // moved on by DiseaseTurn days and formatted by CUtils.
        return World.instance == null ? "" : CUtils.FormatDateShort(new DateTime(World.instance.startDate).AddDays(World.instance.DiseaseTurn));
    }
}
