public class GovernmentActionManager
{
    public void LoadActions(string actionData, GovernmentAction.EActionDiseaseType actionType)
    {
    }

    public void CheckGovernmentActions(Country country)
    {
    }
}
