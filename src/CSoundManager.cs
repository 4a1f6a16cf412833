using UnityEngine;

/// <summary>
/// Plays the game's sound effects by name; here each one is written to the log.
/// </summary>
public class CSoundManager : MonoBehaviour
{
    public static CSoundManager instance;

    private void Awake()
    {
        instance = this;
    }

    public void PlaySFX(string sfxName)
    {
        Debug.Log("Sound: " + sfxName);
    }
}
