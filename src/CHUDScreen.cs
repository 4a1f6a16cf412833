/// <summary>
/// The HUD screen. Awake stores it in instance, and it holds its ability sub-screen and chat
/// overlay.
/// </summary>
public class CHUDScreen : IGameScreen
{
    public static CHUDScreen instance;

    public CHUDAbilitySubScreen abilitySubscreen;

    public CChatOverlay chatOverlay;

    private void Awake()
    {
        instance = this;
    }
}
