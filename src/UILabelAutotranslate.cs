using UnityEngine;

/// <summary>
/// Marks a label whose text is a localisation key.
/// </summary>
public class UILabelAutotranslate : MonoBehaviour
{
}
