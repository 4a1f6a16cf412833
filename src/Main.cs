using Steamworks;
using UnityEngine;

/// <summary>
/// The scene's entry point.
/// </summary>
public class Main : MonoBehaviour
{
    /// <summary>
    /// The Cure mode is a paid add-on; Steam says whether this player owns it.
    /// </summary>
    public static readonly AppId_t CURE_DLC = new AppId_t(0);

    public static bool HasCureDLC()
    {
        return SteamApps.BIsDlcInstalled(CURE_DLC);
    }
}
