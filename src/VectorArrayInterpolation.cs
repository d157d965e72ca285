/*
 * Moves an object back and forth along a Hermite curve through vectorData, one full round trip
 * every two seconds, and draws that curve as gizmo lines.
 */
using UnityEngine;
using SplineDLL;

/// <summary> Animates this gameobject along a sequence of Vector3s which are interpolated with splines. Gizmos are draw in the scene to show the Spline shape. </summary>
[AddComponentMenu("")]
public class VectorArrayInterpolation : MonoBehaviour {

    public Vector3[] vectorData;
    public float lineResolution;
    public Transform animatedObject;

    float parameter;

    void Update () {
        parameter = Mathf.PingPong(Time.realtimeSinceStartup, 1f);

        // The parameter picks a segment. With 5 points and parameter 0.6, the index is
        // floor(4·0.6)=2, each segment spans 0.25, and localT is (0.6−0.5)/0.25=0.4.
        int startVectorIndex = Mathf.FloorToInt((vectorData.Length - 1) * parameter);
        float squaresize = 1f / (vectorData.Length - 1);
        float localT = (parameter - startVectorIndex * squaresize) / squaresize;

        Vector3 currentPosition = new HermiteInterpolator().InterpolateVector(localT, startVectorIndex, false, vectorData, 0);

        animatedObject.transform.position = currentPosition;
    }

    void OnDrawGizmos () {
        SplineInterpolator interpolator = new HermiteInterpolator();

        float stepSize = 1f / lineResolution;

        for (int index = 0; index < vectorData.Length; index++) {
            // Each segment is split into steps of 1/lineResolution, and a line is drawn from each
            // sample to the next.
            for (float t = 0f; t <= 1f - stepSize; t += stepSize) {
                Vector3 current = interpolator.InterpolateVector(t, index, false, vectorData, 0);
                Vector3 next = interpolator.InterpolateVector(t + stepSize, index, false, vectorData, 0);

                Gizmos.DrawLine(current, next);
            }
        }
    }
}
