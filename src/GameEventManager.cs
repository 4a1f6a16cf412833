public class GameEventManager
{
    public void LoadEvents(string eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories)
    {
    }

    public void LoadEvents(byte[] eventData, GameEvent.EEventDiseaseType eventType, bool allowAchievements, string categories)
    {
    }

    public void Evaluate(World world, Disease disease)
    {
    }
}
