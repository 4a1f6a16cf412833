using Steamworks;
using UnityEngine;

/// <summary>
/// The scene's entry point: sets the managers going and shows the main menu.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// The Cure mode is a paid add-on; Steam says whether this player owns it.
    /// </summary>
    public static readonly AppId_t CURE_DLC = new AppId_t(0);

    private void Start()
    {
        foreach (IGameScreen screen in CUIManager.instance.screens)
        {
            screen.Initialise();
        }
        CSteamControllerManager.instance.Initialize();
        CUIManager.instance.SetActiveScreen("MainMenuScreen");
    }

    private void Update()
    {
        if (CGameManager.game != null)
        {
            CGameManager.game.Update(Time.deltaTime);
        }
    }

    private void OnApplicationQuit()
    {
        CSteamControllerManager.instance.Terminate();
    }

    public static bool HasCureDLC()
    {
        return SteamApps.BIsDlcInstalled(CURE_DLC);
    }
}
