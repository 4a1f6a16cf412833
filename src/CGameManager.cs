using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game in progress and the official scenarios.
/// </summary>
public class CGameManager
{
    public static IGame game;

    public static IGame.GameType gameType;

    public static bool IsCureGame => gameType == IGame.GameType.Cure || gameType == IGame.GameType.CureTutorial;

    public static bool IsTutorialGame => gameType == IGame.GameType.Tutorial || gameType == IGame.GameType.CureTutorial;

    public static bool IsMultiplayerGame => gameType == IGame.GameType.VersusMP || gameType == IGame.GameType.CoopMP;

    public static bool IsCoopMPGame => gameType == IGame.GameType.CoopMP;

    public static bool IsAIGame { get; set; }

    public static List<string> DefaultScenarios { get; } = new List<string>();

    public static List<ScenarioInformation> OfficialScenarios { get; } = new List<ScenarioInformation>();

    public static void CreateGame(Scenario scenario, Disease.EDiseaseType diseaseType)
    {
        game = new IGame(scenario, diseaseType);
        Debug.Log("Game created: " + gameType + " " + diseaseType + (scenario == null ? "" : " " + scenario.scenarioInformation.id));
    }

    public static ScenarioInformation GetOfficialScenario(string id)
    {
        return OfficialScenarios.Find(si => si.id == id);
    }

    public static void UnlockAllScenariosForPlayer()
    {
        foreach (ScenarioInformation si in OfficialScenarios)
        {
            CNetworkManager.network.LocalPlayerInfo.unlockedScenarios.Add(si.id);
        }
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
        return "difficulty_" + stars;
    }

    public static string GetDisplayDate()
    {
        return World.instance == null ? "" : CUtils.FormatDateShort(new DateTime(World.instance.startDate).AddDays(World.instance.DiseaseTurn));
    }
}
