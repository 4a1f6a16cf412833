/// <summary>
/// State of an ape lab: none, active, inactive or destroyed.
/// </summary>
public enum EApeLabState
{
    APE_LAB_NONE,
    APE_LAB_ACTIVE,
    APE_LAB_INACTIVE,
    APE_LAB_DESTROYED
}
