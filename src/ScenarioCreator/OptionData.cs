/*
 * Holds display, audio, language and upload settings and stores them in Unity PlayerPrefs under
 * fixed string keys. LoadOptions reads every key and supplies a default when one is missing.
 * SaveOptions writes all of them, and each narrower Save method writes only its own group.
 * Booleans are stored as ints, with 1 for true.
 */
using UnityEngine;

public class OptionData
{
    public const int MIN_WIDTH = 800;
    public const int MIN_HEIGHT = 600;

    /// Current screen width
    public int screenWidth;

    /// Current screen height
    public int screenHeight;

    /// Current fullscreen mode
    public bool fullscreen;

    public float audioVolume;

    public string language;

    public bool allowElvotixScenarioUpload;


    /// Load the saved options, falling back to defaults
    public void LoadOptions()
    {
        // With no saved size, the current screen size becomes the default.
        screenWidth = PlayerPrefs.GetInt("screen_width", Screen.width);
        screenHeight = PlayerPrefs.GetInt("screen_height", Screen.height);
        // Default 0 means windowed unless fullscreen was saved.
        fullscreen = PlayerPrefs.GetInt("screen_full", 0) == 1;

        audioVolume = PlayerPrefs.GetFloat("audio_vol", 1f);

        language = PlayerPrefs.GetString("language", "English");

        // Default 1 means uploads are allowed until the player turns them off.
        allowElvotixScenarioUpload = PlayerPrefs.GetInt("allow_elvotix_upload", 1) == 1;
    }

    public void SaveOptions()
    {
        Debug.Log("SAVE OPTIONS");
        // These keys must match those in LoadOptions and the group Save methods, or saved values
        // will not be read back.
        PlayerPrefs.SetInt("screen_width", screenWidth);
        PlayerPrefs.SetInt("screen_height", screenHeight);
        PlayerPrefs.SetInt("screen_full", fullscreen ? 1 : 0);
        PlayerPrefs.SetFloat("audio_vol", audioVolume);
        PlayerPrefs.SetString("language", language);
        PlayerPrefs.SetInt("allow_elvotix_upload", allowElvotixScenarioUpload ? 1 : 0);
    }

    public void SaveAudioOptions()
    {
        PlayerPrefs.SetFloat("audio_vol", audioVolume);
    }

    public void SaveLanguageOptions()
    {
        PlayerPrefs.SetString("language", language);
    }

    public void SaveScenarioOptions()
    {
        PlayerPrefs.SetInt("allow_elvotix_upload", allowElvotixScenarioUpload ? 1 : 0);
    }

    public void SaveVideoOptions()
    {
        PlayerPrefs.SetInt("screen_width", screenWidth);
        PlayerPrefs.SetInt("screen_height", screenHeight);
        PlayerPrefs.SetInt("screen_full", fullscreen ? 1 : 0);
    }

    /// <summary>
    /// Copies every field so a settings screen can edit the copy and discard it. Any new field
    /// needs adding here and to the load and save methods.
    /// </summary>
    public OptionData Clone()
    {
        return new OptionData
        {
            screenWidth = screenWidth,
            screenHeight = screenHeight,
            fullscreen = fullscreen,
            audioVolume = audioVolume,
            language = language,
            allowElvotixScenarioUpload = allowElvotixScenarioUpload
        };
    }
}
