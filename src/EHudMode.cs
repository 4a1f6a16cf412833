/// <summary>
/// Modes of the HUD, one for each of the listed map actions.
/// </summary>
public enum EHudMode
{
    Neurax,
    SendHorde,
    AntiBiotics,
    LaunchDrone
}
