/// <summary>
/// Kinds of active ability; none means that no ability is set.
/// </summary>
public enum EAbilityType
{
    none,
    Burst,
    Shield
}
