/// <summary>
/// What a country's government does once enough of its people are infected.
/// </summary>
public class GovernmentAction
{
    public enum EActionDiseaseType
    {
        STANDARD
    }

    public string id;

    public double threshold;

    public string headline;
}
