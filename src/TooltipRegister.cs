using System;
using UnityEngine;

/// <summary>
/// This is an empty marker, and adding it to an object has no effect.
/// </summary>
[Obsolete("This is now default behaviour for tooltips.")]
public class TooltipRegister : MonoBehaviour
{
    // Marker class - empty implementation
}
