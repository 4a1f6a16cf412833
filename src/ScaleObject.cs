using UnityEngine;

/// <summary>
/// A map object whose size follows the map's zoom between min and max.
/// </summary>
public class ScaleObject : MonoBehaviour
{
    protected float min = 1f;

    protected float max = 1f;

    public virtual void SetScaleFactor(float factor)
    {
    }
}
