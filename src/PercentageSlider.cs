/*
 * Shows a fraction clamped to 0-1 on a slider and as a percentage rounded up, so 0.071 becomes 8%
 * and 1.4 becomes 100%.
 */
using UnityEngine;

public class PercentageSlider : MonoBehaviour 
{
    public UISlider slider;
    public UILabel text;

    public void SetValue(float factor)
    {
        factor = Mathf.Clamp(factor, 0.0f, 1.0f);
        slider.value = factor;
        text.text = (Mathf.CeilToInt(factor * 100)).ToString() + "%";
    }

}
