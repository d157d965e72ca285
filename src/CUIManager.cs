using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's UI: one active screen at a time, overlays shown above it, and a history of
/// breadcrumbs (screen plus its subscreens) that GoBack returns through. The scene fills the
/// screen and overlay lists and the shared confirm overlays; Start initialises them all and runs
/// the start flow: splash, loading screen, then the initial screen.
/// </summary>
public class CUIManager : MonoBehaviour
{
	/// <summary>
	/// What a finished game or a setup screen unlocked, for ShowUnlockPopup.
	/// </summary>
	public class Unlock
	{
		public Disease.EDiseaseType? disease;

		public Gene gene;

		/// <summary>
		/// The mode the unlock belongs to; cure modes use the cure overlay.
		/// </summary>
		public IGame.GameType gameType;
	}

	/// <summary>
	/// One history entry: a screen and the subscreens to show on it. A null list means the screen's
	/// initial subscreens.
	/// </summary>
	private class Breadcrumb
	{
		public IGameScreen screen;
		public List<IGameSubScreen> subScreens;
	}

	private const string SplashOverlayName = "Splash";
	private const string PauseScreenName = "PauseScreen";
	private const string MultiplayerPauseSubScreenName = "Pause_Sub_MP";
	private const string WorldScreenName = "WorldScreen";
	private const string GraphScreenName = "GraphScreen";
	private const string OpenScreenArgument = "OpenScreen-";

	/// <summary>
	/// The server's popup for the main menu (CGameManager.dynamicPopupText), beside its image.
	/// </summary>
	private const string DynamicPopupUrl = "http://cdn.gamestudio.example/plague/popup.json";

	/// <summary>
	/// Longest time the splash stays up; any key or click skips it sooner.
	/// </summary>
	private const float SplashDuration = 3f;

	public static CUIManager instance;

	public List<IGameScreen> screens = new List<IGameScreen>();
	public List<CGameOverlay> overlays = new List<CGameOverlay>();

	/// <summary>
	/// The screen shown once the splash and loading screen are done: the main menu.
	/// </summary>
	public IGameScreen initialScreen;

	public CConfirmOverlay redConfirmOverlay;
	public CConfirmOverlay redConfirmOverlayCure;
	public CConfirmOverlay redSingleButtonConfirmOverlay;
	public CConfirmOverlay standardConfirmOverlay;
	public CConfirmOverlay mobileConfirmOverlay;
	public CConfirmOverlay kickstarterConfirmOverlay;
	public CConfirmOverlay cureDLCOverlay;
	public CConfirmOverlay cureConfirmOverlay;

	/// <summary>
	/// Holds a CConfirmImageOverlay; callers cast it.
	/// </summary>
	public CConfirmOverlay redConfirmImageOverlay;

	public CPopupOverlay popupOverlay;

	/// <summary>
	/// The camera that draws the interface; callers cast rays through it and draw lines with it.
	/// </summary>
	public Camera NGUICamera;

	/// <summary>
	/// Set once the splash is up; the splash overlay then lets any input skip it.
	/// </summary>
	public bool canSkipVideo;

	/// <summary>
	/// Called with the new screen after every screen change.
	/// </summary>
	public Action<IGameScreen> onChangeScreen;

	private IGameScreen currentScreen;

	/// <summary>
	/// Counts screen changes, so a change can tell that a nested one (reloadHistory) took over.
	/// </summary>
	private int screenChanges;

	private readonly List<Breadcrumb> history = new List<Breadcrumb>();

	/// <summary>
	/// Overlays in the order they were shown through this manager; the last open one is on top.
	/// </summary>
	private readonly List<CGameOverlay> shownOverlays = new List<CGameOverlay>();

	/// <summary>
	/// Overlays still visible while they fade out; they already count as hidden.
	/// </summary>
	private readonly HashSet<CGameOverlay> closingOverlays = new HashSet<CGameOverlay>();

	private readonly Dictionary<UnityEngine.Object, Coroutine> fades = new Dictionary<UnityEngine.Object, Coroutine>();

	/// <summary>
	/// The server's popup, fetched from the start; the start flow waits for it before the initial screen.
	/// </summary>
	private WWW dynamicPopup;

