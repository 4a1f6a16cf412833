/// <summary>
/// A sub-screen of the main menu, with its Back button.
/// </summary>
public class CMainSubScreen : IGameSubScreen
{
    public UIButton buttonBack;

    public override void Initialise()
    {
        base.Initialise();
        if (buttonBack)
            EventDelegate.Set(buttonBack.onClick, Back);
    }
}
