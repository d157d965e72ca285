/*
 * Draws a line between two points by placing three spline nodes and then sampling the spline into
 * a LineRenderer. StartCurve lifts the middle node to make an arc, while StartLine keeps it at the
 * midpoint. Both then call SetupLine, which fills in the points, sets the colour, sets the arrow
 * texture tiling and shows the object. The object hides itself in Start until one of these calls
 * is made.
 */
using UnityEngine;

public class SplineLineApproximater : MonoBehaviour
{
    public float nodeDistance = 1f;

    public float arrowSize = 1f;

    /// <summary>
    /// Upper limit on how far the curve's middle node is pushed back; SetLineType changes it and
    /// only later StartCurve calls use the new value.
    /// </summary>
    public float arcHeight = 2f;

    internal Color currentColor;

    private LineRenderer lineRenderer;

    private Spline spline;

    private void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        spline = GetComponent<Spline>();
        base.gameObject.SetActive(false);
    }

    public void StartCurve(Vector3 from, Vector3 to, Color lineColor)
    {
        float dist = Vector3.Distance(from, to);
        // Requires a spline with at least three segment nodes; node 0 is the start and node 2 is
        // the end.
        spline.SegmentNodes[0].transform.position = from;
        spline.SegmentNodes[2].transform.position = to;
        // The lift is a tenth of the distance, clamped: a distance of 10 gives 1, and 30 gives 3,
        // which is capped at arcHeight 2.
        spline.SegmentNodes[1].transform.position = (from + to) * 0.5f + Vector3.back * Mathf.Clamp(dist * 0.1f, 0.2f, arcHeight);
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

    private void SetupLine(float dist, Color lineColor)
    {
        // At least 2 points, so pointCount - 1 is never zero. A spline length of 7.5 with nodeDistance 1
        // gives 8 points, sampled 1/7 apart.
        int pointCount = Mathf.CeilToInt(Mathf.Clamp(spline.Length / nodeDistance, 2f, 100f));
        // The step of 1/(pointCount-1) makes the last sample land at the spline's end.
        float step = 1f / (float)(pointCount - 1);
        Vector2 mainTextureScale;
        float progress = 0f;
        currentColor = lineColor;
        lineRenderer.startColor = lineColor;
        lineRenderer.endColor = lineColor;
        lineRenderer.positionCount = pointCount;
        for (int i = 0; i < pointCount; i++)
        {
            lineRenderer.SetPosition(i, spline.GetPositionOnSpline(progress));
            progress += step;
        }
        mainTextureScale = lineRenderer.material.mainTextureScale;
        // The tiling uses the straight-line distance, not the spline length, and is truncated: 7.9
        // with arrowSize 1 gives 7 repeats.
        mainTextureScale.x = (int)(dist / arrowSize);
        lineRenderer.material.mainTextureScale = mainTextureScale;
        base.gameObject.SetActive(true);
    }

    /// <summary>
    /// Changes only the colour; the points and the tiling stay as they were.
    /// </summary>
    public void UpdateColour(Color c)
    {
        currentColor = c;
        lineRenderer.startColor = c;
        lineRenderer.endColor = c;
    }

    public void SetLineType(EHudMode mode)
    {
        // Any other mode leaves arcHeight unchanged.
        switch (mode)
        {
            case EHudMode.Neurax:
                arcHeight = 2f;
                break;
            case EHudMode.SendHorde:
            case EHudMode.SendShelter:
            case EHudMode.SendVampire:
                arcHeight = 0.25f;
                break;
        }
    }
}
