using UnityEngine;

/// <summary>
/// A map object whose size follows the map's zoom between min and max.
/// </summary>
public class ScaleObject : MonoBehaviour
{
    public float min = 1f;

    public float max = 1f;

    /// <summary>
    /// Factor 0 gives the min size and 1 the max.
    /// </summary>
    public virtual void SetScaleFactor(float factor)
    {
        transform.localScale = Vector3.one * (min + factor * (max - min));
    }
}
