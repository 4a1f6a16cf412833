public class GameEvent
{
    public enum EEventDiseaseType
    {
        STANDARD
    }
}
