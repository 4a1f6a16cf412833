/*
 * Serializes a scenario's settings into a text block with one field per line, under a heading line
 * and keys such as scen_title. StartExport first turns every line break in the multi-line text
 * fields into the *ret* marker, which keeps each field on a single line. The converted text is
 * written back into the passed scenario object, so the caller's fields change too. The nexus
 * country lines are indented one space deeper under scen_nexus and are left out when no nexus is
 * given.
 */
using System;
using System.IO;

public static class ScenarioDataExporter
{
    //This is a probably not the most elegant way to get around the masked "\r\n" during serialization.
    //However it works and it ensures that the steam workshop level ed workshop file properly saves line breaks.
    private static string ReplaceReturnswithLineBreak(string txt)
    {
        // Null becomes an empty string, so that field is stored back as empty.
        if (txt == null)
        {
            return "";
        }
        // CRLF is collapsed first so it yields one marker rather than two: "a\r\nb" becomes
        // "a*ret*b", and a lone "\r" also counts as a break.
        txt = txt.Replace( "\r\n", "\n");
        txt = txt.Replace("\r", "\n");
        return txt.Replace("\n", "*ret*");
    }

    public static string StartExport(Disease plague, Country nexus, ScenarioInformation scenario)
    {
        // Only these eight fields are converted; the title, name and other single-value fields are
        // written as stored.
        scenario.scenDescription = ReplaceReturnswithLineBreak(scenario.scenDescription);
        scenario.scenInitPopup1Title = ReplaceReturnswithLineBreak(scenario.scenInitPopup1Title);
        scenario.scenInitPopup2Title = ReplaceReturnswithLineBreak(scenario.scenInitPopup2Title);
        scenario.scenInitPopup1Text = ReplaceReturnswithLineBreak(scenario.scenInitPopup1Text);
        scenario.scenInitPopup2Text = ReplaceReturnswithLineBreak(scenario.scenInitPopup2Text);
        scenario.scenEndMessageTitle = ReplaceReturnswithLineBreak(scenario.scenEndMessageTitle);
        scenario.scenEndMessageText = ReplaceReturnswithLineBreak(scenario.scenEndMessageText);
        scenario.scenEndGameTagline = ReplaceReturnswithLineBreak(scenario.scenEndGameTagline);

        using (var sw = new StringWriter())
        {
            sw.WriteLine("Scenario Information:");
            sw.WriteLine(" scen_title:{0}", scenario.scenTitle);
            sw.WriteLine(" scen_description:{0}", scenario.scenDescription);
            sw.WriteLine(" scen_icon:{0}", scenario.scenIcon);
            sw.WriteLine(" scen_created_date:{0}", scenario.scenCreatedDate);
            sw.WriteLine(" scen_edited_date:{0}", scenario.scenEditedDate);
            sw.WriteLine(" scen_start_date:{0}", scenario.scenStartDate);
            sw.WriteLine(" scen_name:{0}", scenario.scenName);
            // The scenario's own plague type takes precedence, and the disease type is the
            // fallback; with neither, the line is omitted.
            if (!String.IsNullOrEmpty(scenario.scenPlagueType))
            {
                sw.WriteLine(" scen_plague_type:{0}", scenario.scenPlagueType);
            }
            else if (plague != null)
            {
                sw.WriteLine(" scen_plague_type:{0}", plague.diseaseType);
            }
            sw.WriteLine(" scen_difficulty:{0}", scenario.scenDifficulty);
            sw.WriteLine(" scen_genes:{0}", scenario.scenGenes);
            if (nexus != null)
            {
                sw.WriteLine(" scen_nexus:{0}", nexus.id);
                sw.WriteLine("  scen_nexus_pop_infected:{0}", nexus.totalInfected);
                sw.WriteLine("  scen_nexus_pop_dead:{0}", nexus.deadPopulation);
                sw.WriteLine("  scen_nexus_pop_zombie:{0}", nexus.totalZombie);
            }
            // Every export writes scen_auto_load as 0.
            sw.WriteLine(" scen_auto_load:{0}", 0);
            sw.WriteLine(" scen_init_popup1_title:{0}", scenario.scenInitPopup1Title);
            sw.WriteLine(" scen_init_popup1_text:{0}", scenario.scenInitPopup1Text);
            sw.WriteLine(" scen_init_popup2_title:{0}", scenario.scenInitPopup2Title);
            sw.WriteLine(" scen_init_popup2_text:{0}", scenario.scenInitPopup2Text);
            sw.WriteLine(" scen_end_message_image:{0}", scenario.scenEndMessageImage);
            sw.WriteLine(" scen_end_message_title:{0}", scenario.scenEndMessageTitle);
            sw.WriteLine(" scen_end_message_text:{0}", scenario.scenEndMessageText);
            sw.WriteLine(" scen_end_game_tagline:{0}", scenario.scenEndGameTagline);
            return sw.ToString();
        }
    }
}
