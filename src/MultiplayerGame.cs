/*
 * Runs a two-disease versus game in which one side, the host, runs the simulation and the other
 * side follows it. The other side sends its actions to the host as "Try" RPCs; the host checks and
 * applies each one, then sends a matching RPC so the other side applies the same result. For every
 * day the host sends the seed and turn numbers, and the other side runs the same update and
 * compares a checksum of disease figures, ending the game on a mismatch. Start countries are
 * collected on the host until every player has one, then checked for clashes and handed out before
 * StartGame. A practice game sets IsAIGame, counts as host, sends no RPCs and updates a
 * CoopAIController for the computer disease each day.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using BravoVel;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The versus game: two players (or one against the computer in a practice game), one disease
/// each, in the versus world. The host runs the simulation and tells the other player each day's
/// seeds and every action, so both worlds stay the same; the other player asks the host to act.
/// </summary>
public class MultiplayerGame : IGame
{
	/// <summary>
	/// The local player's outcome, chosen in RecordGameResult: WIN when the winner is the local
	/// disease, DRAW when there is no winner, LOSE otherwise.
	/// </summary>
	public enum ResultType { WIN, LOSE, DRAW }

	/// <summary>
	/// Sent between sides as an int (SendMessageTo, RPCDisplayNetworkPopup), so both sides need the
	/// same member order.
	/// </summary>
	public enum MultiplayerMessage
	{
		/// <summary>
		/// The host sends it to a player who has picked while another player has not.
		/// </summary>
		WaitingForPick,
		/// <summary>
		/// Two players named the same country; every pick is cleared.
		/// </summary>
		PickedDuplicates,
		/// <summary>
		/// The picked id is neither "random" nor a country of the world, so the pick is not stored.
		/// </summary>
		PickedBanned,
		RandomPicks,
		/// <summary>
		/// The player already holds a pick.
		/// </summary>
		AlreadyPicked
	}

	/// <summary>Seconds the players have to pick a start country once the first has picked.</summary>
	protected const float NEXUS_PICK_TIME = 60f;

	/// <summary>
	/// Seconds between two pings sent by SendPing.
	/// </summary>
	private const float PING_DELAY = 5f;

	/// <summary>
	/// ChooseGenes and RPCChooseGenes keep at most this many distinct gene ids; later ones are
	/// dropped.
	/// </summary>
	private const int MAX_GENES = 3;

	/// <summary>A practice game against the computer: no network, no rating.</summary>
	public bool IsAIGame;

	/// <summary>The player asked for random start countries.</summary>
	public bool WantRandomGame;

	/// <summary>The gem abilities of the versus game, by gem type.</summary>
	public Dictionary<string, GemAbility> gemAbilities = new Dictionary<string, GemAbility>();

	/// <summary>The last time between a ping and its answer, in milliseconds.</summary>
	public double ping;

	/// <summary>Half the ping: the time a message takes one way, in milliseconds.</summary>
	public double averagePing;

	/// <summary>
	/// The local player's info, set in CreateGame; the first disease of a retry goes to it.
	/// </summary>
	public IPlayerInfo myPlayer;

	/// <summary>
	/// Null when there is no network; a retry's later diseases go to it.
	/// </summary>
	public IPlayerInfo opponentPlayer;

	/// <summary>
	/// The view every RPC of this class goes through; created once and given view id 2 in
	/// Initialise.
	/// </summary>
	protected INetworkView netView;

	/// <summary>
	/// Taken from CNetworkManager in Initialise; IsHost and IsAlowedToPickNexus treat null as a
	/// local game.
	/// </summary>
	protected INetwork network;

	/// <summary>
	/// The local disease, set in StartGame or RPCStartGame; GetMyDisease falls back to the base
	/// class while it is null.
	/// </summary>
	private Disease myDisease;

	/// <summary>
	/// The disease GetOtherDisease gives for myDisease; GetTheirDisease falls back to the base
	/// class while null.
	/// </summary>
	private Disease theirDisease;

	/// <summary>The start country each player picked (host): a country id or "random".</summary>
	protected Dictionary<IPlayerInfo, string> currentCountryPick = new Dictionary<IPlayerInfo, string>();

	/// <summary>
	/// Gene ids by player, filled by ChooseGenes and RPCChooseGenes, applied by the host in
	/// DoStartGame and stored in the replay.
	/// </summary>
	protected Dictionary<IPlayerInfo, string[]> geneStore = new Dictionary<IPlayerInfo, string[]>();

	/// <summary>
	/// Seconds left to pick; GameUpdate counts it down once hasTimerStarted is set.
	/// </summary>
	protected float nexusPickTimer = NEXUS_PICK_TIME;

	/// <summary>
	/// Set by the host on the first accepted pick and on both sides by RPCStartNexusTimer.
	/// </summary>
	protected bool hasTimerStarted;

	/// <summary>
	/// Makes the timeout send its "random" pick only once.
	/// </summary>
	protected bool requestedRandom;

	/// <summary>
	/// The lobby choices are kept until FinaliseGameSession uses them, on the other side only when
	/// RPCCreateGameSession arrives.
	/// </summary>
	protected string createGameDiseaseName;

	protected Disease.EDiseaseType createGameDiseaseType;

	protected Gene[] createGameGenes = new Gene[0];

	/// <summary>
	/// Set by RPCGameUpdate on a checksum mismatch; later days are then skipped and GameUpdate ends
	/// the game with DESYNC.
	/// </summary>
	protected bool isGameOutOfSync;

	/// <summary>
	/// The last speed above zero from CheckNetSpeed; it caps the speed while only one player is
	/// paused.
	/// </summary>
	protected int lastNonZeroSpeed = 1;

	/// <summary>The host re-created the players' diseases for a retry; the rematch starts once both have their start country.</summary>
	private bool isRematch;

	/// <summary>
	/// The running SendPing loop, stopped before a new one starts and when the game ends.
	/// </summary>
	private Coroutine pingCoroutine;

	/// <summary>The computer opponent of a practice game.</summary>
	private CoopAIController aiController;

	/// <summary>
	/// When the last ping went out; MinValue means none yet, so an answer before then is ignored.
	/// </summary>
	private DateTime pingSent = DateTime.MinValue;

	/// <summary>The other player left and the game goes on as a single-player game.</summary>
	public bool IsSPContinue { get; set; }

	/// <summary>The local player may still pick a start country.</summary>
	public bool IsAlowedToPickNexus
	{
		// Without a network a pick is always allowed; otherwise only while the local pick is
		// missing or empty.
		get { return network == null || !HasPicked(network.LocalPlayerInfo); }
	}

	public override int NumberOfPlayers
	{
		// A practice game or a game without a network counts two players.
		get { return IsAIGame || network == null ? 2 : network.NumberOfConnectedPlayers; }
	}

	public override INetworkView networkView
	{
		get { return netView; }
	}

	private bool IsHost
	{
		// A practice game and a game without a network count as host, so actions are applied here
		// instead of being asked of another side.
		get { return IsAIGame || network == null || network.IsServer; }
	}

	#region Setup

	/// <summary>
	/// Resets the per-game state so picks, timers, sync and ping of a previous game do not carry
	/// over.
	/// </summary>
	public override void Initialise()
	{
		base.Initialise();
		// Unity keeps updating while the window has no focus, so the simulation and RPC handling
		// keep going.
		Application.runInBackground = true;
		network = CNetworkManager.network;
		IsAIGame = false;
		WantRandomGame = false;
		IsSPContinue = false;
		isGameOutOfSync = false;
		hasTimerStarted = false;
		requestedRandom = false;
		nexusPickTimer = NEXUS_PICK_TIME;
		currentCountryPick.Clear();
		geneStore.Clear();
		ping = 0;
		averagePing = 0;

		// The view is added once and reused by later calls.
		if (netView == null)
		{
			netView = gameObject.AddComponent<INetworkView>();
		}
		// Unregistering before registering leaves the view registered once when Initialise runs
		// again.
		netView.viewID = 2;
		if (network != null)
		{
			network.UnregisterNetworkView(netView);
			network.RegisterNetworkView(netView);
		}
	}

	/// <summary>The versus world.</summary>
	public override World CreateWorld()
	{
		return new MPWorld();
	}

	/// <summary>
	/// Only the server connects a session and returns true; any other side returns false.
	/// </summary>
	public override bool ConnectGameSession()
	{
		if (network != null && network.IsServer)
		{
			network.ConnectGameSession();
			return true;
		}
		return false;
	}

	/// <summary>
	/// The players' choices from the lobby: the host creates the game once both are ready, then
	/// both choose their disease and genes.
	/// </summary>
	public override void CreateMPGameSession(string diseaseName, Disease.EDiseaseType diseaseType, Gene[] genes, int difficulty)
	{
		IsAIGame = false;
		createGameDiseaseName = diseaseName;
		createGameDiseaseType = diseaseType;
		// Null genes are dropped and a null array becomes empty, so FinaliseGameSession always
		// passes ChooseGenes an array.
		createGameGenes = genes != null ? Array.FindAll(genes, g => g != null) : new Gene[0];
		Difficulty = (uint)difficulty;
		// Only the server builds the game here; the other side builds it when RPCCreateGameSession
		// arrives, using the choices it stored above.
		if (network.IsServer)
		{
			CreateGame(null, Disease.EDiseaseType.BACTERIA);
			// The other side is told before the host runs FinaliseGameSession; its ChooseDisease
			// then asks the host for its disease.
			netView.RPC(NetworkChannel.Game, "RPCCreateGameSession", RPCTarget.Others, true);
			FinaliseGameSession();
		}
	}

	/// <summary>A practice game: the local player against a computer disease.</summary>
	public void CreatePracticeGame(string diseaseName, Disease.EDiseaseType diseaseType, Gene[] genes, int difficulty, string aiDiseaseName, Disease.EDiseaseType aiDiseaseType)
	{
		createGameDiseaseName = diseaseName;
		createGameDiseaseType = diseaseType;
		createGameGenes = genes != null ? Array.FindAll(genes, g => g != null) : new Gene[0];
		// The offline flag is what a retry reads to know the game is a practice game again.
		network.SetIsOfflineGame(true);
		IsAIGame = true;
		Difficulty = (uint)difficulty;
		CreateGame(null, Disease.EDiseaseType.BACTERIA);
		FinaliseGameSession();
		// The computer disease is added last and with no player, so AddDisease sends nothing and
		// RegisterPick finds it as the disease that is not the player's.
		AddDisease(aiDiseaseName, aiDiseaseType, null, 0);
		network.NetworkState = CNetworkManager.ENetworkState.InGame;
	}

	/// <summary>
	/// Runs on both sides: the disease is chosen (added by the host, asked for otherwise), the
	/// genes are stored and sent, then the start country screen opens.
	/// </summary>
	private void FinaliseGameSession()
	{
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.SetPortRendererState(true);
		}
		ChooseDisease(createGameDiseaseName, createGameDiseaseType);
		ChooseGenes(createGameGenes);
		if (CUIManager.instance != null)
		{
			CUIManager.instance.SetActiveScreen("StartCountryScreen");
		}
	}

	/// <summary>
	/// The versus setup: the players and their speeds, the gems, and no cheats or fixed start
	/// country.
	/// </summary>
	public override void CreateGame(Scenario withScenario = null, Disease.EDiseaseType overrideDiseaseType = Disease.EDiseaseType.BACTERIA)
	{
		base.CreateGame(withScenario, overrideDiseaseType);
		// Without a network the local info comes from CGameManager and there is no opponent.
		myPlayer = network != null ? network.LocalPlayerInfo : CGameManager.localPlayerInfo;
		opponentPlayer = network != null ? network.OpponentPlayerInfo : null;
		if (myPlayer != null)
		{
			// Both players start at speed 1, so CheckNetSpeed begins from a running game.
			myPlayer.gameSpeed = 1;
			SetupParameters.defaultName = myPlayer.name;
		}
		if (opponentPlayer != null)
		{
			opponentPlayer.gameSpeed = 1;
		}
		SetupParameters.allowedDiseaseTypes = null;
		SetupParameters.lockDiseaseType = false;
		SetupParameters.difficulty = "normal";
		SetupParameters.lockDifficulty = false;
		SetupParameters.lockAllGenes = false;
		// Cheats stay locked; ChooseCheats also clears any chosen.
		SetupParameters.lockAllCheats = true;
		SetupParameters.fixedStartCountry = false;
		SetupParameters.startCountryID = "";
		cheatsUsed = new Disease.ECheatType[0];
		// The gems are read again for each game.
		gemAbilities = LoadGems();
	}

	/// <summary>
	/// The gems from Data/Multiplayer/Gems/gems (of versus and co-op games): a block per gem
	/// type, its GemAbility values (name, description, icon, cost) below.
	/// </summary>
	public static Dictionary<string, GemAbility> LoadGems()
	{
		Dictionary<string, GemAbility> gemAbilities = new Dictionary<string, GemAbility>();
		TextAsset asset = EncodedResources.Load("Data/Multiplayer/Gems/gems") as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			return gemAbilities;
		}
		GemAbility current = null;
		// Line endings are normalised first, so files with CRLF, CR or LF split into the same
		// lines.
		foreach (string raw in asset.text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'))
		{
			string line = raw.Trim();
			// Blank lines and lines starting with # are skipped.
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			// A header is a line that starts without whitespace and ends with a colon, e.g.
			// "alpha:" makes key "alpha"; a repeated header replaces the earlier gem.
			if (!char.IsWhiteSpace(raw[0]) && line.EndsWith(":"))
			{
				current = new GemAbility();
				gemAbilities[line.Substring(0, line.Length - 1).Trim()] = current;
				continue;
			}
			// Any other line is "key: value" for the current gem, e.g. "cost: 5" gives
			// ApplyDataValue key "cost" and value "5"; lines before any header, or with no colon
			// or a colon first, are ignored.
			int colon = line.IndexOf(':');
			if (current != null && colon > 0)
			{
				ApplyDataValue(current, line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
			}
		}
		return gemAbilities;
	}

	/// <summary>
	/// Only logs the error; nothing changes.
	/// </summary>
	public override void UpdateExtraPopups(bool enabled)
	{
		Debug.LogError("Cannot enable extra popups in a multiplayer game.");
	}

	/// <summary>
	/// The host adds the local disease directly; the other side sends the name, the type as a
	/// string and its player info, and the host adds it in RPCChooseDisease.
	/// </summary>
	public override void ChooseDisease(string diseaseName, Disease.EDiseaseType diseaseType)
	{
		if (IsHost)
		{
			AddDisease(diseaseName, diseaseType, CGameManager.localPlayerInfo, 0);
		}
		else
		{
			netView.RPC(NetworkChannel.Game, "RPCChooseDisease", RPCTarget.Host, true, diseaseName, diseaseType.ToString(), network.LocalPlayerInfo);
		}
	}

	/// <summary>A disease of the game; the host tells the other player. Multiplayer diseases have no extra popups.</summary>
	public override Disease AddDisease(string diseaseName, Disease.EDiseaseType diseaseType, IPlayerInfo player, int cheatFlags)
	{
		// Popups are turned off on every disease of this game, host or not.
		Disease result = base.AddDisease(diseaseName, diseaseType, player, cheatFlags);
		if (result != null)
		{
			result.showExtraPopups = false;
			// Only the host sends it, and only for a player's disease outside a practice game; the
			// computer disease and diseases added through RPCAddDisease are not sent again.
			if (player != null && !IsAIGame && IsHost)
			{
				netView.RPC(NetworkChannel.Game, "RPCAddDisease", RPCTarget.Others, true, diseaseName, diseaseType.ToString(), player);
			}
		}
		return result;
	}

	/// <summary>
	/// A retry (MultiplayerEndScreen) re-creates the diseases, the local player's first, then the
	/// other player's (the computer's in a practice game): each goes to its player, and the other
	/// player's game starts over first (RPCRematch).
	/// </summary>
	public override Disease AddDisease(string diseaseName, Disease.EDiseaseType diseaseType)
	{
		// The first call is the one made while the world has no diseases yet.
		bool first = world != null && world.diseases.Count == 0;
		if (first)
		{
			// A practice game's retry is a practice game again.
			IsAIGame = network != null && network.IsOfflineGame;
		}
		// RPCRematch goes out before the local disease is added, so the other side starts over
		// first.
		if (first && !IsAIGame && IsHost)
		{
			netView.RPC(NetworkChannel.Game, "RPCRematch", RPCTarget.Others, true, (int)Difficulty);
		}
		// Set on each call; GameUpdate clears it once every disease has a start country.
		isRematch = true;
		// The first call's disease goes to myPlayer, every later call's to opponentPlayer.
		return AddDisease(diseaseName, diseaseType, first ? myPlayer : opponentPlayer, 0);
	}

	/// <summary>The local player's genes (at most three), kept until the game starts and sent to the other player.</summary>
	public override void ChooseGenes(Gene[] genes)
	{
		IPlayerInfo localPlayer = network != null ? network.LocalPlayerInfo : CGameManager.localPlayerInfo;
		List<string> ids = new List<string>();
		if (genes != null)
		{
			foreach (Gene gene in genes)
			{
				// Null and repeated genes are skipped and the first three kept, e.g. a, a, b, c, d
				// gives a, b, c.
				if (gene != null && !ids.Contains(gene.id) && ids.Count < MAX_GENES)
				{
					ids.Add(gene.id);
				}
			}
		}
		// Stored under the local player until DoStartGame applies it.
		geneStore[localPlayer] = ids.ToArray();
		if (!IsAIGame)
		{
			// The other side stores the same ids through RPCChooseGenes.
			netView.RPC(NetworkChannel.Game, "RPCChooseGenes", RPCTarget.Others, true, ids.ToArray(), localPlayer);
		}
		// Any gene with a non-zero randomNexusFlag sets it, also one past the first three; it
		// changes only the waiting text of DisplayNetworkPopup.
		WantRandomGame = false;
		if (genes != null)
		{
			foreach (Gene gene in genes)
			{
				if (gene != null && gene.randomNexusFlag != 0)
				{
					WantRandomGame = true;
				}
			}
		}
	}

	/// <summary>Versus games have no cheats.</summary>
	public override void ChooseCheats(Disease.ECheatType[] cheats)
	{
		cheatsUsed = new Disease.ECheatType[0];
	}

	#endregion

	#region Start country

	/// <summary>
	/// The local player's start country: an id, "random", or "notRandom" (will pick by hand). The
	/// host decides once every player has picked; the other player sends its pick to the host.
	/// </summary>
	public override bool ChooseCountry(string countryID, bool isTimeout = false)
	{
		IPlayerInfo localPlayer = network != null ? network.LocalPlayerInfo : CGameManager.localPlayerInfo;
		// "notRandom" records nothing and reports success, so the player can still pick by hand.
		if (countryID == "notRandom")
		{
			return true;
		}
		// A second pick is refused until the pick is cleared by PickedDuplicates or PickedBanned.
		if (HasPicked(localPlayer))
		{
			DisplayNetworkPopup(MultiplayerMessage.AlreadyPicked);
			return false;
		}
		// The host registers the pick at once, and the caller learns whether it was accepted.
		if (IsHost)
		{
			return RegisterPick(localPlayer, countryID);
		}
		// The pick is kept here so HasPicked blocks another pick while the host decides; true is
		// returned before the host has answered.
		currentCountryPick[localPlayer] = countryID;
		netView.RPC(NetworkChannel.Game, "RPCRegisterCountryInterest", RPCTarget.Host, true, localPlayer, countryID);
		return true;
	}

	/// <summary>
	/// A null player, a missing key or an empty pick all count as not picked.
	/// </summary>
	private bool HasPicked(IPlayerInfo player)
	{
		string pick;
		return player != null && currentCountryPick.TryGetValue(player, out pick) && !string.IsNullOrEmpty(pick);
	}

	/// <summary>Host: records a player's pick and starts the game once every player has one.</summary>
	private bool RegisterPick(IPlayerInfo player, string countryID)
	{
		// An unknown id is refused with PickedBanned and not stored.
		if (countryID != "random" && world.GetCountry(countryID) == null)
		{
			SendMessageTo(player, MultiplayerMessage.PickedBanned);
			return false;
		}
		currentCountryPick[player] = countryID;
		// The first accepted pick starts the timer on every side, the host included.
		if (!hasTimerStarted && !IsAIGame)
		{
			hasTimerStarted = true;
			netView.RPC(NetworkChannel.Game, "RPCStartNexusTimer", RPCTarget.All, true);
		}

		// In a practice game only the picking player is checked; the computer disease gets its
		// country below.
		List<IPlayerInfo> players = IsAIGame ? new List<IPlayerInfo> { player } : new List<IPlayerInfo>(network.PlayerInfos);
		// While any player has no pick the picker is told to wait, and true is returned.
		if (players.Exists(p => !HasPicked(p)))
		{
			SendMessageTo(player, MultiplayerMessage.WaitingForPick);
			return true;
		}

		// Two players on the same country pick again.
		HashSet<string> seen = new HashSet<string>();
		// "random" picks never clash; two equal ids clear every pick and every player is told,
		// e.g. both picking "x" sends both back to pick again.
		foreach (IPlayerInfo p in players)
		{
			string pick = currentCountryPick[p];
			if (pick != "random" && !seen.Add(pick))
			{
				currentCountryPick.Clear();
				foreach (IPlayerInfo q in players)
				{
					SendMessageTo(q, MultiplayerMessage.PickedDuplicates);
				}
				return true;
			}
		}

		// The countries nobody picked by id; random picks draw from it without putting back, so
		// two random players get different countries.
		List<Country> free = world.countries.FindAll(c => !seen.Contains(c.id));
		foreach (IPlayerInfo p in players)
		{
			// Only the host draws random countries; the other side receives the drawn id through
			// RPCSetCountry and draws nothing.
			Country country = currentCountryPick[p] == "random" ? TakeRandom(free) : world.GetCountry(currentCountryPick[p]);
			SetPlayerNexus(p.disease, country);
			if (!IsAIGame)
			{
				netView.RPC(NetworkChannel.Game, "RPCSetCountry", RPCTarget.Others, true, p, country.id);
			}
		}
		if (IsAIGame)
		{
			// The computer disease is any disease that is not the player's, drawn from the
			// countries left.
			Disease ai = world.diseases.Find(d => d != player.disease);
			if (ai != null)
			{
				SetPlayerNexus(ai, TakeRandom(free));
			}
		}
		// Every disease now has its country, so the game starts.
		StartGame();
		return true;
	}

	private static Country TakeRandom(List<Country> countries)
	{
		// UnityEngine.Random.Range with ints excludes the upper bound, so any index of the list
		// can come out; the country is then removed so no later draw repeats it.
		Country country = countries[Random.Range(0, countries.Count)];
		countries.Remove(country);
		return country;
	}

	/// <summary>
	/// Null diseases or countries are ignored and a start country once set is kept, so a repeated
	/// RPCSetCountry does not move it.
	/// </summary>
	private void SetPlayerNexus(Disease disease, Country country)
	{
		if (disease != null && country != null && disease.nexus == null)
		{
			world.SetNexus(disease, country);
		}
	}

	/// <summary>
	/// The local player or a practice game sees the popup here; any other player gets it by an RPC
	/// sent to that player only.
	/// </summary>
	private void SendMessageTo(IPlayerInfo player, MultiplayerMessage message)
	{
		if (IsAIGame || network == null || player == network.LocalPlayerInfo)
		{
			DisplayNetworkPopup(message);
		}
		else
		{
			netView.RPC(NetworkChannel.Game, "RPCDisplayNetworkPopup", player, (int)message);
		}
	}

	/// <summary>Shows a message about the start country pick on the country select screen.</summary>
	public void DisplayNetworkPopup(MultiplayerMessage messageCode)
	{
		string key;
		switch (messageCode)
		{
		case MultiplayerMessage.WaitingForPick:
			// The waiting text depends on this side's WantRandomGame.
			key = WantRandomGame ? "MP_Country_Selection_Force_Random" : "MP_Country_Selection_Waiting";
			break;
		case MultiplayerMessage.PickedDuplicates:
			key = "MP_Country_Selection_Text_Same_Picked";
			break;
		case MultiplayerMessage.PickedBanned:
			key = "MP_Country_Selection_Text_Banned";
			break;
		case MultiplayerMessage.RandomPicks:
			key = "MP_Country_Selection_Text_Same_To_Random";
			break;
		// Covers AlreadyPicked and any value outside the named messages.
		default:
			key = "MP_Country_Selection_Text_Already_Picked";
			break;
		}
		// Without the country select screen nothing is shown.
		if (CCountrySelect.instance != null)
		{
			CCountrySelect.instance.SetMPMessage(CLocalisationManager.GetText(key, CLocalisationManager.ETextType.EAllText));
		}
	}

	#endregion

	#region Start and the loop

	/// <summary>Only the host (or a practice game) starts the game; the other player follows its RPC.</summary>
	public override void StartGame()
	{
		IPlayerInfo localPlayer = network != null ? network.LocalPlayerInfo : CGameManager.localPlayerInfo;
		// Both diseases are known before the base start, so DoStartGame can use them for the HUD
		// names and the rating.
		myDisease = localPlayer != null ? localPlayer.disease : null;
		theirDisease = GetOtherDisease(myDisease);
		currentThreshold = 0;
		// A replay starts on either side; otherwise only the host, whose DoStartGame brings the
		// other side in.
		if (IsReplayActive || IsHost)
		{
			base.StartGame();
		}
	}

	/// <summary>
	/// The host gives each player the genes picked and tells the other player to start with the
	/// same seed and id counters; both then start and count the game as played.
	/// </summary>
	public override void DoStartGame(int seed)
	{
		if (!IsReplayActive && IsHost)
		{
			// Each player's genes are applied on both sides: sent to the other side and applied
			// here.
			foreach (KeyValuePair<IPlayerInfo, string[]> pair in new Dictionary<IPlayerInfo, string[]>(geneStore))
			{
				if (!IsAIGame)
				{
					netView.RPC(NetworkChannel.Game, "RPCSetGenes", RPCTarget.Others, pair.Value, pair.Key);
				}
				RPCSetGenes(pair.Value, pair.Key);
			}
			if (!IsAIGame)
			{
				// Sending the seed and the bonus icon and vehicle counters makes the other side
				// number new icons and vehicles as the host does, so the ids in later RPCs match.
				netView.RPC(NetworkChannel.Game, "RPCStartGame", RPCTarget.Others, true, seed, BonusIcon.GetCounter(), Vehicle.GetCounter());
			}
		}
		if (!IsReplayActive)
		{
			// The gene sets go into the replay so ReplayGame can give them back.
			replayData.SetGeneStore(geneStore);
		}
		if (pingCoroutine != null)
		{
			// Any earlier ping loop is stopped so only one runs.
			StopCoroutine(pingCoroutine);
		}
		if (!IsAIGame)
		{
			pingCoroutine = StartCoroutine(SendPing());
		}

		// Both sides run the base start with the same seed; the other side gets here through
		// RPCStartGame.
		base.DoStartGame(seed);
		if (CHUDScreen.instance != null && CHUDScreen.instance.dominanceBar != null && myDisease != null && theirDisease != null)
		{
			CHUDScreen.instance.dominanceBar.SetNames(myDisease.name, theirDisease.name);
		}

		if (!IsReplayActive)
		{
			MPDisease myMPDisease = myDisease as MPDisease;
			// The rating start is recorded only in a networked game with a known opponent and an
			// MPDisease.
			if (opponentPlayer != null && !IsAIGame && myMPDisease != null && CGameManager.localPlayerInfo != null)
			{
				CGameManager.localPlayerInfo.RegisterMultiplayerGameStart(myMPDisease, opponentPlayer.playerStats.MP_Rating, IsRatingGame());
			}
			// Passing the same speed three times reports the current speed as changed.
			CGameManager.GameSpeedChanged(actualSpeed, true, actualSpeed, actualSpeed);
		}
	}

	/// <summary>A public game against another player changes the ratings.</summary>
	private bool IsRatingGame()
	{
		return !IsAIGame && gameParameters != null && gameParameters.friendMode == INetwork.FriendMode.Public;
	}

	/// <summary>
	/// Counts down the start country pick; in play, ends the game when the other player left or the
	/// worlds differ. Only the host moves the days on.
	/// </summary>
	public override void GameUpdate()
	{
		// The timer runs only while choosing a country in a networked game with the country screen
		// open.
		if (gameState == GameState.ChoosingCountry && hasTimerStarted && !IsAIGame && CCountrySelect.instance != null)
		{
			nexusPickTimer -= Time.deltaTime;
			// At zero a "random" pick is made once; ChooseCountry refuses it if a pick is already
			// held.
			if (nexusPickTimer <= 0 && !requestedRandom)
			{
				nexusPickTimer = 0;
				requestedRandom = true;
				ChooseCountry("random", true);
			}
			// The countdown goes from 1 to 0, e.g. 30 seconds left gives 0.5.
			CCountrySelect.instance.SetMPCountdown(nexusPickTimer / NEXUS_PICK_TIME);
		}

		// Checked each frame on the host: the rematch waits until every disease has a start
		// country.
		if (isRematch && IsHost && gameState == GameState.ChoosingCountry && world.diseases.TrueForAll(d => d.nexus != null))
		{
			// The retry gave both diseases their start countries: the other player hears them, and the rematch starts.
			isRematch = false;
			// A practice game sends nothing; otherwise each player's start country goes to the
			// other side before starting.
			foreach (IPlayerInfo player in IsAIGame ? new IPlayerInfo[0] : new[] { myPlayer, opponentPlayer })
			{
				netView.RPC(NetworkChannel.Game, "RPCSetCountry", RPCTarget.Others, true, player, player.disease.nexus.id);
			}
			StartGame();
		}
		if (gameState != GameState.InProgress)
		{
			base.GameUpdate();
			return;
		}
		if (!IsReplayActive && !IsAIGame && !IsSPContinue && network != null)
		{
			// Fewer than two connected players ends the game, and EndGame gives it to the player
			// who stayed.
			if (network.NumberOfConnectedPlayers < 2 && world != null && !world.gameEnded)
			{
				EndGame(EndGameReason.OPPONENT_LEFT);
				return;
			}
			// RPCGameUpdate found a checksum mismatch.
			if (isGameOutOfSync)
			{
				EndGame(EndGameReason.DESYNC);
				return;
			}
		}
		if (!IsHost && !IsReplayActive && !IsSPContinue)
		{
			// The other player's days come from the host.
			DeltaGameTime = Time.deltaTime * Mathf.Max(actualSpeed, 0);
			// Here only the game time moves on (a negative speed counts as zero) and the world's
			// output is collected; the days arrive by RPCEventUpdate and RPCGameUpdate.
			CollectWorldOutput();
			return;
		}
		// The host, a practice game, a replay and a single-player continue run the days
		// themselves.
		base.GameUpdate();
	}

	/// <summary>
	/// The host sends the seed and its event turn plus one before running the update;
	/// RPCEventUpdate subtracts one, e.g. host at 41 sends 42 and the other side sets 41, so both
	/// start from the same turn.
	/// </summary>
	public override void TriggerEventUpdate(int seed)
	{
		if (!IsReplayActive && !IsAIGame && IsHost && !IsSPContinue)
		{
			netView.RPC(NetworkChannel.Game, "RPCEventUpdate", RPCTarget.Others, true, seed, world.eventTurn + 1, world.DiseaseTurn);
		}
		base.TriggerEventUpdate(seed);
	}

	/// <summary>
	/// The day; in a practice game the computer first pops its disease's bubbles and evolves it
	/// (CoopAIController).
	/// </summary>
	public override void TriggerGameUpdate(int seed)
	{
		if (IsAIGame && !IsReplayActive)
		{
			// Walks backwards because clicked icons are removed from the list.
			for (int i = bonusIcons.Count - 1; i >= 0; i--)
			{
				BonusIcon icon = bonusIcons[i];
				// Only the computer disease's icons born before the current turn and accepted by
				// the world are popped and recorded in the replay.
				if (icon.disease == theirDisease && world.DiseaseTurn > icon.bornTurn && world.ClickBonusIcon(icon, theirDisease))
				{
					bonusIcons.Remove(icon);
					CInterfaceManager.instance.ClickBonus(icon);
					replayData.AddEvent(ReplayData.ReplayEventType.BONUS_ICON_PRESSED, world.DiseaseTurn, world.eventTurn, theirDisease, icon.id);
				}
			}
			// The controller is added on the first practice day and reused after.
			if (aiController == null)
			{
				aiController = gameObject.AddComponent<CoopAIController>();
			}
			aiController.AIUpdate();
		}
		base.TriggerGameUpdate(seed);
		if (!IsReplayActive && !IsAIGame && IsHost && !IsSPContinue)
		{
			// The turn and checksum are read after the host's day; RPCGameUpdate sets the turn
			// minus one before its own day, e.g. host ends on 12, sends 12, other starts from 11,
			// and compares the checksum after it.
			netView.RPC(NetworkChannel.Game, "RPCGameUpdate", RPCTarget.Others, true, seed, world.DiseaseTurn, WorldChecksum());
		}
	}

	/// <summary>A short summary of the diseases' state that both players' worlds must share.</summary>
	private string WorldChecksum()
	{
		// Folds every disease in list order as sum*31 plus each figure; e.g. one disease with 10
		// infected, 3 points and a pot of 0.5 gives ((17*31+10)*31+3)*31+500 = 516650; both worlds
		// must list the diseases in the same order.
		long sum = 17;
		foreach (Disease d in world.diseases)
		{
			sum = sum * 31 + d.totalControlledInfected;
			sum = sum * 31 + d.evoPoints;
			// The pot is scaled by 1000 and cut to a whole number, so differences below 0.001 do
			// not change the sum.
			sum = sum * 31 + (long)(d.infectedPointsPot * 1000f);
		}
		return sum.ToString();
	}

	/// <summary>
	/// The local player's wanted speed; the game runs at the slower of the two players' speeds, and
	/// pauses when both pause.
	/// </summary>
	public override void SetSpeed(int gameSpeed)
	{
		// A replay, a single-player continue and a practice game set the speed locally.
		if (IsReplayActive || IsSPContinue || IsAIGame)
		{
			base.SetSpeed(gameSpeed);
			return;
		}
		// The local wish is stored, sent to the other side, and the shared speed worked out again.
		wantedSpeed = gameSpeed;
		network.LocalPlayerInfo.gameSpeed = gameSpeed;
		netView.RPC(NetworkChannel.Game, "RPCSetSpeed", RPCTarget.Others, gameSpeed, network.LocalPlayerInfo);
		CheckNetSpeed();
	}

	/// <summary>
	/// Both sides work out the speed from both players' wishes, so both arrive at the same speed.
	/// </summary>
	private void CheckNetSpeed()
	{
		IPlayerInfo local = network.LocalPlayerInfo;
		IPlayerInfo other = network.OpponentPlayerInfo;
		// Nothing changes until both players' infos are known.
		if (local == null || other == null)
		{
			return;
		}
		int oldSpeed = actualSpeed;
		// Both paused gives 0.
		if (local.gameSpeed <= 0 && other.gameSpeed <= 0)
		{
			actualSpeed = 0;
		}
		else if (local.gameSpeed > 0 && other.gameSpeed > 0)
		{
			// Both running gives the slower, e.g. 2 and 3 give 2.
			actualSpeed = Mathf.Min(local.gameSpeed, other.gameSpeed);
		}
		else
		{
			// One paused gives the running one's speed capped at the last speed above zero, e.g. 0
			// and 3 with last 2 give 2.
			actualSpeed = Mathf.Min(Mathf.Max(local.gameSpeed, other.gameSpeed), lastNonZeroSpeed);
		}
		if (actualSpeed > 0)
		{
			lastNonZeroSpeed = actualSpeed;
		}
		// Reports the new speed, whether it changed, and both wishes.
		CGameManager.GameSpeedChanged(actualSpeed, actualSpeed != oldSpeed, local.gameSpeed, other.gameSpeed);
	}

	#endregion

	#region Actions

	/// <summary>The computer evolves its disease in a practice game; the replay records it.</summary>
	public void AIEvolveTech(Disease disease, Technology technology)
	{
		// Evolves without a cost check here.
		disease.EvolveTech(technology);
		replayData.AddEvent(ReplayData.ReplayEventType.TECH_EVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
	}

	/// <summary>
	/// The host evolves through the base class and sends RPCEvolveTech; the other side asks the
	/// host and returns false, and the change arrives by RPCEvolveTech.
	/// </summary>
	public override bool EvolveTech(Technology technology)
	{
		if (IsHost)
		{
			bool evolved = base.EvolveTech(technology);
			if (evolved && !IsAIGame)
			{
				netView.RPC(NetworkChannel.Game, "RPCEvolveTech", RPCTarget.Others, true, technology.id, network.LocalPlayerInfo);
			}
			return evolved;
		}
		netView.RPC(NetworkChannel.Game, "RPCTryEvolveTech", RPCTarget.Host, true, technology.id, network.LocalPlayerInfo);
		return false;
	}

	/// <summary>
	/// Works like EvolveTech with RPCDeEvolveTech and RPCTryDeEvolveTech.
	/// </summary>
	public override bool DeEvolveTech(Technology technology)
	{
		if (IsHost)
		{
			bool devolved = base.DeEvolveTech(technology);
			if (devolved && !IsAIGame)
			{
				netView.RPC(NetworkChannel.Game, "RPCDeEvolveTech", RPCTarget.Others, true, technology.id, network.LocalPlayerInfo);
			}
			return devolved;
		}
		netView.RPC(NetworkChannel.Game, "RPCTryDeEvolveTech", RPCTarget.Host, true, technology.id, network.LocalPlayerInfo);
		return false;
	}

	public override bool ClickBonusIcon(BonusIcon bonusIcon)
	{
		// Clicks are ignored during a replay.
		if (IsReplayActive)
		{
			return false;
		}
		if (IsHost)
		{
			if (base.ClickBonusIcon(bonusIcon))
			{
				if (!IsAIGame)
				{
					netView.RPC(NetworkChannel.Game, "RPCBonusClicked", RPCTarget.Others, true, bonusIcon.id, network.LocalPlayerInfo);
				}
				return true;
			}
			return false;
		}
		// The other side always returns false; a click the host accepts arrives by
		// RPCBonusClicked.
		netView.RPC(NetworkChannel.Game, "RPCBonusTryClick", RPCTarget.Host, true, bonusIcon.id, network.LocalPlayerInfo);
		return false;
	}

	/// <summary>
	/// Only the host starts hiding an icon; the other side follows RPCStartBonusHidden.
	/// </summary>
	public override void StartHideBonusIcon(BonusIcon bonusIcon)
	{
		if (IsReplayActive || !IsHost)
		{
			return;
		}
		base.StartHideBonusIcon(bonusIcon);
		if (!IsAIGame)
		{
			netView.RPC(NetworkChannel.Game, "RPCStartBonusHidden", RPCTarget.Others, true, bonusIcon.id);
		}
	}

	/// <summary>
	/// Only the host hides an icon; the other side follows RPCBonusHidden.
	/// </summary>
	public override void HideBonusIcon(BonusIcon bonusIcon)
	{
		if (IsReplayActive || !IsHost)
		{
			return;
		}
		base.HideBonusIcon(bonusIcon);
		if (!IsAIGame)
		{
			netView.RPC(NetworkChannel.Game, "RPCBonusHidden", RPCTarget.Others, bonusIcon.id);
		}
	}

	/// <summary>The host lands vehicles and tells the other player (with the landing point of hordes, drones and planes that have one).</summary>
	public override void VehicleArrived(Vehicle vehicle, Vector3? position = null)
	{
		if (!IsHost || IsReplayActive || vehicle == null)
		{
			return;
		}
		base.VehicleArrived(vehicle, position);
		if (IsAIGame)
		{
			return;
		}
		// The two RPCVehicleArrived overloads match the call with and without a landing point.
		if (position != null)
		{
			netView.RPC(NetworkChannel.Game, "RPCVehicleArrived", RPCTarget.Others, vehicle.id, position.Value);
		}
		else
		{
			netView.RPC(NetworkChannel.Game, "RPCVehicleArrived", RPCTarget.Others, vehicle.id);
		}
	}

	/// <summary>
	/// Not limited to the host: any side whose base call gives the vehicle a source position sends
	/// it.
	/// </summary>
	public override void DroneSetSpawnPosition(Vehicle vehicle)
	{
		base.DroneSetSpawnPosition(vehicle);
		if (!IsAIGame && vehicle.sourcePosition != null)
		{
			netView.RPC(NetworkChannel.Game, "RPCDroneSetSpawnPosition", RPCTarget.Others, vehicle.id, vehicle.sourcePosition.Value);
		}
	}

	public override void CreateUnscheduledFlight(Country fromCountry, Country toCountry, Disease disease, Vector3 sourcePosition, Vector3 endPosition)
	{
		if (IsHost)
		{
			// The host works out the infected count and sends it, so the other side applies that
			// count instead of working out its own.
			int infected = ProcessUnscheduledFlight(disease, fromCountry, toCountry, sourcePosition, endPosition);
			// A flight that infects nobody is not sent.
			if (infected > 0 && !IsAIGame)
			{
				netView.RPC(NetworkChannel.Game, "RPCCreateUnscheduledFlight", RPCTarget.Others, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, infected, network.LocalPlayerInfo);
			}
		}
		else
		{
			// The other side asks the host; the flight arrives by RPCCreateUnscheduledFlight.
			netView.RPC(NetworkChannel.Game, "RPCTryCreateUnscheduledFlight", RPCTarget.Host, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, network.LocalPlayerInfo);
		}
	}

	public override void CreateNukeLaunch(Country fromCountry, Country toCountry, Disease disease, Vector3 sourcePosition, Vector3 endPosition)
	{
		if (IsHost)
		{
			// Every launch the host makes is sent, whatever its result.
			ProcessNukeLaunch(disease, fromCountry, toCountry, sourcePosition, endPosition);
			if (!IsAIGame)
			{
				netView.RPC(NetworkChannel.Game, "RPCCreateNukeLaunch", RPCTarget.Others, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, network.LocalPlayerInfo);
			}
		}
		else
		{
			netView.RPC(NetworkChannel.Game, "RPCTryCreateNukeLaunch", RPCTarget.Host, true, fromCountry.id, toCountry.id, sourcePosition, endPosition, network.LocalPlayerInfo);
		}
	}

	/// <summary>An ability on a country: the host carries it out for both players.</summary>
	private void RunAbility(string rpc, string countryID, Vector3 pos, IPlayerInfo playerSender, Action<string, Vector3, Disease> process)
	{
		// A practice game or replay applies the ability at once, and only with a sender.
		if (IsAIGame || IsReplayActive)
		{
			if (playerSender != null)
			{
				process(countryID, pos, playerSender.disease);
			}
			return;
		}
		// The server sends the named RPC to all sides, itself included, so the effect runs through
		// the same RPC everywhere.
		if (network.IsServer)
		{
			netView.RPC(NetworkChannel.Game, rpc, RPCTarget.All, true, countryID, pos, playerSender);
		}
		else
		{
			// The other side hands the RPC name to the host, whose RPCTryAbility sends it to all
			// sides.
			netView.RPC(NetworkChannel.Game, "RPCTryAbility", RPCTarget.Host, true, rpc, countryID, pos, playerSender);
		}
	}

	/// <summary>
	/// Each of these five abilities passes its RPC name and its Process method to RunAbility.
	/// </summary>
	public override void ImmuneShock(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		RunAbility("RPCImmuneShock", countryID, pos, playerSender, ProcessImmuneShock);
	}

	public override void BenignMimic(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		RunAbility("RPCBenignMimic", countryID, pos, playerSender, ProcessBenignMimic);
	}

	public override void InfectBoost(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		RunAbility("RPCInfectBoost", countryID, pos, playerSender, ProcessInfectBoost);
	}

	public override void LethalBoost(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		RunAbility("RPCLethalBoost", countryID, pos, playerSender, ProcessLethalBoost);
	}

	public override void CreateNukeStrike(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		RunAbility("RPCCreateNukeStrike", countryID, pos, playerSender, ProcessNukeStrike);
	}

	/// <summary>A gem on a country, paid for by the disease; the host places it for both players.</summary>
	public void CreateGem(GemAbility ability, Disease d, Country c, Vector3 pos)
	{
		// The gem's key goes over the network, and each side looks the gem up in its own
		// gemAbilities.
		string gemType = GetGemAbilityID(ability);
		if (IsHost)
		{
			// Sent only when the host placed and paid for the gem.
			if (PlaceGem(ability, d, c, pos) && !IsAIGame)
			{
				netView.RPC(NetworkChannel.Game, "RPCCreateGem", RPCTarget.Others, true, gemType, c.id, pos, network.LocalPlayerInfo);
			}
		}
		else
		{
			netView.RPC(NetworkChannel.Game, "RPCTryCreateGem", RPCTarget.Host, true, gemType, c.id, pos, network.LocalPlayerInfo);
		}
	}

	private bool PlaceGem(GemAbility ability, Disease d, Country c, Vector3 pos)
	{
		// Null arguments or too few points place nothing, e.g. a cost of 10 with 8 points returns
		// false.
		if (ability == null || d == null || c == null || d.evoPoints < ability.cost)
		{
			return false;
		}
		// The world that has gems places it (CreateGemEffect); the gem is paid for once placed.
		CoopWorld gemWorld = world as CoopWorld;
		if (gemWorld == null)
		{
			Debug.LogWarning("MultiplayerGame: this world has no gems");
			return false;
		}
		gemWorld.CreateGemEffect(ability, d, c, pos);
		// Paid after the effect is created, so a world without gems costs nothing.
		d.SpendEvoPoints(ability.cost);
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
		return true;
	}

	/// <summary>Moves a gem to another country; the host moves it for both players.</summary>
	public void MoveGem(GemEffect gem, Country to)
	{
		if (IsHost)
		{
			CoopWorld gemWorld = world as CoopWorld;
			if (gemWorld != null)
			{
				gemWorld.MoveGemEffect(gem, to);
			}
			if (!IsAIGame)
			{
				netView.RPC(NetworkChannel.Game, "RPCMoveGem", RPCTarget.Others, true, gem.id, to.id);
			}
		}
		else
		{
			netView.RPC(NetworkChannel.Game, "RPCMoveGem", RPCTarget.Host, true, gem.id, to.id);
		}
	}

	public string GetGemAbilityID(GemAbility gem)
	{
		foreach (KeyValuePair<string, GemAbility> pair in gemAbilities)
		{
			// Matches by reference or by name; the first match in dictionary order wins, and null
			// comes back when none matches.
			if (pair.Value == gem || (gem != null && pair.Value.name == gem.name))
			{
				return pair.Key;
			}
		}
		return null;
	}

	/// <summary>
	/// DNA the host gave a disease (a bubble's reward): the other player gets the same points, and
	/// the replay records them.
	/// </summary>
	public void SendEvoPoints(Disease disease, int currentPoints, int points, bool isGain)
	{
		if (IsReplayActive)
		{
			return;
		}
		if (!IsAIGame && IsHost)
		{
			// The points held before the gain go with it, so the other side can log a mismatch.
			netView.RPC(NetworkChannel.Game, "RPCApplyBonusEvoPoints", RPCTarget.Others, disease.id, currentPoints, points, isGain);
		}
		// Both sides record the gain in the replay: here and in RPCApplyBonusEvoPoints.
		replayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, world.DiseaseTurn, world.eventTurn, disease, points);
		if (isGain)
		{
			replayData.AddEvent(ReplayData.ReplayEventType.DNA_POINTS_GAINED, world.DiseaseTurn, world.eventTurn, disease, points);
		}
	}

	/// <summary>
	/// A practice game sends no chat.
	/// </summary>
	public override void SendChat(string message)
	{
		if (!IsAIGame)
		{
			netView.RPC(NetworkChannel.Game, "RPCReceiveChat", RPCTarget.Others, true, myPlayer, message);
		}
	}

	#endregion

	#region Players and history

	/// <summary>
	/// Set once the game starts; until then the base class decides.
	/// </summary>
	public override Disease GetMyDisease()
	{
		if (myDisease != null)
		{
			return myDisease;
		}
		return base.GetMyDisease();
	}

	public override Disease GetTheirDisease()
	{
		if (theirDisease != null)
		{
			return theirDisease;
		}
		return base.GetTheirDisease();
	}

	/// <summary>
	/// Each disease id has a list, made on its first stats; every call appends an MPGameStats that
	/// also holds the other disease.
	/// </summary>
	public override GameStats RecordStats(Disease forDisease)
	{
		List<GameStats> list;
		if (!gameHistory.GameStats.TryGetValue(forDisease.id, out list))
		{
			list = new List<GameStats>();
			gameHistory.GameStats[forDisease.id] = list;
		}
		MPGameStats stats = new MPGameStats(forDisease, GetOtherDisease(forDisease));
		list.Add(stats);
		return stats;
	}

	/// <summary>A versus game can't be saved; only its state travels to the other player.</summary>
	public override ISaves.SaveMetaData SaveGame(int slotID)
	{
		throw new InvalidOperationException("Cannot save a multiplayer game.");
	}

	/// <summary>
	/// Serialises the game, world, history and game time through GameSerializer.
	/// </summary>
	public override string GetSerializedGameState()
	{
		return GameSerializer.Save(this, world, gameHistory, GetGameTime(), true);
	}

	/// <summary>The replay gives each disease back the genes it played with.</summary>
	public override void ReplayGame()
	{
		// The replay makes new diseases; StartGame takes the players' new ones.
		myDisease = null;
		theirDisease = null;
		base.ReplayGame();
		// Diseases with no stored gene set keep the genes they have.
		foreach (Disease disease in world.diseases)
		{
			string[] geneIds;
			if (replayData.geneStore.TryGetValue(disease.id, out geneIds))
			{
				// Gene ids not found among availableGenes are left out.
				disease.ApplyGenes(availableGenes.FindAll(g => Array.IndexOf(geneIds, g.id) >= 0).ToArray());
			}
		}
	}

	/// <summary>A player who left ends the two-player part; the game goes on for the one left.</summary>
	protected override void FireReplayEvent(ReplayData.ReplayEvent replayEvent)
	{
		// The event is handled here and not passed to the base class.
		if (replayEvent.type == ReplayData.ReplayEventType.MP_PART_ENDED)
		{
			IsSPContinue = true;
			return;
		}
		base.FireReplayEvent(replayEvent);
	}

	#endregion

	#region End of the game

	public override void EndGame(EndGameReason reason)
	{
		// A replay ends through the base class with none of the steps below.
		if (IsReplayActive)
		{
			base.EndGame(reason);
			return;
		}
		// A second call is ignored, so the ping stop, world flags and RPC happen once.
		if (gameState == GameState.EndGame)
		{
			return;
		}
		if (pingCoroutine != null)
		{
			StopCoroutine(pingCoroutine);
			pingCoroutine = null;
		}
		if (world != null)
		{
			switch (reason)
			{
			// A desync or lost connection ends the game with no winner.
			case EndGameReason.DESYNC:
			case EndGameReason.LOST_CONNECTION:
				world.gameWon = false;
				world.gameEnded = true;
				world.winner = null;
				break;
			case EndGameReason.OPPONENT_LEFT:
				// The player who stayed wins.
				world.gameEnded = true;
				world.gameWon = true;
				world.winner = GetMyDisease();
				break;
			}
			// Only the host sends a completed game's end; the other side's RPCEndGame calls
			// EndGame, which sends nothing back because it is not the host.
			if (reason == EndGameReason.COMPLETE && !IsAIGame && IsHost && network != null)
			{
				netView.RPC(NetworkChannel.Game, "RPCEndGame", RPCTarget.Others, true);
			}
		}
		base.EndGame(reason);
	}

	/// <summary>
	/// The versus records: lifetime figures, the start country, disease and genes, the rating from
	/// the result (a game cut short early counts for nothing), a gene unlocked every win and a
	/// disease every fifth.
	/// </summary>
	protected override void RecordGameResult(Disease disease, CUIManager.Unlock unlock)
	{
		IPlayerInfo player = CGameManager.localPlayerInfo;
		if (player == null || disease == null)
		{
			return;
		}
		// A practice game records nothing.
		if (IsAIGame)
		{
			return;
		}
		int opponentRating = opponentPlayer != null ? opponentPlayer.playerStats.MP_Rating : 0;
		// Ended before turn 5 for any reason but COMPLETE, e.g. the opponent left on turn 3, the
		// game counts only as invalid.
		if (world.DiseaseTurn < 5 && endGameReason != EndGameReason.COMPLETE)
		{
			player.ProcessInvalidGame(IsRatingGame());
			return;
		}
		PlayerStats stats = player.playerStats;
		stats.MP_VS_Lifetime_Infected += disease.accumulatedInfections;
		stats.MP_VS_Lifetime_Killed += disease.totalKilled;
		stats.MP_VS_Lifetime_Cured += disease.accumulatedCures;
		stats.MP_VS_Lifetime_DNA_Spent += disease.evoPointsSpent;
		stats.MP_VS_Lifetime_Bubbles_Popped += disease.bubblesPopped;
		CountGameFor(stats, disease);

		int gameDuration = GetGameTime();
		// The result is from the local disease's view.
		ResultType result = world.winner == disease ? ResultType.WIN : (world.winner == null ? ResultType.DRAW : ResultType.LOSE);
		if (result == ResultType.WIN)
		{
			stats.MP_VS_Lifetime_Games_Won++;
			// Zero means no win recorded yet, e.g. stored 0 and a game of 300 gives 300; stored
			// 250 and a game of 300 keeps 250.
			stats.MP_VS_Quickest_Win = stats.MP_VS_Quickest_Win > 0 ? Mathf.Min(gameDuration, stats.MP_VS_Quickest_Win) : gameDuration;
			// Each win unlocks one random locked gene, never "_empty".
			List<Gene> lockedGenes = availableGenes.FindAll(g => g.id != "_empty" && !player.GetGeneUnlocked(g));
			if (lockedGenes.Count > 0)
			{
				unlock.gene = lockedGenes[Random.Range(0, lockedGenes.Count)];
				player.SetGeneUnlocked(unlock.gene);
			}
			// Every fifth win unlocks one random locked disease type; the counter resets even when
			// no type is left to unlock.
			stats.MP_DiseaseUnlockCounter++;
			if (stats.MP_DiseaseUnlockCounter >= 5)
			{
				stats.MP_DiseaseUnlockCounter = 0;
				List<Disease.EDiseaseType> locked = new List<Disease.EDiseaseType>(Array.FindAll(CGameManager.ActiveDiseases, t => !player.GetMP_VS_DiseaseUnlocked(t)));
				if (locked.Count > 0)
				{
					Disease.EDiseaseType type = locked[Random.Range(0, locked.Count)];
					// The unlock is kept as the stat "UNLOCK_MP_" plus the type name.
					player.SetIntStat("UNLOCK_MP_" + type, 1);
					unlock.disease = type;
				}
			}
		}
		else if (result == ResultType.LOSE)
		{
			stats.MP_VS_Quickest_Loss = stats.MP_VS_Quickest_Loss > 0 ? Mathf.Min(gameDuration, stats.MP_VS_Quickest_Loss) : gameDuration;
		}
		// The rating step runs for wins, losses and draws.
		player.ProcessMultiplayerGameResult(disease, result, opponentRating, IsRatingGame());
	}

	/// <summary>
	/// Adds one to the stat for the disease type, the start country and each gene, found by name on
	/// PlayerStats.
	/// </summary>
	private static void CountGameFor(PlayerStats stats, Disease disease)
	{
		List<string> names = new List<string>();
		names.Add("MP_VS_DISEASE_" + disease.diseaseType);
		if (disease.nexus != null)
		{
			names.Add("MP_VS_Start_Country_" + disease.nexus.id);
		}
		if (disease.genes != null)
		{
			foreach (Gene gene in disease.genes)
			{
				if (gene != null)
				{
					names.Add("MP_VS_GENE_" + gene.id);
				}
			}
		}
		foreach (string name in names)
		{
			// Type.GetField finds only public fields; a name with no matching int field is
			// skipped, so a gene without its own stat counts nothing.
			FieldInfo field = typeof(PlayerStats).GetField(name);
			if (field != null && field.FieldType == typeof(int))
			{
				field.SetValue(stats, (int)field.GetValue(stats) + 1);
			}
		}
	}

	#endregion

	#region Ping

	/// <summary>
	/// Runs until stopped by DoStartGame or EndGame.
	/// </summary>
	private IEnumerator SendPing()
	{
		while (true)
		{
			// Each send overwrites the time, so an answer is measured from the newest ping.
			pingSent = DateTime.Now;
			netView.RPC(NetworkChannel.Game, "RPCRequestPing", RPCTarget.Others, true);
			yield return new WaitForSeconds(PING_DELAY);
		}
	}

	/// <summary>
	/// The other side answers each ping at once.
	/// </summary>
	[PlagueRPC]
	private void RPCRequestPing()
	{
		netView.RPC(NetworkChannel.Game, "RPCReceivePing", RPCTarget.Others, true);
	}

	[PlagueRPC]
	private void RPCReceivePing()
	{
		// An answer before any ping was sent is ignored.
		if (pingSent == DateTime.MinValue)
		{
			return;
		}
		// Round trip in milliseconds, e.g. 120 gives averagePing 60.
		ping = (DateTime.Now - pingSent).TotalMilliseconds;
		averagePing = ping / 2;
	}

	#endregion

	#region RPCs

	/// <summary>
	/// The other side builds the game as the host did, with the choices it stored in
	/// CreateMPGameSession.
	/// </summary>
	[PlagueRPC]
	private void RPCCreateGameSession()
	{
		CreateGame(null, Disease.EDiseaseType.BACTERIA);
		FinaliseGameSession();
	}

	/// <summary>
	/// Host: adds the other player's disease; a player who already has one gets none, so repeated
	/// requests add nothing.
	/// </summary>
	[PlagueRPC]
	public void RPCChooseDisease(string diseaseName, string diseaseType, IPlayerInfo playerInfo)
	{
		if (playerInfo != null && playerInfo.disease == null)
		{
			// Enum.Parse throws on a type name that is not in EDiseaseType.
			AddDisease(diseaseName, (Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), diseaseType), playerInfo, 0);
		}
	}

	/// <summary>
	/// Other side: the base class adds the disease, so nothing is sent back.
	/// </summary>
	[PlagueRPC]
	public void RPCAddDisease(string diseaseName, string diseaseType, IPlayerInfo playerInfo)
	{
		if (playerInfo != null && playerInfo.disease == null)
		{
			Disease disease = base.AddDisease(diseaseName, (Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), diseaseType), playerInfo, 0);
			disease.showExtraPopups = false;
		}
	}

	/// <summary>
	/// Same rule as ChooseGenes: no repeats, at most three, and a null array counts as empty.
	/// </summary>
	[PlagueRPC]
	public void RPCChooseGenes(string[] geneIDs, IPlayerInfo playerInfo)
	{
		if (playerInfo != null)
		{
			List<string> ids = new List<string>();
			foreach (string id in geneIDs ?? new string[0])
			{
				if (!ids.Contains(id) && ids.Count < MAX_GENES)
				{
					ids.Add(id);
				}
			}
			geneStore[playerInfo] = ids.ToArray();
		}
	}

	/// <summary>
	/// Gene ids not in availableGenes are ignored; a player with no disease is skipped.
	/// </summary>
	[PlagueRPC]
	public void RPCSetGenes(string[] geneIDs, IPlayerInfo playerInfo)
	{
		if (playerInfo != null && playerInfo.disease != null)
		{
			playerInfo.disease.ApplyGenes(availableGenes.FindAll(g => Array.IndexOf(geneIDs ?? new string[0], g.id) >= 0).ToArray());
		}
	}

	/// <summary>
	/// Host: a player with no disease is ignored, and one who already picked is told so.
	/// </summary>
	[PlagueRPC]
	public void RPCRegisterCountryInterest(IPlayerInfo playerInfo, string countryID)
	{
		if (playerInfo == null || playerInfo.disease == null)
		{
			return;
		}
		if (HasPicked(playerInfo))
		{
			SendMessageTo(playerInfo, MultiplayerMessage.AlreadyPicked);
			return;
		}
		RegisterPick(playerInfo, countryID);
	}

	/// <summary>
	/// Applies the country the host drew or accepted; an unknown id gives a null country, which
	/// SetPlayerNexus ignores.
	/// </summary>
	[PlagueRPC]
	public void RPCSetCountry(IPlayerInfo playerInfo, string countryID)
	{
		if (playerInfo != null)
		{
			SetPlayerNexus(playerInfo.disease, world.GetCountry(countryID));
		}
	}

	/// <summary>
	/// Other side: a duplicate or banned pick clears the local pick and the screen's selection, so
	/// the player can pick again.
	/// </summary>
	[PlagueRPC]
	private void RPCDisplayNetworkPopup(int messageCode)
	{
		MultiplayerMessage message = (MultiplayerMessage)messageCode;
		DisplayNetworkPopup(message);
		if (message == MultiplayerMessage.PickedDuplicates || message == MultiplayerMessage.PickedBanned)
		{
			currentCountryPick.Remove(network.LocalPlayerInfo);
			if (CCountrySelect.instance != null)
			{
				CCountrySelect.instance.ClearCountrySelections();
			}
		}
	}

	/// <summary>
	/// Each side restarts its countdown at the full time.
	/// </summary>
	[PlagueRPC]
	private void RPCStartNexusTimer()
	{
		hasTimerStarted = true;
		nexusPickTimer = NEXUS_PICK_TIME;
	}

	[PlagueRPC]
	public void RPCStartGame(int seed, int bonusIconCounter, int vehicleCounter)
	{
		// The counters are reset before anything is made, so new icons and vehicles get the host's
		// ids.
		BonusIcon.ResetCounter(bonusIconCounter);
		Vehicle.ResetCounter(vehicleCounter);
		IPlayerInfo localPlayer = network.LocalPlayerInfo;
		myDisease = localPlayer != null ? localPlayer.disease : null;
		theirDisease = GetOtherDisease(myDisease);
		// DoStartGame runs here as not-host, so it skips the gene and start messages and goes to
		// the base start.
		PostDiseaseSelectionLoad();
		DoStartGame(seed);
	}

	/// <summary>
	/// The seed goes into the replay before the update runs.
	/// </summary>
	[PlagueRPC]
	public void RPCEventUpdate(int seed, int turn, int gameTurn)
	{
		if (world == null)
		{
			return;
		}
		replayData.EventTurn(seed);
		world.eventTurn = turn - 1;
		base.TriggerEventUpdate(seed);
	}

	[PlagueRPC]
	public void RPCGameUpdate(int seed, int turn, string checksum)
	{
		// After a desync further days are skipped.
		if (world == null || isGameOutOfSync)
		{
			return;
		}
		replayData.GameTurn(seed);
		world.DiseaseTurn = turn - 1;
		base.TriggerGameUpdate(seed);
		// Compared after the day, against the host's checksum of the same day.
		if (WorldChecksum() != checksum)
		{
			isGameOutOfSync = true;
			Debug.LogError("/SYNC/ [" + world.DiseaseTurn + "]/[" + world.eventTurn + "] - OUT OF SYNC");
		}
	}

	[PlagueRPC]
	public void RPCEndGame()
	{
		EndGame(EndGameReason.COMPLETE);
	}

	/// <summary>
	/// Stores the other player's wish and works out the shared speed again.
	/// </summary>
	[PlagueRPC]
	private void RPCSetSpeed(int gameSpeed, IPlayerInfo playerInfo)
	{
		if (playerInfo != null)
		{
			playerInfo.gameSpeed = gameSpeed;
			CheckNetSpeed();
		}
	}

	/// <summary>
	/// Host: checks the request before evolving.
	/// </summary>
	[PlagueRPC]
	public void RPCTryEvolveTech(string technologyID, IPlayerInfo playerInfo)
	{
		Disease disease = playerInfo != null ? playerInfo.disease : null;
		Technology technology = disease != null ? disease.GetTechnology(technologyID) : null;
		// The tech must exist, be evolvable, not be evolved already and cost no more than the
		// disease's points.
		if (technology != null && disease.CanEvolve(technology) && !disease.IsTechEvolved(technologyID) && disease.GetEvolveCost(technology) <= disease.evoPoints)
		{
			disease.EvolveTech(technology);
			replayData.AddEvent(ReplayData.ReplayEventType.TECH_EVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
			// Sent with the asking player's info, so the asking side evolves the same disease.
			netView.RPC(NetworkChannel.Game, "RPCEvolveTech", RPCTarget.Others, true, technology.id, playerInfo);
			UpdateInterface();
		}
	}

	/// <summary>
	/// Applies the host's result with no checks of its own.
	/// </summary>
	[PlagueRPC]
	public void RPCEvolveTech(string technologyID, IPlayerInfo playerInfo)
	{
		Disease disease = playerInfo != null ? playerInfo.disease : null;
		Technology technology = disease != null ? disease.GetTechnology(technologyID) : null;
		if (technology != null)
		{
			disease.EvolveTech(technology);
			replayData.AddEvent(ReplayData.ReplayEventType.TECH_EVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
			UpdateInterface();
		}
	}

	/// <summary>
	/// Host: the tech must exist, be able to de-evolve, and cost no more than the disease's points.
	/// </summary>
	[PlagueRPC]
	public void RPCTryDeEvolveTech(string technologyID, IPlayerInfo playerInfo)
	{
		Disease disease = playerInfo != null ? playerInfo.disease : null;
		Technology technology = disease != null ? disease.GetTechnology(technologyID) : null;
		if (technology != null && disease.CanDeEvolve(technology) && disease.GetDeEvolveCost(technology) <= disease.evoPoints)
		{
			disease.DeEvolveTech(technology);
			replayData.AddEvent(ReplayData.ReplayEventType.TECH_DEEVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
			netView.RPC(NetworkChannel.Game, "RPCDeEvolveTech", RPCTarget.Others, true, technology.id, playerInfo);
			UpdateInterface();
		}
	}

	/// <summary>
	/// Applies the host's result with no checks of its own.
	/// </summary>
	[PlagueRPC]
	public void RPCDeEvolveTech(string technologyID, IPlayerInfo playerInfo)
	{
		Disease disease = playerInfo != null ? playerInfo.disease : null;
		Technology technology = disease != null ? disease.GetTechnology(technologyID) : null;
		if (technology != null)
		{
			disease.DeEvolveTech(technology);
			replayData.AddEvent(ReplayData.ReplayEventType.TECH_DEEVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
			UpdateInterface();
		}
	}

	/// <summary>
	/// Host: the asking player's click on an icon.
	/// </summary>
	[PlagueRPC]
	public void RPCBonusTryClick(int id, IPlayerInfo playerInfo)
	{
		BonusIcon icon = bonusIcons.Find(a => a.id == id);
		// An icon that is being hidden cannot be clicked.
		if (playerInfo != null && icon != null && !hidingBonusIcons.Contains(icon) && world.ClickBonusIcon(icon, playerInfo.disease))
		{
			// Nuke icons stay in the list after a click.
			if (icon.type != BonusIcon.EBonusIconType.NUKE)
			{
				bonusIcons.Remove(icon);
			}
			ForceClickBonus(icon, playerInfo.disease);
			replayData.AddEvent(ReplayData.ReplayEventType.BONUS_ICON_PRESSED, world.DiseaseTurn, world.eventTurn, playerInfo.disease, icon.id);
			netView.RPC(NetworkChannel.Game, "RPCBonusClicked", RPCTarget.Others, icon.id, playerInfo);
		}
	}

	/// <summary>
	/// Other side: the icon leaves the list (nukes stay), the click shows, and the replay records
	/// it only if the world accepts the click.
	/// </summary>
	[PlagueRPC]
	public void RPCBonusClicked(int bonusIconID, IPlayerInfo playerInfo)
	{
		BonusIcon icon = bonusIcons.Find(a => a.id == bonusIconID);
		if (playerInfo != null && icon != null)
		{
			if (icon.type != BonusIcon.EBonusIconType.NUKE)
			{
				bonusIcons.Remove(icon);
			}
			ForceClickBonus(icon, playerInfo.disease);
			if (world.ClickBonusIcon(icon, playerInfo.disease))
			{
				replayData.AddEvent(ReplayData.ReplayEventType.BONUS_ICON_PRESSED, world.DiseaseTurn, world.eventTurn, playerInfo.disease, icon.id);
			}
		}
	}

	/// <summary>
	/// Unknown icon ids are ignored.
	/// </summary>
	[PlagueRPC]
	public void RPCStartBonusHidden(int bonusIconID)
	{
		BonusIcon icon = bonusIcons.Find(a => a.id == bonusIconID);
		if (icon != null)
		{
			base.StartHideBonusIcon(icon);
		}
	}

	/// <summary>
	/// Hides the icon in the game and on screen; unknown ids are ignored.
	/// </summary>
	[PlagueRPC]
	public void RPCBonusHidden(int bonusIconID)
	{
		BonusIcon icon = bonusIcons.Find(a => a.id == bonusIconID);
		if (icon != null)
		{
			base.HideBonusIcon(icon);
			if (CInterfaceManager.instance != null)
			{
				CInterfaceManager.instance.HideBonus(icon);
			}
		}
	}

	/// <summary>
	/// Lands the vehicle through the base class, so nothing is sent back.
	/// </summary>
	[PlagueRPC]
	public void RPCVehicleArrived(int id)
	{
		Vehicle vehicle = vehicles.Find(a => a.id == id);
		if (vehicle != null)
		{
			base.VehicleArrived(vehicle, null);
		}
	}

	/// <summary>
	/// The same with the host's landing point.
	/// </summary>
	[PlagueRPC]
	public void RPCVehicleArrived(int id, Vector3 position)
	{
		Vehicle vehicle = vehicles.Find(a => a.id == id);
		if (vehicle != null)
		{
			base.VehicleArrived(vehicle, position);
		}
	}

	/// <summary>
	/// Puts the drone where the host spawned it.
	/// </summary>
	[PlagueRPC]
	public void RPCDroneSetSpawnPosition(int vehicleID, Vector3 position)
	{
		Vehicle vehicle = vehicles.Find(a => a.id == vehicleID);
		if (vehicle != null)
		{
			vehicle.currentPosition = position;
			vehicle.sourcePosition = position;
		}
	}

	/// <summary>
	/// Host: carries out the other player's flight when both countries exist.
	/// </summary>
	[PlagueRPC]
	public void RPCTryCreateUnscheduledFlight(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, IPlayerInfo playerInfo)
	{
		Country source = world.GetCountry(sourceID);
		Country destination = world.GetCountry(destinationID);
		if (playerInfo != null && source != null && destination != null)
		{
			int infected = ProcessUnscheduledFlight(playerInfo.disease, source, destination, sourcePosition, endPosition);
			// Only a flight that infected someone is sent on.
			if (infected > 0)
			{
				netView.RPC(NetworkChannel.Game, "RPCCreateUnscheduledFlight", RPCTarget.Others, true, sourceID, destinationID, sourcePosition, endPosition, infected, playerInfo);
			}
		}
	}

	/// <summary>
	/// Applies the host's infected count.
	/// </summary>
	[PlagueRPC]
	public void RPCCreateUnscheduledFlight(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, int infected, IPlayerInfo playerInfo)
	{
		Country source = world.GetCountry(sourceID);
		Country destination = world.GetCountry(destinationID);
		if (playerInfo != null && source != null && destination != null)
		{
			ProcessUnscheduledFlight(playerInfo.disease, source, destination, sourcePosition, endPosition, infected);
		}
	}

	/// <summary>
	/// Host: carries out the other player's launch and sends it on.
	/// </summary>
	[PlagueRPC]
	public void RPCTryCreateNukeLaunch(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, IPlayerInfo playerInfo)
	{
		Country source = world.GetCountry(sourceID);
		Country destination = world.GetCountry(destinationID);
		if (playerInfo != null && source != null && destination != null)
		{
			ProcessNukeLaunch(playerInfo.disease, source, destination, sourcePosition, endPosition);
			netView.RPC(NetworkChannel.Game, "RPCCreateNukeLaunch", RPCTarget.Others, true, sourceID, destinationID, sourcePosition, endPosition, playerInfo);
		}
	}

	/// <summary>
	/// Applies a launch the host made.
	/// </summary>
	[PlagueRPC]
	public void RPCCreateNukeLaunch(string sourceID, string destinationID, Vector3 sourcePosition, Vector3 endPosition, IPlayerInfo playerInfo)
	{
		Country source = world.GetCountry(sourceID);
		Country destination = world.GetCountry(destinationID);
		if (playerInfo != null && source != null && destination != null)
		{
			ProcessNukeLaunch(playerInfo.disease, source, destination, sourcePosition, endPosition);
		}
	}

	/// <summary>Host: the other player asks for an ability; it runs for both players.</summary>
	[PlagueRPC]
	public void RPCTryAbility(string rpc, string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		netView.RPC(NetworkChannel.Game, rpc, RPCTarget.All, true, countryID, pos, playerSender);
	}

	/// <summary>
	/// Each of these applies the ability when the host's RPC arrives on a side, the host included.
	/// </summary>
	[PlagueRPC]
	public void RPCImmuneShock(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessImmuneShock(countryID, pos, playerSender.disease);
		}
	}

	[PlagueRPC]
	public void RPCBenignMimic(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessBenignMimic(countryID, pos, playerSender.disease);
		}
	}

	[PlagueRPC]
	public void RPCInfectBoost(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessInfectBoost(countryID, pos, playerSender.disease);
		}
	}

	[PlagueRPC]
	public void RPCLethalBoost(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessLethalBoost(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>
	/// A nuke strike also needs the sender's disease.
	/// </summary>
	[PlagueRPC]
	public void RPCCreateNukeStrike(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null && playerSender.disease != null)
		{
			ProcessNukeStrike(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>
	/// Host: places the other player's gem; an unknown gem type or country places nothing.
	/// </summary>
	[PlagueRPC]
	public void RPCTryCreateGem(string gemType, string countryID, Vector3 pos, IPlayerInfo playerInfo)
	{
		GemAbility gem;
		Country country = world.GetCountry(countryID);
		if (playerInfo != null && gemAbilities.TryGetValue(gemType, out gem) && PlaceGem(gem, playerInfo.disease, country, pos))
		{
			netView.RPC(NetworkChannel.Game, "RPCCreateGem", RPCTarget.Others, true, gemType, countryID, pos, playerInfo);
		}
	}

	/// <summary>
	/// Applies a gem the host placed; the other side pays the same cost through PlaceGem.
	/// </summary>
	[PlagueRPC]
	public void RPCCreateGem(string gemType, string countryID, Vector3 pos, IPlayerInfo playerInfo)
	{
		GemAbility gem;
		if (playerInfo != null && gemAbilities.TryGetValue(gemType, out gem))
		{
			PlaceGem(gem, playerInfo.disease, world.GetCountry(countryID), pos);
		}
	}

	/// <summary>
	/// Serves both ways: the host moves and sends on, the other side only moves.
	/// </summary>
	[PlagueRPC]
	public void RPCMoveGem(int gemID, string countryID)
	{
		Country country = world.GetCountry(countryID);
		CoopWorld gemWorld = world as CoopWorld;
		// A world without gems, an unknown gem or an unknown country changes nothing.
		GemEffect gem = gemWorld != null ? gemWorld.activeGems.Find(a => a.id == gemID) : null;
		if (gem == null || country == null)
		{
			return;
		}
		gemWorld.MoveGemEffect(gem, country);
		if (IsHost && !IsAIGame)
		{
			netView.RPC(NetworkChannel.Game, "RPCMoveGem", RPCTarget.Others, true, gemID, countryID);
		}
		UpdateInterface();
	}

	[PlagueRPC]
	private void RPCApplyBonusEvoPoints(int diseaseID, int currentPoints, int bonusEvoPoints, bool isGain)
	{
		Disease disease = world.GetDisease(diseaseID);
		if (disease == null)
		{
			return;
		}
		// A mismatch is only logged; the points are added anyway.
		if (disease.evoPoints != currentPoints)
		{
			Debug.LogError("/SYNC/ EvoPoints mismatch. Have [" + disease.evoPoints + "] and expected [" + currentPoints + "]");
		}
		// Evo points always grow; the gained DNA figure grows only for a gain.
		disease.evoPoints += bonusEvoPoints;
		replayData.AddEvent(ReplayData.ReplayEventType.EVO_POINTS, world.DiseaseTurn, world.eventTurn, disease, bonusEvoPoints);
		if (isGain)
		{
			disease.dnaPointsGained += bonusEvoPoints;
			replayData.AddEvent(ReplayData.ReplayEventType.DNA_POINTS_GAINED, world.DiseaseTurn, world.eventTurn, disease, bonusEvoPoints);
		}
	}

	/// <summary>The other player in the lobby marked ready or not, with the plague they will play.</summary>
	[PlagueRPC]
	private void RPCToggleReady(bool val, string diseaseName, int diseaseType, string[] geneIDs)
	{
		// Passed straight to the lobby screen.
		MultiplayerLobbyScreen.instance.HandleOtherToggleReady(val, diseaseName, diseaseType, geneIDs);
	}

	/// <summary>
	/// Shows the other player's chat message.
	/// </summary>
	[PlagueRPC]
	private void RPCReceiveChat(IPlayerInfo player, string message)
	{
		AddChatMessage(player, message);
	}

	#endregion

	/// <summary>
	/// Refreshes the interface when its manager exists.
	/// </summary>
	private static void UpdateInterface()
	{
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
	}

	/// <summary>
	/// Shows a click on the icon for the disease when the interface exists.
	/// </summary>
	private static void ForceClickBonus(BonusIcon icon, Disease disease)
	{
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.ForceClickBonus(icon, disease);
		}
	}
}
