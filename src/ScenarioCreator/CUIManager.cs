using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Scenario Creator's UI: one active screen (an editor panel or the title screen) and the
/// overlays shown above it (the taskbar, the sidebar, the dialogues and modals), all CGameScreens,
/// found by their object's name. The scene fills the lists; Start initialises every screen and
/// overlay, then shows the initial screen with the initial overlays.
/// </summary>
public class CUIManager : MonoBehaviour
{
	public static CUIManager instance;

	public List<CGameScreen> screens = new List<CGameScreen>();
	public List<CGameScreen> overlays = new List<CGameScreen>();

	public string initialScreen;
	public List<string> initialOverlays = new List<string>();

	private CGameScreen currentScreen;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		foreach (CGameScreen screen in screens)
		{
			screen.gameObject.SetActive(false);
			screen.Initialise();
		}
		foreach (CGameScreen overlay in overlays)
		{
			overlay.gameObject.SetActive(false);
			overlay.Initialise();
		}
		SetActiveScreen(initialScreen);
		foreach (string overlay in initialOverlays)
		{
			ShowOverlay(overlay);
		}
	}

	public CGameScreen GetScreen(string name)
	{
		return screens.Find(s => s.name == name);
	}

	public CGameScreen GetOverlay(string name)
	{
		return overlays.Find(o => o.name == name);
	}

	public CGameScreen GetCurrentScreen()
	{
		return currentScreen;
	}

	public bool IsActiveScreen(string name)
	{
		return currentScreen != null && currentScreen.name == name;
	}

	public void SetActiveScreen(string name)
	{
		CGameScreen screen = GetScreen(name);
		if (screen == null)
		{
			Debug.LogWarning("CUIManager: no screen " + name);
			return;
		}
		SetActiveScreen(screen);
	}

	/// <summary>The current screen is left (Exit, hidden) and the new one shown and entered.</summary>
	public void SetActiveScreen(CGameScreen screen)
	{
		if (currentScreen != null)
		{
			currentScreen.Exit();
			currentScreen.gameObject.SetActive(false);
		}
		currentScreen = screen;
		screen.gameObject.SetActive(true);
		screen.Enter();
	}

	/// <summary>Shows the overlay and enters it; fadeTime is the fade's length (-1 the overlay's own), and it shows at once here, where nothing is drawn.</summary>
	public void ShowOverlay(string name, float fadeTime = -1f)
	{
		CGameScreen overlay = GetOverlay(name);
		if (overlay == null)
		{
			Debug.LogWarning("CUIManager: no overlay " + name);
			return;
		}
		overlay.gameObject.SetActive(true);
		overlay.Enter();
	}

	public void HideOverlay(string name, float fadeTime = -1f)
	{
		CGameScreen overlay = GetOverlay(name);
		if (overlay != null && overlay.gameObject.activeSelf)
		{
			overlay.Exit();
			overlay.gameObject.SetActive(false);
		}
	}

	public void ShowOverlay(CGameScreen overlay, float fadeTime = -1f)
	{
		ShowOverlay(overlay.name);
	}

	public void HideOverlay(CGameScreen overlay, float fadeTime = -1f)
	{
		HideOverlay(overlay.name);
	}

	public void HideAllOverlays()
	{
		foreach (CGameScreen overlay in overlays)
		{
			HideOverlay(overlay.name);
		}
	}
}
