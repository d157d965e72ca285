/*
 * Runs a two-player cooperative match over the network with the host as the authority: a client
 * forwards each action (evolving, bubbles, abilities, gems, flights, country picks) to the host
 * through a "Try" RPC, and the host checks it, applies it and broadcasts a confirming RPC that the
 * client replays on its own world. Setup is a handshake. Both sides mark the session ready, the
 * host creates the game and tells the client, diseases and genes are chosen, and both pick start
 * countries under CheckNexusPickRules before DoStartGame starts them with one shared seed. Each
 * simulation tick runs only on the host in GameUpdate; the client follows through RPCGameUpdate
 * and compares a short hash of disease totals to detect desync. Game speed is settled from both
 * players' requested speeds in CheckNetSpeed, with a countdown before play resumes from a pause. A
 * practice mode reuses the same paths offline against a CoopAIController, and EndGame with
 * ConfirmEndGame records stats, unlocks and a gameplay log.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using BravoVel;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

/// <summary>
/// The same instance runs on host and client; at nearly every step network.IsServer decides whether
/// this side acts itself or asks the host to act.
/// </summary>
public class CooperativeGame : IGame {
	public enum ResultType { WIN, LOSE, DRAW }
	/// <summary>
	/// True until the first full round of start-country picks has been judged; in that round only
	/// an all-random set of picks is accepted, and the pick countdown only runs once it is false.
	/// </summary>
	internal bool isFirstRound = true;

	public IPlayerInfo myPlayer;
	public IPlayerInfo opponentPlayer;

	/// <summary>
	/// Cached in StartGame and ChooseCountry: the local player's disease, and whichever of world
	/// diseases 0 and 1 is not it.
	/// </summary>
	private CoopDisease myDisease;
	private CoopDisease theirDisease;

	protected INetworkView netView;
	protected CNetworkSteam network;

	public Dictionary<string, GemAbility> gemAbilities;

	/// <summary>
	/// Counts pick rounds that ended in a duplicate country; at five, CheckNexusPickRules assigns
	/// random countries instead of asking again.
	/// </summary>
	protected int nexusPickAttempts;
	protected bool isRepickingAllowed;
	protected bool isRandomingBannedCountriesAllowed;

	/// <summary>
	/// Seconds left to pick a start country, counted down in GameUpdate and refilled to
	/// NEXUS_PICK_TIME by RPCResetPickTimer.
	/// </summary>
	protected float nexusPickTimer;
	protected const float NEXUS_PICK_TIME = 60.0f;

	/// <summary>
	/// Set once the countdown has expired and a random pick was requested, so the timeout pick
	/// fires only once per round.
	/// </summary>
	protected bool requestedRandom;

	/// <summary>The host re-created the players' diseases for a retry; the rematch starts once both have their start country.</summary>
	private bool isRematch;

	/// <summary>
	/// Set by RPCStartNexusTimer; the pick countdown in GameUpdate only runs after it.
	/// </summary>
	internal bool hasTimerStarted = false;
	/// <summary>
	/// Country IDs barred after duplicate rounds; CanPickCountry rejects them and random assignment
	/// skips them.
	/// </summary>
	protected List<string> dissalowedCountries;
	/// <summary>
	/// Each player's pick for the current round: a country ID, or the words "random" or
	/// "notRandom". Cleared whenever a round is rejected.
	/// </summary>
	protected Dictionary<IPlayerInfo, string> currentCountryPick;
	/// <summary>
	/// Set by ChooseGenes when any chosen gene carries a random-nexus flag; it switches the
	/// country-select messages to the forced-random text.
	/// </summary>
	public bool WantRandomGame = false;

	/// <summary>
	/// Marks that start countries were handed out at random after repeated duplicates; DoStartGame
	/// copies it onto both diseases' randomStartLocation.
	/// </summary>
	protected bool forcedRandomPick = false;

	/// <summary>
	/// Gene IDs per player, filled by ChooseGenes locally and RPCChooseGenes remotely; the host
	/// sends it out in DoStartGame and the replay keeps a copy.
	/// </summary>
	protected Dictionary<IPlayerInfo, string[]> geneStore;

	/// <summary>
	/// Speed applied when the resume countdown ends; CheckNetSpeed computes it.
	/// </summary>
	protected int resumeSpeed = 1;
	/// <summary>
	/// Last shared speed above zero; it caps the speed a resume may choose.
	/// </summary>
	protected int lastNonZeroSpeed = 1;

	/// <summary>
	/// Handshake flags: each side's CreateMPGameSession sets one (the client's arrives by RPC), and
	/// CheckCreateGameSession waits for both.
	/// </summary>
	protected bool isClientGameSessionReady;
	protected bool isServerGameSessionReady;
	
	/// <summary>
	/// Lobby choices kept from CreateMPGameSession until FinaliseGameSession applies them, after
	/// the game object exists.
	/// </summary>
	protected string createGameDiseaseName;
	protected Disease.EDiseaseType createGameDiseaseType;
	protected Gene[] createGameGenes;

	/// <summary>
	/// Time.time of the last countdown step; GameUpdate steps again once more than a second has
	/// passed.
	/// </summary>
	private float lastTimerResumeMark = 0;
	/// <summary>
	/// Zero or above when no resume countdown runs. CheckNetSpeed sets it to -5, and GameUpdate
	/// moves it one step toward zero each second before play resumes.
	/// </summary>
	private int resumeSpeedCountdownTick = 0;

	/// <summary>
	/// True for the offline practice match; the AI controller is added on the first practice tick.
	/// </summary>
	public bool IsAIGame = false;
	CoopAIController aiController;

	private const int FIRST_INFECTION_BONUS = 1;
	private const int FIRST_TOTAL_INFECTED_BONUS = 1;
	private const int MOST_INFECTED_BONUS = 1;
	private const int MOST_DEAD_BONUS = 2;

	public override Disease GetMyDisease() {
		return myDisease;
	}

	public override Disease GetTheirDisease() {
		return theirDisease;
	}

	/// <summary>
	/// Returns theirDisease only when d is myDisease; any other disease gives myDisease.
	/// </summary>
	public override Disease GetOtherDisease(Disease d) {
		return d == myDisease ? theirDisease : myDisease;
	}

	public bool IsSPContinue {
		get;
		set;
	}

	public override int NumberOfPlayers {
		get {
			return this.network.NumberOfConnectedPlayers;
		}
	}
	
	public int GetNetworkViewID() {
		return this.netView.viewID;
	}

	public override INetworkView networkView {
		get {
			return this.netView;
		}
	}

	/// <summary>
	/// True until the local player has a non-empty pick registered for the current round.
	/// </summary>
	public bool IsAlowedToPickNexus {
		get {
			return !HasRegisteredInterest(this.network.LocalPlayerInfo);
		}
	}

	public override World CreateWorld() {
		return new CoopWorld();
	}

	/// <summary>
	/// Resets all per-session state for a new session, keeps the Unity player running in the
	/// background so the simulation continues without focus, and registers the network view that
	/// carries every RPC in this class.
	/// </summary>
	public override void Initialise() {
		base.Initialise();

		UnityEngine.Application.runInBackground = true;

		network = CNetworkManager.network as CNetworkSteam;

		isClientGameSessionReady = false;
		isServerGameSessionReady = false;

		nexusPickAttempts = 0;
		dissalowedCountries = new List<string>();
		currentCountryPick = new Dictionary<IPlayerInfo, string>();
		isFirstRound = true;
		nexusPickTimer = CooperativeGame.NEXUS_PICK_TIME;


		geneStore = new Dictionary<IPlayerInfo, string[]>();
		IsAIGame = false;

		isInDisconnectResponse = false;
		isInDesyncResponse = false;
		isGameOutOfSync = false;
		gameEndedIncomplete = false;

		CCountrySelect.instance.mpPopupSubscreen.SetActive (false);

		ping = 0;
		averagePing = 0;
		pingSamples = 0;
		weightedPing = 0;

		// The view component is added once and reused by later calls.
		if (!this.netView) {
			this.netView = this.gameObject.AddComponent<INetworkView>();
		}
		// A fixed view ID of 2 lets both peers address this object's RPCs; it is unregistered
		// before being registered again, so a repeated Initialise starts from a fresh
		// registration.
		this.netView.viewID = 2;
		network.UnregisterNetworkView(this.netView);
		network.RegisterNetworkView(this.netView);
	}

	/// <summary>
	/// Only the host opens the game session, switching the lobby to private first; on a client this
	/// returns false and does nothing.
	/// </summary>
	public override bool ConnectGameSession() {
		MultiplayerLobbyScreen.instance.LobbyDebug("Game.ConnectGameSession - network.IsServer:" + network.IsServer.ToString());

		if (network.IsServer) {
			network.LobbyHandler.SetCurrentLobbyScope(ELobbyType.k_ELobbyTypePrivate);
			network.ConnectGameSession();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Both players call this with their lobby choices. The host marks itself ready and checks; the
	/// client tells the host it is ready. Whichever side is second makes CheckCreateGameSession
	/// create the game.
	/// </summary>
	public override void CreateMPGameSession(string diseaseName, Disease.EDiseaseType diseaseType, Gene[] genes, int difficulty) {
		Debug.Log("CoopGame.CreateGameSession - diseaseName:"+diseaseName+", diseaseType:"+diseaseType+", genes:"+genes.Length+", difficulty:"+difficulty);
		IsAIGame = false;

		createGameDiseaseName = diseaseName;
		createGameDiseaseType = diseaseType;

		// Null gene slots are dropped, so an empty lobby slot sends no gene.
		List<Gene> geneList = new List<Gene>();
		for (int i = 0; i < genes.Length; i++) {
			if (genes [i] != null) {
				geneList.Add (genes [i]);
			}
		}
		createGameGenes = geneList.ToArray ();
		Difficulty = (uint)difficulty;

		// The analytics loop is stopped before starting, so a second session does not run two
		// loops at once.
		if (analyticsCoroutine != null) {
			StopCoroutine (analyticsCoroutine);	
		}
		analyticsCoroutine = StartCoroutine(SendAnalytics());

		if (network.IsServer) {
			isServerGameSessionReady = true;
			CheckCreateGameSession ();

		} else {
			netView.RPC(NetworkChannel.Game, "RPCCreateGameSessionReady", RPCTarget.Host, true);
		}
	}

	/// <summary>
	/// Host only: once both flags are set, the host creates its game and tells the client to create
	/// its own. The client answers with RPCCreateGameSessionFinalised, and each side then runs
	/// FinaliseGameSession.
	/// </summary>
	private void CheckCreateGameSession() {
		if (network.IsServer && isServerGameSessionReady && isClientGameSessionReady) {
			CreateGame (null, Disease.EDiseaseType.BACTERIA);
			netView.RPC (NetworkChannel.Game, "RPCCreateGameSession", RPCTarget.Others, true);
		}
	}

	/// <summary>
	/// Applies the stored lobby choices to the created game. On the host ChooseDisease adds the
	/// disease at once and the start-country screen opens here; a client asks the host, and its
	/// screen opens when RPCAddDisease for the local player comes back.
	/// </summary>
	public void FinaliseGameSession() {
		CInterfaceManager.instance.SetupOnlineGame();
		CInterfaceManager.instance.SetPortRendererState(true);

		ChooseDisease(createGameDiseaseName, createGameDiseaseType);

		ChooseGenes(createGameGenes);

		CInterfaceManager.instance.SetDiseaseCreationProgress (1);

		DynamicMusic.instance.FadeOut();

		CInterfaceManager.instance.InitialiseCountryViews ();

		if (CNetworkManager.network.IsServer) {
			CUIManager.instance.SetActiveScreen ("StartCountryScreen", 0, 0, null);
		}
	}	

	/// <summary>
	/// Sets up the offline practice match in one pass, without the readiness handshake: the local
	/// disease comes through ChooseDisease, the player's genes are an empty list, and the AI
	/// disease is added with no player, so AddDisease does not broadcast it.
	/// </summary>
	public void CreatePracticeGame(string diseaseName, Disease.EDiseaseType diseaseType, Gene[] genes, int difficulty, string aiDiseaseName, Disease.EDiseaseType aiDiseaseType, Gene[] aiGenes) {
		createGameDiseaseName = diseaseName;
		createGameDiseaseType = diseaseType;

		CNetworkManager.network.SetIsOfflineGame(true);
		IsAIGame = true;
		Difficulty = (uint)difficulty;
		CreateGame (null, Disease.EDiseaseType.BACTERIA);
		CInterfaceManager.instance.SetupOnlineGame();
		CInterfaceManager.instance.SetPortRendererState(true);

		ChooseDisease(createGameDiseaseName, createGameDiseaseType);

		createGameGenes = new Gene[0];
		ChooseGenes(createGameGenes);

		Disease disease = AddDisease (aiDiseaseName, aiDiseaseType, null, 0);

		CInterfaceManager.instance.SetDiseaseCreationProgress (1);

		DynamicMusic.instance.FadeOut();

		CInterfaceManager.instance.InitialiseCountryViews ();
		CUIManager.instance.SetActiveScreen ("StartCountryScreen", 0, 0, null);
		// Marking the network InGame lets GameUpdate pass its network-state check.
		CNetworkManager.network.NetworkState = CNetworkManager.ENetworkState.InGame;
	}

	public override void SetGameParameters(GameParameters mpParams) {
		gameParameters = mpParams;
	}

	/// <summary>
	/// Difficulty is read before base.CreateGame and written back after it, so the lobby value
	/// survives. Both players start at speed 1, and the setup parameters are fixed for coop: no
	/// cheats and no fixed start country.
	/// </summary>
	public override void CreateGame(Scenario withScenario = null, Disease.EDiseaseType overrideDiseaseType = Disease.EDiseaseType.BACTERIA) {
		uint difficulty = Difficulty;
		base.CreateGame (withScenario, overrideDiseaseType);
		Difficulty = difficulty;
		// The opponent entry may be null, so its speed is only set when present.
		myPlayer = this.network.LocalPlayerInfo;
		opponentPlayer = this.network.OpponentPlayerInfo;

		myPlayer.gameSpeed = 1;
		if (opponentPlayer != null) {
			opponentPlayer.gameSpeed = 1;
		}

		MultiplayerEventsPopup.instance.ClearEvents();

		// Setup Parameters
		SetupParameters.allowedDiseaseTypes = new HashSet<Disease.EDiseaseType>();
		SetupParameters.defaultDiseaseType = Disease.EDiseaseType.BACTERIA;
		SetupParameters.lockDiseaseType = false;

		SetupParameters.difficulty = "normal";
		SetupParameters.lockDifficulty = false;

		SetupParameters.lockAllGenes = false;

		SetupParameters.lockAllCheats = true;
		SetupParameters.defaultName = CGameManager.localPlayerInfo.name;

		// no cheats available on coop
		this.cheatsUsed = new Disease.ECheatType[]{};

		// The gem abilities loaded here are what GetGemAbilityID searches and what the gem RPCs
		// index by key.
		gemAbilities = MultiplayerGame.LoadGems();

		// can't pick a start country
		SetupParameters.fixedStartCountry = false;
		SetupParameters.startCountryID = "";
	}

	public override void UpdateExtraPopups(bool enabled) {
		// Coop cannot enable extra popups!
		Debug.LogError("Cannot enable extra popups in a multiplayer game.");
	}

	/// <summary>
	/// Upper bound on genes per player, used by ChooseGenes and RPCChooseGenes.
	/// </summary>
	int MAX_GENES = 3;

	/// <summary>
	/// Records the local player's gene IDs in geneStore and sends the same list to the other
	/// player, who stores it through RPCChooseGenes; the genes only reach the diseases later, in
	/// DoStartGame.
	/// </summary>
	public override void ChooseGenes(Gene[] genes) {
		IPlayerInfo localPlayer = this.network.LocalPlayerInfo;
		string[] geneIds = new string[genes.Length];
		string ids = "";
		for (int i = 0; i < geneIds.Length && i < MAX_GENES; i++) {
			geneIds[i] = genes[i].id;
			ids += genes[i].id + ",";
		}

		if (network.IsServer) {
			Debug.Log("-*-*-* GENES FOR " + localPlayer.name + " - " + geneIds.Length + " = " + ids);
		} else {
			Debug.Log("-*-*-* RPC REQUEST GENES FOR " + localPlayer.name + " - " + geneIds.Length + " = " + ids);
		}

		// Passing through a HashSet removes repeats, so a gene chosen twice is stored once.
		// geneStore.Add needs the player to have no entry yet; Initialise starts each session with
		// an empty store.
		geneIds = new HashSet<string>(geneIds).ToArray();
		geneStore.Add(localPlayer, geneIds);

		netView.RPC(NetworkChannel.Game, "RPCChooseGenes", RPCTarget.Others, true, geneIds, localPlayer);
		
		// WantRandomGame ends true when any gene has a non-zero randomNexusFlag, otherwise false.
		WantRandomGame = false;
		if (genes != null) {
			for (int i = 0; i < genes.Length; i++) {
				if (genes [i].randomNexusFlag != 0) {
					WantRandomGame = true;
				}
			}
		}
	}

	/// <summary>
	/// Only the host records cheats.
	/// </summary>
	public override void ChooseCheats (Disease.ECheatType[] cheats) {
		if (network.IsServer) {
			base.ChooseCheats (cheats);
		}
	}

	/// <summary>
	/// In replays and practice games the base start runs at once. Online, only the host runs it;
	/// the client starts when the host's RPCStartGame arrives.
	/// </summary>
	public override void StartGame() {
		myDisease = (CoopDisease)CNetworkManager.network.LocalPlayerInfo.disease;
		// The partner's disease is whichever of world diseases 0 and 1 is not the local one.
		theirDisease = (CoopDisease)(myDisease == World.instance.GetDisease(0) ? World.instance.GetDisease(1) : World.instance.GetDisease(0));
		currentThreshold = 0;
		if (IsReplayActive) {
			base.StartGame ();
			return;
		}
		if (IsAIGame) {
			base.StartGame ();
			return;
		}
		if (network.IsServer) {
			Debug.Log("MP START GAME");
			Analytics.Event("Coop HOST Disease Type", CGameManager.localPlayerInfo.disease.diseaseType.ToString(), true);
			Analytics.Event("Coop HOST Game Difficulty", CGameManager.localPlayerInfo.disease.difficulty.ToString(), true);
			if (CurrentLoadedScenario != null) {
				Analytics.Event("Coop HOST Scenario", CurrentLoadedScenario.scenarioInformation.id, true);
			}

			base.StartGame();
		}
	}

	/// <summary>
	/// Runs on both sides with the same seed: the host reaches it from its start path and sends
	/// RPCStartGame, and the client calls it from that RPC.
	/// </summary>
	public override void DoStartGame(int seed) {
		Debug.Log("MpGame.DoStartGame - network.IsServer:"+network.IsServer+", seed:"+seed);

		// Before the shared start, the host sends every player's stored genes to the client and
		// applies them locally, so both worlds build each disease with the same genes.
		if (!IsReplayActive && network.IsServer) {
			foreach (IPlayerInfo player in network.PlayerInfos) {
				string[] geneNames = geneStore[player];
				netView.RPC (NetworkChannel.Game, "RPCSetGenes", RPCTarget.Others, geneNames, player);
				RPCSetGenes (geneNames, player);
			}
			
			// The bonus-icon and vehicle counters travel with the seed; RPCStartGame resets the
			// client's counters to them so new icons and vehicles get matching IDs on both sides.
			netView.RPC (NetworkChannel.Game, "RPCStartGame", RPCTarget.Others, true, seed, BonusIcon.GetCounter(), Vehicle.GetCounter());
		}

		if (!IsReplayActive) {
			replayData.SetGeneStore (geneStore);
		}

		// The ping loop is restarted so only one runs.
		if (pingCoroutine != null) {
			StopCoroutine (pingCoroutine);
		}
		pingCoroutine = StartCoroutine(SendPing());

		base.DoStartGame (seed);
						
		// After the base start, the host applies any preloaded technologies through
		// PreloadEvolveTech, so the client hears of each one, and clears the list so they are not
		// applied twice.
		if (!IsReplayActive && network.IsServer) {
			foreach (CoopDisease d in world.diseases) {
				if (d.preload != null) {
					foreach (Technology t in d.preload) {
						PreloadEvolveTech(d, t);
					}
					d.preload = null;
				}
			}
		}
		// The coop bar always lists the local disease's name first.
		CoopBar bar = CHUDScreen.instance.coopBar;
		if (CInterfaceManager.instance.localPlayerDisease == this.world.diseases[0]) {
			bar.SetNames(this.world.diseases[0].name, this.world.diseases[1].name);
		} else {
			bar.SetNames(this.world.diseases[1].name, this.world.diseases[0].name);
		}
		bar.GetComponentInChildren<CoopLabBar>(true).Setup();

		// Both diseases take forcedRandomPick as their random-start flag, and the speed is
		// reported once so the HUD shows the starting speed.
		if (!IsReplayActive) {
			myDisease.randomStartLocation = forcedRandomPick;
			theirDisease.randomStartLocation = forcedRandomPick;
			CGameManager.GameSpeedChanged(actualSpeed, true, actualSpeed, actualSpeed);
		}

		// Only the host counts the game instance; each side registers the start with the partner's
		// rating and logs an error when that rating is zero.
		if (!IsReplayActive) {
			if (network.IsServer)
				CGameManager.localPlayerInfo.UpdateIntStat ("MP_GameInstance", 1);

			if (opponentPlayer != null && !IsAIGame) {
				CGameManager.localPlayerInfo.RegisterCooperativeGameStart (myDisease, this.opponentPlayer.playerStats.MP_Rating);
				if (this.opponentPlayer.playerStats.MP_Rating == 0) {
					Debug.LogError ("**** NO RATING COOP GAME START, Host: " + network.IsServer + ", Opponent: " + this.opponentPlayer.PlayerID + " STATS LOADED: " + this.opponentPlayer.statsLoaded);
				}
			}
		}

		CWorldScreenMP.InstanceMP.OnGameStarted ();
		CDiseaseScreen.instance.OnGameStarted ();
		MultiplayerEventsPopup.instance.OnGameStarted ();
	}

	/// <summary>
	/// Takes a country ID, or "random" on timeout. The host checks and registers its own pick and
	/// runs CheckNexusPickRules. A client registers the pick locally, except "random" and
	/// "notRandom", so IsAlowedToPickNexus turns false, then forwards it to the host through
	/// RPCRegisterCountryInterest.
	/// </summary>
	public override bool ChooseCountry (string countryID, bool isTimeout = false) {
		Debug.Log ("MultiplayerGame.ChooseCountry - countryID:" + countryID + ", network.IsServer:" + network.IsServer + ", isTimeout:" + isTimeout);

		myDisease = (CoopDisease)CNetworkManager.network.LocalPlayerInfo.disease;
		theirDisease = (CoopDisease)(myDisease == World.instance.GetDisease(0) ? World.instance.GetDisease(1) : World.instance.GetDisease(0));

		// A timeout before any pick flags the local disease as having had its start country chosen
		// at random.
		if (isTimeout) {
			if (!HasRegisteredInterest (this.network.LocalPlayerInfo)) {
				myDisease.timeoutRandomPick = true;
			}
		}
			
		if (network.IsServer) {
			if (!HasRegisteredInterest(this.network.LocalPlayerInfo)) {
				if (CanPickCountry(countryID)) {
					Debug.Log("----isFirstRound:" + isFirstRound);
					// After the first round, each accepted pick tells both sides to start the pick
					// countdown.
					if (!isFirstRound) {
						netView.RPC(NetworkChannel.Game, "RPCStartNexusTimer", RPCTarget.All, true);
					}

					RegisterInterest(countryID, this.network.LocalPlayerInfo);
					CheckNexusPickRules(this.network.LocalPlayerInfo);
					return true;
				} else {
					DisplayNetworkPopup (MultiplayerMessage.PickedBanned);
					return false;
				}
			} else {
				DisplayNetworkPopup(MultiplayerMessage.AlreadyPicked);
				return false;
			}
		} else {
			if (countryID != "random" && countryID != "notRandom") {
				RegisterInterest(countryID, this.network.LocalPlayerInfo);
			}
			netView.RPC(NetworkChannel.Game, "RPCRegisterCountryInterest", RPCTarget.Host, true, this.network.LocalPlayerInfo, countryID);
			return true;
		}
	}
	

	/// <summary>
	/// End-of-game flags: isGameOutOfSync is raised by a hash mismatch and becomes a DESYNC ending
	/// in GameUpdate; ConfirmDisconnect clears the first three.
	/// </summary>
	public bool isInDisconnectResponse;
	public bool isInDesyncResponse;
	public bool isGameOutOfSync;
	public bool gameEndedIncomplete;

	/// <summary>
	/// Waits two seconds, then tears down and reinitialises the network.
	/// </summary>
	IEnumerator CheapHackDisconnectTimeout() {
		yield return new WaitForSeconds (2.0f);
		CNetworkManager.network.TerminateAndReinitialise ();
	}

	/// <summary>
	/// Ends the match once: the gameState check turns later calls into no-ops. It stops the ping
	/// and analytics loops, has the host tell the client to end, and then, by reason, confirms at
	/// once, waits for the desync dialog, or only records a lost connection.
	/// </summary>
	public override void EndGame(EndGameReason reason) {
		if (IsReplayActive) {
			return;
		}

		MultiplayerEventsPopup.instance.ClosePopup();

		// With no world there is nothing to score, so the end is confirmed with stats off.
		if (World.instance == null) {
			ConfirmEndGame (reason, false);
			return;
		}
		Debug.Log ("TRYING TO ENDING GAME: " + reason);
		if (gameState == GameState.EndGame) {
            return;
        }
		gameState = GameState.EndGame;
		Debug.Log ("ACTUALLY ENDING GAME: " + reason);
		if (pingCoroutine != null) {
			StopCoroutine (pingCoroutine);
		}
		if (analyticsCoroutine != null) {
			StopCoroutine (analyticsCoroutine);
		}
		bool validForStats = true;

		// Practice games never count toward stats.
		if (IsAIGame) {
			validForStats = false;
		}
		// The client receives RPCEndGame and runs EndGame with COMPLETE.
		if (CNetworkManager.network.IsServer) {
			netView.RPC(NetworkChannel.Game, "RPCEndGame", RPCTarget.Others, true);
		}

		switch (reason) {
		// A desync is shown as a disconnect with no winner and no stats; ConfirmEndGame waits
		// until the player closes the dialog.
		case EndGameReason.DESYNC:
			world.gameWon = false;
			world.gameEnded = true;
			world.gameEndResult = IGame.EndGameResult.Disconnected;
			world.winner = null;
			isInDesyncResponse = true;
			validForStats = false;

			smallDialogue = CUIManager.instance.standardConfirmOverlay;
			smallDialogue.ShowLocalised("MP_Only_Desync_Title", "MP_Only_Desync_Text", null, "OK", null, () => {
				ConfirmEndGame(reason, validForStats);
			});

			ElvotixAnalytics.PostEvent(ElvotixAnalytics.EventTypePost.Disconnect, -1, -1, -1, "");
			Analytics.Event("Coop Desync Game Time", Mathf.FloorToInt(Time.realtimeSinceStartup - timeGameSessionStarted).ToString(), true);
			return;
		// A partner leaving still counts for stats from disease turn 5 on; leaving on turn 4 gives
		// validForStats false.
		case EndGameReason.OPPONENT_LEFT:
			world.gameEnded = true;
			world.gameEndResult = IGame.EndGameResult.Resigned;
			isInDisconnectResponse = true;

			validForStats = world.DiseaseTurn >= 5;
			ElvotixAnalytics.PostEvent(ElvotixAnalytics.EventTypePost.Disconnect, -1, -1, -1, "");
			Analytics.Event("Coop Disconnect Game Time", Mathf.FloorToInt(Time.realtimeSinceStartup - timeGameSessionStarted).ToString(), true);
			break;
		// Only the result is recorded; this path does not call ConfirmEndGame.
		case EndGameReason.LOST_CONNECTION:
			World.instance.gameEndResult = IGame.EndGameResult.Disconnected;
			return;
		case EndGameReason.COMPLETE:
			ElvotixAnalytics.PostEvent(ElvotixAnalytics.EventTypePost.Finish, -1, -1, -1, "");
			break;
		}
		ConfirmEndGame(reason, validForStats);
	}

	public void FakeTestWin () {
	}

	/// <summary>
	/// Closes out the match locally. If the game counts, it adds lifetime totals, bumps
	/// per-country, per-disease and per-gene counters, may unlock a gene or disease, updates best
	/// scores and sends analytics. In every case it saves player data, ends the analytics session
	/// and shows the end screen.
	/// </summary>
	void ConfirmEndGame(EndGameReason reason, bool validForStats) {
		Debug.Log ("CONFIRM REASON: " + reason);
		this.endGameReason = reason;

		// A game that neither counts nor is a practice game is shown as Disconnected, whatever the
		// world's own result says.
		EndGameResult tempEndGameResult = EndGameResult.Disconnected;
		if (validForStats || IsAIGame) {
			tempEndGameResult = World.instance.gameEndResult;
		}

		CUIManager.Unlock unlock = new CUIManager.Unlock ();

		if (validForStats) {
			IPlayerInfo player = CNetworkManager.network.LocalPlayerInfo;
			player.playerStats.MP_Coop_Lifetime_Infected += player.disease.accumulatedInfections;
			player.playerStats.MP_Coop_Lifetime_Killed += player.disease.totalKilled;
			player.playerStats.MP_Coop_Lifetime_Cured += player.disease.accumulatedCures;
			player.playerStats.MP_Coop_Lifetime_DNA_Spent += (long)player.disease.evoPointsSpent;
			player.playerStats.MP_Coop_Lifetime_Bubbles_Popped += player.disease.bubblesPopped;

			// Reflection finds the PlayerStats fields named after this game's start country,
			// disease type and each gene, and adds one to each; they are read as int, so those
			// fields must be int. remaining counts names still unmatched, e.g. 3 genes give 2 + 3
			// = 5, and the loop stops once all are found.
			FieldInfo[] fields = typeof(PlayerStats).GetFields ();
			int remaining = 2 + player.disease.genes.Count;

			foreach (FieldInfo field in fields) {
				if (remaining == 0) {
					break;
				}

				if (field.Name == "MP_Coop_Start_Country_" + player.disease.nexus.id) {
					field.SetValue (player.playerStats, (int)field.GetValue (player.playerStats) + 1);
					remaining--;
				} else if (field.Name == "MP_Coop_DISEASE_" + player.disease.diseaseType.ToString()) {
					field.SetValue (player.playerStats, (int)field.GetValue (player.playerStats) + 1);
					remaining--;
				} else {
					foreach (Gene g in player.disease.genes) {
						if (field.Name == "MP_Coop_GENE_" + g.id) {
							field.SetValue (player.playerStats, (int)field.GetValue (player.playerStats) + 1);
							remaining--;
						}
					}
				}

			}

			StringBuilder builderTech = new StringBuilder ();
			StringBuilder builderGenes = new StringBuilder();
			for (int i = 0; i < CGameManager.localPlayerInfo.disease.technologies.Count; i++) {
				Technology t = CGameManager.localPlayerInfo.disease.technologies [i];
				if (CGameManager.localPlayerInfo.disease.IsTechEvolved(t.id)) {
					builderTech.Append(t.id).Append (",");
				}
			}
			if (CGameManager.localPlayerInfo.disease.genes != null) {
				List<Gene> genes = CGameManager.localPlayerInfo.disease.genes;
				for (int i = 0; i < genes.Count; i++) {
					if (genes[i] == null || string.IsNullOrEmpty(genes[i].id)) {
						builderGenes.Append("empty").Append (",");
						continue;
					}
					builderGenes.Append(genes[i].id).Append (",");
				}
			}

			if (reason == IGame.EndGameReason.COMPLETE) {
				CGameManager.AwardAchievement (EAchievement.A_MP_Brief_Acquaintance);
			}

			// Unlocks one still-locked gene at random, skipping the "_empty" placeholder; when
			// every gene is unlocked nothing happens.
			List<Gene> remainingGenes = availableGenes.FindAll((Gene a) => a.id != "_empty" && !player.GetMP_Coop_GeneUnlocked (a));
			if (remainingGenes.Count > 0) {
				Gene gene = remainingGenes[UnityEngine.Random.Range (0, remainingGenes.Count)];
				player.SetMP_Coop_GeneUnlocked (gene);
				unlock.gene = gene;
			}

			int gameDuration = Mathf.FloorToInt(Time.realtimeSinceStartup - timeGameSessionStarted);

			// Best score is the lowest winning turn count per difficulty 0 to 2; a stored value of
			// zero or below counts as no score, so the first win always sets it.
			int diseaseBestScore = IPlayerInfo.NoCoopBestScore;

			if (Difficulty == 0) {
				diseaseBestScore = player.playerStats.MP_Coop_BestScore_v4_0;
			} else if (Difficulty == 1) {
				diseaseBestScore = player.playerStats.MP_Coop_BestScore_v4_1;
			} else if (Difficulty == 2) {	
				diseaseBestScore = player.playerStats.MP_Coop_BestScore_v4_2;
			}

			if (diseaseBestScore <= 0) {
				diseaseBestScore = IPlayerInfo.NoCoopBestScore;
			}

			// Win branch: the local player's disease is the world's winner.
			if (world.winner == player.disease) {
				// Win
				if (this.gameParameters.friendMode == INetwork.FriendMode.Public) {
					CGameManager.AwardAchievement (EAchievement.A_MP_One_Night_Stand);
					if (Difficulty >= 1) {
						CGameManager.AwardAchievement (EAchievement.A_MP_Comrade_In_Arms);
					}
					CGameManager.AwardAchievement (EAchievement.A_MP_Friends_With_Benefits);
				}

				if (Difficulty >= 0) {
					CGameManager.AwardAchievement (EAchievement.A_MP_Friends_With_Benefits);					
				}
				if (Difficulty >= 1) {
					CGameManager.AwardAchievement (EAchievement.A_MP_Comrade_In_Arms);
				}
				if (Difficulty >= 2) {
					CGameManager.AwardAchievement(EAchievement.A_MP_BFF);
				}
				// A win in fewer turns replaces the best: best 40, won on turn 35, stores 35.
				if (Difficulty == 0) {
					if (world.DiseaseTurn < diseaseBestScore) {
						player.playerStats.MP_Coop_BestScore_v4_0 = diseaseBestScore = world.DiseaseTurn;
					}
				} else if (Difficulty == 1) {
					if (world.DiseaseTurn < diseaseBestScore) {
						player.playerStats.MP_Coop_BestScore_v4_1 = diseaseBestScore = world.DiseaseTurn;
					}
				} else if (Difficulty == 2) {
					if (world.DiseaseTurn < diseaseBestScore) {
						player.playerStats.MP_Coop_BestScore_v4_2 = diseaseBestScore = world.DiseaseTurn;
					}
				}
				player.playerStats.MP_Coop_Lifetime_Games_Won++;
				// Quickest win keeps the smaller duration once one exists; zero means none
				// recorded, so the first win stores its own duration.
				player.playerStats.MP_Coop_Quickest_Win = player.playerStats.MP_Coop_Quickest_Win > 0 ? Mathf.Min (gameDuration, player.playerStats.MP_Coop_Quickest_Win) : gameDuration;
				player.playerStats.MP_Coop_GamesWon++;
				switch (myDisease.diseaseType) {
				case Disease.EDiseaseType.BACTERIA:
					player.playerStats.MP_Coop_Wins_Disease_BACTERIA++;
					break;
				case Disease.EDiseaseType.VIRUS:
					player.playerStats.MP_Coop_Wins_Disease_VIRUS++;
					break;
				case Disease.EDiseaseType.BIO_WEAPON:
					player.playerStats.MP_Coop_Wins_Disease_BIO_WEAPON++;
					break;
				case Disease.EDiseaseType.FUNGUS:
					player.playerStats.MP_Coop_Wins_Disease_FUNGUS++;
					break;
				case Disease.EDiseaseType.PARASITE:
					player.playerStats.MP_Coop_Wins_Disease_PARASITE++;
					break;
				}
				// Every win adds one to the unlock counter. While a disease is still locked,
				// reaching exactly 5 unlocks a random one, and going past 5 wraps the counter to
				// 1: the fifth win unlocks, the sixth wraps to 1, so the next unlock needs four
				// more wins.
				CGameManager.localPlayerInfo.playerStats.MP_Coop_DiseaseUnlockCounter++;
				List<string> possibleDiseases = new List<string>();
	
				if (player.GetIntStat("UNLOCK_MP_Coop_VIRUS") == 0) possibleDiseases.Add("UNLOCK_MP_Coop_VIRUS");
				if (player.GetIntStat("UNLOCK_MP_Coop_BIO_WEAPON") == 0) possibleDiseases.Add("UNLOCK_MP_Coop_BIO_WEAPON");
				if (player.GetIntStat("UNLOCK_MP_Coop_FUNGUS") == 0) possibleDiseases.Add("UNLOCK_MP_Coop_FUNGUS");
				if (player.GetIntStat("UNLOCK_MP_Coop_PARASITE") == 0) possibleDiseases.Add("UNLOCK_MP_Coop_PARASITE");
				if (possibleDiseases.Count > 0) {
	
					if (player.playerStats.MP_Coop_DiseaseUnlockCounter > 5) {
						player.playerStats.MP_Coop_DiseaseUnlockCounter = 1;
					} else if (player.playerStats.MP_Coop_DiseaseUnlockCounter == 5) {
						string diseaseUnlock = possibleDiseases[UnityEngine.Random.Range(0, possibleDiseases.Count)];
						player.SetIntStat(diseaseUnlock, 1);

						// The chosen stat name is mapped back to its enum by stripping the
						// "UNLOCK_MP_Coop_" prefix and comparing with each enum name, so the end
						// screen can show the unlocked type.
						Disease.EDiseaseType[] diseaseBaseTypes = (Disease.EDiseaseType[])System.Enum.GetValues (typeof(Disease.EDiseaseType));
						for (int j = 0; j < diseaseBaseTypes.Length; j++) {
							if (diseaseBaseTypes[j].ToString() == diseaseUnlock.Substring("UNLOCK_MP_Coop_".Length)) {
								unlock.disease = diseaseBaseTypes [j];
								break;
							}
						}
					}
				}
				
				int techWin = 1;
				ElvotixAnalytics.RecordTechAnalytics(CGameManager.gameType, (int)Difficulty, diseaseBestScore, true, techWin, CGameManager.localPlayerInfo.disease.technologies, CGameManager.localPlayerInfo.disease.genes, CGameManager.localPlayerInfo.disease.diseaseType, CGameManager.localPlayerInfo.disease.nexus.id);
				Analytics.Event("Coop Win Game Time", gameDuration.ToString(), true);
				Analytics.Event("Coop Win Game Turns", world.DiseaseTurn.ToString(), true);
				Analytics.Event("Coop Win Disease Type", world.diseases[0].diseaseType.ToString(), true);
				Analytics.Event("Coop Win Start Country", player.disease.nexus.id, true);
			} else {
				// Lose
				player.playerStats.MP_Coop_Quickest_Loss = player.playerStats.MP_Coop_Quickest_Loss > 0 ? Mathf.Min (gameDuration, player.playerStats.MP_Coop_Quickest_Loss) : gameDuration;
				// Loss branch: the quickest loss follows the same rule as the quickest win, and
				// analytics record the loss with this player's build.
				ElvotixAnalytics.RecordTechAnalytics(CGameManager.gameType, (int)Difficulty, diseaseBestScore, false, 0, player.disease.technologies, player.disease.genes, player.disease.diseaseType, player.disease.nexus.id);
				Analytics.Event("Coop Lose Game Time", gameDuration.ToString(), true);
				Analytics.Event("Coop Lose Game Turns", world.DiseaseTurn.ToString(), true);
				Analytics.Event("Coop Lose Disease Type", world.diseases[0].diseaseType.ToString(), true);
				Analytics.Event("Coop Lose Start Country", player.disease.nexus.id, true);
			}
		}

		CNetworkManager.network.SaveLocalPlayerData();

		ElvotixAnalytics.EndGameSession();

		unlock.gameType = CGameManager.gameType;
		CInterfaceManager.instance.EndGame(CGameManager.gameType, world.gameWon, null, tempEndGameResult, unlock);

		// The gameplay log is exported only once a turn has passed, one frame later.
		if (world.DiseaseTurn > 0) {
			StartCoroutine(ExportCooperativeGameLogCo());
		}
	}

	/// <summary>
	/// Yields one frame so the log is written after the end-screen call has returned.
	/// </summary>
	IEnumerator ExportCooperativeGameLogCo() {
		yield return null;
		ExportCooperativeGameLog();
	}

	/// <summary>
	/// Writes "Winner(id)" when id matches winner, else "Loser(id)"; a winner of -1 tags every
	/// disease as Loser.
	/// </summary>
	StringBuilder AppendDiseaseTag(StringBuilder builder, int winner, int id) {
		builder.Append(id == winner ? "Winner" : "Loser").Append("(").Append(id).Append(")");
		return builder;
	}


	/// <summary>
	/// Builds a text log of both diseases' setup and selected replay events, each event line
	/// prefixed with its turn, and writes it to the Unity log.
	/// </summary>
	public void ExportCooperativeGameLog() {
		int winner = -1;
		if (world.gameWon) {
			winner = world.winner.id;
		}
		StringBuilder builder = new StringBuilder();
		builder.Append("------- Coop Gameplay Log ------").AppendLine();
		for (int i = 0; i < world.diseases.Count; i++) {
			Disease dd = world.diseases[i];
			AppendDiseaseTag(builder, winner, dd.id).Append(": name = ").Append(dd.name).Append(": type = ").Append(dd.diseaseType).AppendLine();
			if (dd.nexus != null) {
				AppendDiseaseTag(builder, winner, dd.id).Append(": nexus = ").Append(dd.nexus.id).AppendLine();
			}
			for (int j = 0; j < dd.genes.Count; j++) {
				AppendDiseaseTag(builder, winner, dd.id).Append(": gene = ").Append(dd.genes[j].id).AppendLine();
			}
		}
		// Only the event types listed below are written; other replay events are skipped.
		for (int i = 0; i < replayData.replayEvents.Count; i++) {
			ReplayData.ReplayEvent e = replayData.replayEvents[i];
			int diseaseID = e.diseaseID;
			if (e.type == ReplayData.ReplayEventType.BONUS_ICON_PRESSED) {
				builder.Append("[").Append(e.turn).Append("] ");
				AppendDiseaseTag(builder, winner, diseaseID).Append(": POP BUBBLE - ID: ").Append(e.id).AppendLine();
			} else if (e.type == ReplayData.ReplayEventType.TECH_EVOLVED) {
				builder.Append("[").Append(e.turn).Append("] ");
				AppendDiseaseTag(builder, winner, diseaseID).Append(": tech = ").Append(e.param).AppendLine();
			} else if (e.type == ReplayData.ReplayEventType.TECH_DEEVOLVED) {
				builder.Append("[").Append(e.turn).Append("] ");
				AppendDiseaseTag(builder, winner, diseaseID).Append(": devolve = ").Append(e.param).AppendLine();
			} else if (e.type == ReplayData.ReplayEventType.LOG_MESSAGE) {
				builder.Append("[").Append(e.turn).Append("] ");
				AppendDiseaseTag(builder, winner, diseaseID).Append(": LOG = ").Append(e.param).AppendLine();
			} else if (e.type == ReplayData.ReplayEventType.EVO_POINTS) {
				builder.Append("[").Append(e.turn).Append("] ");
				AppendDiseaseTag(builder, winner, diseaseID).Append(": evo change: ").Append(e.id).AppendLine();
			} else if (e.type == ReplayData.ReplayEventType.UNSCHEDULED_FLIGHT) {
				builder.Append("[").Append(e.turn).Append("] ");
				AppendDiseaseTag(builder, winner, diseaseID).Append(": make unscheduled flight: ").Append(e.param).AppendLine();
			} else if (e.type == ReplayData.ReplayEventType.POST_TURN_LOG) {
				builder.Append("[").Append(e.turn).Append("] ");
				AppendDiseaseTag(builder, winner, diseaseID).Append(": END TURN = ").Append(e.param).AppendLine();
			}
		}
		// Ends with the winner's id, -1 when nobody won, and the world's game-over description.
		builder.Append(winner + " won : " + (world as CoopWorld).gameOverDescription);
		Debug.Log(builder.ToString());
	}

	/// <summary>
	/// Replays as the local player, then re-applies each disease's genes from the replay's gene
	/// store, keyed by disease id; IDs that match no available gene are dropped.
	/// </summary>
	public override void ReplayGame () {
		network.LocalPlayerInfo = CGameManager.localPlayerInfo;
		base.ReplayGame ();
		for (int i = 0; i < world.diseases.Count; i++) {
			Disease disease = world.diseases [i];
			if (replayData.geneStore.ContainsKey (disease.id)) {
				List<Gene> genes = new List<Gene> ();
				string[] geneNames = replayData.geneStore [disease.id];
				for (int j = 0; j < geneNames.Length; j++) {
					string geneId = geneNames [j];
					Debug.Log ("____geneId:" + geneId);
					Gene gene = availableGenes.Find ((Gene a) => a.id == geneId);
					if (gene != null) {
						genes.Add (gene);
					}
				}
				Debug.Log ("(" + disease.name + ") APPLY GENES - num genes:" + genes.Count);
				disease.ApplyGenes (genes.ToArray ());
			}
		}
	}

	/// <summary>
	/// The host adds the disease itself; a client sends its choice and cheat flags to the host,
	/// which adds it through RPCChooseDisease.
	/// </summary>
	public override void ChooseDisease(string diseaseName, Disease.EDiseaseType diseaseType){
		Debug.Log("ChooseDisease - diseaseType:"+diseaseType);

		if (network.IsServer) {
			AddDisease(diseaseName, diseaseType, CGameManager.localPlayerInfo, Disease.GetCheatFlags (cheatsUsed));
		} else {
			netView.RPC(NetworkChannel.Game, "RPCChooseDisease", RPCTarget.Host, true, diseaseName, diseaseType.ToString(), network.LocalPlayerInfo, Disease.GetCheatFlags (cheatsUsed));
		}
	}

	/// <summary>
	/// A retry (MultiplayerEndScreen) re-creates the diseases, the local player's first, then the
	/// partner's: each goes to its player, without genes, and the partner's game starts over first
	/// (RPCRematch).
	/// </summary>
	public override Disease AddDisease(string diseaseName, Disease.EDiseaseType diseaseType) {
		bool first = world != null && world.diseases.Count == 0;
		// Only the host, and only for the first re-created disease, tells the client to restart,
		// passing the difficulty.
		if (first && network.IsServer) {
			netView.RPC(NetworkChannel.Game, "RPCRematch", RPCTarget.Others, true, (int)Difficulty);
		}
		isRematch = true;
		IPlayerInfo player = first ? myPlayer : opponentPlayer;
		if (player != null) {
			geneStore[player] = new string[0];
		}
		return AddDisease(diseaseName, diseaseType, player, 0);
	}

	/// <summary>
	/// Wraps the base add: extra popups are off in coop, and when the disease belongs to a player
	/// the others are told to add the same disease. A disease with no player, such as the practice
	/// AI's, stays local.
	/// </summary>
	public override Disease AddDisease(string diseaseName, Disease.EDiseaseType diseaseType, IPlayerInfo player, int cheatFlags) {
		Disease result = base.AddDisease(diseaseName, diseaseType, player, cheatFlags);
		if (result != null) {
			result.showExtraPopups = false;

			if (player != null) {
				netView.RPC(NetworkChannel.Game, "RPCAddDisease", RPCTarget.Others, true, diseaseName, diseaseType.ToString(), player, cheatFlags);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Keeps a list of stats per disease id, created on first use; each record pairs the disease
	/// with the other of world diseases 0 and 1.
	/// </summary>
	public override GameStats RecordStats(Disease forDisease) {
		if (!gameHistory.GameStats.ContainsKey(forDisease.id)) {
			gameHistory.GameStats[forDisease.id] = new List<GameStats>();
		}

		Disease byDisease = forDisease == World.instance.GetDisease(0) ? World.instance.GetDisease(1) : World.instance.GetDisease(0);

		MPGameStats gameStats = new MPGameStats(forDisease, byDisease);
		gameHistory.GameStats[forDisease.id].Add(gameStats);
		return gameStats;
	}

	/// <summary>
	/// A null or empty state string means there is nothing to recover.
	/// </summary>
	public override void RecoverGameState(string fromState, string replayState) {
		if (!String.IsNullOrEmpty(fromState)) {
			LoadGameState(fromState, replayState);
		}
	}

	/// <summary>
	/// Multiplayer games cannot be saved; every call throws.
	/// </summary>
	public override ISaves.SaveMetaData SaveGame(int slotID) {
		throw new System.Exception("Cannot save a multiplayer game.");
	}

	public override string GetSerializedGameState() {
		int gameDuration = Mathf.FloorToInt(Time.realtimeSinceStartup - timeGameSessionStarted);
		return GameSerializer.Save(this, world, this.gameHistory, gameDuration, true);
	}

	/// <summary>
	/// Sends a drone's id and source position so the other side's drone starts at the same place.
	/// </summary>
	public override void DroneSetSpawnPosition(Vehicle vehicle) {
		this.netView.RPC(NetworkChannel.Game, "RPCDroneSetSpawnPosition", RPCTarget.Others, vehicle.id, vehicle.sourcePosition);
	}

	/// <summary>
	/// In a replay, MP_PART_ENDED switches play to single-player for that disease; all other events
	/// go to the base.
	/// </summary>
	protected override void FireReplayEvent(ReplayData.ReplayEvent replayEvent) {
		if (replayEvent.type == ReplayData.ReplayEventType.MP_PART_ENDED) {
			SwitchToSinglePlayer(World.instance.GetDisease(replayEvent.diseaseID));
		} else {
			base.FireReplayEvent(replayEvent);
		}
	}

	/// <summary>
	/// Hands the match to disease d. o is the other disease (the last one in the list that is not
	/// d); each country moves infected through TransferAllInfected(o, d), o's global stats and
	/// maxima are zeroed with its cure flag set, and d gains 50 evo points.
	/// </summary>
	private void SwitchToSinglePlayer(Disease d) {
		CInterfaceManager.instance.MultiPlayerToSinglePlayer();
		Disease o = null;
		for (int i = 0; i < World.instance.diseases.Count; i++) {
			if (World.instance.diseases[i] != d) {
				o = World.instance.diseases[i];
			}
		}

		for (int i = 0; i < World.instance.countries.Count; i++) {
			(World.instance.countries[i] as CoopCountry).TransferAllInfected(o, d);
		}

		o.globalInfectiousness = o.globalSeverity = o.globalLethality = 0;
		o.globalInfectiousnessMax = o.globalSeverityMax = o.globalLethalityMax = 0;
		o.cureFlag = true;

		Debug.Log("----evoPoints:"+d.evoPoints+", points:"+50);
		d.evoPoints += 50;
	}

	/// <summary>
	/// Stops play: the shared speed drops to 0 and the HUD is told.
	/// </summary>
	public void OnEndGameReached() {

		actualSpeed = 0;
		CGameManager.GameSpeedChanged (0, true, 0, 0);
	}

	/// <summary>
	/// Records the local player's requested speed. Replays and single-player continuation set it
	/// directly; a practice game applies it at once; online, while the resume countdown runs the
	/// request is dropped and the countdown shown again, otherwise the request is sent to the
	/// partner and CheckNetSpeed settles the shared speed.
	/// </summary>
	public override void SetSpeed(int gameSpeed) {
		Debug.Log("CooperativeGame.SetSpeed - gameSpeed:"+gameSpeed);

		if (IsReplayActive || IsSPContinue) {
			actualSpeed = wantedSpeed = gameSpeed;
			CGameManager.GameSpeedChanged (0, true);
			return;
		}
		if (IsAIGame) {
			actualSpeed = gameSpeed;
			CGameManager.GameSpeedChanged (actualSpeed, true);
		} else if (resumeSpeedCountdownTick < 0) {
			CGameManager.GameSpeedChanged(this.resumeSpeedCountdownTick, false);
			return;
		}

		wantedSpeed = gameSpeed;
        CGameManager.localPlayerInfo.gameSpeed = gameSpeed;

		if (IsAIGame) {
			return;
		}

		if (netView != null) {
			netView.RPC(NetworkChannel.Game, "RPCSetSpeed", RPCTarget.Others, gameSpeed, network.LocalPlayerInfo);
		}
		CheckNetSpeed ();
	}
	
	/// <summary>
	/// Sends the event seed and the next event turn to the client before running the phase locally,
	/// so both sides run the same event phase.
	/// </summary>
	public override void TriggerEventUpdate(int seed) {
		if (!IsReplayActive) {
			netView.RPC(NetworkChannel.Game, "RPCEventUpdate", RPCTarget.Others, true, seed, world.eventTurn + 1, world.DiseaseTurn);
		}
		base.TriggerEventUpdate(seed);
	}

	/// <summary>
	/// Runs one simulation tick. In practice games the AI first pops its own bubbles and acts;
	/// after the base tick the host sends the seed with a short hash of disease totals; then nexus
	/// visuals queued by the world are shown and a per-disease line goes into the replay.
	/// </summary>
	public override void TriggerGameUpdate(int seed) {
		if (IsAIGame && !IsReplayActive) {
			// Walking backwards lets icons be removed inside the loop. The AI pops only its own
			// icons, and only after the turn they appeared in.
			for (int i = bonusIcons.Count - 1; i >= 0; i--) {
				BonusIcon icon = bonusIcons[i];
				if (icon.disease == theirDisease && World.instance.DiseaseTurn > icon.bornTurn) {
					if (world.ClickBonusIcon(icon, theirDisease)) {
						bonusIcons.Remove(icon);
						CInterfaceManager.instance.ClickBonus(icon);
						replayData.AddEvent(ReplayData.ReplayEventType.BONUS_ICON_PRESSED, world.DiseaseTurn, world.eventTurn, theirDisease, icon.id);
					}
				}
			}
			// The AI controller is added on the first practice tick and reused afterwards.
			if (aiController == null) {
				aiController = this.gameObject.AddComponent<CoopAIController>();
			}
			aiController.AIUpdate();
		}


		base.TriggerGameUpdate(seed);
		// The hash text holds, per disease, "|" and controlled infected, evo points and infected
		// point pot, six values for two diseases. Its bytes are reversed on big-endian machines,
		// hashed with SHA-256, and the first four characters go to the client, which builds the
		// same text after its own tick and compares.
		if (network.IsServer && !IsReplayActive) {
			string hashText = "";
			for (int i = 0; i < world.diseases.Count; i++) {
				hashText += "|" + world.diseases[i].totalControlledInfected;
				hashText += "|" + world.diseases[i].evoPoints;
				hashText += "|" + world.diseases[i].infectedPointsPot;
			}
			byte[] data = Encoding.UTF8.GetBytes(hashText);
			if (!BitConverter.IsLittleEndian) {
				Array.Reverse(data);
			}
			string hash = DataPacket.GenerateHash(data, HashingAlgorithm.SHA256).Substring(0, 4);
			netView.RPC(NetworkChannel.Game, "RPCGameUpdate", RPCTarget.Others, true, seed, world.DiseaseTurn, hash);
		}

		// The world fills these dictionaries during the tick; each is drained and cleared here so
		// every nexus update and DNA bubble is shown once.
		Dictionary<Disease, CoopCountry> updatedNexuses = (world as CoopWorld).updatedNexuses;
		if (updatedNexuses.Count > 0) {
			foreach (KeyValuePair<Disease, CoopCountry> pair in updatedNexuses) {
				Disease disease = pair.Key;
				CoopCountry nexus = pair.Value;
				CInterfaceManager.instance.SpawnAndUpdateNexus(disease, nexus);
			}
			updatedNexuses.Clear();
		}
		
		Dictionary<Disease, CoopCountry> activeNexuses = (world as CoopWorld).activeNexuses;
		if (activeNexuses.Count > 0) {
			foreach (KeyValuePair<Disease, CoopCountry> pair in activeNexuses) {
				Disease disease = pair.Key;
				CoopCountry nexus = pair.Value;
				CInterfaceManager.instance.SpawnNexusDNABubble(disease, nexus);
			}
			activeNexuses.Clear();
		}
		// Outside replays, each disease's figures after the tick go into the replay as a post-turn
		// log.
		if (!IsReplayActive) {
			for (int i = 0; i < (world as CoopWorld).diseases.Count; i++) {
				CoopDisease d = (world as CoopWorld).diseases[i] as CoopDisease;
				replayData.AddEvent(ReplayData.ReplayEventType.POST_TURN_LOG, world.DiseaseTurn, world.eventTurn, d, GetPostTurnLog(d));
			}
		}
	}

	/// <summary>
	/// One-line summary of a disease's mData figures for the replay's post-turn log.
	/// </summary>
	private string GetPostTurnLog(CoopDisease d) {
		return "[ID:" + d.id + ", name:" + d.name + "]" +
			", evoPoi: " + d.mData.evoPoints +
			", dnaPoiGai: " + d.mData.dnaPointsGained +
			", TotInf: " + d.mData.totalInfected +
			", TotConInf: " + d.mData.totalControlledInfected +
			", InfPoiPot: " + d.mData.infectedPointsPot +
			", TotDead: " + d.mData.totalDead +
			", DeadThisTurn: " + d.mData.deadThisTurn +
			", CurPer: " + d.mData.cureCompletePercent +
			", InfInc: " + d.mData.infectedIncome;
	}

	/// <summary>
	/// Copies the disease's end-of-turn figures into an EndTurnDiseaseData record.
	/// </summary>
	private EndTurnDiseaseData LogEndTurn(CoopDisease d) {
		return new EndTurnDiseaseData {
			evoPoints = d.evoPoints,
			dnaPointsGained = d.dnaPointsGained,
			totalInfected = d.totalInfected,
			totalControlledInfected = d.totalControlledInfected,
			infectedPointsPot = d.infectedPointsPot,
			infectedPointsPotAll = d.infectedPointsPotAll,
			totalDead = d.totalDead,
			deadThisTurn = d.deadThisTurn,
			cureCompletePercent = d.cureCompletePercent,
			infectedIncomeTurnDNA = d.infectedIncomeTurnDNA,
			globalHealthyPercent = d.globalHealthyPercent,
			infectedIncome = d.infectedIncome,
			incomeRemainder = d.incomeRemainder
		};
	}

	/// <summary>
	/// Evolves a tech for the AI directly, skipping the host checks, and records it in the replay.
	/// </summary>
	public void AIEvolveTech(Disease disease, Technology technology) {
		disease.EvolveTech(technology);
		replayData.AddEvent(ReplayData.ReplayEventType.TECH_EVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
	}

	/// <summary>
	/// The host evolves at once, closes the evolve UI, and on success tells the client with the
	/// turn stamps. A client asks the host and returns false; the outcome arrives later through
	/// RPCEvolveTech.
	/// </summary>
	public override bool EvolveTech(Technology technology) {
		if (network.IsServer) {
			bool evolved = base.EvolveTech(technology);
			CDiseaseScreen diseaseScreen = (CUIManager.instance.GetCurrentScreen() as CDiseaseScreen);
			if (diseaseScreen != null) {
				diseaseScreen.EndEvolve(technology);
			}
			if (evolved) {
				netView.RPC(NetworkChannel.Game, "RPCEvolveTech", RPCTarget.Others, true, technology.id, network.LocalPlayerInfo, world.DiseaseTurn, world.eventTurn, true);
				return true;
			}
		} else {
			netView.RPC(NetworkChannel.Game, "RPCTryEvolveTech", RPCTarget.Host, true, technology.id, network.LocalPlayerInfo);
		}
		return false;
	}

	/// <summary>
	/// Host only. The local disease evolves through EvolveTech; the other disease goes through
	/// RPCTryEvolveTech with its player's info, which is PlayerInfos[0] in practice games and
	/// otherwise whichever of the first two entries is not the local player. Returns false in every
	/// case.
	/// </summary>
	public bool PreloadEvolveTech(CoopDisease disease, Technology technology) {
		if (network.IsServer) {
			if (disease == CNetworkManager.network.LocalPlayerInfo.disease) {
				EvolveTech (technology);
			} else {
				if (IsAIGame) {
					RPCTryEvolveTech(technology.id, network.PlayerInfos[0]);
				} else {
					RPCTryEvolveTech(technology.id, network.PlayerInfos[0] != network.LocalPlayerInfo ? network.PlayerInfos[0] : network.PlayerInfos[1]);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same split as EvolveTech: the host devolves and broadcasts on success; a client asks the
	/// host and returns false.
	/// </summary>
	public override bool DeEvolveTech(Technology technology) {
		if (network.IsServer) {
			bool devolved = base.DeEvolveTech(technology);
			CDiseaseScreen diseaseScreen = (CUIManager.instance.GetCurrentScreen() as CDiseaseScreen);
			if (diseaseScreen != null) {
				diseaseScreen.EndEvolve(technology);
			}
			if (devolved) {
				netView.RPC(NetworkChannel.Game, "RPCDeEvolveTech", RPCTarget.Others, true, technology.id, network.LocalPlayerInfo);
				return true;
			}
		} else {
			netView.RPC(NetworkChannel.Game, "RPCTryDeEvolveTech", RPCTarget.Host, true, technology.id, network.LocalPlayerInfo);
		}
		return false;
	}

	/// <summary>
	/// Replays never click. The host applies the click and tells the client; a client asks the host
	/// through RPCBonusTryClick and returns false.
	/// </summary>
	public override bool ClickBonusIcon(BonusIcon bonusIcon) {
		if (IsReplayActive) {
			return false;
		}
		if (network.IsServer) {
			if (base.ClickBonusIcon (bonusIcon)) {
				netView.RPC (NetworkChannel.Game, "RPCBonusClicked", RPCTarget.Others, true, bonusIcon.id, network.LocalPlayerInfo);
				return true;
			} else {
				Debug.Log("CANNOT CLICK: " + bonusIcon.id);
			}
		} else {
			netView.RPC(NetworkChannel.Game, "RPCBonusTryClick", RPCTarget.Host, true, bonusIcon.id, network.LocalPlayerInfo);
		}
		return false;
	}

	/// <summary>
	/// Only the host starts hiding an icon; the client follows through RPCStartBonusHidden.
	/// </summary>
	public override void StartHideBonusIcon(BonusIcon bonusIcon) {
		if (IsReplayActive) {
			return;
		}
		if (network.IsServer) {
			base.StartHideBonusIcon (bonusIcon);
			netView.RPC (NetworkChannel.Game, "RPCStartBonusHidden", RPCTarget.Others, true, bonusIcon.id);
		}
	}

	/// <summary>
	/// Only the host hides an icon; the client follows through RPCBonusHidden.
	/// </summary>
	public override void HideBonusIcon(BonusIcon bonusIcon) {
		if (IsReplayActive) {
			return;
		}
		if (CNetworkManager.network.IsServer) {
			base.HideBonusIcon (bonusIcon);
			netView.RPC (NetworkChannel.Game, "RPCBonusHidden", RPCTarget.Others, bonusIcon.id);
		}
	}

	/// <summary>
	/// Only the host resolves arrivals, then tells the client which vehicle arrived.
	/// </summary>
	public override void VehicleArrived(Vehicle vehicle, Vector3? position = null) {
		if (!network.IsServer) {
			return;
		}
		if (IsReplayActive) {
			return;
		}
		base.VehicleArrived(vehicle, position);

		if (vehicle.infectedTotal > 0) {
			string inf = "";
			inf = vehicle.infectedTotal + " total ";
			if (vehicle.infected != null) {
				for (int i = 0; i < vehicle.infected.Length; i++) {
					inf += world.GetDisease(i).name + "=" + vehicle.infected[i] + " ";
				}
			}
		}

		// Only zombie hordes, drones, Neurax vehicles and ape lab planes send their landing
		// position; any other vehicle sends just its id.
		bool plane = position != null;
		if (plane && vehicle.type != Vehicle.EVehicleType.ZombieHorde && vehicle.type != Vehicle.EVehicleType.Drone && vehicle.subType != Vehicle.EVehicleSubType.Neurax && vehicle.subType != Vehicle.EVehicleSubType.ApeLabPlane) {
			plane = false;
		}
		
		if (plane) {
			this.netView.RPC (NetworkChannel.Game, "RPCVehicleArrived", RPCTarget.Others, vehicle.id, position.Value);
		} else {
			this.netView.RPC (NetworkChannel.Game, "RPCVehicleArrived", RPCTarget.Others, vehicle.id);
		}
	}
		
	/// <summary>
	/// Picks a colour set by index. The local disease uses 0; another disease uses its id, or the
	/// local disease's id when its own is 0, so the two never share index 0: with local id 1 and
	/// partner id 0, the partner uses 1. Special types use their own palettes, and the index wraps
	/// by modulo.
	/// </summary>
	public override DiseaseColourSet GetColourSet(Disease disease) {
		int diseaseID = 0;
		if (disease != CGameManager.localPlayerInfo.disease) {
			diseaseID = disease.id;
			if (diseaseID == 0) {
				diseaseID = CGameManager.localPlayerInfo.disease.id;
			}
		}
		if (disease.diseaseType == Disease.EDiseaseType.NECROA) {
			return zombieDiseaseColourSets[diseaseID % zombieDiseaseColourSets.Length];
		}
		if (disease.diseaseType == Disease.EDiseaseType.NEURAX) {
			return neuraxDiseaseColourSets[diseaseID % neuraxDiseaseColourSets.Length];
		}
		if (disease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU) {
			return simianDiseaseColourSets[diseaseID % simianDiseaseColourSets.Length];
		}
		if (disease.diseaseType == Disease.EDiseaseType.VAMPIRE) {
			return vampireDiseaseColourSets[diseaseID % vampireDiseaseColourSets.Length];
		}
		if (disease.diseaseType == Disease.EDiseaseType.CURE) {
			return cureDiseaseColourSets[diseaseID % cureDiseaseColourSets.Length];
		}
		return diseaseColourSets[diseaseID % diseaseColourSets.Length];
	}

	/// <summary>
	/// Coop clears the world's achievements instead of checking them.
	/// </summary>
	public override void UpdateAchievements() {
		world.ClearAchievements();
	}

	/// <summary>
	/// Per-frame driver; order matters. The rematch start and pick countdown run in any state; the
	/// end and not-started states stop there; then a lost partner or desync can end the game; play
	/// needs the network InGame; the resume countdown steps; and only the host, or a replay, runs
	/// the base simulation, which the client follows through RPCGameUpdate.
	/// </summary>
	public override void GameUpdate() {
		if (isRematch && network.IsServer && opponentPlayer != null && gameState == GameState.ChoosingCountry && world.diseases.TrueForAll(d => d.nexus != null)) {
			// The retry gave both diseases their start countries: the partner hears them, and the rematch starts.
			isRematch = false;
			// Both start countries are sent before the start, so the client has the nexuses when
			// its start arrives.
			foreach (IPlayerInfo player in new[] { myPlayer, opponentPlayer }) {
				netView.RPC(NetworkChannel.Game, "RPCSetCountry", RPCTarget.Others, true, player, player.disease.nexus.id);
			}
			StartGame();
		}
		// The countdown runs only after the first round and once a pick has started it. At zero a
		// single random pick is requested for the local player. The bar shows the fraction left:
		// 30 of 60 seconds gives 0.5.
		if (gameState == GameState.ChoosingCountry && !isFirstRound && hasTimerStarted) {
			nexusPickTimer -= Time.deltaTime;
			if (nexusPickTimer <= 0 && !requestedRandom) {
				nexusPickTimer = 0;
				requestedRandom = true;
				ChooseCountry("random", true);
			}

			CCountrySelect.instance.SetMPCountdown(nexusPickTimer / CooperativeGame.NEXUS_PICK_TIME);
		} else {
			CCountrySelect.instance.ClearMPCountdown();
		}


		if (gameState == GameState.EndGame || gameState == GameState.NotStarted) {
			return;
		}

		if (!IsReplayActive) {
			// With one connected player left in an online game still running, the partner is
			// treated as gone.
			if (network.NumberOfConnectedPlayers == 1 && !IsAIGame && World.instance != null && !World.instance.gameEnded && !IsSPContinue) {
				this.EndGame(EndGameReason.OPPONENT_LEFT);
			}
		}

		if (CGameManager.game != null && CGameManager.game.CurrentGameState == GameState.InProgress) {
			if (isGameOutOfSync) {
				this.EndGame(EndGameReason.DESYNC);
			}
		} else {
			return;
		}

		if (network.NetworkState != CNetworkManager.ENetworkState.InGame) {
			// Shouldn't be in game during mp popup.
			return;
		}


		// One step per second: ticks -5 to -1 show the countdown; at 0 the resume speed applies,
		// any paused player's speed is raised to it, and CheckNetSpeed settles the result.
		if (resumeSpeedCountdownTick < 0) {
			if (Time.time - lastTimerResumeMark > 1.0f) {
				resumeSpeedCountdownTick++;
				if (resumeSpeedCountdownTick == 0) {
					CSoundManager.instance.PlaySFX ("multiplayer_chatsend");
					actualSpeed = resumeSpeed;
					if (network.LocalPlayerInfo.gameSpeed <= 0) {
						network.LocalPlayerInfo.gameSpeed = actualSpeed;
					}
					if (network.OpponentPlayerInfo.gameSpeed <= 0) {
						network.OpponentPlayerInfo.gameSpeed = actualSpeed;
					}
					wantedSpeed = actualSpeed;
					CheckNetSpeed();
				} else {
	                CGameManager.GameSpeedChanged(resumeSpeedCountdownTick, false);
	            }
				lastTimerResumeMark = Time.time;
			}
        }
        
		// A client stops here; its simulation advances only through the host's RPCGameUpdate.
		if (!network.IsServer && !IsReplayActive) {
			return;
		}

		base.GameUpdate();
	}

	/// <summary>
	/// The host processes the flight and, if one was made, sends its infected count so the client
	/// builds the same flight; a client asks the host.
	/// </summary>
	public override void CreateUnscheduledFlight(Country fromCountry, Country toCountry, Disease disease, Vector3 sourcePosition, Vector3 endPosition) {
		if (network.IsServer) {
			int todo = ProcessUnscheduledFlight(disease, fromCountry, toCountry, sourcePosition, endPosition);
			if (todo > 0) {
				netView.RPC (NetworkChannel.Game, "RPCCreateUnscheduledFlight", RPCTarget.Others, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, todo, network.LocalPlayerInfo, world.DiseaseTurn, world.eventTurn);
			}
		} else {
			netView.RPC(NetworkChannel.Game, "RPCTryCreateUnscheduledFlight", RPCTarget.Host, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, network.LocalPlayerInfo);
		}
	}
	
	/// <summary>
	/// Flies infected people between countries when the disease can pay the ability cost and the
	/// source holds more than 1000 infected of this disease, or, in a coop match, of any disease.
	/// The count is drawn by CUtils.IntRand(10, 30) on the host and taken from presetInfected on
	/// the client. Returns the count, or -1 when refused.
	/// </summary>
	protected override int ProcessUnscheduledFlight(Disease disease, Country fromCountry, Country toCountry, Vector3 sourcePosition, Vector3 endPosition, int presetInfected = -1) {
		int cost = CGameManager.GetActiveAbilityCost(EAbilityType.unscheduled_flight, disease);
		LocalDisease patientZeroDisease = fromCountry.GetLocalDisease(disease);
		if (disease.evoPoints >= cost && (patientZeroDisease.allInfected > 1000 || (CGameManager.IsCoopMPGame && fromCountry.localDiseases.Where(l_d => l_d.allInfected > 1000).Count() > 0))) {
			disease.SpendEvoPoints(cost);
			int infected = presetInfected == -1 ? CUtils.IntRand(10, 30) : presetInfected;
			(world as CoopWorld).CreateUnscheduledFlight(disease, new Vector3[]{sourcePosition, endPosition}, new Country[]{fromCountry, toCountry}, infected);
			if (!IsReplayActive) {
				replayData.AddEvent(ReplayData.ReplayEventType.UNSCHEDULED_FLIGHT, world.DiseaseTurn, world.eventTurn, disease, fromCountry.id + ":" + toCountry.id + ":" + infected);
			}
			CInterfaceManager.instance.UpdateInterface();
			return infected;
		}
		Debug.LogError("Client tried to create unscheduled flight but insufficient evo points or current population");
		return -1;
	}

	/// <summary>
	/// The host launches and tells the client with the turn stamps; a client asks the host.
	/// </summary>
	public override void CreateNukeLaunch(Country fromCountry, Country toCountry, Disease disease, Vector3 sourcePosition, Vector3 endPosition) {
		if (network.IsServer) {
			ProcessNukeLaunch(disease, fromCountry, toCountry, sourcePosition, endPosition);
			netView.RPC (NetworkChannel.Game, "RPCCreateNukeLaunch", RPCTarget.Others, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, network.LocalPlayerInfo, world.DiseaseTurn, world.eventTurn);
		} else {
			netView.RPC(NetworkChannel.Game, "RPCTryCreateNukeLaunch", RPCTarget.Host, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, network.LocalPlayerInfo);
		}
	}

	/// <summary>
	/// Creates the launch in the world and records it in the replay.
	/// </summary>
	public override void ProcessNukeLaunch(Disease disease, Country fromCountry, Country toCountry, Vector3 sourcePosition, Vector3 endPosition) {
		(world as CoopWorld).CreateNukeLaunch(disease, new Vector3[]{sourcePosition, endPosition}, new Country[]{fromCountry, toCountry});
		if (!IsReplayActive) {
			replayData.AddEvent(ReplayData.ReplayEventType.NUKE_LAUNCH, world.DiseaseTurn, world.eventTurn, disease, fromCountry.id + ":" + toCountry.id);
		}
		CInterfaceManager.instance.UpdateInterface();
	}

	/// <summary>
	/// Active abilities share one pattern: a client re-sends the same method to the host, and the
	/// host broadcasts the RPC to All, so host and client both run the Process method in the same
	/// order. A practice game processes the shock at once.
	/// </summary>
	[PlagueRPC]
	public override void ImmuneShock(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (IsAIGame) {
			ProcessImmuneShock(countryID, pos, playerSender.disease);
			return;
		}
		if (network.IsServer) {
			netView.RPC (NetworkChannel.Game, "RPCImmuneShock", RPCTarget.All, true, countryID, pos, playerSender);
		} else {
			netView.RPC(NetworkChannel.Game, "ImmuneShock", RPCTarget.Host, true, countryID, pos, playerSender);
		}
	}
	
	/// <summary>
	/// Pays the cost and applies the shock to the disease's local state in that country; with too
	/// few evo points nothing changes and a line is logged. The effect shows as the local player's
	/// own when the disease is myDisease.
	/// </summary>
	protected override void ProcessImmuneShock(string countryID, Vector3 pos, Disease disease) {
		Country c = world.countries.Find((Country a) => a.id == countryID);
		int cost = CGameManager.GetActiveAbilityCost(EAbilityType.immune_shock, disease);
		if (disease.evoPoints >= cost) {
			disease.SpendEvoPoints(cost);
			MPLocalDisease local = c.GetLocalDisease(disease) as MPLocalDisease;
			local.ImmuneShock();
			(disease as MPDisease).RecordActiveAbilityUse(EAbilityType.immune_shock);
			CInterfaceManager.instance.GetCountryView(local.country.id).ImmuneShockEffect(pos, disease == myDisease);
			if (!IsReplayActive) {
				replayData.AddEvent(ReplayData.ReplayEventType.IMMUNE_SHOCK, world.DiseaseTurn, world.eventTurn, disease, c.id + ":" + pos.x + ":" + pos.y + ":" + pos.z);
			}
		} else {
			Debug.Log("Immune Shock Cost Failed: " + disease.name + " points: " + disease.evoPoints + " cost: " + cost);
		}
	}

	/// <summary>
	/// The null check drops calls whose sender could not be resolved.
	/// </summary>
	[PlagueRPC]
	public void RPCImmuneShock(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (playerSender != null) {
			ProcessImmuneShock(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>
	/// Same routing as ImmuneShock: the host broadcasts to All and a client asks the host; a
	/// practice game also calls the RPC handler directly.
	/// </summary>
	[PlagueRPC]
	public override void BenignMimic(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (IsAIGame) {
			RPCBenignMimic(countryID, pos, playerSender);
		}
		if (network.IsServer) {
			netView.RPC(NetworkChannel.Game, "RPCBenignMimic", RPCTarget.All, true, countryID, pos, playerSender);
		} else {
			netView.RPC(NetworkChannel.Game, "BenignMimic", RPCTarget.Host, true, countryID, pos, playerSender);
		}
	}

	/// <summary>
	/// Pays the cost and applies the mimic to the disease's local state in the country, recording
	/// the use and the replay event; too few points only logs.
	/// </summary>
	public override void ProcessBenignMimic(string countryID, Vector3 pos, Disease disease) {
		Country c = world.countries.Find((Country a) => a.id == countryID);
		int cost = CGameManager.GetActiveAbilityCost(EAbilityType.benign_mimic, disease);
		Debug.Log("[" + world.DiseaseTurn + "]. ProcessBenignMimic - country:" + c.name + ", by:" + disease.name);
		if (disease.evoPoints >= cost) {
			disease.SpendEvoPoints(cost);
			MPLocalDisease local = c.GetLocalDisease(disease) as MPLocalDisease;
			local.BenignMimic();
			(disease as MPDisease).RecordActiveAbilityUse(EAbilityType.benign_mimic);
			CInterfaceManager.instance.GetCountryView(local.country.id).BenignMimicEffect(pos, disease == myDisease);
			if (!IsReplayActive) {
				replayData.AddEvent(ReplayData.ReplayEventType.BENIGN_MIMIC, world.DiseaseTurn, world.eventTurn, disease, c.id + ":" + pos.x + ":" + pos.y + ":" + pos.z);
			}
		} else {
			Debug.Log("Benign Mimic Cost Failed: " + disease.name + " points: " + disease.evoPoints + " cost: " + cost);
		}
	}

	[PlagueRPC]
	public void RPCBenignMimic(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (playerSender != null) {
			ProcessBenignMimic(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>
	/// Same routing as BenignMimic.
	/// </summary>
	[PlagueRPC]
	public override void InfectBoost(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (IsAIGame) {
			RPCInfectBoost (countryID, pos, playerSender);
		}
		if (network.IsServer) {
			netView.RPC(NetworkChannel.Game, "RPCInfectBoost", RPCTarget.All, true, countryID, pos, playerSender);
		} else {
			netView.RPC(NetworkChannel.Game, "InfectBoost", RPCTarget.Host, true, countryID, pos, playerSender);
		}
	}

	/// <summary>
	/// Pays the cost and boosts infection for the disease in the country, with the same cost check
	/// and replay record as the other abilities.
	/// </summary>
	public override void ProcessInfectBoost(string countryID, Vector3 pos, Disease disease) {
		Country c = world.countries.Find((Country a) => a.id == countryID);
		int cost = CGameManager.GetActiveAbilityCost(EAbilityType.infect_boost, disease);
		if (disease.evoPoints >= cost) {
			disease.SpendEvoPoints(cost);
			(c.GetLocalDisease(disease) as CoopLocalDisease).InfectBoost();
			(disease as CoopDisease).RecordActiveAbilityUse(EAbilityType.infect_boost);
			CInterfaceManager.instance.GetCountryView((c.GetLocalDisease(disease) as CoopLocalDisease).country.id).InfectBoostEffect(pos, disease == myDisease);
			if (!IsReplayActive) {
				replayData.AddEvent(ReplayData.ReplayEventType.INFECT_BOOST, world.DiseaseTurn, world.eventTurn, disease, c.id + ":" + pos.x + ":" + pos.y + ":" + pos.z);
			}
		} else {
			Debug.Log("Infect Boost Cost Failed: " + disease.name + " points: " + disease.evoPoints + " cost: " + cost);
		}
	}

	[PlagueRPC]
	public void RPCInfectBoost(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (playerSender != null) {
			ProcessInfectBoost(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>
	/// Same routing as BenignMimic.
	/// </summary>
	[PlagueRPC]
	public override void LethalBoost(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (IsAIGame) {
			RPCLethalBoost (countryID, pos, playerSender);
		}
		if (network.IsServer) {
			netView.RPC(NetworkChannel.Game, "RPCLethalBoost", RPCTarget.All, true, countryID, pos, playerSender);
		} else {
			netView.RPC(NetworkChannel.Game, "LethalBoost", RPCTarget.Host, true, countryID, pos, playerSender);
		}
	}

	/// <summary>
	/// Pays the cost and boosts lethality for the disease in the country, with the same cost check
	/// and replay record.
	/// </summary>
	public override void ProcessLethalBoost(string countryID, Vector3 pos, Disease disease) {
		Country c = world.countries.Find((Country a) => a.id == countryID);
		int cost = CGameManager.GetActiveAbilityCost(EAbilityType.lethal_boost, disease);
		if (disease.evoPoints >= cost) {
			disease.SpendEvoPoints(cost);
			(c.GetLocalDisease(disease) as CoopLocalDisease).LethalBoost();
			(disease as CoopDisease).RecordActiveAbilityUse(EAbilityType.lethal_boost);
			CInterfaceManager.instance.GetCountryView((c.GetLocalDisease(disease) as CoopLocalDisease).country.id).LethalBoostEffect(pos, disease == myDisease);
			if (!IsReplayActive) {
				replayData.AddEvent(ReplayData.ReplayEventType.LETHAL_BOOST, world.DiseaseTurn, world.eventTurn, disease, c.id + ":" + pos.x + ":" + pos.y + ":" + pos.z);
			}
		} else {
			Debug.Log("Lethal Boost Cost Failed: " + disease.name + " points: " + disease.evoPoints + " cost: " + cost);
		}
	}

	[PlagueRPC]
	public void RPCLethalBoost(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (playerSender != null) {
			ProcessLethalBoost(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>
	/// A practice game strikes at once; otherwise the host broadcasts to All and a client asks the
	/// host.
	/// </summary>
	[PlagueRPC]
	public override void CreateNukeStrike(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (IsAIGame) {
			ProcessNukeStrike (countryID, pos, playerSender.disease);
			return;
		}
		if (network.IsServer) {
			netView.RPC (NetworkChannel.Game, "RPCCreateNukeStrike", RPCTarget.All, true, countryID, pos, playerSender);
		} else {
			netView.RPC (NetworkChannel.Game, "CreateNukeStrike", RPCTarget.Host, true, countryID, pos, playerSender);
		}
	}

	/// <summary>
	/// No cost is checked here. The strike hits the country for the disease, and a strike by the
	/// local player earns an achievement.
	/// </summary>
	public override void ProcessNukeStrike(string countryID, Vector3 pos, Disease disease) {
		CoopCountry c = world.countries.Find((Country a) => a.id == countryID) as CoopCountry;
		c.NukeStrike(disease);
		CInterfaceManager.instance.GetCountryView(c.id).NukeStrikeEffect(pos, disease == myDisease);
		if (myDisease == disease) {
			CGameManager.AwardAchievement(EAchievement.A_MP_Nuclear_Warfare);
		}
		if (!IsReplayActive) {
			replayData.AddEvent(ReplayData.ReplayEventType.NUKE_STRIKE, world.DiseaseTurn, world.eventTurn, disease, c.id + ":" + pos.x + ":" + pos.y + ":" + pos.z);
		}
	}

	[PlagueRPC]
	public void RPCCreateNukeStrike(string countryID, Vector3 pos, IPlayerInfo playerSender) {
		if (playerSender != null && playerSender.disease != null) {
			ProcessNukeStrike(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>
	/// The host checks and spends the gem cost, creates the effect, and sends the gem's key with
	/// the turn stamps; a client asks the host through RPCTryCreateGem.
	/// </summary>
	public void CreateGem(GemAbility ability, Disease d, Country c, Vector3 pos) {
		if (network.IsServer) {
			if (d.evoPoints >= ability.cost) {
				CoopWorld w = (world as CoopWorld);
				d.SpendEvoPoints(ability.cost);
				w.CreateGemEffect(ability, d, c, pos);

				netView.RPC(NetworkChannel.Game, "RPCCreateGem", RPCTarget.Others, true, GetGemAbilityID(ability), c.id, pos, network.LocalPlayerInfo, world.DiseaseTurn, world.eventTurn);
			}
		} else {
			netView.RPC(NetworkChannel.Game, "RPCTryCreateGem", RPCTarget.Host, true, GetGemAbilityID(ability), c.id, pos, network.LocalPlayerInfo);
		}
	}

	/// <summary>
	/// The host moves the gem and broadcasts with the turn stamps; a client asks the host.
	/// </summary>
	public void MoveGem(GemEffect gem, Country to) {
		if (network.IsServer) {
			(world as CoopWorld).MoveGemEffect(gem, to);
			netView.RPC(NetworkChannel.Game, "RPCMoveGem", RPCTarget.Others, true, gem.id, to.id, world.DiseaseTurn, world.eventTurn);
		} else {
			netView.RPC(NetworkChannel.Game, "RPCTryMoveGem", RPCTarget.Host, true, gem.id, to.id);
		}
	}

	/// <summary>
	/// If the game had reached an event turn, shows the end screen with no winner; otherwise clears
	/// the game and rebuilds the main menu so the player lands on the multiplayer submenu. The
	/// response flags are reset either way.
	/// </summary>
	void ConfirmDisconnect() {
		if (world.eventTurn > 0) {
			CGameManager.game = this;
			gameEndedIncomplete = true;
			World.instance.winner = null;
			World.instance.gameWon = false;
			CInterfaceManager.instance.EndGame(CGameManager.gameType, World.instance.winner == CGameManager.localPlayerInfo.disease, World.instance.winner, World.instance.gameEndResult, new CUIManager.Unlock());

		} else {
			CGameManager.ClearGame();

			IGameScreen mainMenu = CUIManager.instance.GetScreen("MainMenuScreen");
			mainMenu.HideAllSubScreens();
			CUIManager.instance.ClearHistory();


			List<IGameSubScreen> breadcrumbScreens = new List<IGameSubScreen>();
			breadcrumbScreens.Add(mainMenu.GetSubScreen("Main_Sub_Main"));
			CUIManager.instance.SaveBreadcrumb(mainMenu, breadcrumbScreens);
			breadcrumbScreens.Clear();
			mainMenu.HideSubScreen("Start");
			breadcrumbScreens.Add(mainMenu.GetSubScreen("Main_Sub_Multi"));

			CUIManager.instance.SetActiveScreen(mainMenu, 0, 0, breadcrumbScreens, false);
			breadcrumbScreens[0].SetActive(true);
		}
		isInDisconnectResponse = false;
		isInDesyncResponse = false;
		isGameOutOfSync = false;
	}

	/// <summary>
	/// Derives the shared speed from both requests. Both zero pauses. Leaving a pause starts a
	/// five-step countdown: with lastNonZeroSpeed 3 and requests 2 and 3, resumeSpeed is min(3,
	/// min(2, 3)) = 2; requests 0 and 3 with lastNonZeroSpeed 2 give min(2, 3) = 2. While running,
	/// a defeated player's request is ignored, two positive requests give the lower, and one pause
	/// request keeps the current speed or lowers it.
	/// </summary>
	void CheckNetSpeed() {
		if (this.resumeSpeedCountdownTick < 0) {
			return;
		}
		IPlayerInfo localp = this.network.LocalPlayerInfo;
		IPlayerInfo otherp = this.network.OpponentPlayerInfo;
		if (localp == null || otherp == null) {
			return;
		}
		CoopDisease localDisease = (CoopDisease)(localp.disease);
		CoopDisease otherDisease = (CoopDisease)(otherp.disease);
		if (localDisease == null || otherDisease == null) {
			return;
		}
		int oldSpeed = this.actualSpeed;
        IPlayerInfo opponentInfo = otherp;
        if (opponentInfo == null) {
			return;
		}
		// if both paused, then pause flag is set	
		if (localp.gameSpeed == 0 && opponentInfo.gameSpeed == 0) {
			this.actualSpeed = 0;
		} else if (localp.gameSpeed > 0 || opponentInfo.gameSpeed > 0) {
			if (this.resumeSpeedCountdownTick >= 0 && this.actualSpeed == 0) {
				if (localp.gameSpeed > 0 && opponentInfo.gameSpeed > 0) {
					this.resumeSpeed = Mathf.Min (this.lastNonZeroSpeed, Mathf.Min (localp.gameSpeed, opponentInfo.gameSpeed));
				} else {
					this.resumeSpeed = Mathf.Min (this.lastNonZeroSpeed,  Mathf.Max (localp.gameSpeed, opponentInfo.gameSpeed));
				}

				this.actualSpeed = 0;
				resumeSpeedCountdownTick = -5;
				lastTimerResumeMark = Time.time;
				CGameManager.GameSpeedChanged (resumeSpeedCountdownTick, false);
				return;
			}
			if (localDisease.isDefeated && opponentInfo.gameSpeed > 0) {
				this.actualSpeed = opponentInfo.gameSpeed;
			} else if (otherDisease.isDefeated && localp.gameSpeed > 0) {
				this.actualSpeed = localp.gameSpeed;
			} else if (localp.gameSpeed > 0 && opponentInfo.gameSpeed > 0) {
				// otherwise take lower speed
				this.actualSpeed = Mathf.Min (localp.gameSpeed, opponentInfo.gameSpeed);
			} else {
				this.actualSpeed = Mathf.Min(Mathf.Max (localp.gameSpeed, opponentInfo.gameSpeed), actualSpeed);
			}

			// The agreed speed is written back to both players, so their requests match what is
			// shown.
			if (this.actualSpeed != oldSpeed) {
				localp.gameSpeed = actualSpeed;
				opponentInfo.gameSpeed = actualSpeed;
			}
		}
		// Only a running speed is remembered as the cap for the next resume.
		if (this.actualSpeed > 0) {
			this.lastNonZeroSpeed = this.actualSpeed;
		}
        CGameManager.GameSpeedChanged(this.actualSpeed, this.actualSpeed != oldSpeed, localp.gameSpeed, opponentInfo.gameSpeed);
    }

    private bool CanPickCountry(string countryID) {
		return !dissalowedCountries.Contains(countryID);
	}

	private void RegisterInterest(string countryID, IPlayerInfo playerInfo) {
		currentCountryPick[playerInfo] = countryID;
	}

	private void UnregisterInterest(IPlayerInfo playerInfo) {
		currentCountryPick.Remove(playerInfo);
	}

	/// <summary>
	/// A player counts as having picked only with a non-empty entry.
	/// </summary>
	private bool HasRegisteredInterest(IPlayerInfo playerInfo) {
		return currentCountryPick.ContainsKey(playerInfo) && !string.IsNullOrEmpty(currentCountryPick[playerInfo]);
	}

	/// <summary>
	/// Judges start-country picks after each new one, on the host or offline. Practice: the
	/// player's pick, or a random country, becomes the local nexus, the AI gets a random other
	/// country, and the game starts; "notRandom" just clears the pick. Online, nothing resolves
	/// until every player has picked; then the first-round rule, duplicates and random picks are
	/// settled, each country is set and sent, and the game starts.
	/// </summary>
	public virtual void CheckNexusPickRules(IPlayerInfo playerInfo) {
		Debug.Log("MultiplayerGame.CheckNexusPickRules[] - playerInfo:"+(playerInfo != null ? playerInfo.name : "NULL")+", currentCountryPick.Count:"+currentCountryPick.Count+", mpParams.numberOfPlayers:"+gameParameters.numberOfPlayers + " PRACTICE: " + IsAIGame);
		if (IsAIGame) {
			if (currentCountryPick.Count > 0) {
				// pCountry is the picked country and cCountries all the others; for "random" one
				// of the others is drawn and removed, so the AI never gets the player's country.
				string pick = currentCountryPick [playerInfo];
                if (pick == "notRandom")
                {
                    currentCountryPick.Clear();
                    return;
                }
				List<Country> cCountries = new List<Country>();
				Country pCountry = null;
                for (int i = 0; i < world.countries.Count; i++)
                {
					Country c = world.countries[i];
                    if (c.id == currentCountryPick[playerInfo])
                    {
                        pCountry = c;
                    }
                    else
                    {
                        cCountries.Add(c);
                    }
                }
                if (pick == "random")
                {
					pCountry = cCountries[UnityEngine.Random.Range(0, cCountries.Count)];
					cCountries.Remove(pCountry);
                }
                world.SetNexus (myDisease, pCountry);
				world.SetNexus (theirDisease, cCountries[UnityEngine.Random.Range(0, cCountries.Count)]);
				StartGame();
				return;
			}
		} else {
			if (currentCountryPick.Count == (IsAIGame ? network.NumberOfConnectedPlayers : gameParameters.numberOfPlayers)) {
                bool hasRandom = false;

				// First round: picks go through only when every player chose "random"
				// (anyIntentionalPick stays true only then), each player then getting a distinct
				// random country from all countries. Any real pick clears the round and resets the
				// timer, so later rounds are judged by the duplicate rules.
				if (this.isFirstRound) {
					bool anyIntentionalPick = true;
					this.isFirstRound = false;

					foreach (string pickCountryId in this.currentCountryPick.Values) {
						if (pickCountryId != "random") {
							anyIntentionalPick = false;
						}
					}
					if (anyIntentionalPick) {
						List<string> availableCountries = new List<string>();
						foreach (Country country in world.countries) {
							string countryID = country.id;
							availableCountries.Add(countryID);
						}

						foreach (IPlayerInfo player in this.network.PlayerInfos) {
							string countryID = availableCountries [UnityEngine.Random.Range (0, availableCountries.Count)];
							this.currentCountryPick [player] = countryID;
							availableCountries.Remove(countryID);
						}
					} else {
						this.currentCountryPick.Clear ();
						this.netView.RPC (NetworkChannel.Game, "RPCResetPickTimer", RPCTarget.All);
						return;
					}
				} else {
					// Scans picks for a repeated country; "random" picks are not compared and set
					// hasRandom instead. The scan stops at the first repeat.
					List<string> seenCountries = new List<string>();
				
					bool hasDuplicate = false;
					string duplicateID = "";

					foreach (string countryID in currentCountryPick.Values) {
						if (seenCountries.Contains(countryID)) {
							duplicateID = countryID;
							hasDuplicate = true;
							break;
						} else {
							if (countryID != "random") {
								seenCountries.Add (countryID);
							} else {
								hasRandom = true;
							}
						}
					}

					// A duplicate costs an attempt. Unless repicking is allowed, every country
					// just picked is banned. Below five attempts the picks are cleared and both
					// sides see the duplicate popup with a fresh timer; at five each player gets a
					// distinct random country, banned ones included only if allowed, and the start
					// is marked forced random.
					if (hasDuplicate) {
						this.nexusPickAttempts++;
						if (network.IsServer) {
							UnityEngine.Debug.Log("Log duplicate");
							Analytics.Event("Coop Duplicate Country Pick", duplicateID, true);
						}

						if (!this.isRepickingAllowed) {
							foreach (string countryID in this.currentCountryPick.Values) {
								if (!dissalowedCountries.Contains(countryID)) {
									dissalowedCountries.Add(countryID);
								}
							}
						}

						this.currentCountryPick.Clear();
						if (this.nexusPickAttempts >= 5) {
							List<string> availableCountries = new List<string>();
							foreach (Country country in world.countries) {
								string countryID = country.id;
								if (isRandomingBannedCountriesAllowed || !dissalowedCountries.Contains(countryID)) {
									availableCountries.Add(countryID);
								}
							}

							foreach (IPlayerInfo player in this.network.PlayerInfos) {
								string countryID = availableCountries[UnityEngine.Random.Range(0, availableCountries.Count)];
								this.currentCountryPick[player] = countryID;
								availableCountries.Remove(countryID);
							}
							this.netView.RPC(NetworkChannel.Game, "RPCDisplayNetworkPopup", RPCTarget.All, (int)MultiplayerMessage.RandomPicks);
							forcedRandomPick = true;
						} else {
							this.netView.RPC(NetworkChannel.Game, "RPCDisplayNetworkPopup", RPCTarget.All, (int)MultiplayerMessage.PickedDuplicates);
							this.netView.RPC(NetworkChannel.Game, "RPCResetPickTimer", RPCTarget.All);
							return;
						}
					}
				}
				// Each "random" pick draws a distinct country that is neither banned nor already
				// picked by another player.
				List<string> availableCountriesForRandomising = null;
				if (hasRandom) {
					availableCountriesForRandomising = new List<string>();
					foreach (Country country in world.countries) {
						string countryID = country.id;
						if (!dissalowedCountries.Contains(countryID)) {
							availableCountriesForRandomising.Add(countryID);
						}
					}

					foreach (string countryID in currentCountryPick.Values) {
						availableCountriesForRandomising.Remove(countryID);
					}

					foreach (IPlayerInfo player in this.network.PlayerInfos) {
						if (currentCountryPick[player] == "random") {
							string countryID = availableCountriesForRandomising[UnityEngine.Random.Range(0, availableCountriesForRandomising.Count)];
							this.currentCountryPick[player] = countryID;
							availableCountriesForRandomising.Remove(countryID);
						}
					}
				}

				// The local player's country goes through base.ChooseCountry and is sent to the
				// others; a remote player's goes through RPCChooseCountry, which sets it and
				// broadcasts it.
				foreach (IPlayerInfo player in this.network.PlayerInfos) {
					if (this.network.LocalPlayerInfo == player) {
						base.ChooseCountry (currentCountryPick [player]);
						string countryId = currentCountryPick [player];
						this.netView.RPC (NetworkChannel.Game, "RPCSetCountry", RPCTarget.Others, this.network.LocalPlayerInfo, countryId);
					} else {
						this.RPCChooseCountry (player, currentCountryPick [player]);
					}
				}

				// The game starts once there are at least as many nexus countries as connected
				// players.
				if (world.nexusCountries.Count >= CNetworkManager.network.NumberOfConnectedPlayers) {
					StartGame ();
				}
			} else {
                // While waiting for the partner, a player who picked a real country is told to
                // wait; "random" and "notRandom" picks get no message.
                if (currentCountryPick[playerInfo] != "notRandom" && currentCountryPick[playerInfo] != "random") {
					if (network.LocalPlayerInfo == playerInfo) {
						this.DisplayNetworkPopup (MultiplayerMessage.WaitingForPick);
					} else {
						this.netView.RPC (NetworkChannel.Game, "RPCDisplayNetworkPopup", playerInfo, (int)MultiplayerMessage.WaitingForPick);
					}
				}
			}
		}
	}


	/// <summary>
	/// Codes sent as int through RPCDisplayNetworkPopup to pick a country-select message.
	/// </summary>
	public enum MultiplayerMessage {
		WaitingForPick,
		PickedDuplicates,
		PickedBanned,
		RandomPicks,
		AlreadyPicked
	}
	
	/// <summary>
	/// Shows the country-select message for a code. WaitingForPick gives the forced-random text
	/// when WantRandomGame is set, else the timer text if another player is connected, else the
	/// auto-selection warning.
	/// </summary>
	public void DisplayNetworkPopup(MultiplayerMessage messageCode) {
		string title = CLocalisationManager.GetText("MP_Country_Selection_Title", CLocalisationManager.ETextType.EAllText);
		string message = "";

		switch (messageCode) {
		case MultiplayerMessage.WaitingForPick:
			IPlayerInfo connectedPlayer = null;
			foreach (IPlayerInfo ipi in CNetworkManager.network.PlayerInfos) {
				if (ipi != CNetworkManager.network.LocalPlayerInfo) {
					connectedPlayer = ipi;
				}
			}
            if (WantRandomGame)
            {
				message = CLocalisationManager.GetText("MP_Country_Selection_Force_Random", CLocalisationManager.ETextType.EAllText);
            }
            else if (connectedPlayer != null)
            {
				message = CLocalisationManager.GetText("MP_Coop_Auto_Selection_Timer", CLocalisationManager.ETextType.EAllText);
			} else {
				message = CLocalisationManager.GetText("MP_Coop_Auto_Selection_Warning", CLocalisationManager.ETextType.EAllText);
			}
			break;
		case MultiplayerMessage.PickedDuplicates:
			message = CLocalisationManager.GetText("MP_Country_Selection_Text_Same_Picked", CLocalisationManager.ETextType.EAllText);
			break;
		case MultiplayerMessage.PickedBanned:
			message = CLocalisationManager.GetText("MP_Country_Selection_Text_Banned", CLocalisationManager.ETextType.EAllText);
			break;
		case MultiplayerMessage.RandomPicks:
			message = CLocalisationManager.GetText("MP_Country_Selection_Text_Same_To_Random", CLocalisationManager.ETextType.EAllText);
			break;
		case MultiplayerMessage.AlreadyPicked:
			message = CLocalisationManager.GetText("MP_Country_Selection_Text_Already_Picked", CLocalisationManager.ETextType.EAllText);
			break;
		default:
			message = title;
			break;
		}

		CCountrySelect.instance.SetMPMessage(message);
	}

	/// <summary>
	/// me is true when the local player has not picked yet and so sees the warning; a player who
	/// has picked sees the timer text.
	/// </summary>
	public void DisplayTimerMessage(bool me) {
		if (WantRandomGame)
        {
			CCountrySelect.instance.SetMPMessage(CLocalisationManager.GetText("MP_Country_Selection_Force_Random", CLocalisationManager.ETextType.EAllText));
        }
        else if (me)
        {
			CCountrySelect.instance.SetMPMessage(CLocalisationManager.GetText("MP_Coop_Auto_Selection_Warning", CLocalisationManager.ETextType.EAllText));
		} else {
			CCountrySelect.instance.SetMPMessage(CLocalisationManager.GetText("MP_Coop_Auto_Selection_Timer", CLocalisationManager.ETextType.EAllText));
		}
	}

	/// <summary>
	/// Finds the dictionary key of the gem ability with the same name, since RPCs send the key;
	/// returns null when none matches.
	/// </summary>
	public string GetGemAbilityID(GemAbility gem) {
		foreach (KeyValuePair<string, GemAbility> pair in gemAbilities) {
			if (pair.Value.name == gem.name) {
				return pair.Key;
			}
		}
		return null;
	}

	/// <summary>
	/// Reports an evo-point change of points for a disease. The online host sends currentPoints,
	/// what the client's disease should hold before adding, so the client can check it; every
	/// change goes into the replay, and gains are also recorded as DNA gained.
	/// </summary>
	public void SendEvoPoints(CoopDisease disease, int currentPoints, int points, bool isGain) {
		if (!IsReplayActive) {
			if (!IsAIGame && network.IsServer) {
				netView.RPC(NetworkChannel.Game, "RPCApplyBonusEvoPoints", RPCTarget.Others, disease.id, currentPoints, points, isGain);
			}
			replayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, world.DiseaseTurn, world.eventTurn, disease, points);
			if (isGain) {
				replayData.AddEvent(ReplayData.ReplayEventType.DNA_POINTS_GAINED, world.DiseaseTurn, world.eventTurn, disease, points);
			}
		}
	}

	/// <summary>
	/// Client side of the handshake: creates its game, tells the host it is done, then finalises;
	/// the host finalises on RPCCreateGameSessionFinalised.
	/// </summary>
	[PlagueRPC]
	private void RPCCreateGameSession() {
		CreateGame (null, Disease.EDiseaseType.BACTERIA);
		networkView.RPC (NetworkChannel.Game, "RPCCreateGameSessionFinalised", RPCTarget.Host);
		FinaliseGameSession ();
	}

	[PlagueRPC]
	private void RPCCreateGameSessionReady() {
		isClientGameSessionReady = true;
		CheckCreateGameSession ();
	}
	
	[PlagueRPC]
	private void RPCCreateGameSessionFinalised() {
		FinaliseGameSession ();
	}

	/// <summary>
	/// Host: adds the client's disease only if that player has none yet; the type arrives as its
	/// enum name and is parsed back.
	/// </summary>
	[PlagueRPC]
	public void RPCChooseDisease(string diseaseName, string diseaseType, IPlayerInfo playerInfo, int cheatFlags) {
		if (playerInfo != null && playerInfo.disease == null) {
			Disease.EDiseaseType type = (Disease.EDiseaseType)Enum.Parse (typeof(Disease.EDiseaseType), diseaseType);
			AddDisease (diseaseName, type, playerInfo, cheatFlags);
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCChooseDisease");
		}
	}

	/// <summary>
	/// Stores the sender's genes after removing repeats and keeping at most MAX_GENES: five
	/// distinct IDs leave the first three entries of the de-duplicated array.
	/// </summary>
	[PlagueRPC]
	public void RPCChooseGenes(string[] geneIDs, IPlayerInfo playerInfo) {
		string[] geneIds = new HashSet<string> (geneIDs).ToArray ();

		if (geneIds.Length > MAX_GENES) {
			string[] fewerGeneIds = new string[MAX_GENES];
			for (int i = 0; i < MAX_GENES; i++) {
				fewerGeneIds [i] = geneIds [i];
			}
			geneIds = fewerGeneIds;
		}
		this.geneStore.Add(playerInfo, geneIds);
	}

	/// <summary>
	/// Looks up each gene ID among availableGenes and applies the result to the player's disease;
	/// an ID with no match leaves null in its slot. Nothing happens if the player or the disease is
	/// missing.
	/// </summary>
	[PlagueRPC]
	public void RPCSetGenes(string[] geneIDs, IPlayerInfo playerInfo) {
		UnityEngine.Debug.Log("RPCSetGenes["+network.IsServer+"] - playerInfo:"+(playerInfo != null ? playerInfo : null)+(playerInfo != null ? playerInfo.name : ""));
		if (playerInfo != null && playerInfo.disease != null) {
			Gene[] genes = null;
			string ids = "";
			if (geneIDs != null) {
				genes = new Gene[geneIDs.Length];
				for (int i = 0; i < geneIDs.Length; i++) {
					string id = geneIDs [i];
					Gene gene = availableGenes.Find (g => g.id == id);
					genes [i] = gene;
					ids += geneIDs [i] + "(" + gene + ")" + ",";
				}
			}
			UnityEngine.Debug.Log ("-*-*-* SET GENES FOR " + playerInfo.name + " - " + (genes == null ? 0 : genes.Length) + " = " + ids);
			playerInfo.disease.ApplyGenes (genes);
		} else {
			UnityEngine.Debug.Log("RPCSetGenes["+network.IsServer+"] Could not execute RPCSetGenes ["+(playerInfo != null ? "true" : "false")+"]["+(playerInfo != null && playerInfo.disease != null ? "true" : "false")+"]");
		}
	}

	/// <summary>
	/// Mirrors a disease the host added. When it is this client's own disease, the start-country
	/// screen opens, finishing FinaliseGameSession's path on the client.
	/// </summary>
	[PlagueRPC]
	public void RPCAddDisease(string diseaseName, string diseaseType, IPlayerInfo playerInfo, int cheatFlags) {
		Debug.Log("RPCAddDisease["+network.IsServer+"] - playerInfo:"+(playerInfo != null ? playerInfo : null)+(playerInfo != null ? playerInfo.name : "")+", diseaseType:"+diseaseType);
		if (playerInfo != null) {
			Disease.EDiseaseType type = (Disease.EDiseaseType)Enum.Parse (typeof(Disease.EDiseaseType), diseaseType);

			Disease disease = base.AddDisease (diseaseName, type, playerInfo, cheatFlags);
			disease.showExtraPopups = false;
			if (playerInfo == CGameManager.localPlayerInfo) {
				CUIManager.instance.SetActiveScreen ("StartCountryScreen", 0, 0, null);
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCAddDisease");
		}
	}

	/// <summary>
	/// Sends the country the local player is pointing at, so the partner's country screen can show
	/// the pre-selection.
	/// </summary>
	public void SendIntentCountry(string countryID, Vector3 position) {
		this.netView.RPC(NetworkChannel.Game, "RPCGetIntentCountry", RPCTarget.Others, countryID, position);
	}

	[PlagueRPC]
	public void RPCGetIntentCountry(string countryID, Vector3 position) {
		Country c = world.countries.Find(a => a.id == countryID);
		CCountrySelect.instance.OnP2PreselectCountry(c, position);
	}

	/// <summary>
	/// Sends the country the local player has fully selected, shown on the partner's screen.
	/// </summary>
	public void SendSelectedCountry(string countryID, Vector3 position) {
		this.netView.RPC(NetworkChannel.Game, "RPCGetSelectedCountry", RPCTarget.Others, countryID, position);
	}

	[PlagueRPC]
	public void RPCGetSelectedCountry(string countryID, Vector3 position) {
		Country c = world.countries.Find(a => a.id == countryID);
		CCountrySelect.instance.OnP2FullySelectCountry(c, position);
	}

	/// <summary>
	/// Sets the player's nexus with no checks; the call is also logged to the replay.
	/// </summary>
	[PlagueRPC]
	public void RPCSetCountry(IPlayerInfo playerInfo, string countryID) {
		replayData.AddEvent(ReplayData.ReplayEventType.LOG_MESSAGE, world.DiseaseTurn, world.eventTurn, playerInfo.disease, "RPCSetCountry["+network.IsServer+"] - playerInfo:"+(playerInfo != null ? playerInfo : null)+(playerInfo != null ? playerInfo.name : ""));
		if (playerInfo != null) {
			Country c = world.countries.Find(a => a.id == countryID);
			world.SetNexus(playerInfo.disease, c);
		}
	}

	/// <summary>
	/// Host-side set of a remote player's start country: skipped if the player has no disease or
	/// already has a nexus, the ID names no country, or the country is already a nexus; otherwise
	/// set and broadcast.
	/// </summary>
	[PlagueRPC]
	public void RPCChooseCountry(IPlayerInfo playerInfo, string countryID) {
		if (playerInfo != null) {
			if (playerInfo.disease == null) {
				UnityEngine.Debug.LogError("Tried to choose a disease nexus for " + playerInfo.name + " but no disease for that player");
			} else {
				if (playerInfo.disease.nexus == null) {
					Country c = world.countries.Find(a => a.id == countryID);
					if (c != null) {
						if (!world.nexusCountries.Contains(c)) {
							world.SetNexus(playerInfo.disease, c);
							netView.RPC(NetworkChannel.Game, "RPCSetCountry", RPCTarget.Others, playerInfo, countryID);
						} else{
							UnityEngine.Debug.LogError("Remote Player tried to choose '" + countryID + "' but already set to a nexus.");
						}
					} else {
						UnityEngine.Debug.LogError("Remote Player tried to choose '" + countryID + "' but no country found.");
					}
				} else {
					UnityEngine.Debug.Log("already chosen nexus: " + playerInfo.disease.nexus.name);
				}
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCChooseCountry");
		}
	}

	/// <summary>
	/// Host: takes a client's pick under the same rules as its own in ChooseCountry, answering a
	/// banned or second pick with a popup sent only to that player.
	/// </summary>
	[PlagueRPC]
	public void RPCRegisterCountryInterest(IPlayerInfo playerInfo, string countryID) {
		Debug.Log("RPCRegisterCountryInterest["+network.IsServer+"] - playerInfo:"+(playerInfo != null ? playerInfo : null)+(playerInfo != null ? playerInfo.name : ""));
      
		if (playerInfo != null) {
			if (playerInfo.disease == null) {
				UnityEngine.Debug.LogError("Tried to choose a disease nexus for " + playerInfo.name + " but no disease for that player");
			} else {
				if (!HasRegisteredInterest(playerInfo)) {
					if (CanPickCountry(countryID)) {
						if (!isFirstRound) {
							netView.RPC(NetworkChannel.Game, "RPCStartNexusTimer", RPCTarget.All);
						}

						RegisterInterest(countryID, playerInfo);
						CheckNexusPickRules(playerInfo);
					} else{
						netView.RPC(NetworkChannel.Game, "RPCDisplayNetworkPopup", playerInfo, (int)MultiplayerMessage.PickedBanned);
						UnityEngine.Debug.LogError("Remote Player tried to choose '" + countryID + "' but its banned.");
					}
				} else {
					netView.RPC(NetworkChannel.Game, "RPCDisplayNetworkPopup", playerInfo, (int)MultiplayerMessage.AlreadyPicked);
				}
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCChooseCountry");
		}
	}


	/// <summary>
	/// Client start: resets the icon and vehicle counters to the host's values, runs the
	/// post-selection load, then DoStartGame with the host's seed.
	/// </summary>
	[PlagueRPC]
	public void RPCStartGame(int seed, int bonusIconCounter, int vehicleCounter) {
		Debug.Log ("RPCStartGame[" + network.IsServer + "]");
		BonusIcon.ResetCounter(bonusIconCounter);
		Vehicle.ResetCounter(vehicleCounter);

		PostDiseaseSelectionLoad();
		DoStartGame (seed);

		if (!IsReplayActive) {
			Analytics.Event("Coop CLIENT Disease Type", CGameManager.localPlayerInfo.disease.diseaseType.ToString(), true);
			Analytics.Event("Coop CLIENT Game Difficulty", CGameManager.localPlayerInfo.disease.difficulty.ToString(), true);
			if (CurrentLoadedScenario != null) {
				Analytics.Event("Coop CLIENT Scenario", CurrentLoadedScenario.scenarioInformation.id, true);
			}
		}
	}

	/// <summary>
	/// Client event phase: turn mismatches are logged, not refused; the event turn is set to one
	/// below the host's before the base runs the event with the host's seed.
	/// </summary>
	[PlagueRPC]
	public void RPCEventUpdate(int seed, int turn, int gameTurn) {
		if (world == null) {
			UnityEngine.Debug.LogError("/EVENT/ RPC Event Update but world is null");
			return;
		}
		if (gameTurn != world.DiseaseTurn) {
			Debug.LogError("/EVENT/ Event Phase out of turn: disease turn: [" + world.DiseaseTurn + "] expected: [" + gameTurn + "]");
		}
		if (turn != world.eventTurn + 1) {
			Debug.LogError("/EVENT/ Event Phase out of turn: last turn: [" + world.eventTurn + "] this turn: [" + turn + "]");
		}
		replayData.EventTurn(seed);
		this.world.eventTurn = turn - 1;
		base.TriggerEventUpdate(seed);
	}

	/// <summary>
	/// Client tick. Once out of sync, later ticks are ignored. Otherwise the disease turn is set to
	/// one below the host's, the same update runs with the host's seed, and the hash is rebuilt as
	/// on the host; a mismatch marks the game out of sync, which GameUpdate ends as DESYNC, and
	/// asks the host for details.
	/// </summary>
	[PlagueRPC]
	public void RPCGameUpdate(int seed, int turn, string desyncHash) {
		if (isGameOutOfSync) {
			return;
		}
		if (world == null) {
			UnityEngine.Debug.LogError("/UPDATE/ RPC Game Update but world is null");
			return;
		}
		if (turn != world.DiseaseTurn + 1) {
			Debug.LogError("/UPDATE/ Game Phase out of turn: last turn: " + world.DiseaseTurn + " this turn: " + turn);
		}
		replayData.GameTurn(seed);
		this.world.DiseaseTurn = turn - 1;
		this.TriggerGameUpdate(seed);

		string hashText = "";
		for (int i = 0; i < world.diseases.Count; i++) {
			hashText += "|" + world.diseases[i].totalControlledInfected;
			hashText += "|" + world.diseases[i].evoPoints;
			hashText += "|" + world.diseases[i].infectedPointsPot;
		}
		byte[] data = System.Text.Encoding.UTF8.GetBytes(hashText);
		if (!BitConverter.IsLittleEndian) { 
			Array.Reverse(data);
		}
		string hash = DataPacket.GenerateHash(data, HashingAlgorithm.SHA256).Substring(0, 4);

		if (hash != desyncHash) {
			isGameOutOfSync = true;
			netView.RPC(NetworkChannel.Game, "RPCRequestDesyncInfo", RPCTarget.Host, true);
			Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC - details should follow");
		}
	}

	/// <summary>
	/// Runs on the host: it marks its own game out of sync too, so both sides end, and sends its
	/// per-disease figures, indexed as world.diseases, to the client.
	/// </summary>
	[PlagueRPC]
	public void RPCRequestDesyncInfo() {
		isGameOutOfSync = true;
		long[] totalInfected = new long[world.diseases.Count];
		int[] totalEvo = new int[world.diseases.Count];
		int[] totalEvoBoost = new int[world.diseases.Count];
		float[] infectPotPoint = new float[world.diseases.Count];
		float[] cureComplete = new float[world.diseases.Count];
		int[] dnaPointsGained = new int[world.diseases.Count];
		
		for (int i = 0; i < world.diseases.Count; i ++) {
			totalInfected[i] = world.diseases[i].totalControlledInfected;
			totalEvo[i] = world.diseases[i].evoPoints;
			totalEvoBoost[i] = world.diseases[i].evoBoost;
			infectPotPoint[i] = world.diseases[i].infectedPointsPot;
			cureComplete[i] = world.diseases[i].cureCompletePercent;
			dnaPointsGained[i] = world.diseases[i].dnaPointsGained;
		}
		
		netView.RPC(NetworkChannel.Game, "RPCReceiveDesyncInfo", RPCTarget.Others, true, totalInfected, totalEvo, totalEvoBoost, infectPotPoint, cureComplete, dnaPointsGained);
	}

	/// <summary>
	/// Client: logs each figure that differs from the host's for each disease index; nothing is
	/// corrected.
	/// </summary>
	[PlagueRPC]
	public void RPCReceiveDesyncInfo(long[] infected, int[] evoPoints, int[] evoBoost, float[] infectedPointsPot, float[] cureCompletePercent, int[] dnaPointsGained) {
		for (int i = 0; i < world.diseases.Count; i ++) {
			if (world.diseases[i].totalControlledInfected != infected[i]) {
				Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC, INFECTED: [" + i + "/" + world.diseases[i].diseaseName + "] INFECTED: [" + world.diseases[i].totalControlledInfected + "] VS [" + infected[i] + "]");
			}
			if (world.diseases[i].evoPoints != evoPoints[i]) {
				Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC, EVO POINTS: [" + i + "/" + world.diseases[i].diseaseName + "] POINTS: [" + world.diseases[i].evoPoints + "] VS [" + evoPoints[i] + "]");
			}
			if (world.diseases[i].evoBoost != evoBoost[i]) {
				Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC, EVO POINTS: [" + i + "/" + world.diseases[i].diseaseName + "] POINTS: [" + world.diseases[i].evoBoost + "] VS [" + evoBoost[i] + "]");
			}
			if (world.diseases[i].infectedPointsPot != infectedPointsPot[i]) {
				Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC, INFECTED POP POT: [" + i + "/" + world.diseases[i].diseaseName + "] INFECTED: [" + world.diseases[i].infectedPointsPot + "] VS [" + infectedPointsPot[i] + "]");
			}
			if (world.diseases[i].cureCompletePercent != cureCompletePercent[i]) {
				Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC, INFECTED POP POT: [" + i + "/" + world.diseases[i].diseaseName + "] INFECTED: [" + world.diseases[i].cureCompletePercent + "] VS [" + cureCompletePercent[i] + "]");
			}
			if (world.diseases[i].dnaPointsGained != dnaPointsGained[i]) {
				Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC, EVO POINTS: [" + i + "/" + world.diseases[i].diseaseName + "] POINTS: [" + world.diseases[i].dnaPointsGained + "] VS [" + dnaPointsGained[i] + "]");
			}
		}
	}

	/// <summary>
	/// Sent by the host's EndGame; the client ends as a completed game.
	/// </summary>
	[PlagueRPC]
	public void RPCEndGame() {
		EndGame(EndGameReason.COMPLETE);
	}
	
	/// <summary>
	/// Only drones take a spawn position; both current and source are set so the drone starts
	/// there.
	/// </summary>
	[PlagueRPC]
	public void RPCDroneSetSpawnPosition(int vehicleID, Vector3 position) {
		Vehicle vehicle = vehicles.Find((Vehicle a) => a.id == vehicleID);
		if (vehicle == null || vehicle.type != Vehicle.EVehicleType.Drone) {
			Debug.LogError("Drone spawn position set, but no drone found for id: " + vehicleID + " v: " + vehicle);
			return;
		}
		vehicle.currentPosition = position;
		vehicle.sourcePosition = position;
	}

	/// <summary>
	/// Client: applies the arrival the host decided, removes the vehicle, and draws a transfer
	/// trail for each disease index carrying infected.
	/// </summary>
	[PlagueRPC]
	public void RPCVehicleArrived(int id) {
		Vehicle vehicle = vehicles.Find((Vehicle a) => a.id == id);
		if (vehicle != null) {
			if (vehicle.type == Vehicle.EVehicleType.Drone) {
				Debug.LogError("DRONES NOT CONFIGURED TO WORK ON MULTIPLAYER");
			}
			if (vehicle.infectedTotal > 0) {
				string inf = "";
				inf = vehicle.infectedTotal + " total ";
				if (vehicle.infected != null) {
					for (int i = 0; i < vehicle.infected.Length; i++) {
						inf += world.GetDisease(i).name + "=" + vehicle.infected[i] + " ";
					}
				}
			}
			world.VehicleArrived(vehicle);
			vehicles.Remove(vehicle);
			if (vehicle.infected != null) {
				for (int i = 0; i < vehicle.infected.Length; i++) {
					if (vehicle.infected[i] > 0) {
						DiseaseTrailParticles.instance.SetDiseaseTransferRoute(i, vehicle.source, vehicle.destination, vehicle.type);
					}
				}
			}
		}
	}

	/// <summary>
	/// Host: checks the click against the world. On success the icon is removed unless it is a NUKE
	/// icon, which stays; the click is shown, recorded and sent to the client.
	/// </summary>
	[PlagueRPC]
	public void RPCBonusTryClick(int id, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			BonusIcon icon = bonusIcons.Find((BonusIcon a) => a.id == id);
			if (icon != null && world.ClickBonusIcon(icon, playerInfo.disease)) {
				if (icon.type != BonusIcon.EBonusIconType.NUKE) {
					bonusIcons.Remove(icon);
				}
				CInterfaceManager.instance.ForceClickBonus(icon, playerInfo.disease);
				replayData.AddEvent(ReplayData.ReplayEventType.BONUS_ICON_PRESSED, world.DiseaseTurn, world.eventTurn, playerInfo.disease, icon.id);
				netView.RPC(NetworkChannel.Game, "RPCBonusClicked", RPCTarget.Others, icon.id, playerInfo);
			} else {
				Debug.Log("CANNOT CLICK BONUS: " + id + " ICON: " + icon);
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCBonusTryClick");
		}
	}

	/// <summary>
	/// Client: removes the icon (unless NUKE) and shows the click before the world applies it; a
	/// refused click is logged as an error.
	/// </summary>
	[PlagueRPC]
	public void RPCBonusClicked(int bonusIconID, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			Debug.Log("RPC BONUS CLICK: " + bonusIconID + " player: " + playerInfo.name);
			BonusIcon icon = bonusIcons.Find((BonusIcon a) => a.id == bonusIconID);
			if (icon != null) {
				if (icon.type != BonusIcon.EBonusIconType.NUKE) {
					bonusIcons.Remove(icon);
				}
				CInterfaceManager.instance.ForceClickBonus(icon, playerInfo.disease);
				if (!world.ClickBonusIcon(icon, playerInfo.disease)) {
					Debug.LogError("Somehow RPCBonusClicked called for an invalid click: " + icon);
				} else {
					replayData.AddEvent(ReplayData.ReplayEventType.BONUS_ICON_PRESSED, world.DiseaseTurn, world.eventTurn, playerInfo.disease, icon.id);
				}
			} else {
				Debug.LogError("Somehow RPCBonusClicked[" + playerInfo.name + "] called for a nonexistant bonus: " + bonusIconID);
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCBonusClicked");
		}
	}

	/// <summary>
	/// Client: starts hiding the icon through the base, bypassing the host-only override.
	/// </summary>
	[PlagueRPC]
	public void RPCStartBonusHidden(int bonusIconID) {
		BonusIcon icon = bonusIcons.Find((BonusIcon a) => a.id == bonusIconID);
		if (icon != null) {
			base.StartHideBonusIcon(icon);
		} else {
			Debug.Log("Tried to hide nonexistant bonus: " + bonusIconID);
		}
	}

	/// <summary>
	/// Client: hides the icon through the base and removes it from the interface.
	/// </summary>
	[PlagueRPC]
	public void RPCBonusHidden(int bonusIconID) {
		BonusIcon icon = bonusIcons.Find((BonusIcon a) => a.id == bonusIconID);
		if (icon != null) {
			base.HideBonusIcon(icon);
			Debug.LogWarning(world.DiseaseTurn + "/" + world.eventTurn + " hide bonus: " + bonusIconID);
			CInterfaceManager.instance.HideBonus(icon);
		} else {
			Debug.Log("Tried to hide nonexistant bonus: " + bonusIconID);
		}
	}

	/// <summary>
	/// Host: devolves for the sender only if the tech exists, can be devolved and the cost fits the
	/// sender's evo points, then tells the client.
	/// </summary>
	[PlagueRPC]
	public void RPCTryDeEvolveTech(string technologyID, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			Technology technology = playerInfo.disease.GetTechnology(technologyID);
			if (technology != null && playerInfo.disease.CanDeEvolve(technology) && playerInfo.disease.GetDeEvolveCost(technology) <= playerInfo.disease.evoPoints) {
				playerInfo.disease.DeEvolveTech(technology);
				Debug.Log(playerInfo.name + " de-evolved " + technologyID);
				CInterfaceManager.instance.UpdateInterface();
				netView.RPC(NetworkChannel.Game, "RPCDeEvolveTech", RPCTarget.Others, true, technology.id, playerInfo);
			} else {
				Debug.LogError("Client tried to de-evolve " + name + " but " + (technology == null ? "Null tech" : "Cannot de-evolve"));
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCTryDeEvolveTech");
		}
	}

	/// <summary>
	/// Client: devolves as the host did, records it, and closes the local evolve UI when the change
	/// is its own.
	/// </summary>
	[PlagueRPC]
	public void RPCDeEvolveTech(string technologyID, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			Technology technology = playerInfo.disease.GetTechnology(technologyID);
			if (technology != null) {
				Debug.Log(playerInfo.name + " de-evolved " + technologyID);
				playerInfo.disease.DeEvolveTech(technology);
				replayData.AddEvent(ReplayData.ReplayEventType.TECH_DEEVOLVED, world.DiseaseTurn, world.eventTurn, playerInfo.disease, technology.id);
				CInterfaceManager.instance.UpdateInterface();

				if (playerInfo == CGameManager.localPlayerInfo) {
					CDiseaseScreen diseaseScreen = (CUIManager.instance.GetCurrentScreen() as CDiseaseScreen);
					if (diseaseScreen != null) {
						diseaseScreen.EndEvolve(technology);
					}
				}
			} else {
				Debug.LogError("error de-evolving " + name + " tech not found");
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCDeEvolveTech");
		}
	}

	/// <summary>
	/// Host: evolves for the sender only if the tech exists, can evolve, is not evolved yet and
	/// fits the sender's evo points. The reply goes out either way, so the sender's evolve UI
	/// always closes; success says whether to apply.
	/// </summary>
	[PlagueRPC]
	public void RPCTryEvolveTech(string technologyID, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			bool success = false;
			Technology technology = playerInfo.disease.GetTechnology(technologyID);
			if (technology != null && playerInfo.disease.CanEvolve(technology) && !playerInfo.disease.techEvolved.Contains(technologyID) && playerInfo.disease.GetEvolveCost(technology) <= playerInfo.disease.evoPoints) {
				playerInfo.disease.EvolveTech(technology);
				Debug.Log(playerInfo.name + " evolved " + technologyID);
				CInterfaceManager.instance.UpdateInterface();
				replayData.AddEvent(ReplayData.ReplayEventType.TECH_EVOLVED, world.DiseaseTurn, world.eventTurn, playerInfo.disease, technology.id);
				success = true;
			} else {
				Debug.LogError("CCOOP - Client tried to evolve " + technologyID + " but " + (technology == null ? "Null tech" : "Cannot evolve Cost:[" + playerInfo.disease.GetEvolveCost(technology) + "] Has:[" + playerInfo.disease.evoPoints + "]"));
			}
			netView.RPC(NetworkChannel.Game, "RPCEvolveTech", RPCTarget.Others, true, technology != null ? technology.id : technologyID, playerInfo, World.instance.DiseaseTurn, World.instance.eventTurn, success);
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCTryEvolveTech");
		}
	}

	/// <summary>
	/// Client: applies a successful evolve, logging a turn mismatch without refusing it, and closes
	/// the local evolve UI for its own request even on failure.
	/// </summary>
	[PlagueRPC]
	public void RPCEvolveTech(string technologyID, IPlayerInfo playerInfo, int diseaseTurn, int eventTurn, bool isSuccess) {
		if (playerInfo != null) {
			Technology technology = playerInfo.disease.GetTechnology(technologyID);
			if (isSuccess) {
				if (world.DiseaseTurn != diseaseTurn || world.eventTurn != eventTurn) {
					Debug.LogError(playerInfo.name + " evolved tech '" + technologyID + "turn mismatch: " + diseaseTurn + "/" + eventTurn + " on host, " + world.DiseaseTurn + "/" + world.eventTurn + " on client");
				}
				if (technology != null) {
					playerInfo.disease.EvolveTech(technology);
					Debug.Log(playerInfo.name + " evolved " + technologyID + world.DiseaseTurn + "/" + world.eventTurn);
					replayData.AddEvent(ReplayData.ReplayEventType.TECH_EVOLVED, world.DiseaseTurn, world.eventTurn, playerInfo.disease, technology.id);
					CInterfaceManager.instance.UpdateInterface();
				} else {
					Debug.LogError("error de-evolving " + name + " tech not found");
				}
			}

			if (playerInfo == CGameManager.localPlayerInfo) {
				CDiseaseScreen diseaseScreen = (CUIManager.instance.GetCurrentScreen() as CDiseaseScreen);
				if (diseaseScreen != null) {
					diseaseScreen.EndEvolve(technology);
				}
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCEvolveTech");
		}
	}

	/// <summary>
	/// Host: checks the gem key, country, disease and cost, then spends, creates the effect and
	/// tells the client with the turn stamps.
	/// </summary>
	[PlagueRPC]
	public void RPCTryCreateGem(string gemType, string countryID, Vector3 pos, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			GemAbility gem = gemAbilities[gemType];
			Country c = world.countries.Find(a => a.id == countryID);

			Disease d = playerInfo.disease;
			if (gem != null && c != null && d != null && d.evoPoints >= gem.cost) {
				d.SpendEvoPoints(gem.cost);
				(world as CoopWorld).CreateGemEffect(gem, d, c, pos);
				Debug.Log(playerInfo.name + " created gem " + gemType + " : " + world.DiseaseTurn + "/" + world.eventTurn);
				CInterfaceManager.instance.UpdateInterface();
				netView.RPC(NetworkChannel.Game, "RPCCreateGem", RPCTarget.Others, gemType, c.id, pos, playerInfo, World.instance.DiseaseTurn, World.instance.eventTurn);
			} else {
				Debug.LogError("Client tried to create gem " + gemType + " but Null gem type");
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCTryCreateGem");
		}
	}

	/// <summary>
	/// Client: repeats the host's cost check and spend, so both evo-point totals drop by the same
	/// amount.
	/// </summary>
	[PlagueRPC]
	public void RPCCreateGem(string gemType, string countryID, Vector3 pos, IPlayerInfo playerInfo, int diseaseTurn, int eventTurn) {
		if (playerInfo != null) {
			if (world.DiseaseTurn != diseaseTurn || world.eventTurn != eventTurn) {
				Debug.LogError(playerInfo.name + " create gem '" + gemType + "turn mismatch: " + diseaseTurn + "/" + eventTurn + " on host, " + world.DiseaseTurn + "/" + world.eventTurn + " on client");
			}
			GemAbility gem = gemAbilities[gemType];
			Country c = world.countries.Find(a => a.id == countryID);

			Disease d = playerInfo.disease;
			if (gem != null && c != null && d != null && d.evoPoints >= gem.cost) {
				d.SpendEvoPoints(gem.cost);
				(world as CoopWorld).CreateGemEffect(gem, d, c, pos);
				Debug.Log(playerInfo.name + " created gem " + gemType + " : " + world.DiseaseTurn + "/" + world.eventTurn);
				CInterfaceManager.instance.UpdateInterface();
			} else {
				Debug.LogError("error creating gem " + gemType + " gem not found");
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCCreateGem");
		}
	}
	
	/// <summary>
	/// Host: moves the gem if both gem and country exist, then tells the client with the turn
	/// stamps.
	/// </summary>
	[PlagueRPC]
	public void RPCTryMoveGem(int gemID, string countryID) {
		CoopWorld w = (world as CoopWorld);
		GemEffect gem = w.activeGems.Find(a => a.id == gemID);
		Country c = world.countries.Find(a => a.id == countryID);
		if (gem != null && c != null) {
			w.MoveGemEffect(gem, c);
			Debug.Log("Move gem " + gemID + " : " + world.DiseaseTurn + "/" + world.eventTurn);
			CInterfaceManager.instance.UpdateInterface();
			netView.RPC(NetworkChannel.Game, "RPCMoveGem", RPCTarget.Others, gemID, countryID, World.instance.DiseaseTurn, World.instance.eventTurn);
		} else {
			Debug.LogError("Client tried to move gem " + gemID + " but could not find gem/country");
		}
	}

	/// <summary>
	/// Client: moves the gem as the host did; a turn mismatch is only logged.
	/// </summary>
	[PlagueRPC]
	public void RPCMoveGem(int gemID, string countryID, int diseaseTurn, int eventTurn) {
		if (world.DiseaseTurn != diseaseTurn || world.eventTurn != eventTurn) {
			Debug.LogError("Move gem '" + gemID + " turn mismatch: " + diseaseTurn + "/" + eventTurn + " on host, " + world.DiseaseTurn + "/" + world.eventTurn + " on client");
		}
		CoopWorld w = (world as CoopWorld);
		GemEffect gem = w.activeGems.Find(a => a.id == gemID);
		Country c = world.countries.Find(a => a.id == countryID);
		if (gem != null && c != null) {
			w.MoveGemEffect(gem, c);
			Debug.Log("Move gem " + gemID + " : " + world.DiseaseTurn + "/" + world.eventTurn);
			CInterfaceManager.instance.UpdateInterface();
		} else {
			Debug.LogError("error moving gem " + gemID + " gem not found");
		}
	}

	/// <summary>
	/// Host: runs the flight for the sender and broadcasts it only when ProcessUnscheduledFlight
	/// returned a positive count.
	/// </summary>
	[PlagueRPC]
	public void RPCTryCreateUnscheduledFlight(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			Country source = world.countries.Find((Country a) => a.id == sourceID);
			Country destination = world.countries.Find((Country a) => a.id == destinationID);
			
			Disease d = playerInfo.disease;
			int infected = ProcessUnscheduledFlight(d, source, destination, sourcePosition, endPosition);
			if (infected > 0) {
				netView.RPC(NetworkChannel.Game, "RPCCreateUnscheduledFlight", RPCTarget.Others, true, source.id, destination.id, sourcePosition, endPosition, infected, playerInfo, world.DiseaseTurn, world.eventTurn);
			}
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCTryCreateUnscheduledFlight");
		}
	}


	/// <summary>
	/// Client: rebuilds the flight with the host's infected count, so both worlds move the same
	/// number.
	/// </summary>
	[PlagueRPC]
	public void RPCCreateUnscheduledFlight(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, int infected, IPlayerInfo playerInfo, int diseaseTurn, int eventTurn) {
		if (playerInfo != null) {
			if (world.DiseaseTurn != diseaseTurn || world.eventTurn != eventTurn) {
				Debug.LogError(playerInfo.name + " create unscheduled flight - turn mismatch: " + diseaseTurn + "/" + eventTurn + " on host, " + world.DiseaseTurn + "/" + world.eventTurn + " on client");
			}
			Country source = world.countries.Find((Country a) => a.id == sourceID);
			Country destination = world.countries.Find((Country a) => a.id == destinationID);
			
			Disease d = playerInfo.disease;
			ProcessUnscheduledFlight(d, source, destination, sourcePosition, endPosition, infected);
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCCreateUnscheduledFlight");
		}
	}

	/// <summary>
	/// Host: launches for the sender and tells the client with the turn stamps.
	/// </summary>
	[PlagueRPC]
	public void RPCTryCreateNukeLaunch(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			Country source = world.countries.Find((Country a) => a.id == sourceID);
			Country destination = world.countries.Find((Country a) => a.id == destinationID);
			
			Disease d = playerInfo.disease;
			ProcessNukeLaunch(d, source, destination, sourcePosition, endPosition);
			netView.RPC(NetworkChannel.Game, "RPCCreateNukeLaunch", RPCTarget.Others, true, source.id, destination.id, sourcePosition, endPosition, playerInfo, world.DiseaseTurn, world.eventTurn);
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCTryCreateNukeLaunch");
		}
	}

	/// <summary>
	/// Client: repeats the host's launch; a turn mismatch is only logged.
	/// </summary>
	[PlagueRPC]
	public void RPCCreateNukeLaunch(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, IPlayerInfo playerInfo, int diseaseTurn, int eventTurn) {
		if (playerInfo != null) {
			if (world.DiseaseTurn != diseaseTurn || world.eventTurn != eventTurn) {
				Debug.LogError(playerInfo.name + " create nuke launch - turn mismatch: " + diseaseTurn + "/" + eventTurn + " on host, " + world.DiseaseTurn + "/" + world.eventTurn + " on client");
			}
			Country source = world.countries.Find((Country a) => a.id == sourceID);
			Country destination = world.countries.Find((Country a) => a.id == destinationID);
			
			Disease d = playerInfo.disease;
			ProcessNukeLaunch(d, source, destination, sourcePosition, endPosition);
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCCreateNukeLaunch");
		}
	}

	/// <summary>
	/// Stores the partner's requested speed and settles the shared speed.
	/// </summary>
	[PlagueRPC]
	private void RPCSetSpeed(int gameSpeed, IPlayerInfo playerInfo) {
		if (playerInfo != null) {
			playerInfo.gameSpeed = gameSpeed;

			CheckNetSpeed();
		} else {
			UnityEngine.Debug.LogError("Could not execute RPCSetSpeed");
		}
	}

	/// <summary>
	/// Besides the message, clears the country highlights. On a client, a duplicate round clears
	/// its picks, a banned pick is withdrawn so it can pick again, and a forced random start is
	/// marked.
	/// </summary>
	[PlagueRPC]
	private void RPCDisplayNetworkPopup(int messageCode) {
		MultiplayerMessage message = (MultiplayerMessage)messageCode;
		DisplayNetworkPopup(message);
		CCountrySelect.instance.ClearCountrySelections();

		if (!CNetworkManager.network.IsServer && message == MultiplayerMessage.PickedDuplicates) {
			this.currentCountryPick.Clear();
		}
		if (!CNetworkManager.network.IsServer && message == MultiplayerMessage.PickedBanned) {
			this.UnregisterInterest(network.LocalPlayerInfo);
		}
		if (!CNetworkManager.network.IsServer && message == MultiplayerMessage.RandomPicks) {
			forcedRandomPick = true;
		}

	}

	/// <summary>
	/// Refills the 60-second timer for a new round, ends the first round and allows a new timeout
	/// pick.
	/// </summary>
	[PlagueRPC]
	private void RPCResetPickTimer() {
		this.nexusPickTimer = CooperativeGame.NEXUS_PICK_TIME;
		this.isFirstRound = requestedRandom = false;
	}

	/// <summary>
	/// Shows the pick-timer message, depending on whether the local player has already picked, and
	/// lets GameUpdate start counting down.
	/// </summary>
	[PlagueRPC]
	private void RPCStartNexusTimer() {
		DisplayTimerMessage(!HasRegisteredInterest(CNetworkManager.network.LocalPlayerInfo));
		this.hasTimerStarted = true;
	}

	/// <summary>
	/// Client: logs when its value before the change differs from the host's, then applies the
	/// change anyway; gains also add to DNA gained.
	/// </summary>
	[PlagueRPC]
	private void RPCApplyBonusEvoPoints(int disease, int currentPoints, int bonusEvoPoints, bool isGain) {
		Disease d = world.diseases.Find((Disease a) => a.id == disease);
		if (d.evoPoints != currentPoints) {
			Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] EvoPoints mismatch. Have [" + d.evoPoints + "] and expected [" + currentPoints + "]");
		}
		d.evoPoints += bonusEvoPoints;
		replayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, world.DiseaseTurn, world.eventTurn, d, bonusEvoPoints);
		if (isGain) {
			d.dnaPointsGained += bonusEvoPoints;
			replayData.AddEvent(ReplayData.ReplayEventType.DNA_POINTS_GAINED, world.DiseaseTurn, world.eventTurn, d, bonusEvoPoints);
		}
	}

	/// <summary>
	/// Passes the partner's ready toggle and lobby choices to the lobby screen.
	/// </summary>
	[PlagueRPC]
	private void RPCToggleReady(bool val, string diseaseName, int diseaseType, string[] geneIDs) {
		Debug.Log("CooperativeGame.RPCToggleReady");
		FindObjectOfType<MultiplayerLobbyScreen>().HandleOtherToggleReady(val, diseaseName, diseaseType, geneIDs);
	}

	/// <summary>
	/// Passes the partner's difficulty choice to the lobby screen.
	/// </summary>
	[PlagueRPC]
	private void RPCSetDifficulty(int difficulty) {
		Debug.Log("CooperativeGame.RPCToggleReady");
		FindObjectOfType<MultiplayerLobbyScreen>().HandleOtherDifficulty(difficulty);
	}

	[PlagueRPC]
	private void RPCReceiveChat(IPlayerInfo player, string message) {
		Debug.Log("receive message - message" + message);
		AddChatMessage(player, message);
	}

	/// <summary>
	/// Sends a chat line tagged with the local player.
	/// </summary>
	public override void SendChat(string message) {
		netView.RPC(NetworkChannel.Game, "RPCReceiveChat", RPCTarget.Others, true, myPlayer, message);
	}

	/// <summary>
	/// Posts an analytics ping every ANALYTICS_DELAY seconds until the coroutine is stopped.
	/// </summary>
	IEnumerator SendAnalytics() {
		while (true) {
			ElvotixAnalytics.PostEvent(ElvotixAnalytics.EventTypePost.SendPing, -1, -1, -1, "");
			yield return new WaitForSeconds(ANALYTICS_DELAY);
		}
	}

	protected Coroutine pingCoroutine;
	/// <summary>
	/// Every PING_DELAY seconds stamps the send time and asks the partner for a heartbeat.
	/// </summary>
	IEnumerator SendPing() {
		while (true) {
			currentPing = System.DateTime.Now;
			netView.RPC(NetworkChannel.Game, "RPCRequestPing", RPCTarget.Others, true);
			yield return new WaitForSeconds(PING_DELAY);
		}
	}

	/// <summary>
	/// Answers a ping request with a heartbeat.
	/// </summary>
	[PlagueRPC]
	private void RPCRequestPing() {
		netView.RPC(NetworkChannel.Game, "RPCReceiveHeartbeat", RPCTarget.Others, true);
	}

	/// <summary>
	/// Measures round-trip time from the send stamp to now. With a heartbeat 120 ms after sending,
	/// ping is 120; with PING_SAMPLE_COUNT 1 each sample is averaged at once, so averagePing is 120
	/// / 1 / 2 = 60, half the round trip.
	/// </summary>
	[PlagueRPC]
	private void RPCReceiveHeartbeat() {
		// If no send time has been stamped yet, this heartbeat only sets one.
		if (currentPing == System.DateTime.MinValue) {
			currentPing = System.DateTime.Now;
		} else {
			lastPing = currentPing;	
			currentPing = System.DateTime.Now;
			ping = (currentPing - lastPing).TotalMilliseconds;

			weightedPing += ping;
			pingSamples += 1;
			if (pingSamples >= PING_SAMPLE_COUNT) {
				averagePing = weightedPing / PING_SAMPLE_COUNT / 2;
				weightedPing = 0;
				pingSamples = 0;
			}
		}
	}

	const int PING_SAMPLE_COUNT = 1;
	const float PING_DELAY = 5f;

	System.DateTime lastPing;
	System.DateTime currentPing;
	public double ping;
	public double averagePing;
	int pingSamples = 0;
	double weightedPing = 0;

	protected Coroutine analyticsCoroutine;
	const float ANALYTICS_DELAY = 10f;

	CConfirmOverlay smallDialogue;

	public void ForceDraw() {
	}

	[PlagueRPC]
	private void RPCForceDraw() {
	}

	[PlagueRPC]
	private void RPCTryForceDraw() {
	}
}
