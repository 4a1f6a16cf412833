using System.Collections.Generic;
using System.Text;

/// <summary>
/// The events of a game, loaded from text (id|disease type|category|turn|headline) and kept when
/// they match the game's disease type and categories.
/// </summary>
public class GameEventManager
{
    private List<GameEvent> events = new List<GameEvent>();

    public void LoadEvents(string eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories)
    {
        if (eventData == null)
            eventData = DataImporter.ReadData("World/Events.txt");
        List<string> wanted = categories == null ? null : new List<string>(categories.Split(','));
        foreach (string[] row in DataImporter.Rows(eventData, '|'))
        {
            if (row[1] == eventType.ToString() && (wanted == null || wanted.Contains(row[2])))
            {
                events.Add(new GameEvent { id = row[0], category = row[2], turn = int.Parse(row[3]), headline = row[4] });
            }
        }
    }

    public void LoadEvents(byte[] eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories)
    {
        LoadEvents(Encoding.UTF8.GetString(eventData), eventType, allowAchievements, categories);
    }

    /// <summary>
    /// Fires each due event once for the disease: it is recorded in the world's fired events with
    /// its turn, and its headline goes into the news.
    /// </summary>
    public void Evaluate(World world, Disease disease)
    {
        foreach (GameEvent gameEvent in events)
        {
            if (!world.firedEvents.ContainsKey(gameEvent.id))
                world.firedEvents[gameEvent.id] = new Dictionary<int, int>();
            IDictionary<int, int> fired = world.firedEvents[gameEvent.id];
            if (!fired.ContainsKey(disease.id) && world.DiseaseTurn >= gameEvent.turn)
            {
                fired[disease.id] = world.DiseaseTurn;
                world.AddNewsItem(new IGame.NewsItem(new ParameterisedString(gameEvent.headline), disease, null, 1));
            }
        }
    }
}
