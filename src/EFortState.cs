/// <summary>
/// State of a country's fort, as held in Country.fortState.
/// </summary>
public enum EFortState
{
    FORT_NONE,
    FORT_DESTROYED
}
