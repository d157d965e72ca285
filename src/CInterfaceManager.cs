using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game map and its views: country views, bubbles and the map's renderers.
/// The game tells it when a game is set up (InitialiseCountryViews), when a day has passed or the
/// player acted (UpdateInterface) and when the game ends (EndGame) or is thrown away (Cleanup);
/// in between it keeps the map in step with the model: one bubble per bonus icon of the game, one
/// map object per vehicle, the selected countries and the disease model.
/// </summary>
public partial class CInterfaceManager : MonoBehaviour
{
	public static CInterfaceManager instance;

	/// <summary>The renderers of the ports on the map, hidden outside a game.</summary>
	public List<Renderer> portRenderers = new List<Renderer>();

	/// <summary>The local player's disease: the map, the tooltips and the disease model show it.</summary>
	[System.NonSerialized]
	public Disease localPlayerDisease;

	/// <summary>Seconds a closed port or a destroyed map object keeps its closed look before it fades.</summary>
	public float closedDestroyedFadedDelay = 5f;

	/// <summary>What the last game's end unlocked, for the end screen that follows the result screen.</summary>
	public CUIManager.Unlock EndGameUnlock { get; private set; }

	/// <summary>
	/// True while zombies walk the world: a Necroa disease is in the game, or some disease has
	/// zombies. The tooltips then show the zombie figures.
	/// </summary>
	public static bool ZombiesActive
	{
		get
		{
			World world = World.instance;
			if (world == null)
			{
				return false;
			}
			foreach (Disease disease in world.diseases)
			{
				if (disease != null && (disease.diseaseType == Disease.EDiseaseType.NECROA || disease.totalZombie > 0))
				{
					return true;
				}
			}
			return false;
		}
	}

	private void Awake()
	{
		instance = this;
		HidePrefabs();
		if ((diseaseGeometryAnimations == null || diseaseGeometryAnimations.Length == 0) && diseaseCamera != null && diseaseCamera.diseaseGeometryAnimations != null)
		{
			diseaseGeometryAnimations = diseaseCamera.diseaseGeometryAnimations;
		}
	}

	/// <summary>
	/// While a game runs, new bubbles and vehicles join the map as soon as they are due, bubbles
	/// age in game time, and the objects of what left the game go.
	/// </summary>
	private void Update()
	{
		IGame game = CGameManager.game;
		if (game == null || World.instance == null || game.CurrentGameState != IGame.GameState.InProgress)
		{
			return;
		}
		SyncBubbles(game);
		SyncVehicles(game);
		AgeBubbles(game);
	}

	/// <summary>A click on a bubble counts for the frame it came in only.</summary>
	private void LateUpdate()
	{
		mbBubbleClick = false;
	}

	public void SetPortRendererState(bool state)
	{
		foreach (Renderer portRenderer in portRenderers)
		{
			portRenderer.enabled = state;
		}
	}

	#region Game lifecycle

	/// <summary>
	/// Readies the map for a game whose diseases are chosen: the country views are looked up
	/// again, every highlight and selection is cleared, and the disease model shows the local
	/// player's disease.
	/// </summary>
	public void InitialiseCountryViews()
	{
		RefreshCountryViews();
		SelectedCountryView = null;
		P2SelectedCountryView = null;
		P2IntentSelectedCountryView = null;
		HoverCountry = null;
		TabMode = EHudTabMode.NORMAL;
		highlightMode = null;
		foreach (CountryView view in countryViews.Values)
		{
			SetCountryHighlight(view, CountryView.EOverlayState.OFF);
		}

		IGame game = CGameManager.game;
		if (localPlayerDisease == null && game != null)
		{
			localPlayerDisease = game.GetMyDisease();
		}
		if (diseaseCamera != null)
		{
			diseaseCamera.Initialise();
			diseaseCameraReady = true;
			if (localPlayerDisease != null)
			{
				SetDiseaseGeometry(localPlayerDisease.diseaseType);
				UpdateDiseaseModel();
			}
		}
	}

	/// <summary>
	/// Readies the map for an online game: what a previous match left on it goes, and the other
	/// player's start country choices are cleared.
	/// </summary>
	public void SetupOnlineGame()
	{
		ClearBubbles();
		ClearMapObjects();
		P2SelectedCountryView = null;
		P2IntentSelectedCountryView = null;
		SetCountryHighlights();
	}

