using System;
using UnityEngine;

/// <summary>
/// Marker class indicating tooltip behavior is now default.
/// </summary>
[Obsolete("This is now default behaviour for tooltips.")]
public class TooltipHelper : MonoBehaviour
{
}
