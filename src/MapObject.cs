/*
 * A map marker that switches between on and off child objects and keeps a faded flag, which
 * subclasses use through the virtual hooks.
 */
using UnityEngine;

/// <summary>
/// A marker on a country, shown on, off, or faded.
/// </summary>
public class MapObject : ScaleObject
{
    protected CountryView country;

    public GameObject stateOn;

    public GameObject stateOff;

    public GameObject stateFaded;

    protected bool isFaded;

    protected float fadeTimer;

    /// <summary>
    /// A missing state object is skipped, and stateFaded is never changed here.
    /// </summary>
    public void SetState(bool on)
    {
        if (stateOn)
            stateOn.SetActive(on);
        if (stateOff)
            stateOff.SetActive(!on);
    }

    protected virtual void Update()
    {
    }

    protected virtual void EnterFadedState()
    {
        isFaded = true;
    }

    protected virtual void ExitFadedState()
    {
        isFaded = false;
    }
}
