/*
 * Checks the text ScenarioDataExporter.StartExport builds from a disease, a nexus country and a
 * ScenarioInformation. The text is a header line followed by key:value lines indented one space,
 * with the nexus population counts indented two. One test compares every line, and the other
 * checks which input supplies the plague type and that a null nexus or type drops those lines.
 */
using Xunit;

public class ScenarioExportTests
{
    /// <summary>
    /// The description mixes a CRLF with a lone CR and the end text has a lone LF, so the expected
    /// *ret* markers show every break style is replaced. Popup 1 text, popup 2 and the end image,
    /// title and tagline stay unset, so they come out as empty values.
    /// </summary>
    private static ScenarioInformation Scenario() => new ScenarioInformation
    {
        scenTitle = "Black Death",
        scenDescription = "A plague\r\nreturns.\rAgain.",
        scenIcon = "icon_blackdeath",
        scenCreatedDate = "2024-01-01",
        scenEditedDate = "2024-02-01",
        scenStartDate = "1346",
        scenName = "black_death",
        scenDifficulty = "2",
        scenGenes = "gene1",
        scenInitPopup1Title = "Welcome",
        scenEndMessageText = "The end\nof days",
    };

    [Fact]
    public void ExportWritesEveryLineWithNexusAndTheDiseaseType()
    {
        var nexus = new Country { id = "china", totalInfected = 10, deadPopulation = 2, totalZombie = 1 };
        var plague = new Disease { diseaseType = Disease.EDiseaseType.VIRUS };

        string text = ScenarioDataExporter.StartExport(plague, nexus, Scenario());

        // Folding CRLF to LF and trimming the trailing newlines makes the comparison independent
        // of the line ending the exporter writes.
        string[] lines = text.Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
        Assert.Equal(new[]
        {
            "Scenario Information:",
            " scen_title:Black Death",
            " scen_description:A plague*ret*returns.*ret*Again.",
            " scen_icon:icon_blackdeath",
            " scen_created_date:2024-01-01",
            " scen_edited_date:2024-02-01",
            " scen_start_date:1346",
            " scen_name:black_death",
            " scen_plague_type:VIRUS",
            " scen_difficulty:2",
            " scen_genes:gene1",
            " scen_nexus:china",
            "  scen_nexus_pop_infected:10",
            "  scen_nexus_pop_dead:2",
            "  scen_nexus_pop_zombie:1",
            " scen_auto_load:0",
            " scen_init_popup1_title:Welcome",
            " scen_init_popup1_text:",
            " scen_init_popup2_title:",
            " scen_init_popup2_text:",
            " scen_end_message_image:",
            " scen_end_message_title:",
            " scen_end_message_text:The end*ret*of days",
            " scen_end_game_tagline:",
        }, lines);
    }

    [Fact]
    public void ScenarioPlagueTypeWinsAndMissingNexusOrTypeLeavesOutTheirLines()
    {
        ScenarioInformation scenario = Scenario();
        // A scenario plague type of FUNGUS wins over the disease's VIRUS, and a null nexus removes
        // the nexus line together with its three population lines.
        scenario.scenPlagueType = "FUNGUS";
        string withType = ScenarioDataExporter.StartExport(new Disease { diseaseType = Disease.EDiseaseType.VIRUS }, null, scenario);
        Assert.Contains(" scen_plague_type:FUNGUS", withType);
        Assert.DoesNotContain("VIRUS", withType);
        Assert.DoesNotContain("scen_nexus", withType);

        string neither = ScenarioDataExporter.StartExport(null, null, Scenario());
        Assert.DoesNotContain("scen_plague_type", neither);
    }
}
