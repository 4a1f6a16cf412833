using UnityEngine;

/// <summary>
/// A sea route between two countries, along a spline.
/// </summary>
public class RouteBoat
{
    public string from;

    public string to;

    public Spline spline;

    public float Distance => spline.Length;

    public float DistanceFactor => Distance > 0f ? 1f / Distance : 0f;

    public Vector3 GetPositionFromSpline(float factor, bool reverse)
    {
        return spline.GetPositionOnSpline(reverse ? 1f - factor : factor);
    }

    public Quaternion GetOrientationFromSpline(float factor, bool reverse)
    {
        return Quaternion.identity;
    }

    public int GetCurrentSegment(float factor, bool reverse)
    {
        int segments = spline.SegmentNodes.Length - 1;
        return (int)Mathf.Min(segments - 1, (int)((reverse ? 1f - factor : factor) * segments));
    }
}
