public class GovernmentAction
{
    public enum EActionDiseaseType
    {
        STANDARD
    }
}
