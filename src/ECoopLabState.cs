/// <summary>
/// State of a Coop lab: none, inactive or destroyed.
/// </summary>
public enum ECoopLabState
{
    COOP_LAB_NONE,
    COOP_LAB_INACTIVE,
    COOP_LAB_DESTROYED
}
