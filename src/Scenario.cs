/// <summary>
/// A scenario as read from its file.
/// </summary>
public class Scenario
{
    public ScenarioInformation scenarioInformation;

    public bool isOfficial;

    public string countryData;

    public string routeData;

    public static Scenario LoadScenario(string filePath, bool isOfficial)
    {
        var scenario = new Scenario();
        scenario.isOfficial = isOfficial;
        scenario.scenarioInformation = new ScenarioInformation();
        scenario.scenarioInformation.filePath = filePath;
        return scenario;
    }
}
