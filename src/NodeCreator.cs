/*
 * Steers this object with WASD at 4 units per second. Space adds a spline node at its position and
 * X removes the first node, and each change adjusts the mesh's segment count by three.
 */
using UnityEngine;
using SplineDLL;

[AddComponentMenu("")]
public class NodeCreator : MonoBehaviour {

    public Spline spline;
    public SplineMesh splineMesh;

    void Update () {
        Move();

        if(Input.GetKeyDown(KeyCode.Space)){
            spline.AddSplineNode().transform.position = transform.position;
            splineMesh.segmentCount += 3;
        }
        if(Input.GetKeyDown(KeyCode.X)){
            SplineNode[] nodes = spline.SplineNodes;
            // An empty spline has no node to remove, so the frame ends here.
            if(nodes.Length < 1){ return; }

            SplineNode node = nodes[0];
            spline.RemoveSplineNode(node);
            splineMesh.segmentCount -= 3;
        }
	}

    void Move () {
        if (Input.GetKey(KeyCode.W)) {
            transform.position += Vector3.forward * Time.deltaTime*4;
        }
        if (Input.GetKey(KeyCode.S)) {
            transform.position += Vector3.back * Time.deltaTime * 4;
        }
        if (Input.GetKey(KeyCode.A)) {
            transform.position += Vector3.left * Time.deltaTime * 4;
        }
        if (Input.GetKey(KeyCode.D)) {
            transform.position += Vector3.right * Time.deltaTime * 4;
        }
    }
}
