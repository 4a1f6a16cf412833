/*
 * Exposes the most recently awakened controller as instance.
 */
using UnityEngine;

public class MiniMapController : MonoBehaviour
{
    public static MiniMapController instance;

    private void Awake()
    {
        instance = this;
    }

    public void Initialise()
    {
    }
}
