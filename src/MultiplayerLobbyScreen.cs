using System.Collections.Generic;
using BravoVel;
using Steamworks;
using UnityEngine;

/// <summary>
/// The multiplayer lobby ("MultiplayerLobby", a subscreen of the main menu): the mode being
/// played (versus or co-op), the other player's plague, readiness and chosen difficulty as they
/// arrive, and a log of the matchmaking steps. Joining a lobby creates the game that the
/// match's messages then reach. Quick match searches (wider as the wait grows) and hosts a lobby
/// when it finds none; the friends lobby invites from the friends list. Once both players are
/// ready (and, in co-op, chose the same difficulty) the mode's game session starts.
/// </summary>
public partial class MultiplayerLobbyScreen : IGameSubScreen
{
	public static MultiplayerLobbyScreen instance;

	public LobbyGameModeStatusUI statusUI;

	public LobbyPlayerOpponentSlotUI opponentSlot;

	public LobbyPlayerMySlotUI mySlot;

	public LobbyTipBarAnim tipBar;

	public MultiplayerRankingsWidget rankingsWidget;

	/// <summary>The friends to invite to a friends lobby: a copy of friendCellPrefab each.</summary>
	public UITable friendsTable;

	public MPFriendTableCell friendCellPrefab;

	/// <summary>Seconds a tip shows before the next.</summary>
	public float tipTime = 8f;

	/// <summary>Rating either side of the player's that the first search accepts; each later search adds as much again.</summary>
	public int ratingDifferential = 150;

	/// <summary>Where the local player edits the plague; other screens check whether it is open.</summary>
	public LobbyPlagueEditorUI plagueEditorUI;

	/// <summary>Lines of matchmaking log kept on the debug label.</summary>
	public int debugLines = 12;

	/// <summary>The mode of the lobby: VersusMP or CoopMP.</summary>
	public IGame.GameType gameType = IGame.GameType.VersusMP;

	/// <summary>Whether the other player has marked ready.</summary>
	public bool isOtherReady { get; private set; }

	/// <summary>The difficulty the other player chose, or -1.</summary>
	public int otherDifficulty { get; private set; }

	private readonly List<string> debugLog = new List<string>();

	/// <summary>The disease types of the multiplayer modes.</summary>
	private static readonly List<Disease.EDiseaseType> diseaseTypes = new List<Disease.EDiseaseType>
	{
		Disease.EDiseaseType.BACTERIA, Disease.EDiseaseType.VIRUS, Disease.EDiseaseType.FUNGUS, Disease.EDiseaseType.PARASITE, Disease.EDiseaseType.BIO_WEAPON
	};

	private readonly List<MPFriendTableCell> friendCells = new List<MPFriendTableCell>();
	private GameParameters searchParameters;
	private bool isSearching, isReady, isStarting;
	private float searchTime, nextSearchTime, nextTipTime;
	private int myDifficulty = -1;
	private IGame.GameType editorGameType = IGame.GameType.Invalid;

	private static CNetworkSteam network
	{
		get { return CNetworkManager.network as CNetworkSteam; }
	}

	/// <summary>The other player in the lobby, once known (the network keeps a player of a lobby left until it hears of another).</summary>
	private CPlayerInfoSteam Opponent
	{
		get
		{
			CPlayerInfoSteam opponent = network.OpponentPlayerInfo as CPlayerInfoSteam;
			return opponent != null && network.LobbyHandler.ConnectedLobbyMembers.Contains(opponent.steamID) ? opponent : null;
		}
	}

	private void Awake()
	{
		instance = this;
		otherDifficulty = -1;
	}

