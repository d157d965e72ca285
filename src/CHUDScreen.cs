using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game screen over the world map ("HUDScreen"). It shows the world's popup messages one at
/// a time, selects the clicked country for the context bar, and aims the active ability, gem or
/// flight chosen on the ability bar: HudInterfaceMode says what the next click on the map does.
/// </summary>
public class CHUDScreen : BaseMapScreen
{
	public static CHUDScreen instance;

	[Header("HUD")]
	public CHUDAbilitySubScreen abilitySubscreen;

	public CHUDGemSubScreen gemSubscreen;

	/// <summary>Shows the world's popup messages.</summary>
	public CHUDPopupSubScreen popupSubscreen;

	/// <summary>The multiplayer chat; null in single player.</summary>
	public CChatOverlay chatOverlay;

	/// <summary>The co-op progress bar; null outside co-op.</summary>
	public CoopBar coopBar;

	/// <summary>The versus bar of both diseases' figures; null outside the network games' HUD.</summary>
	public GeneticDominanceBar dominanceBar;

	[Header("Status")]
	public UILabel dateLabel;

	/// <summary>The local disease's DNA points.</summary>
	public UILabel dnaLabel;

	/// <summary>How far the world's cure is, in percent.</summary>
	public UILabel cureLabel;

	/// <summary>The speed buttons: pause (speed 0) and speeds 1 to 3, as the INPUT_SPEED keys.</summary>
	[Header("Speed")]
	public UIButton buttonSpeedPause;

	public UIButton buttonSpeed1;

	public UIButton buttonSpeed2;

	public UIButton buttonSpeed3;

	/// <summary>The news ticker: the world's news items one after another.</summary>
	[Header("News")]
	public NewsItemObject newsTicker;

	/// <summary>The news so far, grouped by date; buttonNews opens and closes it.</summary>
	public NewsHistory newsHistory;

	public UIButton buttonNews;

	/// <summary>The game's news stories taken into the history, and shown on the ticker.</summary>
	private int collectedNews;

	private int tickerNews;

	private EHudMode hudInterfaceMode = EHudMode.Normal;

	/// <summary>The first country and point of a two-click ability (a horde, a flight).</summary>
	private Country abilitySource;

	private Vector3 abilitySourcePosition;

	/// <summary>The popup message on screen, or null.</summary>
	private PopupMessage shownMessage;

	/// <summary>Whether showing shownMessage paused the game.</summary>
	private bool pausedForPopup;

	private int refreshedTurn = -1;

	/// <summary>The game the chat was set up for.</summary>
	private IGame chatGame;

	/// <summary>
	/// What the next click on the map does. Setting a mode clears the half-made choice of a
	/// two-click ability.
	/// </summary>
	public EHudMode HudInterfaceMode
	{
		get
		{
			return hudInterfaceMode;
		}
		set
		{
			if (hudInterfaceMode != value)
			{
				abilitySource = null;
			}
			hudInterfaceMode = value;
		}
	}

	private void Awake()
	{
		instance = this;
	}

	public override void Initialise()
	{
		instance = this;
		enableZoomCamera = true;
		base.Initialise();
		EventDelegate.Set(buttonSpeedPause.onClick, () => SetSpeed(0));
		EventDelegate.Set(buttonSpeed1.onClick, () => SetSpeed(1));
		EventDelegate.Set(buttonSpeed2.onClick, () => SetSpeed(2));
		EventDelegate.Set(buttonSpeed3.onClick, () => SetSpeed(3));
		EventDelegate.Set(buttonNews.onClick, ToggleNews);
		CActionManager.instance.AddListener("INPUT_SPEED1", type => SpeedKey(type, 1), gameObject);
		CActionManager.instance.AddListener("INPUT_SPEED2", type => SpeedKey(type, 2), gameObject);
		CActionManager.instance.AddListener("INPUT_SPEED3", type => SpeedKey(type, 3), gameObject);
		// Escape opens the pause screen, as on the start country screen; popups and overlays over
		// the HUD listen with higher priorities and take it first.
		CActionManager.instance.AddListener("INPUT_EXIT", PressExit, gameObject, 0);
		newsTicker.onFinishMovement = ShowNextNews;
	}

