using System.Collections.Generic;
using UnityEngine;

public class CSoundManager : MonoBehaviour
{
    public static CSoundManager instance;

    public List<string> played = new List<string>();

    private void Awake()
    {
        instance = this;
    }

    public void PlaySFX(string sfxName)
    {
        played.Add(sfxName);
    }
}
