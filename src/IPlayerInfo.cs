using UnityEngine;

/// <summary>
/// A player: their disease, their stats and their progress through the official scenarios.
/// </summary>
public class IPlayerInfo
{
    public Disease disease;

    public PlayerStats playerStats = new PlayerStats();

    public const int SCENARIO_RATINGS = 3;

    public const string ALL_SCENARIOS_UNLOCKED = "AllScenariosUnlocked";

    /// <summary>
    /// The stars won on the scenario, one value for each rating sprite, from the player's record
    /// ("ScenarioStars_" and the id, the values split by commas); none until one is saved.
    /// </summary>
    public int[] GetScenarioStars(ScenarioInformation scenario, object unknown = null)
    {
        int[] stars = new int[SCENARIO_RATINGS];
        string[] saved = PlayerPrefs.GetString("ScenarioStars_" + scenario.id).Split(',');
        for (int i = 0; i < stars.Length && i < saved.Length; i++)
        {
            int.TryParse(saved[i], out stars[i]);
        }
        return stars;
    }

    /// <summary>
    /// The default scenarios are open from the start, and every one is once all are unlocked.
    /// </summary>
    public bool HasUnlockedScenario(string scenarioId)
    {
        return CGameManager.DefaultScenarios.Contains(scenarioId) || PlayerPrefs.GetString(ALL_SCENARIOS_UNLOCKED) == "1";
    }
}
