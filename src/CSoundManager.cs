using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effect playing and the three volumes (master, music, effects). The volumes are kept in
/// PlayerPrefs, each between 0 and 1; the music and effect volumes heard are their own volume times
/// the master volume. There is no audio device here: playing a sound records it as the last sound
/// played. The scene names its object "SoundManager" (UISliderSound finds it by that name).
/// </summary>
public class CSoundManager : MonoBehaviour
{
	public static CSoundManager instance;

	/// <summary>
	/// The interface's button sounds; their volume follows SFXVolume.
	/// </summary>
	public List<UIPlaySound> uiButtonSound = new List<UIPlaySound>();

	private const string PREF_MASTER = "Sound_MasterVolume";
	private const string PREF_MUSIC = "Sound_MusicVolume";
	private const string PREF_SFX = "Sound_SFXVolume";

	private float mfMasterVolume = 1f;
	private float mfMusicVolume = 1f;
	private float mfSFXVolume = 1f;

	/// <summary>
	/// The name of the last sound played, null before any.
	/// </summary>
	public string lastSFX { get; private set; }

	/// <summary>
	/// Whether the last sound played loops.
	/// </summary>
	public bool lastSFXLoop { get; private set; }

	/// <summary>
	/// The volume the last sound played at: its own volume times SFXVolume.
	/// </summary>
	public float lastSFXVolume { get; private set; }

	/// <summary>
	/// How many sounds have been played.
	/// </summary>
	public int sfxPlayedCount { get; private set; }

	private void Awake()
	{
		instance = this;
		mfMasterVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(PREF_MASTER, mfMasterVolume));
		mfMusicVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(PREF_MUSIC, mfMusicVolume));
		mfSFXVolume = Mathf.Clamp01(PlayerPrefs.GetFloat(PREF_SFX, mfSFXVolume));
	}

	public float MasterVolume
	{
		get { return mfMasterVolume; }
	}

	/// <summary>
	/// The music volume as set, before the master volume.
	/// </summary>
	public float MusicVolumeBase
	{
		get { return mfMusicVolume; }
	}

	/// <summary>
	/// The music volume heard.
	/// </summary>
	public float MusicVolume
	{
		get { return mfMusicVolume * mfMasterVolume; }
	}

	/// <summary>
	/// The effects volume as set, before the master volume.
	/// </summary>
	public float SFXVolumeBase
	{
		get { return mfSFXVolume; }
	}

	/// <summary>
	/// The effects volume heard.
	/// </summary>
	public float SFXVolume
	{
		get { return mfSFXVolume * mfMasterVolume; }
	}

	public void SetVolumeMaster(float volume)
	{
		mfMasterVolume = Mathf.Clamp01(volume);
		PlayerPrefs.SetFloat(PREF_MASTER, mfMasterVolume);
		PlayerPrefs.Save();
		UpdateButtonSounds();
	}

	public void SetVolumeMusic(float volume)
	{
		mfMusicVolume = Mathf.Clamp01(volume);
		PlayerPrefs.SetFloat(PREF_MUSIC, mfMusicVolume);
		PlayerPrefs.Save();
	}

	public void SetVolumeSFX(float volume)
	{
		mfSFXVolume = Mathf.Clamp01(volume);
		PlayerPrefs.SetFloat(PREF_SFX, mfSFXVolume);
		PlayerPrefs.Save();
		UpdateButtonSounds();
	}

	/// <summary>
	/// Plays a sound effect by name, at volume (0 to 1) times SFXVolume.
	/// </summary>
	public void PlaySFX(string name, bool loop = false, float volume = 1f)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		lastSFX = name;
		lastSFXLoop = loop;
		lastSFXVolume = Mathf.Clamp01(volume) * SFXVolume;
		sfxPlayedCount++;
	}

	private void UpdateButtonSounds()
	{
		uiButtonSound.RemoveAll(button => button == null);
		float volume = SFXVolume;
		for (int i = 0; i < uiButtonSound.Count; i++)
		{
			uiButtonSound[i].volume = volume;
		}
	}
}
