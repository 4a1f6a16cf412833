// Stand-in for the spline plug-in: a curve through the positions of its three child nodes (a quadratic
// curve that passes the middle node halfway), with its length and the position at 0..1 along it.
using UnityEngine;

public class SplineNode : MonoBehaviour
{
}

public class Spline : MonoBehaviour
{
    private const int LENGTH_SAMPLES = 100;

    public SplineNode[] SegmentNodes => GetComponentsInChildren<SplineNode>(true);

    public float Length
    {
        get
        {
            float length = 0f;
            Vector3 previous = GetPositionOnSpline(0f);
            for (int i = 1; i <= LENGTH_SAMPLES; i++)
            {
                Vector3 next = GetPositionOnSpline(i / (float)LENGTH_SAMPLES);
                length += Vector3.Distance(previous, next);
                previous = next;
            }
            return length;
        }
    }

    public Vector3 GetPositionOnSpline(float param)
    {
        SplineNode[] nodes = SegmentNodes;
        Vector3 p0 = nodes[0].transform.position, p1 = nodes[1].transform.position, p2 = nodes[2].transform.position;
        Vector3 control = p1 * 2f - (p0 + p2) * 0.5f;
        float t = Mathf.Clamp01(param), u = 1f - t;
        return p0 * (u * u) + control * (2f * u * t) + p2 * (t * t);
    }
}
