/*
 * Holds the player's options and video settings. Awake stores the last woken manager in instance
 * for global access.
 */
using UnityEngine;

public class COptionsManager : MonoBehaviour
{
    public static COptionsManager instance;

    public string version;

    public bool mbAutoPause;

    public bool mbExtraPopups;

    public bool mbBackPause;

    public VideoSettings videoSettings = new VideoSettings();

    private void Awake()
    {
        instance = this;
    }
}
