/*
 * Sets this transform's uniform scale between min and max from a 0–1 factor.
 */
using UnityEngine;
public class ScaleObject : MonoBehaviour
{
    public float min;
    public float max;

    public virtual void SetScaleFactor(float factor)
    {
        float scale = min + (factor * (max - min));
        transform.localScale = Vector3.one * scale;
    }
}
