using System.Collections.Generic;

/// <summary>
/// A player: their disease, their stats and their progress through the official scenarios.
/// </summary>
public class IPlayerInfo
{
    public Disease disease;

    public PlayerStats playerStats = new PlayerStats();

    /// <summary>Stars won per difficulty, by scenario id.</summary>
    public Dictionary<string, int[]> scenarioStars = new Dictionary<string, int[]>();

    public HashSet<string> unlockedScenarios = new HashSet<string>();

    public int[] GetScenarioStars(ScenarioInformation scenario, object unknown = null)
    {
        int[] stars;
        if (!scenarioStars.TryGetValue(scenario.id, out stars))
        {
            stars = new int[4];
        }
        return stars;
    }

    public bool HasUnlockedScenario(string scenarioId)
    {
        return unlockedScenarios.Contains(scenarioId);
    }
}