	public override void Initialise()
	{
		instance = this;
		base.Initialise();
		InitialisePractice();
		EventDelegate.Add(statusUI.quickMatchButton.onClick, QuickMatch);
		EventDelegate.Add(statusUI.cancelSearchButton.onClick, CancelSearch);
		EventDelegate.Add(statusUI.inviteFriendButton.onClick, CreateFriendsLobby);
		EventDelegate.Add(statusUI.sendInviteButton.onClick, ShowFriends);
		EventDelegate.Add(statusUI.backToMenuButton.onClick, Leave);
		EventDelegate.Add(statusUI.quitGameButton.onClick, Leave);
		EventDelegate.Add(statusUI.p1StatusToggle.onChange, () => SetReady(statusUI.p1StatusToggle.value));
		foreach (LobbyDifficultyToggle toggle in statusUI.difficultyToggles)
		{
			LobbyDifficultyToggle chosen = toggle;
			EventDelegate.Add(chosen.mainToggle.onChange, () =>
			{
				if (chosen.mainToggle.value)
				{
					SetDifficulty(chosen.difficulty);
				}
			});
		}
		EventDelegate.Add(mySlot.editPlagueBtn.onClick, () => plagueEditorUI.Show());
		EventDelegate.Add(mySlot.diseaseNameBtn.onClick, () => CSteamControllerManager.instance.OpenTextInput(mySlot.diseaseNameInput.characterLimit > 0 ? mySlot.diseaseNameInput.characterLimit : 20, SetDiseaseName, CLocalisationManager.GetText("MP_Disease_Name", CLocalisationManager.ETextType.EAllText), mySlot.diseaseNameInput.value));
		EventDelegate.Add(mySlot.diseaseNameInput.onSubmit, () => SetDiseaseName(mySlot.diseaseNameInput.value));
		EventDelegate.Add(plagueEditorUI.acceptChangesBtn.onClick, AcceptPlague);
	}

