/*
 * On Awake, registers this object's UIPlaySound, if it has one, with the sound manager and applies
 * the current SFX volume.
 */
using UnityEngine;

public class ButtonSoundHelper : MonoBehaviour {
    void Awake()
    {
        UIPlaySound button = gameObject.GetComponent<UIPlaySound>();
        if(button != null)
        {
            CSoundManager.instance.uiButtonSound.Add(button);
            button.volume = CSoundManager.instance.SFXVolume;
        }
    }
}
