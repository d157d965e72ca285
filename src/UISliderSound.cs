/*
 * Plays an increase or decrease sound whenever the attached slider's value changes. Awake takes
 * the starting value, and PlaySound compares each new value with the last one it heard.
 */
using UnityEngine;

public class UISliderSound : MonoBehaviour
{
    private UISlider attachedSlider;
    private float lastValue;
    private bool firstPlay = true;
    private CSoundManager soundManager;

    private void Awake()
    {
        soundManager = GameObject.Find("SoundManager").GetComponent<CSoundManager>();
        attachedSlider = gameObject.GetComponent<UISlider>();
        lastValue = attachedSlider.value;

        // The first onChange callback is silent and keeps the value recorded in Awake.
        EventDelegate.Add(attachedSlider.onChange, PlaySound);
        firstPlay = true;
    }

    private void PlaySound()
    {
        if (!firstPlay)
        {
            // An unchanged value plays the decrease sound, and 0.5 after 0.3 plays the increase
            // one.
            if (attachedSlider.value > lastValue)
            {
                soundManager.PlaySFX("frontend_increase", false);
            }
            else
            {
                soundManager.PlaySFX("frontend_decrease", false);
            }
            lastValue = attachedSlider.value;
        }
        firstPlay = false;
    }
}
