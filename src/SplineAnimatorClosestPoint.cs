using UnityEngine;
using SplineDLL;

/// <summary> Animates this gameobject along the given spline by finding the closest point on it if the target moves. </summary>
[AddComponentMenu("SuperSplines/Animation/Closest Point Animator")]
public class SplineAnimatorClosestPoint : MonoBehaviour {

    public Spline spline;
    public Transform target;

    public WrapMode wMode = WrapMode.Once;
    public int iterations = 5;
    public float offset = 0f;

    public float diff = 0.5f;

    void Update(){
        if(target == null || spline == null){ return; }

        // The offset is added before wrapping, so with Once the result is clamped to 0..1, while
        // with Loop a closest point of 0.9 plus an offset of 0.2 gives 0.1.
        float t = WrapValue(spline.GetClosestPointParam(target.position, iterations) + offset, 0f, 1f, wMode);
        transform.position = spline.GetPositionOnSpline(t);
        transform.rotation = spline.GetOrientationOnSpline(t);
    }

    /// <summary> Wraps the given value between start and end.</summary>
    /// <param name="v">Value that will be wrapped.</param> <param name="start">Lowest value.</param> <param name="end">Highest value.</param> <param name="wMode">Usually, WrapMode from animation curvees.</param>
    float WrapValue(float v, float start, float end, WrapMode wMode){
        switch(wMode){
            case WrapMode.Once: case WrapMode.ClampForever: return Mathf.Clamp(v, start, end);
            // Mathf.Repeat maps into [start, end), so a value of exactly end wraps back to start;
            // for example, 1.1 gives 0.1.
            case WrapMode.Default: case WrapMode.Loop:  return (Mathf.Repeat(v, end - start) + start);
            case WrapMode.PingPong:  return (Mathf.PingPong(v, end - start) + start);
            
            // Any other wrap mode leaves the value unwrapped.
            default:
                return v;
        }
    }
}
