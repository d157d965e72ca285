using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs: each one is read when the manager wakes and written
/// back when it changes. It also keeps the objects that follow a setting (interface objects,
/// tooltips, dynamic and particle effects) and shows or hides them to match.
/// It must wake before any InterfaceRegister, TooltipBase or Registered*Effect.
/// </summary>
public class COptionsManager : MonoBehaviour
{
	public static COptionsManager instance;

	/// <summary>
	/// The program's current version. IsCurrentVersion compares it with the version stored by
	/// SetVersion, so the first start of a new version can be told apart.
	/// </summary>
	public string version = "1.0.0";

	/// <summary>
	/// Runtime flags that the game reads. The EState properties below set them and store them;
	/// a tutorial may set the flags directly for the length of a game.
	/// </summary>
	public bool mbAutoPause = true;
	public bool mbExtraPopups = true;
	public bool mbBackPause = true;
	public bool mbPityMode = false;

	/// <summary>
	/// Window, quality and video playback settings. The options screen edits the fields and then
	/// calls SavePrefs.
	/// </summary>
	public CVideoSettings videoSettings = new CVideoSettings();

	private const string PREF_VERSION = "Options_Version";
	private const string PREF_LOCALISATION_ACCEPTED = "Options_LocalisationAccepted";
	private const string PREF_AUTO_PAUSE = "Options_AutoPause";
	private const string PREF_EXTRA_POPUPS = "Options_ExtraPopups";
	private const string PREF_BACK_PAUSE = "Options_BackgroundPause";
	private const string PREF_PITY_MODE = "Options_PityMode";
	private const string PREF_TOOLTIPS = "Options_Tooltips";
	private const string PREF_INTERFACE = "Options_Interface";
	private const string PREF_DYNAMICS = "Options_Dynamics";
	private const string PREF_PARTICLES = "Options_Particles";
	private const string PREF_MOUSE_SENSITIVITY = "Options_MouseSensitivity";
	private const string PREF_KEY_SENSITIVITY = "Options_KeySensitivity";
	private const string PREF_SCREEN_WIDTH = "screen_width";
	private const string PREF_SCREEN_HEIGHT = "screen_height";
	private const string PREF_WINDOW_MODE = "Options_WindowMode";
	private const string PREF_ANISOTROPIC = "Options_Anisotropic";
	private const string PREF_VSYNC = "Options_VSync";
	private const string PREF_MSAA = "Options_MSAA";
	private const string PREF_TARGET_FPS = "Options_TargetFPS";
	private const string PREF_PLAY_VIDEO = "Options_PlayVideo";

	private EState meTooltips = EState.On;
	private EInterfaceType meInterfaceType = EInterfaceType.Standard;
	private float mfMouseSensitivity = 0.5f;
	private float mfKeySensitivity = 0.5f;

	private readonly SwitchedObjects interfaceObjects = new SwitchedObjects();
	private readonly SwitchedObjects dynamicsObjects = new SwitchedObjects();
	private readonly SwitchedObjects particlesObjects = new SwitchedObjects();
	private readonly List<TooltipBase> tooltips = new List<TooltipBase>();

	private void Awake()
	{
		instance = this;
		LoadPrefs();
	}

	#region Version and localisation notice

	/// <summary>
	/// True when the version stored by SetVersion is this program's version.
	/// </summary>
	public bool IsCurrentVersion()
	{
		return PlayerPrefs.GetString(PREF_VERSION, string.Empty) == version;
	}

