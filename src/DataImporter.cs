using System.Collections.Generic;

/// <summary>
/// Reads the world's data files.
/// </summary>
public class DataImporter
{
    public static void ImportWorld(World world, string countryText, string routeText, string countryOrderText)
    {
    }

    public static List<PetriDishSymptom> ImportPetriDishSymptoms(string symptomText, Scenario scenario)
    {
        return new List<PetriDishSymptom>();
    }

    public static List<DynamicNewsItem> ImportDynamicNews(string newsData)
    {
        return new List<DynamicNewsItem>();
    }
}