	private void Awake()
	{
		instance = this;
		dynamicPopup = new WWW(DynamicPopupUrl);
	}

	/// <summary>
	/// Initialises every screen and overlay, hides them all, sets them up and starts the start flow.
	/// The shared confirm overlays join the overlay list if the scene left them out of it.
	/// </summary>
	private void Start()
	{
		CConfirmOverlay[] confirmOverlays = { redConfirmOverlay, redConfirmOverlayCure, redSingleButtonConfirmOverlay, standardConfirmOverlay, mobileConfirmOverlay, kickstarterConfirmOverlay, cureDLCOverlay, cureConfirmOverlay, redConfirmImageOverlay };
		foreach (CConfirmOverlay confirmOverlay in confirmOverlays)
		{
			if (confirmOverlay != null && !overlays.Contains(confirmOverlay))
			{
				overlays.Add(confirmOverlay);
			}
		}
		foreach (IGameScreen screen in screens)
		{
			if (screen == null)
			{
				Debug.LogError("CUIManager has a missing screen.");
				continue;
			}
			Run(screen.name + ".Initialise", screen.Initialise);
		}
		foreach (CGameOverlay overlay in overlays)
		{
			if (overlay == null)
			{
				Debug.LogError("CUIManager has a missing overlay.");
				continue;
			}
			Run(overlay.name + ".Initialise", overlay.Initialise);
		}
		// Hidden directly, not through SetActive, so no screen runs its show or hide logic yet.
		foreach (IGameScreen screen in screens)
		{
			if (screen != null)
			{
				screen.gameObject.SetActive(false);
			}
		}
		foreach (CGameOverlay overlay in overlays)
		{
			if (overlay != null)
			{
				overlay.gameObject.SetActive(false);
			}
		}
		SetupScreens();
		StartCoroutine(StartFlow());
	}

	/// <summary>
	/// The splash overlay until it is skipped or its time is up, then the loading screen for the
	/// length of its animation and until the server's popup is fetched (empty without a server),
	/// then the initial screen with an empty history.
	/// </summary>
	private IEnumerator StartFlow()
	{
		CGameOverlay splash = GetOverlay(SplashOverlayName);
		if (splash != null)
		{
			ShowOverlay(splash, 0f);
			canSkipVideo = true;
			float elapsed = 0f;
			while (IsOpen(splash) && elapsed < SplashDuration)
			{
				yield return null;
				elapsed += Time.unscaledDeltaTime;
			}
			if (IsOpen(splash))
			{
				HideOverlay(splash, 0f);
			}
		}
		CSplashLoadingScreen loadingScreen = CSplashLoadingScreen.instance;
		if (loadingScreen != null)
		{
			SetActiveScreen(loadingScreen, 0f, 0f, null);
			// Stepped here rather than started as its own coroutine, so the wait runs inside this one.
			IEnumerator animation = loadingScreen.AnimHasFinished();
			while (animation.MoveNext())
			{
				yield return animation.Current;
			}
		}
		yield return dynamicPopup;
		CGameManager.dynamicPopupText = string.IsNullOrEmpty(dynamicPopup.error) ? dynamicPopup.text : string.Empty;
		ClearHistory();
		if (initialScreen != null)
		{
			SetActiveScreen(initialScreen);
			OpenLaunchScreen();
		}
		else
		{
			Debug.LogError("CUIManager has no initial screen.");
		}
	}

	/// <summary>
	/// Opens the screen and subscreen (by class) that an "OpenScreen-&lt;screen&gt;:&lt;subscreen&gt;" launch
	/// argument names, as the Scenario Creator starts the game on the custom scenarios; Back returns
	/// to the initial screen.
	/// </summary>
	private void OpenLaunchScreen()
	{
		foreach (string argument in Environment.GetCommandLineArgs())
		{
			if (!argument.StartsWith(OpenScreenArgument))
			{
				continue;
			}
			string[] names = argument.Substring(OpenScreenArgument.Length).Split(':');
			IGameScreen screen = screens.Find(s => s != null && s.GetType().Name == names[0]);
			if (screen == null)
			{
				Debug.LogError("No screen " + names[0] + " to open");
				return;
			}
			IGameSubScreen subScreen = names.Length > 1 ? screen.subScreens.Find(s => s != null && s.GetType().Name == names[1]) : null;
			SaveBreadcrumbCurrent();
			SetActiveScreen(screen, -1f, -1f, subScreen != null ? new List<IGameSubScreen> { subScreen } : null);
			return;
		}
	}

