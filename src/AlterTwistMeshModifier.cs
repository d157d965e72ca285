/*
 * Slowly turns a twist modifier by raising its twist offset 0.1 per second.
 */
using UnityEngine;
using SplineDLL;

[AddComponentMenu("")]
public class AlterTwistMeshModifier : MonoBehaviour {

    public SplineTwistModifier meshModifier;

    void Update () {
        meshModifier.twistOffset += 0.1f * Time.deltaTime;
    }
}
