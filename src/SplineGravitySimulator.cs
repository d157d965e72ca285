using UnityEngine;
using SplineDLL;

/// <summary> To be used with a simple rigidbody. Note, closest points will only be assessed within the first iteration. So don't build up speed too much in zero gravity or rotating loops. </summary>
[AddComponentMenu("SuperSplines/Animation/Gravity Animator")]
public class SplineGravitySimulator : MonoBehaviour {

    public Spline spline;

    /// <summary> Finer searches of the closest point on the spline are more expensive. </summary>
    public int iterations = 5;

    public float gravityConstant = 9.81f;

    void Start () {
        // Built-in gravity is turned off so the pull towards the spline acts as the only gravity.
        GetComponent<Rigidbody>().useGravity = false;
    }
	
	void FixedUpdate () {
        if (GetComponent<Rigidbody>() == null || spline == null) { return; }

        Vector3 dir = (spline.GetPositionOnSpline(spline.GetClosestPointParam(GetComponent<Rigidbody>().position, iterations)) - GetComponent<Rigidbody>().position);
        // dir scaled by |dir|^-3 gives a force of size gravityConstant * mass / distance², aimed
        // at the closest spline point; at a distance of 2 this is 9.81 * mass / 4.
        Vector3 force = dir * Mathf.Pow(dir.magnitude, -3f) * gravityConstant * GetComponent<Rigidbody>().mass;
        GetComponent<Rigidbody>().AddForce(force);
	}
}
