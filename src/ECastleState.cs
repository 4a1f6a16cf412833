/// <summary>
/// State of a castle: none, alive or destroyed.
/// </summary>
public enum ECastleState
{
    CASTLE_NONE,
    CASTLE_ALIVE,
    CASTLE_DESTROYED
}
