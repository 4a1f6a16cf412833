/// <summary>
/// A news event: it fires once per disease when its turn is reached.
/// </summary>
public class GameEvent
{
    public enum EEventDiseaseType
    {
        STANDARD
    }

    public string id;

    public string category;

    public int turn;

    public string headline;
}
