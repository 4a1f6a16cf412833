/// <summary>
/// A history entry recording an ability type and the turn it belongs to.
/// </summary>
public class AbilityHistory : History
{
    public EAbilityType ability;

    public int turn;
}