	/// <summary>
	/// The other player has left: their start country marks and bubble go, and the map shows the
	/// local player's selection only.
	/// </summary>
	public void MultiPlayerToSinglePlayer()
	{
		SetP2UserBubble(null);
		P2SelectedCountryView = null;
		P2IntentSelectedCountryView = null;
		SetCountryHighlights();
	}

	/// <summary>
	/// Refreshes the map from the model: after a game day or a player's action. New bubbles and
	/// vehicles that are due appear, the vampires move, the disease model follows the disease's
	/// evolution and the country state picture shows the selected country.
	/// </summary>
	public void UpdateInterface()
	{
		IGame game = CGameManager.game;
		if (game == null)
		{
			return;
		}
		if (localPlayerDisease == null)
		{
			localPlayerDisease = game.GetMyDisease();
		}
		if (World.instance != null && game.CurrentGameState == IGame.GameState.InProgress)
		{
			SyncBubbles(game);
			SyncVehicles(game);
			UpdateVampires();
		}
		UpdateDiseaseModel();
		UpdateCountryState();
	}

	/// <summary>The country state picture shows the selected country, or the world when none is.</summary>
	public void UpdateCountryState()
	{
		if (CountryStateCamera.instance == null)
		{
			return;
		}
		Country country = SelectedCountryView != null ? SelectedCountryView.GetCountry() : null;
		CountryStateCamera.instance.UpdateCountryState(country);
	}

	/// <summary>
	/// Empties the map after a game: bubbles, vehicles, vampires, nexus marks and ability objects
	/// go, selections and highlights are cleared and no disease is the local player's any more.
	/// </summary>
	public void Cleanup()
	{
		ClearBubbles();
		ClearMapObjects();
		foreach (TimedObject timedObject in aaObjects)
		{
			if (timedObject != null)
			{
				timedObject.CleanUp();
				Destroy(timedObject.gameObject);
			}
		}
		aaObjects.Clear();
		mpScaleObjects.Clear();

		foreach (CountryView view in countryViews.Values)
		{
			if (view != null)
			{
				view.SetOverlayState(CountryView.EOverlayState.OFF);
			}
		}
		SelectedCountryView = null;
		P2SelectedCountryView = null;
		P2IntentSelectedCountryView = null;
		HoverCountry = null;
		TabMode = EHudTabMode.NORMAL;
		highlightMode = null;
		mpTargetBubbleStart = null;
		splineStartPosition = Vector3.zero;
		mbBubbleClick = false;
		localPlayerDisease = null;

		if (diseaseCamera != null && diseaseCameraReady)
		{
			diseaseCamera.CleanUp();
		}
	}

	/// <summary>
	/// The game is over: the result screen shows the local player's disease (the winner when
	/// there is none) with the ending for the result; its continue button leads on to the end
	/// screen, which finds what the game unlocked in EndGameUnlock (the multiplayer end screen is
	/// given it directly).
	/// </summary>
	public void EndGame(IGame.GameType gameType, bool won, Disease winner, IGame.EndGameResult result, CUIManager.Unlock unlock)
	{
		if (unlock == null)
		{
			unlock = new CUIManager.Unlock();
			unlock.gameType = gameType;
		}
		EndGameUnlock = unlock;
		HoverCountry = null;
		ReleaseHeldGem();

		CUIManager ui = CUIManager.instance;
		if (ui == null)
		{
			return;
		}
		MultiplayerEndScreen multiplayerEndScreen = ui.GetScreen("MP_EndScreen") as MultiplayerEndScreen;
		if (multiplayerEndScreen != null)
		{
			multiplayerEndScreen.Unlocked = unlock;
		}

		Disease shown = localPlayerDisease != null ? localPlayerDisease : winner;
		CResultScreen resultScreen = ui.GetScreen("ResultScreen") as CResultScreen;
		if (resultScreen == null || shown == null)
		{
			// Nothing to show a result for: straight on to the end screen.
			if (CGameManager.IsMultiplayerGame)
			{
				Cleanup();
				ui.SetActiveScreen("MP_EndScreen");
			}
			else
			{
				ui.SetActiveScreen("EndScreen");
			}
			return;
		}
		// The ending art: 0 when the shown disease won (for the cure: the world is saved), 1 when
		// it lost (cured, wiped out, or the game was cut short).
		bool shownWon = won && (winner == null || winner == shown);
		ui.SetActiveScreen(resultScreen);
		resultScreen.SetEnding(shown, shownWon ? 0 : 1);
	}

	#endregion
}
