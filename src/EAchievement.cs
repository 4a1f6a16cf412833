/// <summary>
/// Achievement ids, of which only none is declared.
/// </summary>
public enum EAchievement
{
    none
}
