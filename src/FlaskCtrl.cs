/*
 * Moves a flask's fluid mask between empty and full markers to show progress; the last instance
 * awakened becomes the static instance.
 */
using UnityEngine;

public class FlaskCtrl : MonoBehaviour
{
    public Transform fluidMaskTop;
    public Transform emptyPosition;
    public Transform fullPosition;
    public static FlaskCtrl instance;

    void Awake()
    {
        instance = this;
        fluidMaskTop.position = emptyPosition.position;
    }

    public void SetProgress(float f)
    {
        // The progress is clamped, so 0.5 puts the mask halfway and 1.5 still gives full.
        fluidMaskTop.position = Vector3.Lerp(emptyPosition.position, fullPosition.position, Mathf.Clamp01(f));
    }
}
