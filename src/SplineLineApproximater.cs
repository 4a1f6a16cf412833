/*
 * Draws a line or arc between two points by placing the three nodes of a Spline on the same object
 * and sampling the spline into a LineRenderer. Start caches both components and hides the object,
 * so StartCurve or StartLine must run after Start. Both then show the object again through
 * SetupLine.
 */
using UnityEngine;

public class SplineLineApproximater : MonoBehaviour
{
    // Fields
    public float nodeDistance = 1;
    public float arrowSize = 1;
    public float arcHeight = 2;
    
    internal Color currentColor;
    
    private LineRenderer lineRenderer;
    private Spline spline;

    // Unity Callbacks
    private void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        spline = GetComponent<Spline>();
        gameObject.SetActive(false);
    }

    // Methods
    public void StartCurve(Vector3 from, Vector3 to, Color lineColor)
    {
        float dist = Vector3.Distance(from, to);
        
        spline.SegmentNodes[0].transform.position = from;
        spline.SegmentNodes[2].transform.position = to;
        // The middle node is pushed along Vector3.back by a tenth of the distance, clamped between
        // 0.2 and arcHeight: distance 10 gives 1, distance 1 gives 0.2, and distance 50 gives
        // arcHeight.
        spline.SegmentNodes[1].transform.position = (from + to) * 0.5f + 
            Vector3.back * Mathf.Clamp(dist * 0.1f, 0.2f, arcHeight);
            
        SetupLine(dist, lineColor);
    }

    public void StartLine(Vector3 from, Vector3 to, Color lineColor)
    {
        float dist = Vector3.Distance(from, to);
        
        spline.SegmentNodes[0].transform.position = from;
        spline.SegmentNodes[2].transform.position = to;
        spline.SegmentNodes[1].transform.position = (from + to) * 0.5f;
        
        SetupLine(dist, lineColor);
    }

    public void UpdateColour(Color c)
    {
        currentColor = c;
        lineRenderer.startColor = c;
        lineRenderer.endColor = c;
    }

    public void SetLineType(EHudMode mode)
    {
        // Modes not listed keep the current arcHeight.
        switch (mode)
        {
            case EHudMode.Neurax:
                arcHeight = 2f;
                return;
            case EHudMode.SendHorde:
            case EHudMode.AntiBiotics:
            case EHudMode.LaunchDrone:
                arcHeight = 0.25f;
                return;
        }
    }

    // Private Methods
    private void SetupLine(float dist, Color lineColor)
    {
        // Roughly one point per nodeDistance of spline length, clamped to between 2 and 100. A
        // length of 7.3 with nodeDistance 1 gives 8 points at t = 0, 1/7 and so on up to 1.
        int numNodes = Mathf.CeilToInt(Mathf.Clamp(spline.Length / nodeDistance, 2f, 100f));
        float step = 1f / (numNodes - 1);
        float t = 0f;
        
        currentColor = lineColor;
        lineRenderer.startColor = lineColor;
        lineRenderer.endColor = lineColor;
        lineRenderer.positionCount = numNodes;
        
        for (int i = 0; i < numNodes; i++)
        {
            lineRenderer.SetPosition(i, spline.GetPositionOnSpline(t));
            t += step;
        }
        
        Vector2 mainTextureScale = lineRenderer.material.mainTextureScale;
        // The texture repeats once per arrowSize of straight-line distance, truncated, so a
        // distance of 5.7 with arrowSize 1 gives 5 repeats.
        mainTextureScale.x = (int)(dist / arrowSize);
        lineRenderer.material.mainTextureScale = mainTextureScale;
        
        gameObject.SetActive(true);
    }
}
