/// <summary>
/// State of an ape colony: none, alive or destroyed.
/// </summary>
public enum EApeColonyState
{
    APE_COLONY_NONE,
    APE_COLONY_ALIVE,
    APE_COLONY_DESTROYED
}
