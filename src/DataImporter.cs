/*
 * Turns the text of the world's data files into game objects. ReadData loads a file from the Data
 * folder beside the program, and Rows splits the text into trimmed, non-empty, non-'#' lines cut
 * at the separator. Each Import method then reads a row's fields by position. ImportWorld looks up
 * routes through world.GetCountry only after every country has been added.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads the world's data files: plain text, one record a line, fields split by a separator, and
/// lines starting with '#' left out.
/// </summary>
public class DataImporter
{
    public static string ReadData(string fileName)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", fileName));
    }

    public static List<string[]> Rows(string text, char separator)
    {
        var rows = new List<string[]>();
        if (string.IsNullOrEmpty(text))
            return rows;
        // Trimming after the split on '\n' also drops a trailing '\r'. Row length is not checked,
        // so each importer needs as many fields as it reads, or indexing throws.
        foreach (string line in text.Split('\n'))
        {
            string row = line.Trim();
            if (row.Length > 0 && !row.StartsWith("#"))
                rows.Add(row.Split(separator));
        }
        return rows;
    }

    /// <summary>
    /// Adds the countries in the order the order text gives (those it leaves out follow in file
    /// order), then the sea routes between them.
    /// </summary>
    public static void ImportWorld(World world, string countryText, string routeText, string countryOrderText)
    {
        var imported = new List<Country>();
        foreach (string[] row in Rows(countryText, ','))
        {
            Country country = world.CreateCountry();
            country.id = row[0];
            country.name = row[1];
            // long.Parse throws on a non-numeric population, which stops the import part-way.
            country.originalPopulation = long.Parse(row[2]);
            country.apeOriginalPopulation = long.Parse(row[3]);
            imported.Add(country);
        }
        foreach (string[] row in Rows(countryOrderText, ','))
        {
            // An id that matches no country, or repeats one already placed, is skipped, because
            // Find searches only the countries not yet added.
            Country country = imported.Find(c => c.id == row[0]);
            if (country != null)
            {
                imported.Remove(country);
                world.AddCountry(country);
            }
        }
        foreach (Country country in imported)
        {
            world.AddCountry(country);
        }
        // Each route is added to both countries' lists; a route with an end that world.GetCountry
        // does not find is left out.
        foreach (string[] row in Rows(routeText, ','))
        {
            Country from = world.GetCountry(row[0]);
            Country to = world.GetCountry(row[1]);
            if (from != null && to != null)
            {
                from.routes.Add(to);
                to.routes.Add(from);
            }
        }
    }

    public static List<PetriDishSymptom> ImportPetriDishSymptoms(string symptomText, Scenario scenario)
    {
        var symptoms = new List<PetriDishSymptom>();
        foreach (string[] row in Rows(symptomText, ','))
        {
            symptoms.Add(new PetriDishSymptom { id = row[0] });
        }
        return symptoms;
    }

    public static List<DynamicNewsItem> ImportDynamicNews(string newsData)
    {
        var news = new List<DynamicNewsItem>();
        foreach (string[] row in Rows(newsData, '|'))
        {
            news.Add(new DynamicNewsItem { id = row[0], text = row[1] });
        }
        return news;
    }

    private static string Optional(string field)
    {
        return field.Length == 0 ? null : field;
    }

    public static List<Technology> ImportTechnologies(string techText)
    {
        var technologies = new List<Technology>();
        foreach (string[] row in Rows(techText, '|'))
        {
            // Field 6 must read exactly "pre-evolved"; an empty number or overlay field becomes
            // null through Optional.
            technologies.Add(new Technology { id = row[0], name = row[1], gridType = row[2], baseGraphic = row[3], number = Optional(row[4]), overlay = Optional(row[5]), isPreEvolved = row[6] == "pre-evolved" });
        }
        return technologies;
    }
}