	/// <summary>
	/// A new game starts with the HUD in its normal mode, no popup on screen and the context bar
	/// on the world.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		foreach (IGameSubScreen subScreen in subScreens)
		{
			CHUDContextSubScreen context = subScreen as CHUDContextSubScreen;
			if (context != null)
			{
				context.SetContextWorld();
			}
		}
		hudInterfaceMode = EHudMode.Normal;
		abilitySource = null;
		shownMessage = null;
		pausedForPopup = false;
		refreshedTurn = -1;
		collectedNews = 0;
		tickerNews = 0;
		newsTicker.StopNewsItem();
		newsHistory.CleanUp();
		newsHistory.Init();
		ShowChat();
	}

	/// <summary>
	/// The chat of a game against another player: shown, and set up for that game (a chat left
	/// on by the game before listens to it no more) the first time the HUD shows it, so showing
	/// the HUD again keeps its conversation; hidden otherwise.
	/// </summary>
	private void ShowChat()
	{
		bool chat = CGameManager.game != null && CGameManager.IsMultiplayerGame && !CGameManager.IsAIGame;
		if (chatOverlay != null)
		{
			chatOverlay.gameObject.SetActive(chat);
			if (chat && chatGame != CGameManager.game)
			{
				chatGame = CGameManager.game;
				chatOverlay.Init(CGameManager.game);
				chatOverlay.Clear();
			}
		}
	}

	public override void SetActive(bool b)
	{
		if (b)
		{
			// A Simian Flu game's context bar is the one with the apes' view, a Necroa game's the one with the zombies, in the plain one's place.
			IGameSubScreen apeContext = subScreens.Find(subScreen => subScreen is CHUDSimianContextSubScreen);
			if (apeContext != null)
			{
				Disease.EDiseaseType? type = CGameManager.localPlayerInfo != null && CGameManager.localPlayerInfo.disease != null ? CGameManager.localPlayerInfo.disease.diseaseType : (Disease.EDiseaseType?)null;
				System.Type context = type == Disease.EDiseaseType.SIMIAN_FLU ? typeof(CHUDSimianContextSubScreen) : type == Disease.EDiseaseType.NECROA ? typeof(CHUDNecroaSubScreen) : typeof(CHUDContextSubScreen);
				initialSubScreens.RemoveAll(subScreen => subScreen.category == apeContext.category);
				initialSubScreens.Add(subScreens.Find(subScreen => subScreen.GetType() == context));
			}
		}
		base.SetActive(b);
		if (b)
		{
			// The shown HUD (the classic, the cure or the network games' one) is the instance.
			instance = this;
			if (coopBar != null)
			{
				coopBar.gameObject.SetActive(CGameManager.IsCoopMPGame);
			}
			ShowChat();
			if (dominanceBar != null)
			{
				dominanceBar.gameObject.SetActive(CGameManager.IsVersusMPGame);
			}
			Refresh();
		}
		else
		{
			Default();
		}
	}

	/// <summary>
	/// Redraws the subscreens and the versus or co-op bar (with its lab bar) once per game day, and
	/// shows the next waiting popup message.
	/// </summary>
	private void Update()
	{
		World world = World.instance;
		if (world == null || CGameManager.game == null)
		{
			return;
		}
		if (world.DiseaseTurn != refreshedTurn)
		{
			refreshedTurn = world.DiseaseTurn;
			Refresh();
			if (dominanceBar != null && dominanceBar.gameObject.activeSelf)
			{
				dominanceBar.Refresh();
			}
			if (coopBar != null && coopBar.gameObject.activeSelf)
			{
				coopBar.Refresh();
				// Its lab bar, once the co-op game has set it up (CoopLabBar.Setup shows it).
				CoopLabBar labBar = coopBar.GetComponentInChildren<CoopLabBar>();
				if (labBar != null)
				{
					labBar.Refresh();
				}
			}
		}
		RefreshStatus();
		CollectNews();
		ShowNextPopup();
	}

	/// <summary>
	/// The date, the local disease's DNA points and the cure's progress as the game has them now.
	/// </summary>
	private void RefreshStatus()
	{
		Disease disease = CGameManager.localPlayerInfo != null ? CGameManager.localPlayerInfo.disease : null;
		dateLabel.text = CGameManager.GetDisplayDate();
		if (disease == null)
		{
			return;
		}
		dnaLabel.text = disease.evoPoints.ToString();
		cureLabel.text = Mathf.FloorToInt(Mathf.Clamp01(disease.cureCompletePercent) * 100f) + "%";
	}

	/// <summary>
	/// The player's speed: 0 pauses. Only a single-player game in progress takes it here; a network
	/// game agrees its speed through its own SetSpeed.
	/// </summary>
	public void SetSpeed(int speed)
	{
		IGame game = CGameManager.game;
		if (game == null || game.CurrentGameState != IGame.GameState.InProgress || game.IsReplayActive)
		{
			return;
		}
		game.SetSpeed(speed);
	}

	private void SpeedKey(CActionManager.ActionType type, int speed)
	{
		if (type == CActionManager.ActionType.BUTTON_DOWN)
		{
			SetSpeed(speed);
		}
	}

	private void PressExit(CActionManager.ActionType type)
	{
		if (type != CActionManager.ActionType.BUTTON_DOWN)
		{
			return;
		}
		if (hudInterfaceMode != EHudMode.Normal)
		{
			Default();
		}
		else if (CGameManager.IsMultiplayerGame)
		{
			CUIManager.instance.OpenMultiplayerPauseScreen(true);
		}
		else
		{
			CUIManager.instance.OpenPauseScreen(false);
		}
	}

	private void ToggleNews()
	{
		newsHistory.ToggleNews();
	}

	/// <summary>
	/// The game's news stories not seen yet go to the news history under their own day's date; the
	/// ticker shows the next one when it is free.
	/// </summary>
	private void CollectNews()
	{
		List<IGame.NewsItem> stories = CGameManager.game.gameHistory.NewsStories;
		if (collectedNews > stories.Count)
		{
			collectedNews = tickerNews = 0;
		}
		while (collectedNews < stories.Count)
		{
			newsHistory.AddNewsHistory(stories[collectedNews], CGameManager.GetDisplayDate(stories[collectedNews].turn));
			collectedNews++;
			newsHistory.Reposition();
		}
		if (!newsTicker.IsDisplaying)
		{
			ShowNextNews();
		}
	}

	/// <summary>The next news story on the ticker, if one waits.</summary>
	private void ShowNextNews()
	{
		List<IGame.NewsItem> stories = CGameManager.game != null ? CGameManager.game.gameHistory.NewsStories : null;
		if (stories != null && tickerNews < stories.Count)
		{
			newsTicker.SetNewsItem(stories[tickerNews++]);
		}
	}

	/// <summary>
	/// Back to the normal mode: no ability, gem or route being aimed.
	/// </summary>
	public void Default()
	{
		HudInterfaceMode = EHudMode.Normal;
		if (abilitySubscreen != null)
		{
			abilitySubscreen.AbilityExit();
		}
		if (gemSubscreen != null)
		{
			gemSubscreen.AbilityExit();
		}
	}

	/// <summary>
	/// Dismisses the popup message on screen, as its close button would.
	/// </summary>
	public void ClosePopup()
	{
		if (popupSubscreen != null && popupSubscreen.gameObject.activeSelf)
		{
			popupSubscreen.OnMessageClose();
		}
	}

	/// <summary>
	/// Closes the chat if it is open, for screens that cover the HUD.
	/// </summary>
	public void AutoCloseChat()
	{
		if (chatOverlay != null && chatOverlay.isOpen)
		{
			chatOverlay.Hide();
		}
	}

	/// <summary>
	/// Shows the oldest waiting popup message while none is on screen and no help screen holds
	/// the game. A single-player game is paused until the player closes it.
	/// </summary>
	private void ShowNextPopup()
	{
		if (popupSubscreen == null || shownMessage != null || CGameManager.pausePopup)
		{
			return;
		}
		List<PopupMessage> messages = World.instance.popupMessages;
		if (messages == null || messages.Count == 0)
		{
			return;
		}
		shownMessage = messages[0];
		messages.RemoveAt(0);
		string title = CLocalisationManager.GetParameterisedText(shownMessage.title, shownMessage.diseases, shownMessage.countries);
		string text = CLocalisationManager.GetParameterisedText(shownMessage.message, shownMessage.diseases, shownMessage.countries);
		popupSubscreen.SetMessage(title, text, shownMessage.icon);
		popupSubscreen.onClose = OnPopupClosed;
		SetActiveSubScreen(popupSubscreen);
		pausedForPopup = !CGameManager.IsMultiplayerGame;
		if (pausedForPopup)
		{
			CGameManager.SetPaused(true, false);
		}
	}

	private void OnPopupClosed()
	{
		shownMessage = null;
		if (popupSubscreen != null)
		{
			HideSubScreen(popupSubscreen.category);
		}
		if (pausedForPopup)
		{
			pausedForPopup = false;
			CGameManager.SetPaused(false, false);
		}
	}

	/// <summary>
	/// In the normal mode the click selects the country (or the world, for the sea) for the
	/// context bar. In an ability mode it aims the ability: one-click abilities act on the
	/// country, two-click ones take the first click as the source and the second as the target.
	/// </summary>
	public override void OnCountryClick(CountryView cv, Vector3 hit, bool downCountrySameAsUp)
	{
		if (!downCountrySameAsUp)
		{
			return;
		}
		if (Camera_Zoom.instance != null && Camera_Zoom.instance.IsScrolling)
		{
			return;
		}
		Country country = cv != null ? cv.GetCountry() : null;
		if (hudInterfaceMode == EHudMode.Normal || country == null)
		{
			if (hudInterfaceMode != EHudMode.Normal)
			{
				Default();
			}
			SelectCountry(cv, country);
			return;
		}
		UseAbilityOn(cv, country, hit);
	}

	private void SelectCountry(CountryView cv, Country country)
	{
		base.OnCountryClick(cv, cv != null ? cv.transform.position : Vector3.zero, true);
		foreach (IGameSubScreen subScreen in subScreens)
		{
			CHUDContextSubScreen context = subScreen as CHUDContextSubScreen;
			if (context == null || !context.gameObject.activeSelf)
			{
				continue;
			}
			if (country != null)
			{
				context.SetContextCountry(country);
			}
			else
			{
				context.SetContextWorld();
			}
		}
	}

	private void UseAbilityOn(CountryView cv, Country country, Vector3 hit)
	{
		IGame game = CGameManager.game;
		IPlayerInfo player = CGameManager.localPlayerInfo;
		Disease disease = player != null ? player.disease : null;
		if (game == null || disease == null)
		{
			Default();
			return;
		}
		switch (hudInterfaceMode)
		{
		case EHudMode.PlaceGem:
			SelectCountry(cv, country);
			if (gemSubscreen != null)
			{
				// Leaves the HUD in its normal mode itself.
				gemSubscreen.UseAbility(hit);
			}
			else
			{
				Default();
			}
			return;
		case EHudMode.Reanimate:
			UseWorldAbility(World.EAbilityType.reanimate, EAbilityType.reanimate, disease, country, hit);
			return;
		case EHudMode.ApeCreateColony:
			UseWorldAbility(World.EAbilityType.create_colony, EAbilityType.create_colony, disease, country, hit);
			return;
		case EHudMode.ApeRampage:
			UseWorldAbility(World.EAbilityType.rampage, EAbilityType.rampage, disease, country, hit);
			return;
		case EHudMode.BloodRage:
			UseWorldAbility(World.EAbilityType.bloodrage, EAbilityType.bloodrage, disease, country, hit);
			return;
		case EHudMode.CreateCastle:
			UseWorldAbility(World.EAbilityType.castle, EAbilityType.castle, disease, country, hit);
			return;
		case EHudMode.ImmuneShock:
			game.ImmuneShock(country.id, hit, player);
			AbilityUsed(EAbilityType.immune_shock);
			return;
		case EHudMode.BenignMimic:
			game.BenignMimic(country.id, hit, player);
			AbilityUsed(EAbilityType.benign_mimic);
			return;
		case EHudMode.InfectBoost:
			game.InfectBoost(country.id, hit, player);
			AbilityUsed(EAbilityType.infect_boost);
			return;
		case EHudMode.LethalBoost:
			game.LethalBoost(country.id, hit, player);
			AbilityUsed(EAbilityType.lethal_boost);
			return;
		case EHudMode.NukeStrike:
			game.CreateNukeStrike(country.id, hit, player);
			AbilityUsed(EAbilityType.nuke);
			return;
		case EHudMode.SelectHorde:
			TakeSource(country, hit, EHudMode.SendHorde);
			return;
		case EHudMode.SelectApeHorde:
			TakeSource(country, hit, EHudMode.SendShelter);
			return;
		case EHudMode.SelectVampire:
			// Only a country with one of the disease's vampires can be the source.
			if (disease.GetClosestVampire(country, hit) == null)
			{
				Debug.Log("HUD: no vampire in " + country.id);
				return;
			}
			TakeSource(country, hit, EHudMode.SendVampire);
			return;
		case EHudMode.SelectUnscheduledFlight:
			TakeSource(country, hit, EHudMode.Neurax);
			return;
		case EHudMode.SendHorde:
			UseRouteAbility(World.EAbilityType.zombie_horde, EAbilityType.zombie_horde, disease, country, hit);
			return;
		case EHudMode.SendShelter:
			UseRouteAbility(World.EAbilityType.move, EAbilityType.move, disease, country, hit);
			return;
		case EHudMode.SendVampire:
			UseRouteAbility(World.EAbilityType.vampiretravel, EAbilityType.vampiretravel, disease, country, hit);
			return;
		case EHudMode.Neurax:
			if (abilitySource != null && abilitySource != country)
			{
				game.CreateUnscheduledFlight(abilitySource, country, disease, abilitySourcePosition, hit);
				AbilityUsed(EAbilityType.unscheduled_flight);
			}
			return;
		default:
			// Investigation teams, priority and economic support act through their own
			// screens; a click on the map only leaves the mode.
			Debug.Log("HUD: no map action for " + hudInterfaceMode);
			Default();
			SelectCountry(cv, country);
			return;
		}
	}

	/// <summary>
	/// The first click of a two-click ability: remembers the source and waits for the target.
	/// </summary>
	private void TakeSource(Country country, Vector3 hit, EHudMode nextMode)
	{
		HudInterfaceMode = nextMode;
		abilitySource = country;
		abilitySourcePosition = hit;
	}

	private void UseWorldAbility(World.EAbilityType worldType, EAbilityType type, Disease disease, Country country, Vector3 hit)
	{
		if (!CanAfford(type, disease))
		{
			return;
		}
		int cost = CGameManager.GetActiveAbilityCost(type, disease);
		World.instance.UseActiveAbility(worldType, disease, new List<Vector3> { hit }, new List<Country> { country }, -1);
		Pay(type, disease, cost);
		AbilityUsed(type);
	}

	/// <summary>
	/// Pays the cost the ability had when it was used and counts the use (Disease.GetActiveAbilityCost
	/// grows with the uses). The world's horde case spends its own DNA (SPWorld), so it is not
	/// charged again here.
	/// </summary>
	private void Pay(EAbilityType type, Disease disease, int cost)
	{
		if (type != EAbilityType.zombie_horde)
		{
			disease.SpendEvoPoints(cost, false);
		}
		disease.RecordActiveAbilityUse(type);
	}

	/// <summary>
	/// An ability costs its DNA (CGameManager.GetActiveAbilityCost); when the disease has less, the
	/// ability is refused and the HUD returns to its normal mode.
	/// </summary>
	private bool CanAfford(EAbilityType type, Disease disease)
	{
		int cost = CGameManager.GetActiveAbilityCost(type, disease);
		if (disease.evoPoints >= cost)
		{
			return true;
		}
		Debug.Log("HUD: " + type + " needs " + cost + " DNA, the disease has " + disease.evoPoints);
		Default();
		return false;
	}

	/// <summary>
	/// The second click of a two-click ability; a click on the source country again is ignored.
	/// </summary>
	private void UseRouteAbility(World.EAbilityType worldType, EAbilityType type, Disease disease, Country country, Vector3 hit)
	{
		if (abilitySource == null || abilitySource == country)
		{
			return;
		}
		if (!CanAfford(type, disease))
		{
			return;
		}
		int cost = CGameManager.GetActiveAbilityCost(type, disease);
		World.instance.UseActiveAbility(worldType, disease, new List<Vector3> { abilitySourcePosition, hit }, new List<Country> { abilitySource, country }, -1);
		Pay(type, disease, cost);
		AbilityUsed(type);
	}

	/// <summary>
	/// Starts the ability button's cooldown and returns the HUD to its normal mode.
	/// </summary>
	private void AbilityUsed(EAbilityType type)
	{
		if (abilitySubscreen != null)
		{
			abilitySubscreen.UseAbility(type);
		}
		else
		{
			Default();
		}
	}
}