	/// <summary>
	/// Resets every screen and overlay for a new game or a return to the menu.
	/// </summary>
	public void SetupScreens()
	{
		foreach (IGameScreen screen in screens)
		{
			if (screen != null)
			{
				Run(screen.name + ".Setup", screen.Setup);
			}
		}
		foreach (CGameOverlay overlay in overlays)
		{
			if (overlay != null)
			{
				Run(overlay.name + ".Setup", overlay.Setup);
			}
		}
	}

	/// <summary>
	/// One screen or overlay that fails to initialise or set up is logged, and the others still run.
	/// </summary>
	private static void Run(string what, Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			Debug.LogError(what + " failed: " + e);
		}
	}

	#region Screens

	/// <summary>
	/// The screen whose GameObject has this name, or null. A cure game shows the cure version of a
	/// screen (the name with "_Cure") where the scene has one, a versus or co-op game the network
	/// games' version (the name with "MP", as HUDScreenMP).
	/// </summary>
	public IGameScreen GetScreen(string name)
	{
		string version = CGameManager.IsCureGame ? "_Cure" : (CGameManager.IsMultiplayerGame ? "MP" : null);
		IGameScreen own = version != null && !name.EndsWith(version) ? screens.Find(screen => screen != null && screen.name == name + version) : null;
		return own ?? screens.Find(screen => screen != null && screen.name == name);
	}

	public IGameScreen GetCurrentScreen()
	{
		return currentScreen;
	}

	public bool IsActiveScreen(string name)
	{
		return currentScreen != null && (currentScreen.name == name || currentScreen == GetScreen(name));
	}

	public void SetActiveScreen(string name)
	{
		SetActiveScreen(FindScreen(name));
	}

	/// <summary>
	/// Shows the screen with its initial subscreens, using the screens' own fade times.
	/// </summary>
	public void SetActiveScreen(IGameScreen screen)
	{
		SetActiveScreen(screen, -1f, -1f, null, false);
	}

	public void SetActiveScreen(string name, float fadeOutTime, float fadeInTime, List<IGameSubScreen> subScreens)
	{
		SetActiveScreen(FindScreen(name), fadeOutTime, fadeInTime, subScreens, false);
	}

	public void SetActiveScreen(IGameScreen screen, float fadeOutTime, float fadeInTime, List<IGameSubScreen> subScreens)
	{
		SetActiveScreen(screen, fadeOutTime, fadeInTime, subScreens, false);
	}

	/// <summary>
	/// Hides the current screen and shows this one with the given subscreens (null: its initial
	/// ones). With reloadHistory the screen instead goes back to the last breadcrumb. A negative
	/// time uses the screen's own mfFadeOutTime or mfFadeInTime; no time above zero means no fade.
	/// The old screen fades out while the new one fades in; the new one is current at once.
	/// </summary>
	public void SetActiveScreen(IGameScreen screen, float fadeOutTime, float fadeInTime, List<IGameSubScreen> subScreens, bool reloadHistory)
	{
		if (screen == null)
		{
			Debug.LogError("CUIManager.SetActiveScreen: no screen.");
			return;
		}
		int change = ++screenChanges;
		IGameScreen previous = currentScreen;
		currentScreen = screen;
		if (previous != null && previous != screen)
		{
			StopFade(previous);
			float outTime = fadeOutTime < 0f ? previous.mfFadeOutTime : fadeOutTime;
			if (outTime > 0f && previous.mainPanel != null)
			{
				StartFade(previous, previous.Alpha, 0f, outTime, alpha => previous.Alpha = alpha, () =>
				{
					if (previous != currentScreen)
					{
						previous.SetActive(false);
					}
				});
			}
			else
			{
				previous.SetActive(false);
			}
		}
		StopFade(screen);
		// Missing subscreens are dropped: a null entry would make the screen hide the others.
		screen.overrideSubScreens = subScreens != null ? subScreens.FindAll(subScreen => subScreen != null) : null;
		screen.reloadHistory = reloadHistory;
		screen.SetActive(true);
		// The override lasts one activation, also when SetActive returned early to reload history.
		screen.overrideSubScreens = null;
		if (change != screenChanges)
		{
			// GoBack, reached through reloadHistory, already made its own change.
			return;
		}
		float inTime = fadeInTime < 0f ? screen.mfFadeInTime : fadeInTime;
		if (screen.mainPanel != null)
		{
			if (inTime > 0f && previous != screen)
			{
				StartFade(screen, 0f, 1f, inTime, alpha => screen.Alpha = alpha, null);
			}
			else
			{
				screen.Alpha = 1f;
			}
		}
		if (onChangeScreen != null)
		{
			onChangeScreen(screen);
		}
	}

	/// <summary>
	/// Makes the subscreen the active one of its category. A subscreen of another screen switches to
	/// that screen, showing this subscreen.
	/// </summary>
	public void SetSubScreen(IGameSubScreen subScreen)
	{
		if (subScreen == null)
		{
			Debug.LogError("CUIManager.SetSubScreen: no subscreen.");
			return;
		}
		IGameScreen screen = subScreen.gameScreen != null ? subScreen.gameScreen : currentScreen;
		if (screen == null)
		{
			Debug.LogError("CUIManager.SetSubScreen: " + subScreen.name + " has no screen.");
			return;
		}
		if (screen == currentScreen)
		{
			screen.SetActiveSubScreen(subScreen);
		}
		else
		{
			SetActiveScreen(screen, -1f, -1f, new List<IGameSubScreen> { subScreen });
		}
	}

	public void OpenPauseScreen(bool saveBreadcrumb)
	{
		if (saveBreadcrumb)
		{
			SaveBreadcrumbCurrent();
		}
		SetActiveScreen(PauseScreenName);
	}

	/// <summary>
	/// The pause screen with its multiplayer subscreen instead of the single-player one.
	/// </summary>
	public void OpenMultiplayerPauseScreen(bool saveBreadcrumb)
	{
		IGameScreen screen = FindScreen(PauseScreenName);
		if (screen == null)
		{
			return;
		}
		if (saveBreadcrumb)
		{
			SaveBreadcrumbCurrent();
		}
		IGameSubScreen subScreen = screen.GetSubScreen(MultiplayerPauseSubScreenName);
		if (subScreen == null)
		{
			Debug.LogError(PauseScreenName + " has no subscreen " + MultiplayerPauseSubScreenName + ".");
		}
		SetActiveScreen(screen, -1f, -1f, subScreen != null ? new List<IGameSubScreen> { subScreen } : null);
	}

	/// <summary>
	/// The world screen, with a breadcrumb so Back returns to where it was opened.
	/// </summary>
	public void OpenWorldScreen()
	{
		IGameScreen screen = FindScreen(WorldScreenName);
		if (screen == null)
		{
			return;
		}
		SaveBreadcrumbCurrent();
		SetActiveScreen(screen);
	}

	/// <summary>Opens the country screen on a country, seen by a disease; a breadcrumb is saved so Back returns.</summary>
	public void OpenCountryScreen(Country country, Disease disease)
	{
		CCountryScreen screen = GetScreen("CountryScreen") as CCountryScreen;
		if (screen == null)
		{
			return;
		}
		SaveBreadcrumbCurrent();
		screen.SetCountry(country, disease);
		SetActiveScreen(screen);
	}

	/// <summary>
	/// The graph screen showing only the named graph ("Population", "Disease", ...). It leaves
	/// through GoBack, so a breadcrumb is saved first.
	/// </summary>
	public void OpenGraphScreen(string graph)
	{
		IGameScreen screen = FindScreen(GraphScreenName);
		if (screen == null)
		{
			return;
		}
		SaveBreadcrumbCurrent();
		SetActiveScreen(screen);
		SinglePlayerGraphScreen singlePlayerGraphs = screen as SinglePlayerGraphScreen;
		MultiPlayerGraphScreen multiPlayerGraphs = screen as MultiPlayerGraphScreen;
		if (singlePlayerGraphs != null)
		{
			singlePlayerGraphs.SetGraphExclusive(graph);
		}
		else if (multiPlayerGraphs != null)
		{
			multiPlayerGraphs.SetGraphExclusive(graph);
		}
		else
		{
			Debug.LogError("CUIManager.OpenGraphScreen: " + GraphScreenName + " is not a graph screen");
		}
	}

	private IGameScreen FindScreen(string name)
	{
		IGameScreen screen = GetScreen(name);
		if (screen == null)
		{
			Debug.LogError("CUIManager has no screen " + name + ".");
		}
		return screen;
	}

	#endregion

	#region History

	/// <summary>
	/// Pushes a history entry. The list is copied, so callers may reuse it.
	/// </summary>
	public void SaveBreadcrumb(IGameScreen screen, List<IGameSubScreen> subScreens)
	{
		if (screen == null)
		{
			Debug.LogError("CUIManager.SaveBreadcrumb: no screen.");
			return;
		}
		Breadcrumb breadcrumb = new Breadcrumb();
		breadcrumb.screen = screen;
		breadcrumb.subScreens = subScreens != null ? subScreens.FindAll(subScreen => subScreen != null) : null;
		history.Add(breadcrumb);
	}

	/// <summary>
	/// Pushes the current screen with the active subscreen of each of its categories. With none
	/// active, going back shows the screen's initial subscreens.
	/// </summary>
	public void SaveBreadcrumbCurrent()
	{
		if (currentScreen == null)
		{
			return;
		}
		List<IGameSubScreen> active = new List<IGameSubScreen>();
		foreach (IGameSubScreen subScreen in currentScreen.subScreens)
		{
			if (subScreen != null && !active.Contains(subScreen) && currentScreen.GetActiveSubScreen(subScreen.category) == subScreen)
			{
				active.Add(subScreen);
			}
		}
		SaveBreadcrumb(currentScreen, active.Count > 0 ? active : null);
	}

	/// <summary>
	/// Pops the last history entry and shows its screen and subscreens. With no history it stays.
	/// </summary>
	public void GoBack()
	{
		if (history.Count == 0)
		{
			Debug.Log("CUIManager.GoBack: no history.");
			return;
		}
		Breadcrumb breadcrumb = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		SetActiveScreen(breadcrumb.screen, -1f, -1f, breadcrumb.subScreens, false);
	}

	public void ClearHistory()
	{
		history.Clear();
	}

	#endregion

	#region Overlays

	/// <summary>
	/// The overlay whose GameObject has this name, or null.
	/// </summary>
	public CGameOverlay GetOverlay(string name)
	{
		return overlays.Find(overlay => overlay != null && overlay.name == name);
	}

	public void ShowOverlay(string name)
	{
		ShowOverlay(FindOverlay(name), -1f);
	}

	public void ShowOverlay(string name, float fadeInTime)
	{
		ShowOverlay(FindOverlay(name), fadeInTime);
	}

	public void ShowOverlay(CGameOverlay overlay)
	{
		ShowOverlay(overlay, -1f);
	}

	/// <summary>
	/// Shows the overlay on top of the others. A negative time uses the overlay's mfFadeInTime; a
	/// fade needs a UIPanel on the overlay. Showing an open overlay again refreshes it.
	/// </summary>
	public void ShowOverlay(CGameOverlay overlay, float fadeInTime)
	{
		if (overlay == null)
		{
			Debug.LogError("CUIManager.ShowOverlay: no overlay.");
			return;
		}
		StopFade(overlay);
		closingOverlays.Remove(overlay);
		shownOverlays.Remove(overlay);
		shownOverlays.Add(overlay);
		overlay.SetActive(true);
		UIPanel overlayPanel = overlay.GetComponent<UIPanel>();
		if (overlayPanel != null)
		{
			float time = fadeInTime < 0f ? overlay.mfFadeInTime : fadeInTime;
			if (time > 0f)
			{
				StartFade(overlay, 0f, 1f, time, alpha => overlayPanel.alpha = alpha, null);
			}
			else
			{
				overlayPanel.alpha = 1f;
			}
		}
	}

	public void HideOverlay(string name)
	{
		HideOverlay(FindOverlay(name), -1f);
	}

	public void HideOverlay(string name, float fadeOutTime)
	{
		HideOverlay(FindOverlay(name), fadeOutTime);
	}

	public void HideOverlay(CGameOverlay overlay)
	{
		HideOverlay(overlay, -1f);
	}

	/// <summary>
	/// Hides the overlay; hiding a hidden one does nothing. A negative time uses the overlay's
	/// mfFadeOutTime. While it fades out it already counts as hidden.
	/// </summary>
	public void HideOverlay(CGameOverlay overlay, float fadeOutTime)
	{
		if (overlay == null)
		{
			return;
		}
		shownOverlays.Remove(overlay);
		if (!IsOpen(overlay))
		{
			return;
		}
		UIPanel overlayPanel = overlay.GetComponent<UIPanel>();
		float time = fadeOutTime < 0f ? overlay.mfFadeOutTime : fadeOutTime;
		if (time > 0f && overlayPanel != null)
		{
			closingOverlays.Add(overlay);
			StartFade(overlay, overlayPanel.alpha, 0f, time, alpha => overlayPanel.alpha = alpha, () =>
			{
				closingOverlays.Remove(overlay);
				overlay.SetActive(false);
				// Back to opaque, so showing it again without a fade is visible.
				overlayPanel.alpha = 1f;
			});
		}
		else
		{
			StopFade(overlay);
			overlay.SetActive(false);
		}
	}

	public void HideAllOverlays()
	{
		List<CGameOverlay> open = new List<CGameOverlay>(shownOverlays);
		foreach (CGameOverlay overlay in overlays)
		{
			if (overlay != null && !open.Contains(overlay))
			{
				open.Add(overlay);
			}
		}
		foreach (CGameOverlay overlay in open)
		{
			HideOverlay(overlay, -1f);
		}
	}

	public bool IsActiveOverlay(string name)
	{
		return IsOpen(GetOverlay(name));
	}

	/// <summary>
	/// The topmost open overlay: the last one shown through this manager that is still open, else
	/// the last open one in the overlay list (opened by its own SetActive).
	/// </summary>
	public bool GetOpenOverlay(out CGameOverlay overlay)
	{
		for (int i = shownOverlays.Count - 1; i >= 0; i--)
		{
			if (IsOpen(shownOverlays[i]))
			{
				overlay = shownOverlays[i];
				return true;
			}
		}
		for (int i = overlays.Count - 1; i >= 0; i--)
		{
			if (IsOpen(overlays[i]))
			{
				overlay = overlays[i];
				return true;
			}
		}
		overlay = null;
		return false;
	}

	/// <summary>
	/// Open means its GameObject is active and it is not fading out, so overlays that show or hide
	/// themselves through SetActive are seen too.
	/// </summary>
	private bool IsOpen(CGameOverlay overlay)
	{
		return overlay != null && overlay.gameObject.activeSelf && !closingOverlays.Contains(overlay);
	}

	private CGameOverlay FindOverlay(string name)
	{
		CGameOverlay overlay = GetOverlay(name);
		if (overlay == null)
		{
			Debug.LogError("CUIManager has no overlay " + name + ".");
		}
		return overlay;
	}

	#endregion

	#region Confirm overlays

	/// <summary>
	/// Fills the confirm overlay with localisation keys and shows it. Button A is the first button
	/// with the first callback; a null button text hides that button. The overlay hides itself
	/// before it calls back.
	/// </summary>
	public void LocalisedConfirmOverlay(CConfirmOverlay overlay, string title, string text, string buttonA, string buttonB, Action callbackA, Action callbackB = null)
	{
		RawConfirmOverlay(overlay, Localise(title), Localise(text), Localise(buttonA), Localise(buttonB), callbackA, callbackB);
	}

	/// <summary>
	/// Fills the confirm overlay with the texts as given and shows it; see LocalisedConfirmOverlay.
	/// </summary>
	public void RawConfirmOverlay(CConfirmOverlay overlay, string title, string text, string buttonA, string buttonB, Action callbackA, Action callbackB)
	{
		if (overlay == null)
		{
			Debug.LogError("CUIManager: no confirm overlay for " + title + ".");
			return;
		}
		overlay.Title = title;
		overlay.Body = text ?? string.Empty;
		overlay.ButtonTextA = buttonA;
		overlay.ButtonTextB = buttonB;
		overlay.ACallback = callbackA != null ? new CConfirmOverlay.PressDelegate(callbackA) : null;
		overlay.BCallback = callbackB != null ? new CConfirmOverlay.PressDelegate(callbackB) : null;
		// A shared overlay may still hold the settings of its last use.
		overlay.UpdateCallback = null;
		overlay.IsEscapeable = true;
		overlay.blockButtonA = false;
		overlay.blockButtonB = false;
		ShowOverlay(overlay);
	}

	/// <summary>
	/// Tells the player what was unlocked, with a single OK button: title "FE_Unlock_Popup_Title",
	/// text "FE_Unlock_Popup_Disease_" + the disease type. Cure modes use the cure overlay.
	/// </summary>
	public void ShowUnlockPopup(Unlock unlock)
	{
		if (unlock == null || (!unlock.disease.HasValue && unlock.gene == null))
		{
			return;
		}
		bool cure = unlock.gameType == IGame.GameType.Cure || unlock.gameType == IGame.GameType.CureTutorial;
		CConfirmOverlay overlay = cure ? redConfirmOverlayCure : redSingleButtonConfirmOverlay;
		if (overlay == null)
		{
			overlay = redConfirmOverlay;
		}
		if (unlock.disease.HasValue)
		{
			// A gene unlocked with the disease is shown next.
			Unlock gene = unlock.gene != null ? new Unlock() { gene = unlock.gene, gameType = unlock.gameType } : null;
			LocalisedConfirmOverlay(overlay, "FE_Unlock_Popup_Title", "FE_Unlock_Popup_Disease_" + unlock.disease.Value, "OK", null, gene != null ? () => ShowUnlockPopup(gene) : (Action)null);
		}
		else
		{
			RawConfirmOverlay(overlay, Localise("FE_Unlock_Popup_Title"), Localise(unlock.gene.geneName), Localise("OK"), null, null, null);
		}
	}

	private static string Localise(string key)
	{
		return string.IsNullOrEmpty(key) ? key : CLocalisationManager.GetText(key);
	}

	#endregion

	#region Hover

	/// <summary>
	/// True while the mouse is over a UI object.
	/// </summary>
	public bool IsHovering()
	{
		return UICamera.hoveredObject != null;
	}

	/// <summary>
	/// The UI object under the mouse, or null.
	/// </summary>
	public GameObject GetHover()
	{
		return UICamera.hoveredObject;
	}

	#endregion

	#region Fades

	private void StartFade(UnityEngine.Object target, float from, float to, float time, Action<float> setAlpha, Action onDone)
	{
		StopFade(target);
		fades[target] = StartCoroutine(Fade(target, from, to, time, setAlpha, onDone));
	}

	private void StopFade(UnityEngine.Object target)
	{
		Coroutine fade;
		if (fades.TryGetValue(target, out fade))
		{
			fades.Remove(target);
			if (fade != null)
			{
				StopCoroutine(fade);
			}
		}
	}

	/// <summary>
	/// Moves the alpha from one value to the other over unscaled time, so fades run while the game
	/// is paused.
	/// </summary>
	private IEnumerator Fade(UnityEngine.Object target, float from, float to, float time, Action<float> setAlpha, Action onDone)
	{
		float elapsed = 0f;
		setAlpha(from);
		while (elapsed < time)
		{
			yield return null;
			elapsed += Time.unscaledDeltaTime;
			setAlpha(Mathf.Lerp(from, to, elapsed / time));
		}
		fades.Remove(target);
		if (onDone != null)
		{
			onDone();
		}
	}

	#endregion
}