	/// <summary>
	/// A new visit starts with no other player.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		isOtherReady = false;
		otherDifficulty = -1;
		ShowOpponentState();
		ShowOtherDifficulty();
	}

	/// <summary>
	/// Shown outside a lobby, the lobby starts anew: the mode's game, the local player's slot and
	/// plague, the rankings and tips of the mode, and the choice of quick match or friends lobby.
	/// </summary>
	public override void SetActive(bool enable)
	{
		base.SetActive(enable);
		if (!enable)
		{
			return;
		}
		network.onNetworkStateChanged -= OnNetworkStateChanged;
		network.onNetworkStateChanged += OnNetworkStateChanged;
		network.onUserStatsReceived -= OnUserStatsReceived;
		network.onUserStatsReceived += OnUserStatsReceived;
		if (network.LobbyHandler.CurrentLobbyID == CSteamID.Nil && network.NetworkState != CNetworkManager.ENetworkState.JoiningLobby)
		{
			CreateGame();
			isSearching = false;
			isStarting = false;
			isReady = false;
			statusUI.p1StatusToggle.value = false;
			myDifficulty = CGameManager.GetCoopDifficulties()[0];
			foreach (LobbyDifficultyToggle toggle in statusUI.difficultyToggles)
			{
				toggle.mainToggle.value = false;
			}
		}
		SetDiseaseName(string.IsNullOrEmpty(mySlot.diseaseNameInput.value) ? CGameManager.localPlayerInfo.name : mySlot.diseaseNameInput.value);
		mySlot.headerLabel.text = CGameManager.localPlayerInfo.name;
		tipBar.Init(gameType);
		nextTipTime = Time.time + tipTime;
		rankingsWidget.Refresh(gameType, gameType == IGame.GameType.CoopMP ? myDifficulty : 0);
		ShowState();
	}

	private void Update()
	{
		if (Time.time >= nextTipTime)
		{
			tipBar.UpdateTip();
			nextTipTime = Time.time + tipTime;
		}
		if (!isSearching)
		{
			return;
		}
		searchTime += Time.deltaTime;
		string time = ((int)searchTime / 60).ToString("00") + ":" + ((int)searchTime % 60).ToString("00");
		statusUI.gameStatusTimerLabel.text = time;
		opponentSlot.searchingTimeLabel.text = time;
		// Until paired, the search is made again, wider for the wait; a host alone in its lobby moves to
		// another player's lobby if it finds one.
		if (searchTime >= nextSearchTime && network.LobbyHandler.ConnectedLobbyMembers.Count < 2 && network.NetworkState != CNetworkManager.ENetworkState.JoiningLobby && network.NetworkState != CNetworkManager.ENetworkState.CreatingLobby)
		{
			Search(true);
		}
	}

	/// <summary>The parameters of the lobby this player hosts or looks for.</summary>
	private GameParameters MakeParameters(INetwork.FriendMode friendMode)
	{
		CPlayerInfoSteam me = network.LocalPlayerInfo as CPlayerInfoSteam;
		return new GameParameters
		{
			hostPlayerID = me.steamID.ToString(),
			friendMode = friendMode,
			multiplayerGameVersion = network.GameNetworkVersion,
			playerRating = me.playerStats.MP_Rating,
			gameType = gameType,
			gameDifficulty = gameType == IGame.GameType.CoopMP ? myDifficulty : 0
		};
	}

	private void QuickMatch()
	{
		Analytics.Event("MP Quick Match", true);
		searchParameters = MakeParameters(INetwork.FriendMode.Public);
		searchTime = 0f;
		isSearching = true;
		Search(false);
		ShowState();
	}

	private void Search(bool isSilent)
	{
		nextSearchTime = searchTime + searchParameters.gameSearchTimeout;
		int widening = 1 + (int)(searchTime / searchParameters.gameSearchTimeout);
		network.LobbyHandler.FindLobby(searchParameters, ratingDifferential * widening, searchTime, PlayerPrefs.GetString("MP_Last_Player_ID", ""), isSilent);
	}

	private void CancelSearch()
	{
		isSearching = false;
		network.LobbyHandler.CancelFindLobby();
		network.LobbyHandler.LeaveLobby();
		network.NetworkState = CNetworkManager.ENetworkState.Idle;
		ShowState();
	}

	/// <summary>A private lobby the local player hosts, and the friends to invite to it.</summary>
	private void CreateFriendsLobby()
	{
		Analytics.Event("MP Friends Lobby", true);
		network.LobbyHandler.CreateLobby(MakeParameters(INetwork.FriendMode.Private));
		ShowFriends();
	}

	/// <summary>The friends list, filled anew: a row each, the row's click invites the friend.</summary>
	private void ShowFriends()
	{
		foreach (MPFriendTableCell cell in friendCells)
		{
			MPFriendTableCell.PoolObject(cell);
		}
		friendCells.Clear();
		friendsTable.gameObject.SetActive(true);
		foreach (CPlayerInfoSteam friend in network.GetAllFriends())
		{
			MPFriendTableCell cell = MPFriendTableCell.CreateObject(friendCellPrefab);
			cell.transform.parent = friendsTable.transform;
			cell.name = friend.name;
			cell.invitedIcon.gameObject.SetActive(false);
			cell.Populate(friend.steamID, friend.name, friend.avatar, friend.isOnline, Invite);
			friendCells.Add(cell);
		}
		friendsTable.Reposition();
		ShowState();
	}

	private void Invite(CSteamID friend)
	{
		network.LobbyHandler.InviteUserToLobby(friend);
		MPFriendTableCell cell = friendCells.Find(c => c.buttonLabel.text == SteamFriends.GetFriendPersonaName(friend));
		if (cell != null)
		{
			cell.invitedIcon.gameObject.SetActive(true);
		}
		statusUI.sendInviteLoadingWidget.SetActive(true);
	}

	/// <summary>Back to the menu, out of any lobby and search.</summary>
	private void Leave()
	{
		isSearching = false;
		network.LobbyHandler.CancelFindLobby();
		network.LobbyHandler.LeaveLobby();
		network.NetworkState = CNetworkManager.ENetworkState.Idle;
		friendsTable.gameObject.SetActive(false);
		plagueEditorUI.Hide();
		CUIManager.instance.GoBack();
	}

	private void SetDiseaseName(string diseaseName)
	{
		if (!string.IsNullOrEmpty(diseaseName))
		{
			mySlot.diseaseNameInput.value = diseaseName;
		}
		ShowMyPlague();
		SendReady();
	}

	/// <summary>The plague editor's picks are kept for the next visit and shown in the slot; the other player hears of them.</summary>
	private void AcceptPlague()
	{
		string prefix = "MP_" + (gameType == IGame.GameType.CoopMP ? "Coop_" : "");
		PlayerPrefs.SetInt(prefix + "Last_Disease_Selected", (int)plagueEditorUI.insertedDiseaseType);
		for (int i = 0; i < plagueEditorUI.insertedGenes.Length; i++)
		{
			PlayerPrefs.SetString(prefix + "Last_Gene_Selected_" + (1 + i), plagueEditorUI.insertedGenes[i].id);
		}
		plagueEditorUI.Hide();
		ShowMyPlague();
		SendReady();
	}

	private void ShowMyPlague()
	{
		if (editorGameType == gameType)
		{
			mySlot.plagueDetailsUI.UpdatePlague(plagueEditorUI.insertedDiseaseType, mySlot.diseaseNameInput.value, plagueEditorUI.insertedGenes, 0);
		}
	}

	private void SetReady(bool ready)
	{
		if (ready == isReady)
		{
			return;
		}
		isReady = ready;
		SendReady();
		CheckStart();
	}

	private void SetDifficulty(int difficulty)
	{
		myDifficulty = difficulty;
		foreach (LobbyDifficultyToggle toggle in statusUI.difficultyToggles)
		{
			toggle.p1Indicator.SetActive(toggle.difficulty == difficulty);
		}
		if (Opponent != null && CGameManager.game != null && CGameManager.game.networkView != null)
		{
			CGameManager.game.networkView.RPC(NetworkChannel.Game, "RPCSetDifficulty", RPCTarget.Others, true, difficulty);
		}
		rankingsWidget.Refresh(gameType, difficulty);
		CheckStart();
	}

	/// <summary>The other player hears whether this one is ready, with the plague: name, type and gene ids.</summary>
	private void SendReady()
	{
		if (Opponent == null || editorGameType != gameType || CGameManager.game == null || CGameManager.game.networkView == null)
		{
			return;
		}
		string[] geneIDs = System.Array.ConvertAll(plagueEditorUI.insertedGenes, g => g.id);
		CGameManager.game.networkView.RPC(NetworkChannel.Game, "RPCToggleReady", RPCTarget.Others, true, isReady, mySlot.diseaseNameInput.value, (int)plagueEditorUI.insertedDiseaseType, geneIDs);
	}

	/// <summary>Both ready (and in co-op on one difficulty): the mode's game session starts with the lobby's parameters.</summary>
	private void CheckStart()
	{
		bool sameDifficulty = gameType != IGame.GameType.CoopMP || myDifficulty == otherDifficulty;
		statusUI.difficultyStatusLabel.text = sameDifficulty ? "" : CLocalisationManager.GetText("MP_Coop_Lobby_Difficulty_Mismatch", CLocalisationManager.ETextType.EAllText);
		if (isStarting || !isReady || !isOtherReady || !sameDifficulty || Opponent == null)
		{
			return;
		}
		isStarting = true;
		PlayerPrefs.SetString("MP_Last_Player_ID", Opponent.steamID.ToString());
		statusUI.startingGameRoot.SetActive(true);
		IGame game = CGameManager.game;
		game.SetGameParameters(network.LobbyHandler.GetLobbyParameters());
		game.CreateMPGameSession(mySlot.diseaseNameInput.value, plagueEditorUI.insertedDiseaseType, plagueEditorUI.GetConvertedGenes(), gameType == IGame.GameType.CoopMP ? myDifficulty : 0);
		game.ConnectGameSession();
	}

	/// <summary>The lobby's members changed: the other player arrived (they hear of this one's plague) or left (back to the menu).</summary>
	private void OnLobbyChanged(CSteamID lobbyID, CSteamID memberID)
	{
		if (!gameObject.activeInHierarchy || isStarting)
		{
			return;
		}
		int members = network.LobbyHandler.ConnectedLobbyMembers.Count;
		if (members >= 2 && (isSearching || statusUI.sendInviteLoadingWidget.activeSelf || !statusUI.p1StatusToggle.gameObject.activeSelf))
		{
			isSearching = false;
			statusUI.sendInviteLoadingWidget.SetActive(false);
			friendsTable.gameObject.SetActive(false);
			ShowState();
			SendReady();
		}
		else if (members == 1 && statusUI.p1StatusToggle.gameObject.activeSelf)
		{
			Leave();
		}
	}

	private void OnNetworkStateChanged(CNetworkManager.ENetworkState state)
	{
		if (CGameManager.game == null || !gameObject.activeInHierarchy)
		{
			return;
		}
		LobbyDebug("Network state: " + state);
		if (state == CNetworkManager.ENetworkState.InLobby)
		{
			network.LobbyHandler.onSteamLobbyDataUpdated -= OnLobbyChanged;
			network.LobbyHandler.onSteamLobbyDataUpdated += OnLobbyChanged;
			OnLobbyChanged(network.LobbyHandler.CurrentLobbyID, CSteamID.Nil);
		}
		else if (state == CNetworkManager.ENetworkState.JoinLobbyFailed && isSearching)
		{
			nextSearchTime = searchTime;
		}
		ShowState();
	}

	private void OnUserStatsReceived(CSteamID user)
	{
		if (Opponent != null && Opponent.steamID == user)
		{
			ShowState();
		}
	}

	/// <summary>Shows what the lobby's state allows: the choices, the search, or the two players' slots.</summary>
	private void ShowState()
	{
		CPlayerInfoSteam opponent = Opponent;
		bool inLobby = network.LobbyHandler.CurrentLobbyID != CSteamID.Nil;
		bool paired = opponent != null && inLobby;
		bool choosing = !isSearching && !inLobby;
		statusUI.quickMatchButton.gameObject.SetActive(choosing);
		statusUI.inviteFriendButton.gameObject.SetActive(choosing);
		statusUI.backToMenuButton.gameObject.SetActive(!paired);
		statusUI.cancelSearchButton.gameObject.SetActive(isSearching);
		statusUI.quitGameButton.gameObject.SetActive(paired);
		statusUI.sendInviteButton.gameObject.SetActive(inLobby && !paired && !isSearching);
		statusUI.p1StatusToggle.gameObject.SetActive(paired);
		statusUI.difficultyTogglesRoot.SetActive(paired && gameType == IGame.GameType.CoopMP);
		statusUI.startingGameRoot.SetActive(isStarting);
		statusUI.gameStatusRoot.SetActive(isSearching || (inLobby && !paired));
		statusUI.gameStatusLabel.text = !statusUI.gameStatusRoot.activeSelf ? "" : CLocalisationManager.GetText(isSearching ? "MP_Lobby_Searching" : "MP_Lobby_Waiting_For_Friend", CLocalisationManager.ETextType.EAllText);
		statusUI.gameStatusTimerLabel.text = isSearching ? statusUI.gameStatusTimerLabel.text : "";
		opponentSlot.searchingInfo.SetActive(isSearching && !paired);
		opponentSlot.preFriendInfo.SetActive(!isSearching && !paired);
		opponentSlot.headerLabel.text = paired ? opponent.name : "";
		opponentSlot.statsUI.gameObject.SetActive(paired);
		opponentSlot.plagueDetailsUI.gameObject.SetActive(paired);
		if (paired)
		{
			opponentSlot.statsUI.Populate(gameType, 1, opponent, diseaseTypes, CGameManager.game.availableGenes);
		}
		mySlot.statsUI.Populate(gameType, 0, network.LocalPlayerInfo, diseaseTypes, CGameManager.game.availableGenes);
		ShowOpponentState();
		ShowOtherDifficulty();
	}

	public void SetGameType(IGame.GameType type)
	{
		gameType = type;
		if (statusUI != null)
		{
			if (statusUI.VSLabel != null)
			{
				statusUI.VSLabel.gameObject.SetActive(type != IGame.GameType.CoopMP);
			}
			if (statusUI.COOPLabel != null)
			{
				statusUI.COOPLabel.gameObject.SetActive(type == IGame.GameType.CoopMP);
			}
		}
	}

	/// <summary>
	/// Creates the game of the lobby's mode, so the match's messages reach it while the players
	/// get ready.
	/// </summary>
	public void CreateGame()
	{
		CGameManager.gameType = gameType;
		CGameManager.InitialiseGame(gameType);
		if (editorGameType != gameType)
		{
			editorGameType = gameType;
			plagueEditorUI.Init(gameType, diseaseTypes, CGameManager.game.availableGenes);
			plagueEditorUI.SetToDefaults();
			ShowMyPlague();
		}
		isOtherReady = false;
		otherDifficulty = -1;
		ShowOpponentState();
		ShowOtherDifficulty();
	}

	/// <summary>
	/// Logs a matchmaking step, and keeps the latest ones on the debug label.
	/// </summary>
	public void LobbyDebug(string message)
	{
		Debug.Log("[Lobby] " + message);
		debugLog.Add(message);
		while (debugLog.Count > Mathf.Max(1, debugLines))
		{
			debugLog.RemoveAt(0);
		}
		if (statusUI != null && statusUI.debugLabel != null)
		{
			statusUI.debugLabel.text = string.Join("\n", debugLog.ToArray());
		}
	}

	/// <summary>
	/// The other player marked ready or not, with the plague they will play: its name, type and
	/// gene ids.
	/// </summary>
	public void HandleOtherToggleReady(bool ready, string diseaseName, int diseaseType, string[] geneIDs)
	{
		isOtherReady = ready;
		if (opponentSlot != null)
		{
			if (opponentSlot.diseaseNameInput != null)
			{
				opponentSlot.diseaseNameInput.value = diseaseName ?? string.Empty;
			}
			if (opponentSlot.plagueDetailsUI != null)
			{
				opponentSlot.plagueDetailsUI.UpdatePlague((Disease.EDiseaseType)diseaseType, diseaseName ?? string.Empty, FindGenes(geneIDs), 1);
			}
		}
		ShowOpponentState();
		CheckStart();
	}

	/// <summary>
	/// The other player chose a difficulty; its toggle shows their marker.
	/// </summary>
	public void HandleOtherDifficulty(int difficulty)
	{
		otherDifficulty = difficulty;
		ShowOtherDifficulty();
		CheckStart();
	}

	/// <summary>
	/// The genes of the game with these ids, in order; unknown ids are left out.
	/// </summary>
	private Gene[] FindGenes(string[] geneIDs)
	{
		List<Gene> genes = new List<Gene>();
		if (geneIDs == null || CGameManager.game == null || CGameManager.game.availableGenes == null)
		{
			return genes.ToArray();
		}
		foreach (string id in geneIDs)
		{
			Gene gene = CGameManager.game.availableGenes.Find(g => g.id == id);
			if (gene != null)
			{
				genes.Add(gene);
			}
		}
		return genes.ToArray();
	}

	private void ShowOpponentState()
	{
		if (opponentSlot == null)
		{
			return;
		}
		if (opponentSlot.readyInfo != null)
		{
			opponentSlot.readyInfo.SetActive(isOtherReady);
		}
		if (opponentSlot.editingInfo != null)
		{
			opponentSlot.editingInfo.SetActive(!isOtherReady);
		}
	}

	private void ShowOtherDifficulty()
	{
		if (statusUI == null || statusUI.difficultyToggles == null)
		{
			return;
		}
		foreach (LobbyDifficultyToggle toggle in statusUI.difficultyToggles)
		{
			if (toggle != null && toggle.p2Indicator != null)
			{
				toggle.p2Indicator.SetActive(toggle.difficulty == otherDifficulty);
			}
		}
	}
}
