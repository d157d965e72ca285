/*
 * Each frame scrolls a sine scale modifier's offset and pulses its multiplier.
 */
using UnityEngine;
using SplineDLL;

[AddComponentMenu("")]
public class AlterSineMeshModifier : MonoBehaviour {
    public SplineSineScaleModifier meshModifier;

    void Update () {
        meshModifier.offset += 2f * Time.deltaTime;
        meshModifier.sinMultiplicator = Mathf.Sin(Time.time) * 0.75f;
        // Squaring keeps the multiplier between 0.5 and 1.0625.
        meshModifier.sinMultiplicator = meshModifier.sinMultiplicator * meshModifier.sinMultiplicator + 0.5f;
    }
}