	/// <summary>
	/// Stores this program's version, so IsCurrentVersion is true from now on.
	/// </summary>
	public void SetVersion()
	{
		PlayerPrefs.SetString(PREF_VERSION, version);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// True once the player has ticked the box on the translation notice.
	/// </summary>
	public bool IsLocalisationAccepted()
	{
		return PlayerPrefs.GetInt(PREF_LOCALISATION_ACCEPTED, 0) == 1;
	}

	public void SetLocalisationAccepted(bool accepted)
	{
		PlayerPrefs.SetInt(PREF_LOCALISATION_ACCEPTED, accepted ? 1 : 0);
		PlayerPrefs.Save();
	}

	#endregion

	#region Gameplay settings

	public EState AutoPause
	{
		get { return ToState(mbAutoPause); }
		set
		{
			mbAutoPause = value == EState.On;
			StoreState(PREF_AUTO_PAUSE, value);
		}
	}

	public EState ExtraPopups
	{
		get { return ToState(mbExtraPopups); }
		set
		{
			mbExtraPopups = value == EState.On;
			StoreState(PREF_EXTRA_POPUPS, value);
		}
	}

	/// <summary>
	/// On: the game pauses while its window is in the background.
	/// </summary>
	public EState BackgroundPause
	{
		get { return ToState(mbBackPause); }
		set
		{
			mbBackPause = value == EState.On;
			StoreState(PREF_BACK_PAUSE, value);
		}
	}

	public EState PityMode
	{
		get { return ToState(mbPityMode); }
		set
		{
			mbPityMode = value == EState.On;
			StoreState(PREF_PITY_MODE, value);
		}
	}

	/// <summary>
	/// Turns pity mode back off, as after a progress reset.
	/// </summary>
	public void ResetPityMode()
	{
		PityMode = EState.Off;
	}

	/// <summary>
	/// Off disables every registered tooltip except those set to ignore the options.
	/// </summary>
	public EState Tooltips
	{
		get { return meTooltips; }
		set
		{
			meTooltips = value;
			StoreState(PREF_TOOLTIPS, value);
			ApplyTooltips();
		}
	}

	public EInterfaceType InterfaceType
	{
		get { return meInterfaceType; }
		set
		{
			meInterfaceType = value;
			PlayerPrefs.SetInt(PREF_INTERFACE, (int)value);
			PlayerPrefs.Save();
			ApplyInterface();
		}
	}

	/// <summary>
	/// Camera sensitivity for the mouse, 0 to 1.
	/// </summary>
	public float mouseSensivity
	{
		get { return mfMouseSensitivity; }
		set
		{
			mfMouseSensitivity = Mathf.Clamp01(value);
			PlayerPrefs.SetFloat(PREF_MOUSE_SENSITIVITY, mfMouseSensitivity);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Camera sensitivity for the keys, 0 to 1.
	/// </summary>
	public float keySensivity
	{
		get { return mfKeySensitivity; }
		set
		{
			mfKeySensitivity = Mathf.Clamp01(value);
			PlayerPrefs.SetFloat(PREF_KEY_SENSITIVITY, mfKeySensitivity);
			PlayerPrefs.Save();
		}
	}

	#endregion

	#region Video effects

	/// <summary>
	/// Stored in videoSettings; setting it also shows or hides the registered dynamic effects.
	/// </summary>
	public EState ShowDynamics
	{
		get { return videoSettings.dynamicEffects; }
		set
		{
			videoSettings.dynamicEffects = value;
			StoreState(PREF_DYNAMICS, value);
			SetDynamics(value == EState.On);
		}
	}

	/// <summary>
	/// Stored in videoSettings; setting it also shows or hides the registered particle effects.
	/// </summary>
	public EState ShowParticles
	{
		get { return videoSettings.particleEffects; }
		set
		{
			videoSettings.particleEffects = value;
			StoreState(PREF_PARTICLES, value);
			SetParticles(value == EState.On);
		}
	}

	/// <summary>
	/// Shows or hides the dynamic effects without storing the choice.
	/// </summary>
	public void SetDynamics(bool show)
	{
		dynamicsObjects.SetShown(show);
	}

	/// <summary>
	/// Shows or hides the particle effects without storing the choice.
	/// </summary>
	public void SetParticles(bool show)
	{
		particlesObjects.SetShown(show);
	}

	#endregion

	#region Registration

	/// <summary>
	/// An object that belongs to the standard interface; it is hidden while the Lite interface is
	/// chosen.
	/// </summary>
	public void RegisterInterface(GameObject go)
	{
		interfaceObjects.Add(go, meInterfaceType == EInterfaceType.Standard);
	}

	public void AddDynamicsObject(GameObject go)
	{
		dynamicsObjects.Add(go, ShowDynamics == EState.On);
	}

	public void AddParticlesObject(GameObject go)
	{
		particlesObjects.Add(go, ShowParticles == EState.On);
	}

	public void RegisterTooltip(TooltipBase tooltip)
	{
		if (tooltip != null && !tooltips.Contains(tooltip))
		{
			tooltips.Add(tooltip);
			ApplyTooltip(tooltip);
		}
	}

	public void UnregisterTooltip(TooltipBase tooltip)
	{
		tooltips.Remove(tooltip);
	}

	#endregion

	#region Storage

	/// <summary>
	/// Writes every setting, including the video settings the options screen edits in place.
	/// </summary>
	public void SavePrefs()
	{
		PlayerPrefs.SetInt(PREF_AUTO_PAUSE, mbAutoPause ? 1 : 0);
		PlayerPrefs.SetInt(PREF_EXTRA_POPUPS, mbExtraPopups ? 1 : 0);
		PlayerPrefs.SetInt(PREF_BACK_PAUSE, mbBackPause ? 1 : 0);
		PlayerPrefs.SetInt(PREF_PITY_MODE, mbPityMode ? 1 : 0);
		PlayerPrefs.SetInt(PREF_TOOLTIPS, (int)meTooltips);
		PlayerPrefs.SetInt(PREF_INTERFACE, (int)meInterfaceType);
		PlayerPrefs.SetFloat(PREF_MOUSE_SENSITIVITY, mfMouseSensitivity);
		PlayerPrefs.SetFloat(PREF_KEY_SENSITIVITY, mfKeySensitivity);

		PlayerPrefs.SetInt(PREF_SCREEN_WIDTH, videoSettings.windowWidth);
		PlayerPrefs.SetInt(PREF_SCREEN_HEIGHT, videoSettings.windowHeight);
		PlayerPrefs.SetInt(PREF_WINDOW_MODE, (int)videoSettings.windowMode);
		PlayerPrefs.SetInt(PREF_ANISOTROPIC, (int)videoSettings.anisotropicFiltering);
		PlayerPrefs.SetInt(PREF_VSYNC, (int)videoSettings.vSync);
		PlayerPrefs.SetInt(PREF_MSAA, (int)videoSettings.msaaLevel);
		PlayerPrefs.SetInt(PREF_TARGET_FPS, (int)videoSettings.targetFps);
		PlayerPrefs.SetInt(PREF_DYNAMICS, (int)videoSettings.dynamicEffects);
		PlayerPrefs.SetInt(PREF_PARTICLES, (int)videoSettings.particleEffects);
		PlayerPrefs.SetInt(PREF_PLAY_VIDEO, (int)videoSettings.playVideo);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads every setting; a setting never stored keeps the value it starts with.
	/// </summary>
	private void LoadPrefs()
	{
		mbAutoPause = PlayerPrefs.GetInt(PREF_AUTO_PAUSE, mbAutoPause ? 1 : 0) == 1;
		mbExtraPopups = PlayerPrefs.GetInt(PREF_EXTRA_POPUPS, mbExtraPopups ? 1 : 0) == 1;
		mbBackPause = PlayerPrefs.GetInt(PREF_BACK_PAUSE, mbBackPause ? 1 : 0) == 1;
		mbPityMode = PlayerPrefs.GetInt(PREF_PITY_MODE, mbPityMode ? 1 : 0) == 1;
		meTooltips = (EState)PlayerPrefs.GetInt(PREF_TOOLTIPS, (int)meTooltips);
		meInterfaceType = (EInterfaceType)PlayerPrefs.GetInt(PREF_INTERFACE, (int)meInterfaceType);
		mfMouseSensitivity = Mathf.Clamp01(PlayerPrefs.GetFloat(PREF_MOUSE_SENSITIVITY, mfMouseSensitivity));
		mfKeySensitivity = Mathf.Clamp01(PlayerPrefs.GetFloat(PREF_KEY_SENSITIVITY, mfKeySensitivity));

		// The window size defaults to the current screen, and shares its keys with
		// CLetterboxCamera.
		videoSettings.windowWidth = PlayerPrefs.GetInt(PREF_SCREEN_WIDTH, Screen.width);
		videoSettings.windowHeight = PlayerPrefs.GetInt(PREF_SCREEN_HEIGHT, Screen.height);
		videoSettings.windowMode = (EWindowedType)PlayerPrefs.GetInt(PREF_WINDOW_MODE, (int)videoSettings.windowMode);
		videoSettings.anisotropicFiltering = (AnisotropicFiltering)PlayerPrefs.GetInt(PREF_ANISOTROPIC, (int)videoSettings.anisotropicFiltering);
		videoSettings.vSync = (EVSync)PlayerPrefs.GetInt(PREF_VSYNC, (int)videoSettings.vSync);
		videoSettings.msaaLevel = (EAntiAliasing)PlayerPrefs.GetInt(PREF_MSAA, (int)videoSettings.msaaLevel);
		videoSettings.targetFps = (ETargetFPS)PlayerPrefs.GetInt(PREF_TARGET_FPS, (int)videoSettings.targetFps);
		videoSettings.dynamicEffects = (EState)PlayerPrefs.GetInt(PREF_DYNAMICS, (int)videoSettings.dynamicEffects);
		videoSettings.particleEffects = (EState)PlayerPrefs.GetInt(PREF_PARTICLES, (int)videoSettings.particleEffects);
		videoSettings.playVideo = (EState)PlayerPrefs.GetInt(PREF_PLAY_VIDEO, (int)videoSettings.playVideo);
	}

	private static void StoreState(string key, EState value)
	{
		PlayerPrefs.SetInt(key, (int)value);
		PlayerPrefs.Save();
	}

	private static EState ToState(bool b)
	{
		return b ? EState.On : EState.Off;
	}

	#endregion

	#region Applying

	private void ApplyInterface()
	{
		interfaceObjects.SetShown(meInterfaceType == EInterfaceType.Standard);
	}

	private void ApplyTooltips()
	{
		tooltips.RemoveAll(t => t == null);
		for (int i = 0; i < tooltips.Count; i++)
		{
			ApplyTooltip(tooltips[i]);
		}
	}

	private void ApplyTooltip(TooltipBase tooltip)
	{
		tooltip.enabled = meTooltips == EState.On || tooltip.ignoreOptionsSettings;
	}

	#endregion

	/// <summary>
	/// Objects that a setting shows or hides. Hiding deactivates the active ones and remembers
	/// them; showing again reactivates only those, so objects that other code hid stay hidden.
	/// Objects destroyed since they were added are dropped.
	/// </summary>
	private class SwitchedObjects
	{
		private readonly List<GameObject> objects = new List<GameObject>();
		private readonly List<GameObject> hidden = new List<GameObject>();

		public void Add(GameObject go, bool show)
		{
			if (go == null || objects.Contains(go))
			{
				return;
			}
			objects.Add(go);
			if (!show)
			{
				Hide(go);
			}
		}

		public void SetShown(bool show)
		{
			objects.RemoveAll(go => go == null);
			hidden.RemoveAll(go => go == null);
			if (show)
			{
				for (int i = 0; i < hidden.Count; i++)
				{
					hidden[i].SetActive(true);
				}
				hidden.Clear();
			}
			else
			{
				for (int i = 0; i < objects.Count; i++)
				{
					Hide(objects[i]);
				}
			}
		}

		private void Hide(GameObject go)
		{
			if (go.activeSelf)
			{
				go.SetActive(false);
				hidden.Add(go);
			}
		}
	}
}
