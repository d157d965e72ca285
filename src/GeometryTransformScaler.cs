/*
 * Scales each target between its own minimum and maximum vector; Vector3.Lerp clamps the factor to
 * 0–1.
 */
using UnityEngine;

public class GeometryTransformScaler : MonoBehaviour
{
    public Transform[] scaleTargets;
    public Vector3[] scaleMin, scaleMax;

    public void SetFactor(float f)
    {
        for(int i = 0; i < scaleTargets.Length; i++)
        {
            // scaleMin and scaleMax are indexed in parallel with scaleTargets, so each must be at
            // least as long.
            scaleTargets[i].localScale =  Vector3.Lerp(scaleMin[i], scaleMax[i], f);
        }
    }
}
