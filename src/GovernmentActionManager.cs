using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The government actions of a game, loaded from text (id|disease type|infected share|headline).
/// </summary>
public class GovernmentActionManager
{
    private List<GovernmentAction> actions = new List<GovernmentAction>();

    private HashSet<string> taken = new HashSet<string>();

    public void LoadActions(string actionData, GovernmentAction.EActionDiseaseType actionType)
    {
        foreach (string[] row in DataImporter.Rows(actionData, '|'))
        {
            if (row[1] == actionType.ToString())
            {
                actions.Add(new GovernmentAction { id = row[0], threshold = double.Parse(row[2], CultureInfo.InvariantCulture), headline = row[3] });
            }
        }
    }

    /// <summary>
    /// The country takes each action once, when its infected share reaches the action's threshold;
    /// the news tells of it.
    /// </summary>
    public void CheckGovernmentActions(Country country)
    {
        double infected = country.originalPopulation > 0 ? (double)country.totalInfected / country.originalPopulation : 0.0;
        foreach (GovernmentAction action in actions)
        {
            if (infected >= action.threshold && taken.Add(action.id + "/" + country.id))
            {
                World.instance.AddNewsItem(new IGame.NewsItem(new ParameterisedString(action.headline, new StringParameter(null, country.name)), null, country, 2));
            }
        }
    }
}
