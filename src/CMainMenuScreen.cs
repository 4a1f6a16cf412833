/// <summary>
/// The main menu screen, which opens the address held in cureDLCUrl through the analytics helper.
/// </summary>
public class CMainMenuScreen : IGameScreen
{
    public string cureDLCUrl;

    public void OpenCureDLCWebsite()
    {
        ElvotixAnalytics.OpenURL(cureDLCUrl);
    }
}
