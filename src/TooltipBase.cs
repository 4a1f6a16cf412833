using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something that shows a tooltip: a localisation tag with the values to put into it.
/// </summary>
public class TooltipBase : MonoBehaviour
{
    public virtual string LocalisationTag { get; set; }

    public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();
}
