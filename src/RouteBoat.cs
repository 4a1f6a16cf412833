using UnityEngine;

/// <summary>
/// A sea route between two countries, along a spline.
/// </summary>
public class RouteBoat
{
    private const float HEADING_STEP = 0.01f;

    public string from;

    public string to;

    public Spline spline;

    public float Distance => spline.Length;

    public float DistanceFactor => Distance > 0f ? 1f / Distance : 0f;

    public Vector3 GetPositionFromSpline(float factor, bool reverse)
    {
        return spline.GetPositionOnSpline(reverse ? 1f - factor : factor);
    }

    /// <summary>
    /// The heading on the map at the factor: along the spline, or back along it on a reversed route.
    /// </summary>
    public Quaternion GetOrientationFromSpline(float factor, bool reverse)
    {
        Vector3 ahead = GetPositionFromSpline(Mathf.Min(factor + HEADING_STEP, 1f), reverse) - GetPositionFromSpline(Mathf.Max(factor - HEADING_STEP, 0f), reverse);
        return Quaternion.AngleAxis(Mathf.Atan2(ahead.y, ahead.x) * Mathf.Rad2Deg, Vector3.forward);
    }

    public int GetCurrentSegment(float factor, bool reverse)
    {
        int segments = spline.SegmentNodes.Length - 1;
        return (int)Mathf.Min(segments - 1, (int)((reverse ? 1f - factor : factor) * segments));
    }
}
