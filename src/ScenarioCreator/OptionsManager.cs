using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current options and applies them at startup.
/// </summary>
public class OptionsManager : MonoBehaviour
{
	public static OptionsManager instance;
	OptionData currentOptions = new OptionData();

	List<UIPlaySound> soundsList = new List<UIPlaySound>();

	COptionsScreen optionsScreen;

	// Use this for initialization
    void Awake()
    {
        instance = this;

        currentOptions.LoadOptions();

		// The settings are applied one frame after Awake, not in Awake itself.
		StartCoroutine(CoInitialise());
    }

	IEnumerator CoInitialise()
	{		
		yield return null;

		Application.targetFrameRate = 60;
		Screen.SetResolution(currentOptions.screenWidth, currentOptions.screenHeight, currentOptions.fullscreen);	

		// This also saves the audio options, so startup writes back the loaded volume.
		instance.SetUISoundVolume(currentOptions.audioVolume);

        CLocalisationManager.ActiveLanguage = currentOptions.language;
	}

	/// <summary>
	/// Callers get the result of Clone, never the stored instance.
	/// </summary>
	public OptionData CopyOptions()
	{
		return currentOptions.Clone();
	}

	/// <summary>
	/// Stores and saves only. Resolution, volume and language are not re-applied here.
	/// </summary>
	public void SetOptions(OptionData data)
	{
		currentOptions = data.Clone();

		currentOptions.SaveOptions();		
	}

	/// <summary>
	/// Returns true when width, height or fullscreen differ from the current options.
	/// </summary>
	public bool CompairVideoOptions(OptionData targetOptions)
	{
		return targetOptions.screenWidth != currentOptions.screenWidth || targetOptions.screenHeight != currentOptions.screenHeight || targetOptions.fullscreen != currentOptions.fullscreen;
	}

	public bool AllowElvotixScenarioUpload 
	{ 
		get 
		{
			return currentOptions.allowElvotixScenarioUpload;
		}
	}

	public void SetAllowElvotixScenarioUpload(bool b)
	{
		currentOptions.allowElvotixScenarioUpload = b;

		currentOptions.SaveScenarioOptions();
	}

	public void SetUISoundVolume(float vol)
	{
		NGUITools.soundVolume = vol;
		currentOptions.audioVolume = vol;
		currentOptions.SaveAudioOptions();
	}

    /// <summary>
    /// Saves the language but does not change CLocalisationManager.ActiveLanguage.
    /// </summary>
    public void SetLanguage(string lang)
    {
        currentOptions.language = lang;
        currentOptions.SaveLanguageOptions();
    }
}
