/// <summary>
/// A sub-screen of the HUD with no members beyond IGameSubScreen's.
/// </summary>
public class CHUDAbilitySubScreen : IGameSubScreen
{
}
