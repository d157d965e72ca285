/*
 * Runs the end-of-match screen for a two-player game. On activation it caches both players'
 * diseases, works out victory or defeat for the side being viewed, and fills the result labels,
 * social text and a mini population graph; if replay data exists it also starts a map replay.
 * Update then refreshes the population labels on a timer and, while the replay runs, follows the
 * replay's turn counter to append tech evolve and devolve events to each player's log. Swapping
 * the viewed side reruns those UI steps with the indices flipped; playerDiseases,
 * currentPlayerViewing and the replay cursors are the state all these paths share. Buttons restart
 * or speed the replay, switch map and graph, share, exit to a menu path chosen by game type, or
 * rebuild the match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using CActionType = CActionManager.ActionType;

public class MultiplayerEndScreen : MultiPlayerGraphScreen
{
	/// <summary>
	/// Each value is passed straight to CGameManager.game.SetSpeed by SetReplaySpeed, so the
	/// numbers are game speeds, not just labels. For example, FAST sends 8.
	/// </summary>
	private enum ReplaySpeed
	{
		PAUSED = 0,
		PLAY = 4,
		FAST = 8,
		SUPER_FAST = 15,
	}
	
	/// <summary>
	/// Seconds between refreshes of the population labels in Update. With 1.0 the labels change
	/// about once a second, whatever the frame rate.
	/// </summary>
	public float                countryChangeSpeed  = 1.0f;

    [Header("Evolution History UI")]
    public GameObject           techHistoryItemPrefab;
    public GameObject           abilityHistoryItemPrefab;
    public UIGrid               historyGrid;

    [Header("Chat")]
	public Transform			chatHolder;
	public CChatOverlay			chatOverlayPfb;
	/// <summary>
	/// Created in Setup only when a prefab is assigned and the game is not an AI game, so code that
	/// uses it has to allow for null.
	/// </summary>
	public CChatOverlay			chatOverlay { get; private set; }

    [Header("UI Elements")]
	public UILabel				replayTurnLabel;

	public UILabel				mainTitle;
	public UILabel				resultTitle;
	public UILabel				resultDescription;
	public UIButton				retry;
	public UIButton				exit;

	public UISprite				background;
	public UILabel				shareMessageLabel;

	/// <summary>
	/// Read in SetActive: a popup is shown when it carries a disease value or a gene.
	/// </summary>
	public CUIManager.Unlock    Unlocked { get; set; }

	public GameObject			zombieParent;

	public UILabel				p1_nameText;
	public UILabel				p2_nameText;
	
	public UILabel				p1_healthyText;
	public UILabel				p1_infectedText;
	public UILabel				p1_deadText;
	public UILabel				zombieText;

	
	public UILabel				p2_healthyText;
	public UILabel				p2_infectedText;
	public UILabel				p2_deadText;
	public UILabel				p2_zombieText;
	
	public UIImageButton		shareFacebook;
	public UIImageButton		shareEmail;
	public UIImageButton		shareTwitter;

	public UIImageButton		restartReplay;
	public UIButton				pauseReplay;
	public UIButton				playReplay;
	public UIButton				fastReplay;
    public UIButton             superFastReplay;
    public UIToggle	    pauseReplayTgl;
	public UIToggle			playReplayTgl;
	public UIToggle			fastReplayTgl;
    public UIToggle     superFastReplayTgl;
    public GameObject			replayButtonContainer;
	public GameObject			noReplayAvailableContainer;

    public GameObject			graphParent;
    public GameObject			graphButtons;
    public GameObject			mapParent;
	public UIButton				togglePlayerView;
	public UIButton				switchReplayGraph;
	public UIButton				switchReplayMiniGraph;

    public UILabel				p1LogOverlay;
    public UILabel				p2LogOverlay;

    public GraphRenderer miniGraphRenderer;

    public string		nonSimianShareLink = "http://www.gamestudio.example/en/25-plague-inc-evolved";
	
	private CConfirmOverlay	confirm;
	/// <summary>
	/// Turned on by StartReplay and off by a restart or a new activation. Update tracks replay
	/// turns and events only while it is true, and a restart is refused while it is false.
	/// </summary>
	private bool			replayStarted = false;
	/// <summary>
	/// Countdown in seconds to the next label refresh. It goes negative, then countryChangeSpeed is
	/// added back to it.
	/// </summary>
	private float			countryChange = 0.0f;
	/// <summary>
	/// Index into the replay event list where the next scan starts, so events scanned earlier are
	/// not walked again. It is reset to 0 whenever the logs are rebuilt.
	/// </summary>
	private int				lastEventFound = 0;
	/// <summary>
	/// Real time of the last replay start or restart, used to ignore restart clicks that come less
	/// than a second later.
	/// </summary>
	private float			restartTime = 0f;

	private List<Disease>	playerDiseases;
	private Disease			disease_p1;
	private Disease			disease_p2;

	private string			socialTxt = string.Empty;

    /// <summary>
    /// Last DiseaseTurn written to the turn label, so the localised text is built only when the
    /// turn changes. -1 forces the first write.
    /// </summary>
    private int			    lastReplayTurn = -1;
    /// <summary>
    /// First event turn not yet logged. -1 makes the first pass include turn -1, so no early event
    /// is missed.
    /// </summary>
    private int				lastEventTurn = -1;

    /// <summary>
    /// The running evolution history coroutine, kept so it can be stopped before a new one adds
    /// items to the same grid.
    /// </summary>
    private Coroutine		process;
	/// <summary>
	/// Index into playerDiseases of the side shown as player one: 0 or 1. The other side is always
	/// the remaining index.
	/// </summary>
	private int				currentPlayerViewing;

	/// <summary>
	/// Disease id with the higher or equal MP score, or -1 before one is found. It decides joint
	/// victories.
	/// </summary>
	private int				dominantPlayer = -1;
	/// <summary>
	/// Id of World.instance.winner, or -1 when the world has no winner.
	/// </summary>
	private int				winningPlayer = -1;

    private System.Action<CActionType> inputSpeed1Action;
	private System.Action<CActionType> inputSpeed2Action;
    private System.Action<CActionType> inputSpeed3Action;

    /// <summary>
    /// True only when both diseases have their cure flag set. With dominantPlayer, it lets the
    /// dominant side count as the winner.
    /// </summary>
    private bool			bothDiseasesCured = false;

	public override void Initialise()
	{
		// Base setup runs first, so the buttons and the action manager are used only after it.
		base.Initialise();

		EventDelegate.Set(retry.onClick, OnClickRetry);
		// Retry starts disabled. SetActive enables it only for the server.
		retry.isEnabled = false;
		EventDelegate.Set(exit.onClick, OnClickExit);

		// Keyboard speed inputs go through SetReplaySpeed, so the toggles stay in step with the
		// speed. The click handlers further down do not do this.
		inputSpeed1Action = (type) => { SetReplaySpeed(ReplaySpeed.PLAY);		};
		inputSpeed2Action = (type) => { SetReplaySpeed(ReplaySpeed.FAST);		};
        inputSpeed3Action = (type) => { SetReplaySpeed(ReplaySpeed.SUPER_FAST); };

        // Listeners are tied to this screen's GameObject, as the third argument shows.
        CActionManager.instance.AddListener("INPUT_SPEED1", inputSpeed1Action, this.gameObject);
		CActionManager.instance.AddListener("INPUT_SPEED2", inputSpeed2Action, this.gameObject);
        CActionManager.instance.AddListener("INPUT_SPEED3", inputSpeed3Action, this.gameObject);

        CActionManager.instance.AddListener("INPUT_CONTINUE", PressContinue, this.gameObject);
		// Cached once and reused by ToggleGraph for the no-replay notice.
		confirm = CUIManager.instance.redConfirmOverlay;
	}

	public override void Setup()
	{
		base.Setup();
		
		// The chat overlay is created once and reused on later activations. It is never created
		// for AI games, so SetActive skips it when it is missing.
		if(this.chatOverlayPfb != null && this.chatOverlay == null && CGameManager.IsAIGame == false)
		{
			this.chatOverlay = Object.Instantiate<CChatOverlay>(this.chatOverlayPfb);
			this.chatOverlay.transform.parent = this.chatHolder;
			this.chatOverlay.transform.localPosition = Vector3.zero;
			this.chatOverlay.transform.localScale = Vector3.one;
		}
	}
	
	public override void SetActive(bool b)
	{
		// Activation order matters. The diseases are fetched before CacheGameOutcome,
		// UpdateDiseaseUI and UpdateGameOutcomeUI, because each of those indexes playerDiseases.
		base.SetActive(b);
		
		if (b)
		{
            if (this.chatOverlay != null)
            {
                this.chatOverlay.Init(CGameManager.game, true);
                this.chatOverlay.Clear();
            }

            this.playerDiseases = this.GetPlayerDiseases();
			this.disease_p1 = this.playerDiseases[0];
			this.disease_p2 = this.playerDiseases[1];
            // Each activation starts by viewing player index 0. That also makes index 0 the
            // tie-winner in CacheGameOutcome.
            this.currentPlayerViewing = 0;

            this.graphParent.SetActive(false);
            this.graphButtons.SetActive(false);
            this.mapParent.SetActive(true);
			
			if (CNetworkManager.network.IsServer)
			{
				// Joining players never see the loss warning message overlay
				// as the actual game has been lost, so allow them to restart.
				this.retry.isEnabled = true;
			}
			
			// The outcome is cached once per activation. Swapping the viewed side reuses these
			// cached ids and does not recompute them.
			this.CacheGameOutcome();
			// Handlers are added here and removed when the screen is deactivated, so they are
			// active only while the screen is shown.
			this.AddHandlers();
			this.UpdateDiseaseUI();
			this.UpdateGameOutcomeUI();
			Camera_Zoom.instance.SetCameraToDefault();
			this.UpdateReplayDataUI();
            // Stops any history coroutine still running before starting a fresh one, so two runs
            // never fill the grid at once.
            if (process != null) StopCoroutine(process);
            process = StartCoroutine(UpdateEvolutionHistoryUI());

			// Handle any unlocks returned after game end
            var thisUnlock = Unlocked;
            if (thisUnlock.disease.HasValue || thisUnlock.gene != null)
            {
                CUIManager.instance.ShowUnlockPopup(thisUnlock);
            }
        }
        else
		{
			this.RemoveHandlers();
		}
	}

	void Update()
	{
		// Nothing is drawn until SetActive has filled playerDiseases.
		if (this.playerDiseases == null)
		{
			return;
		}

		Disease currentDisease = this.GetDiseaseForCurrentPlayer();
		Disease otherDisease = this.GetDiseaseForOtherPlayer();

		// Timer example: with countryChangeSpeed 1.0 and about 0.016s frames, the value drops
		// below zero after about 63 frames. Adding 1.0 back keeps the small overshoot, so
		// refreshes do not drift.
		this.countryChange -= Time.deltaTime;

		if (this.countryChange < 0.0f)
        {
			this.countryChange += this.countryChangeSpeed;
			
			if (CInterfaceManager.instance != null)
            {	
				CInterfaceManager.instance.UpdateCountryState();
			}
			
			// The p1 labels always show the viewed side and the p2 labels the other side, whatever
			// the field names say.
			this.p1_nameText.text			= currentDisease.name;
			this.p1_healthyText.text		= currentDisease.totalUninfected.ToString();
			this.p1_infectedText.text		= currentDisease.totalInfected.ToString();
			this.p1_deadText.text			= currentDisease.totalKilled.ToString();
			
			this.p2_nameText.text			= otherDisease.name;
			this.p2_healthyText.text		= otherDisease.totalUninfected.ToString();
			this.p2_infectedText.text		= otherDisease.totalInfected.ToString();
			this.p2_deadText.text			= otherDisease.totalKilled.ToString();
		}

		if (World.instance != null)
		{
			if (this.replayStarted)
			{
				// Only a change in the replay's disease turn rebuilds the day label.
				if (this.lastReplayTurn != World.instance.DiseaseTurn)
				{
					this.lastReplayTurn = World.instance.DiseaseTurn;
					this.replayTurnLabel.text = CLocalisationManager.GetText("FE_EndGame_Days", CLocalisationManager.ETextType.EAllText).Replace("%days", this.lastReplayTurn.ToString()); 
				}

               
                // Catches up on every event turn passed since the last frame. For example, with
                // lastEventTurn -1 and eventTurn 2, turns -1, 0 and 1 are handled. Turn 2 waits
                // until eventTurn passes it.
                if (this.lastEventTurn < World.instance.eventTurn)
                {
                    for (int turn = this.lastEventTurn; turn < World.instance.eventTurn; turn++)
                    {
                        List<ReplayData.ReplayEvent> eventList = CGameManager.game.ReplayData.replayEvents;
                        List<ReplayData.ReplayEvent> eventsThisTurn = null;
                        // Collects this turn's events from lastEventFound onward. The cursor moves
                        // to the last match, so later turns skip the entries before it.
                        for (int i = this.lastEventFound; i < eventList.Count; i++)
                        {
                            int eventTurn = eventList[i].eventTurn;

                            if (eventTurn == turn)
                            {
                                if (eventsThisTurn == null)
                                {
                                    eventsThisTurn = new List<ReplayData.ReplayEvent>();
                                }
                                eventsThisTurn.Add(eventList[i]);
                                this.lastEventFound = i;
                            }
                        }

                        if (eventsThisTurn != null)
                        {
                            foreach (var thisEvent in eventsThisTurn)
                            {
                                // Only tech evolve and devolve events are logged. Other event
                                // types are collected but ignored.
                                if (thisEvent.type == ReplayData.ReplayEventType.TECH_EVOLVED || thisEvent.type == ReplayData.ReplayEventType.TECH_DEEVOLVED)
                                {
                                    // The technology name is looked up on the disease the event
                                    // belongs to.
                                    string techName = (thisEvent.diseaseID == playerDiseases[0].id ? playerDiseases[0] : playerDiseases[1]).GetTechnology(thisEvent.param).name;
                                    string logMessage = thisEvent.type == ReplayData.ReplayEventType.TECH_EVOLVED ? "MP_Replay_Tech_Evolved" : "MP_Replay_Tech_Devolved";
                                    // An event whose id is not player one's goes to the second
                                    // log.
                                    if (thisEvent.diseaseID == playerDiseases[0].id)
                                    {
                                        p1LogOverlay.text += CLocalisationManager.GetText(logMessage).Replace("%tech", techName) + "\n";
                                    }
                                    else
                                    {
                                        p2LogOverlay.text += CLocalisationManager.GetText(logMessage).Replace("%tech", techName) + "\n";
                                    }
                                }
                            }
                        }
                    }

                    this.lastEventTurn = World.instance.eventTurn;
                }
			}
		}
	}

    private void PressContinue(CActionType type)
    {
        // Only a press closes the chat. Other action types are ignored.
        if(type == CActionType.Press)
        {
            chatOverlay.Toggle(false);
        }
    }

    public void OnClickShareFacebook()
	{
		CSocialShare.instance.ShareMessageFacebook(this.GetMessage(), this.GetLink());
	}
	
	public void OnClickShareEmail()
	{
		CSocialShare.instance.ShareMessageEmail(this.GetMessage(), this.GetLink());
	}

	public void OnClickShareTwitter()
	{
		CSocialShare.instance.ShareMessageTwitter(this.GetMessage(), this.GetLink());
	}

	public void OnClickRetry()
	{
		// Runs as a coroutine because the rebuild is spread over several frames and a one-second
		// wait.
		StartCoroutine(RunRetrySequence());
	}
	
	public void OnClickExit()
	{
		// The main menu screen is fetched before the game is cleared and the screens are set up
		// again.
		IGameScreen mainMenu = CUIManager.instance.GetScreen("MainMenuScreen");
				
		// Game type, loaded scenario and the multiplayer flag are all read before the network and
		// game are torn down below. The branches after the teardown choose the menu path from
		// these values.
		string scenarioToLoad = null;
		if ((CGameManager.game.CurrentLoadedScenario != null))
		{
			if (CGameManager.gameType == IGame.GameType.Official)
			{
				scenarioToLoad = ("Menu_Sub_Official");
			}
			else if (CGameManager.gameType == IGame.GameType.Custom)
			{
				scenarioToLoad = "Menu_Sub_Custom";
			}
		}

		bool isSpeedRun = false;
		if (CGameManager.gameType == IGame.GameType.SpeedRun)
		{
			isSpeedRun = true;
		}

		bool isMpGame = CGameManager.IsMultiplayerGame;
		
		CNetworkManager.network.TerminateAndReinitialise();
		CGameManager.ClearGame();
        DynamicMusic.instance.FadeOut();
        CUIManager.instance.SetupScreens();

		// Example: in an Official game with a scenario loaded, the breadcrumbs are saved for
		// Main_Sub_Main and then Main_Sub_NewGame, and Menu_Sub_Official opens on top. A loaded
		// scenario of any other type leaves scenarioToLoad null and falls through to the later
		// checks.
		if (!string.IsNullOrEmpty(scenarioToLoad))
		{
			CUIManager.instance.ClearHistory();			
			// The list is reused: after Clear it holds the new-game sub screen, and the target sub
			// screen is appended. The screen opens with both.
			var subSubScreens = new List<IGameSubScreen>();
			subSubScreens.Add(mainMenu.GetSubScreen("Main_Sub_Main"));
			CUIManager.instance.SaveBreadcrumb(mainMenu, subSubScreens);
			subSubScreens.Clear();
			subSubScreens.Add(mainMenu.GetSubScreen("Main_Sub_NewGame"));
			CUIManager.instance.SaveBreadcrumb(mainMenu, subSubScreens);
			subSubScreens.Add(mainMenu.GetSubScreen(scenarioToLoad));
			CUIManager.instance.SetActiveScreen(mainMenu, 0, 0, subSubScreens);
		}
		else if (isSpeedRun)
		{
			CUIManager.instance.ClearHistory();			
			var subSubScreens = new List<IGameSubScreen>();
			subSubScreens.Add(mainMenu.GetSubScreen("Main_Sub_Main"));
			CUIManager.instance.SaveBreadcrumb(mainMenu, subSubScreens);
			subSubScreens.Clear();
			subSubScreens.Add(mainMenu.GetSubScreen("Main_Sub_NewGame"));
			CUIManager.instance.SaveBreadcrumb(mainMenu, subSubScreens);
			subSubScreens.Add(mainMenu.GetSubScreen("Menu_Sub_Speedrun"));
			CUIManager.instance.SetActiveScreen(mainMenu, 0, 0, subSubScreens);
		}
		else if (isMpGame)
		{
			CUIManager.instance.ClearHistory();			
			var subSubScreens = new List<IGameSubScreen>();
			subSubScreens.Add(mainMenu.GetSubScreen("Main_Sub_Main"));
			CUIManager.instance.SaveBreadcrumb(mainMenu, subSubScreens);
			subSubScreens.Clear();
			subSubScreens.Add(mainMenu.GetSubScreen("MultiplayerLobby"));
			CUIManager.instance.SetActiveScreen(mainMenu, 0, 0, subSubScreens);
		}
		else
		{
			// Any other game opens the main menu with no breadcrumbs.
			CUIManager.instance.SetActiveScreen(mainMenu);
		}
	}

	public void OnClickPauseReplay()
	{
		// The click handlers set the speed directly, without SetReplaySpeed, so the toggle values
		// are not changed here. The literals match the ReplaySpeed values.
		CGameManager.game.SetSpeed(0);
	}
	
	public void OnClickPlayReplay()
	{
		CGameManager.game.SetSpeed(4);
	}
	
	public void OnClickFastReplay()
	{
		CGameManager.game.SetSpeed(8);
	}

    public void OnClickSuperFastReplay()
    {
        CGameManager.game.SetSpeed(15);
    }

    /// <summary>
    /// Turns on exactly the toggle that matches the speed and passes the enum's number to the game.
    /// For example, PLAY sets only playReplayTgl and calls SetSpeed(4).
    /// </summary>
    void SetReplaySpeed(ReplaySpeed speed)
    {
        pauseReplayTgl.value = (speed == ReplaySpeed.PAUSED);
        playReplayTgl.value = (speed == ReplaySpeed.PLAY);
        fastReplayTgl.value = (speed == ReplaySpeed.FAST);
        superFastReplayTgl.value = (speed == ReplaySpeed.SUPER_FAST);
        CGameManager.game.SetSpeed((int)speed);
    }

    public void OnClickRestartReplay()
	{
		// A restart needs replay data, a replay already running and past turn 0, and more than one
		// second of real time since the last start. realtimeSinceStartup ignores game speed.
		// Example: a restart at 10.0s blocks clicks until after 11.0s.
		if (CGameManager.game.HasReplayData && Time.realtimeSinceStartup - restartTime > 1 && this.replayStarted && this.lastReplayTurn > 0)
		{
            // Rewinds the event cursors and rebuilds the log headers, so the replayed events are
            // logged again from the start.
            this.lastEventTurn = -1;
            this.lastEventFound = 0;
            this.InitEvoLogs();

            this.replayStarted = false;
			this.restartTime = Time.realtimeSinceStartup;
			
			CInterfaceManager.instance.Cleanup();
			this.replayTurnLabel.text = CLocalisationManager.GetText("FE_EndGame_Days", CLocalisationManager.ETextType.EAllText).Replace("%days", "0"); 
			// StartReplay is delayed by 0.1 seconds after the interface cleanup. replayStarted
			// stays false until then, so Update does no replay tracking in the gap.
			Invoke("StartReplay", 0.1f);
		}
	}

	private void OnPlayerViewClicked()
	{
		// Flips between indices 0 and 1. Every UI step below then reads the swapped current and
		// other diseases.
		this.currentPlayerViewing = this.currentPlayerViewing == 1 ? 0 : 1;
		this.UpdateDiseaseUI(); // Update system specific UI elements, e.g. zombie icon
		this.UpdateGameOutcomeUI();
		this.UpdateReplayDataUI();
        if (process != null) StopCoroutine(process);
        process = StartCoroutine(UpdateEvolutionHistoryUI());
    }

	private void OnSwitchReplayGraphClicked()
	{
		this.ToggleGraph();
	}

	private void StartReplay()
	{
		// The player diseases are fetched again after ReplayGame, so later lookups use the list as
		// it stands once the replay has begun.
		CGameManager.game.ReplayGame();
		this.SetReplaySpeed(ReplaySpeed.PLAY);
		
		this.playerDiseases = this.GetPlayerDiseases();
		this.replayStarted = true;
		// Stamping the start time also blocks a restart in the first second of a replay.
		this.restartTime = Time.realtimeSinceStartup;
	}

	private void ToggleGraph()
	{
		// From the map it always switches to the graph, refreshing the graph data first. Going
		// back to the map needs replay data; without it a notice is shown and the graph stays.
		if (this.mapParent.activeSelf)
		{
			this.RefreshData();

			this.graphParent.SetActive(true);
			this.graphButtons.SetActive(true);
			this.OpenAllAccordianGroups(true);
			this.mapParent.SetActive(false);
        }
        else
        {
			if (!CGameManager.game.HasReplayData)
			{
				confirm.ShowLocalised("IG_Cloud_Save_Replay_Title", "IG_Cloud_Save_Replay_Text", "OK", null, () =>
				{
					confirm.Hide();
				});

				return;
			}

			this.graphParent.SetActive(false);
            this.graphButtons.SetActive(false);
            this.mapParent.SetActive(true);
        }
	}

	private Disease GetDiseaseForCurrentPlayer()
	{
		return this.playerDiseases[this.currentPlayerViewing];
	}
	
	private Disease GetDiseaseForOtherPlayer()
	{
		// Example: viewing 0 gives index 1, and viewing 1 gives index 0.
		var otherPlayerIndex = this.currentPlayerViewing == 0 ? 1 : 0;
		return this.playerDiseases[otherPlayerIndex];
	}

	private void AddHandlers()
	{
		EventDelegate.Add(this.retry.onClick, OnClickRetry);
		EventDelegate.Add(this.exit.onClick, OnClickExit);
		EventDelegate.Add(this.shareFacebook.onClick, OnClickShareFacebook);
		EventDelegate.Add(this.shareTwitter.onClick, OnClickShareTwitter);
		EventDelegate.Add(this.shareEmail.onClick, OnClickShareEmail);
		EventDelegate.Add(this.restartReplay.onClick, OnClickRestartReplay);
		EventDelegate.Add(this.pauseReplay.onClick, OnClickPauseReplay);
		EventDelegate.Add(this.playReplay.onClick, OnClickPlayReplay);
		EventDelegate.Add(this.fastReplay.onClick, OnClickFastReplay);
        EventDelegate.Add(this.superFastReplay.onClick, OnClickSuperFastReplay);
        EventDelegate.Add(this.togglePlayerView.onClick, this.OnPlayerViewClicked);
		EventDelegate.Add(this.switchReplayGraph.onClick, this.OnSwitchReplayGraphClicked);
		EventDelegate.Add(this.switchReplayMiniGraph.onClick, this.OnSwitchReplayGraphClicked);
	}

	private void RemoveHandlers()
	{
		EventDelegate.Remove(this.retry.onClick, OnClickRetry);
		EventDelegate.Remove(this.exit.onClick, OnClickExit);
		EventDelegate.Remove(this.shareFacebook.onClick, OnClickShareFacebook);
		EventDelegate.Remove(this.shareTwitter.onClick, OnClickShareTwitter);
		EventDelegate.Remove(this.shareEmail.onClick, OnClickShareEmail);
		EventDelegate.Remove(this.restartReplay.onClick, OnClickRestartReplay);
		EventDelegate.Remove(this.pauseReplay.onClick, OnClickPauseReplay);
		EventDelegate.Remove(this.playReplay.onClick, OnClickPlayReplay);
		EventDelegate.Remove(this.fastReplay.onClick, OnClickFastReplay);
        EventDelegate.Remove(this.superFastReplay.onClick, OnClickSuperFastReplay);		
        EventDelegate.Remove(this.togglePlayerView.onClick, this.OnPlayerViewClicked);
		EventDelegate.Remove(this.switchReplayGraph.onClick, this.OnSwitchReplayGraphClicked);
		EventDelegate.Remove(this.switchReplayMiniGraph.onClick, this.OnSwitchReplayGraphClicked);
	}

	private void UpdateDiseaseUI()
	{
		// The zombie panel is shown only when the viewed disease is of the NECROA type.
		bool isNecroa = (this.GetDiseaseForCurrentPlayer().diseaseType == Disease.EDiseaseType.NECROA);
		this.zombieParent.SetActive(isNecroa);
	}

	private void CacheGameOutcome()
	{
		var disease = this.GetDiseaseForCurrentPlayer();
		var otherDisease = this.GetDiseaseForOtherPlayer();

		// Both cure flags must be set for a joint outcome to be possible.
		this.bothDiseasesCured = disease.cureFlag && otherDisease.cureFlag;

		// The dominant player is set only for MPDisease. Ties go to the viewed disease because of
		// the >= test. For example, with scores 50 and 50 at activation, player index 0 is
		// dominant.
		if (disease is MPDisease)
		{
			if ( (disease as MPDisease).currentScore >= (otherDisease as MPDisease).currentScore)
			{
				this.dominantPlayer = disease.id;
			}
			else if ( (otherDisease as MPDisease).currentScore >= (disease as MPDisease).currentScore)
			{
				this.dominantPlayer = otherDisease.id;
			}
		}

		if (World.instance.winner != null)
		{
			this.winningPlayer = World.instance.winner.id;
		}
		else
		{
			this.winningPlayer = -1;
		}
	}

	private void UpdateGameOutcomeUI()
	{
		var disease = this.GetDiseaseForCurrentPlayer();
		var otherDisease = this.GetDiseaseForOtherPlayer();

		// Every outcome refresh resets the day label to 0 until the replay updates it.
		this.replayTurnLabel.text = CLocalisationManager.GetText("FE_EndGame_Days", CLocalisationManager.ETextType.EAllText).Replace("%days", "0");

		// Joint victory goes to the viewed side when its disease is the dominant one.
		bool isJointVictory = (this.bothDiseasesCured && disease.id == this.dominantPlayer);
		bool isWinner = isJointVictory || (disease.id == this.winningPlayer);
		if (isWinner)
		{
			this.background.spriteName = "Red_Bg_01";
			this.mainTitle.text = CLocalisationManager.GetText("FE_EndGame_MainTitle_Victory", CLocalisationManager.ETextType.EAllText);
			this.resultTitle.text = CLocalisationManager.GetText("FE_EndGame_Title_Victory", CLocalisationManager.ETextType.EAllText);

			// The scenario overrides apply only when daysToGameWin is 0 or less. An override text
			// is used only when it is not empty and not "0".
			if (disease.daysToGameWin <= 0)
			{
				// The key prefix is "MP" for VersusMP and "MP_Coop" otherwise. A versus win, for
				// example, uses "MP_Social_End_Game_Win".
				this.socialTxt = GetSocialText((CGameManager.gameType == IGame.GameType.VersusMP ? "MP" : "MP_Coop") + "_Social_End_Game_Win");
				this.resultDescription.text = CLocalisationManager.GetText("FE_EndGame_Victory_Default_2", CLocalisationManager.ETextType.EAllText).Replace("%name", disease.name);
				Scenario currentScenario = CGameManager.game.CurrentLoadedScenario;
				if (currentScenario != null)
				{
					if((string.IsNullOrEmpty(currentScenario.scenarioInformation.scenEndGameTagline) == false) && (currentScenario.scenarioInformation.scenEndGameTagline != "0"))
					{
						// Scenario texts fill the name into "%@", while the default text uses
						// "%name".
						this.resultDescription.text = CLocalisationManager.GetText(currentScenario.scenarioInformation.scenEndGameTagline).Replace("%@", disease.name);
					}
					if((string.IsNullOrEmpty(currentScenario.scenarioInformation.scenEndGameScreenTitlePc) == false) && (currentScenario.scenarioInformation.scenEndGameScreenTitlePc != "0"))
					{
						this.mainTitle.text = CLocalisationManager.GetText(currentScenario.scenarioInformation.scenEndGameScreenTitlePc).Replace("%@", disease.name);
					}
				}
			} 
			else
			{
				this.socialTxt = GetSocialText((CGameManager.gameType == IGame.GameType.VersusMP ? "MP" : "MP_Coop") + "_Social_End_Game_Win");
				this.resultDescription.text = CLocalisationManager.GetText("FE_EndGame_Victory_Default_2", CLocalisationManager.ETextType.EAllText).Replace("%name", disease.name);
			}
		}
		else
		{
			this.background.spriteName = "Blue_Bg_01";
			this.mainTitle.text = CLocalisationManager.GetText("FE_EndGame_MainTitle_Defeat", CLocalisationManager.ETextType.EAllText);
			this.resultTitle.text = CLocalisationManager.GetText("FE_EndGame_Title_Defeat", CLocalisationManager.ETextType.EAllText);
			this.socialTxt = GetSocialText((CGameManager.gameType == IGame.GameType.VersusMP ? "MP" : "MP_Coop") + "_Social_End_Game_Lose");
		}

		this.p1_healthyText.text = this.GetDiseaseForCurrentPlayer().totalUninfected.ToString();
		this.p1_infectedText.text = this.GetDiseaseForCurrentPlayer().totalInfected.ToString();
		this.p1_deadText.text = this.GetDiseaseForCurrentPlayer().totalDead.ToString();

		this.p2_healthyText.text = this.GetDiseaseForOtherPlayer().totalUninfected.ToString();
		this.p2_infectedText.text = this.GetDiseaseForOtherPlayer().totalInfected.ToString();
		this.p2_deadText.text = this.GetDiseaseForOtherPlayer().totalDead.ToString();

		this.shareMessageLabel.text = this.socialTxt;

        // The mini graph is redrawn on every outcome refresh, including after a side swap.
        this.DrawGraph();
	}

    private void DrawGraph()
    {
        this.miniGraphRenderer.ResetGraphs();
        // The dataset keys given here must match the names used when filling Datasets below.
        this.miniGraphRenderer.AddGraph("MP_Population_Small", this.miniGraphRenderer.areaGraphPrefab, new Dictionary<string, Color>
        {
            { "Dead",           deadColor           },
            { "P1_Infected",    p1InfectedColor     },
            { "Joint_Infected", jointInfectedColor  },
            { "P2_Infected",    p2InfectedColor     },
            { "Healthy",        healthyColor        }
        });

        Graph populationGraph = this.miniGraphRenderer.Graphs["MP_Population_Small"];
        Disease player1 = playerDiseases[0];
        Disease player2 = playerDiseases[1];

        List<GameStats> player1Stats = CGameManager.game.GetHistory(player1);
        List<GameStats> player2Stats = CGameManager.game.GetHistory(player2);

        // Both containers start empty, so RecycleStatsContainer pads each one to its history
        // length before ProcessStats writes to it by index.
        ProcessedStats player1ProcessedStats = new ProcessedStats();
        ProcessedStats player2ProcessedStats = new ProcessedStats();
        RecycleStatsContainer(ref player1ProcessedStats, player1Stats.Count);
        ProcessStats(ref player1ProcessedStats, player1Stats);
        RecycleStatsContainer(ref player2ProcessedStats, player2Stats.Count);
        ProcessStats(ref player2ProcessedStats, player2Stats);

        float[] player1Infected = player1ProcessedStats.infected.ToArray();
        float[] player2Infected = player2ProcessedStats.infected.ToArray();
        // Joint infection and deaths are both taken from player one's processed stats. Only the P2
        // layer uses player two's history.
        float[] jointInfected = player1ProcessedStats.shared.ToArray();
        float[] dead = player1ProcessedStats.dead.ToArray();
        // Every layer uses player one's turn numbers as X values.
        populationGraph.Datasets["Healthy"].XData           = player1ProcessedStats.scale.ToArray();
        populationGraph.Datasets["Healthy"].YData           = player1ProcessedStats.healthy.ToArray();
        populationGraph.Datasets["P2_Infected"].XData       = player1ProcessedStats.scale.ToArray();
        populationGraph.Datasets["P2_Infected"].YData       = player2Infected;
        populationGraph.Datasets["Joint_Infected"].XData    = player1ProcessedStats.scale.ToArray();
        populationGraph.Datasets["Joint_Infected"].YData    = jointInfected;
        populationGraph.Datasets["P1_Infected"].XData       = player1ProcessedStats.scale.ToArray();
        populationGraph.Datasets["P1_Infected"].YData       = player1Infected;
        populationGraph.Datasets["Dead"].XData              = player1ProcessedStats.scale.ToArray();
        populationGraph.Datasets["Dead"].YData              = dead;
        // The graph is marked valid only when Refresh reports success.
        populationGraph.Valid = populationGraph.Refresh();
    }

    private void ProcessStats(ref ProcessedStats result, List<GameStats> stats)
    {
        // An empty history leaves the container untouched.
        if (stats.Count == 0) return;

        for (int i = 0; i < stats.Count; i++)
        {
            // Each entry is cast to MPGameStats, so every history entry must be of that type or
            // the cast throws.
            MPGameStats thisStat = (MPGameStats)stats[i];

            result.scale[i]                = thisStat.turn;
            // The three rating stats are clamped to 0 to 200. For example, 250 is stored as 200
            // and -5 as 0.
            result.infectivity[i]          = Mathf.Clamp(thisStat.infectiousness, 0, 200);
            result.severity[i]             = Mathf.Clamp(thisStat.severity, 0, 200);
            result.lethality[i]            = Mathf.Clamp(thisStat.lethality, 0, 200);
            result.geneticDomination[i]    = thisStat.geneticDomination;

            // Special MP graph stats
            Population newPopStats     = new Population((GameStats)thisStat, Population.Type.Multiplayer);
            result.healthy[i]          = newPopStats.Fudged[Population.Demographic.Healthy];
            result.infected[i]         = newPopStats.Fudged[Population.Demographic.Infected];
            result.dead[i]             = newPopStats.Fudged[Population.Demographic.Dead];
            result.shared[i]           = newPopStats.Fudged[Population.Demographic.Shared];
        }
    }

    private void RecycleStatsContainer(ref ProcessedStats result, int toSize)
    {
        if (result == null) result = new ProcessedStats();

        // Every list is padded with zeros until scale reaches toSize. Lists that are already long
        // enough are kept and never shrunk. ProcessStats then writes by index, so without this
        // padding its writes would go past the end.
        while (result.scale.Count < toSize)
        {
            result.scale.Add(0);
            result.cureProgressFullValues.Add(0);
            result.cureProgressValues.Add(0);
            result.cureRequirements.Add(0);
            result.cureRequirementsFullValues.Add(0);
            result.dead.Add(0);
            result.healthy.Add(0);
            result.infected.Add(0);
            result.infectivity.Add(0);
            result.lethality.Add(0);
            result.severity.Add(0);
            result.zombie.Add(0);
            result.geneticDomination.Add(0);
            result.shared.Add(0);
        }
    }

    private void UpdateReplayDataUI()
	{
		// Clears any selected country on the map before a replay or graph is shown.
		WorldMapController.instance.SetSelectedCountry(null);
		if (CGameManager.game.HasReplayData == true)
		{
			this.replayButtonContainer.SetActive(true);
			this.noReplayAvailableContainer.SetActive(false);
			this.replayStarted = false;
			// With replay data, the replay starts 0.1 seconds later through Invoke, which looks up
			// StartReplay by its name.
			Invoke("StartReplay", 0.1f);
		}
		else
		{
			// Without replay data, the map view is replaced by the graph and the no-replay notice.
			// If the graph is already showing, nothing changes.
			if (this.mapParent.activeSelf)
			{
				this.replayButtonContainer.SetActive(false);
				this.noReplayAvailableContainer.SetActive(true);
                this.RefreshData();
				this.ToggleGraph();
			}
		}

        // In both cases the event cursors are rewound and the logs rebuilt, so a side swap or a
        // new activation starts logging from scratch.
        this.lastEventTurn = -1;
        this.lastEventFound = 0;
        this.InitEvoLogs();
    }


    void InitEvoLogs()
    {
        // Relies on the network being a CNetworkSteam with at least one entry in PlayerInfos. With
        // only one entry, the second log gets placeholder text.
        CNetworkSteam net = CNetworkManager.network as CNetworkSteam;
        p1LogOverlay.text = CLocalisationManager.GetText("MP_Tech_Activity_Log_Header").Replace("%name", net.PlayerInfos[0].name) + "\n-----------------\n";
        if (net.PlayerInfos.Count > 1)
        {
            p2LogOverlay.text = CLocalisationManager.GetText("MP_Tech_Activity_Log_Header").Replace("%name", net.PlayerInfos[1].name) + "\n-----------------\n";
        }
        else
        {
            p2LogOverlay.text = "In Dev test mode - second player is fake.";
        }
    }

    IEnumerator UpdateEvolutionHistoryUI()
    {
        ClearEvolutionHistoryItems();

        List<History> allHistory = null;
        // The world's history is copied before sorting, so the sort leaves the world's list in its
        // own order. The world must be an MPWorld or a CoopWorld.
        if (World.instance is MPWorld)      allHistory = new List<History>(((MPWorld)World.instance).allHistory);
        else if (World.instance is CoopWorld)    allHistory = new List<History>(((CoopWorld)World.instance).allHistory);
        // Sorts by each item's sort value, ascending. For example, values 7 and 3 give 3 then 7.
        allHistory.Sort((a, b) => { return a.sort - b.sort; });

        for (int i = 0; i < allHistory.Count; i++)
        {
            History thisHistoryItem = allHistory[i];
            MPEndscreenTechHex newHistoryItem = null;
            
            // TechHistory items use the tech prefab. Every other history item uses the ability
            // prefab.
            if (thisHistoryItem is TechHistory) newHistoryItem = NGUITools.AddChild(historyGrid.gameObject, techHistoryItemPrefab).GetComponent<MPEndscreenTechHex>();
            else                                newHistoryItem = NGUITools.AddChild(historyGrid.gameObject, abilityHistoryItemPrefab).GetComponent<MPEndscreenTechHex>();
            
            // The flag is true when the item belongs to disease_p1, which is set at activation and
            // does not follow the viewed side.
            newHistoryItem.SetHistory(thisHistoryItem, thisHistoryItem.disease == disease_p1);
            newHistoryItem.name = i.ToString();
        }

        historyGrid.Reposition();

        // The grid is laid out again one frame later. Unity carries out Destroy at the end of the
        // frame, so the old items from ClearEvolutionHistoryItems are gone by the second
        // Reposition.
        yield return null;

        historyGrid.Reposition();
    }

    void ClearEvolutionHistoryItems()
    {
        // childCount does not drop during the loop, because Unity defers Destroy until the end of
        // the frame, so every child is visited.
        for (int i = 0; i < historyGrid.transform.childCount; i++)
        {
            Destroy(historyGrid.transform.GetChild(i).gameObject);
        }
    }

    IEnumerator RunRetrySequence()
	{
		// Difficulty and both old diseases are captured before ClearGame, because the rebuild
		// needs them once the game is cleared.
		uint existingDifficulty = CGameManager.game.Difficulty;
		var p1Disease = this.playerDiseases[0];
		var p2Disease = this.playerDiseases[1];

		CGameManager.ClearGame();
		CGameManager.InitialiseGame(CGameManager.gameType);
		// The screens start over for the new match (the HUD's context bar on the world).
		CUIManager.instance.SetupScreens();
		// Each yield lets the new game and screens set up for a frame before the next step uses
		// them.
		yield return null;

		IGame mpGame = CGameManager.game;
		yield return new WaitForSeconds(1.0f);

		mpGame.CreateGame(null, Disease.EDiseaseType.BACTERIA); // Scenario is null here since we're re-creating the server to send to the client, but actually we want to use an Online Game
		mpGame.Difficulty = existingDifficulty;
		// The new diseases reuse the old names and disease types, and are added in the same order
		// as before.
		Disease newP1Disease = mpGame.AddDisease(p1Disease.name, p1Disease.diseaseType);
		Disease newP2Disease = mpGame.AddDisease(p2Disease.name, p2Disease.diseaseType);
		mpGame.ConnectGameSession();
		yield return null;

		CInterfaceManager.instance.SetupOnlineGame();
		CInterfaceManager.instance.InitialiseCountryViews();
		yield return null;

		// Each new disease starts in its old disease's start country, so the retry starts from the
		// same spots as the previous match.
		World.instance.SetNexus(newP1Disease, World.instance.GetCountry(p1Disease.nexus.id));
		World.instance.SetNexus(newP2Disease, World.instance.GetCountry(p2Disease.nexus.id));
    }

	private string GetSocialText(string toLocalise)
	{
		// Placeholders are filled from the viewed side's point of view: player1 and plague1 are
		// the viewed disease, player2 and plague2 the other one, and %days is the viewed disease's
		// turn number.
		return CLocalisationManager.GetText(toLocalise, CLocalisationManager.ETextType.EAllText)
			.Replace("%player1", this.GetDiseaseForCurrentPlayer().diseaseName)
			.Replace("%player2", this.GetDiseaseForOtherPlayer().diseaseName)
			.Replace("%plague1", CGameManager.GetDiseaseName(this.GetDiseaseForCurrentPlayer().diseaseType))
			.Replace("%plague2", CGameManager.GetDiseaseName(this.GetDiseaseForOtherPlayer().diseaseType))
			.Replace("%days", this.GetDiseaseForCurrentPlayer().turnNumber.ToString());
	}
	
	private string GetMessage()
	{
		// Returns the text last set by UpdateGameOutcomeUI, which is empty until the screen has
		// been activated.
		return this.socialTxt;
	}
	
	private string GetLink()
	{
		return this.nonSimianShareLink;
	}
}
