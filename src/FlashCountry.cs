/*
 * Pulses a material's _Color from one colour to another and back once over a set time, then
 * removes itself. Initialise must run before the first Update.
 */
using UnityEngine;

public class FlashCountry : MonoBehaviour
{
    private Material countryMaterial;
    private Color initialColor;
    private Color targetColor;
    private float colorTime;
    private float currentTime;

    public void Initialise(Material mat, Color color1, Color color2, float time)
    {
        countryMaterial = mat;
        initialColor = color1;
        targetColor = color2;
        colorTime = time;
        currentTime = 0;
    }

    void Update()
    {
        currentTime += Time.deltaTime;
        // With time 2, at 0.5 s the blend is 0.5 toward targetColor, and at 1.5 s it is (1.5 - 1)
        // / 1 = 0.5 of the way back.
        if (currentTime < colorTime * 0.5f)
        {
            countryMaterial.SetColor("_Color", Color.Lerp(initialColor, targetColor, currentTime/ (colorTime * 0.5f)));
        }
        else if (currentTime < colorTime)
        {
            countryMaterial.SetColor("_Color", Color.Lerp(targetColor, initialColor, (currentTime - (colorTime * 0.5f)) / (colorTime * 0.5f)));
        }
        else
        {
            // Only this component is destroyed, not its GameObject.
            Destroy(this);
        }
    }
}
