/*
 * Loads a scenario file into a Scenario and its ScenarioInformation. LoadScenario takes the id
 * from the file name, then matches each line's key to a field; the country and route data go on
 * the Scenario itself rather than on the information.
 */
using System.IO;

/// <summary>
/// A scenario as read from its file.
/// </summary>
public class Scenario
{
    public ScenarioInformation scenarioInformation;

    public bool isOfficial;

    public string countryData;

    public string routeData;

    /// <summary>
    /// Reads the text ScenarioDataExporter writes, one " key:value" line a setting with "*ret*" for a
    /// line break, and the scenario's country and route data when the file has them. The file's name
    /// is the scenario's id.
    /// </summary>
    public static Scenario LoadScenario(string filePath, bool isOfficial)
    {
        var scenario = new Scenario();
        scenario.isOfficial = isOfficial;
        ScenarioInformation si = scenario.scenarioInformation = new ScenarioInformation();
        // For example, "Scenarios/Outbreak.txt" gives the id "Outbreak".
        si.id = Path.GetFileNameWithoutExtension(filePath);
        si.filePath = filePath;
        // ReadAllLines throws when the file is missing or unreadable, and nothing here catches the
        // exception.
        foreach (string line in File.ReadAllLines(filePath))
        {
            // Lines without a colon are skipped, and the first colon splits the key from the
            // value, so " scen_title: A:B" gives key "scen_title" and value " A:B", with its
            // leading space kept.
            int split = line.IndexOf(':');
            if (split < 0)
                continue;
            // "*ret*" is replaced only in the value, so "a*ret*b" becomes "a", a line break, then
            // "b".
            string value = line.Substring(split + 1).Replace("*ret*", "\n");
            // Unknown keys are ignored, and a repeated key overwrites the earlier value, so the
            // last line wins; any field without a line stays null.
            switch (line.Substring(0, split).Trim())
            {
                case "scen_title": si.scenTitle = value; break;
                case "scen_description": si.scenDescription = value; break;
                case "scen_icon": si.scenIcon = value; break;
                case "scen_link": si.scenLink = value; break;
                case "scen_created_date": si.scenCreatedDate = value; break;
                case "scen_edited_date": si.scenEditedDate = value; break;
                case "scen_start_date": si.scenStartDate = value; break;
                case "scen_name": si.scenName = value; break;
                case "scen_plague_type": si.scenPlagueType = value; break;
                case "scen_difficulty": si.scenDifficulty = value; break;
                case "scen_genes": si.scenGenes = value; break;
                case "scen_init_popup1_title": si.scenInitPopup1Title = value; break;
                case "scen_init_popup1_text": si.scenInitPopup1Text = value; break;
                case "scen_init_popup2_title": si.scenInitPopup2Title = value; break;
                case "scen_init_popup2_text": si.scenInitPopup2Text = value; break;
                case "scen_end_message_image": si.scenEndMessageImage = value; break;
                case "scen_end_message_title": si.scenEndMessageTitle = value; break;
                case "scen_end_message_text": si.scenEndMessageText = value; break;
                case "scen_end_game_tagline": si.scenEndGameTagline = value; break;
                case "scen_country_data": scenario.countryData = value; break;
                case "scen_route_data": scenario.routeData = value; break;
            }
        }
        return scenario;
    }
}
