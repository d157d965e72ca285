using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The running game: one component per game, created by CGameManager.InitialiseGame.
/// Single player is StandardGame; the cooperative and versus games derive from it too.
/// The base runs the game locally: setup (world, diseases, genes, start country), the day loop
/// (an event phase and a game phase per day, each seeded and logged for replays), the player's
/// actions, the end of the game, saving and replays. The network games override what they share.
/// </summary>
public abstract partial class IGame : MonoBehaviour
{
	public enum GameType { Invalid, Classic, SpeedRun, Official, Custom, Tutorial, Cure, CureTutorial, VersusMP, CoopMP }

	public enum GameState { NotStarted, ChoosingCountry, InProgress, EndGame }

	public enum EndGameReason { COMPLETE, DESYNC, OPPONENT_LEFT, LOST_CONNECTION }

	public enum EndGameResult { Dead, Cured, Disconnected, Resigned }

	/// <summary>Game speeds: ActualSpeed is an int, 0 when paused.</summary>
	public static class ESpeedIndex
	{
		public const int eSpeedIndex_0 = 0;
	}

	/// <summary>
	/// What the setup screens may offer and what they must force: CreateGame fills it from the game
	/// type and the scenario, the setup subscreens read it.
	/// </summary>
	public class GameSetupParameters
	{
		/// <summary>The disease types the setup may offer; null means all.</summary>
		public HashSet<Disease.EDiseaseType> allowedDiseaseTypes;

		public Disease.EDiseaseType defaultDiseaseType = Disease.EDiseaseType.BACTERIA;

		public bool lockDiseaseType;

		/// <summary>In a cure game (defaultDiseaseType CURE), the disease the player fights.</summary>
		public Disease.EDiseaseType cureScenarioDiseaseType = Disease.EDiseaseType.BACTERIA;

		/// <summary>A difficulty id of CGameManager.Difficulties, or a comma list of the allowed ones.</summary>
		public string difficulty = "normal";

		public bool lockDifficulty;

		public bool lockAllGenes;

		public List<Gene> defaultGenes = new List<Gene>();

		public bool lockAllCheats;

		public string defaultName = "";

		public bool fixedStartCountry;

		/// <summary>A country id, or "random".</summary>
		public string startCountryID = "";
	}

	/// <summary>The game's records for the graphs and the news screen; saved with the game.</summary>
	public class GameHistory
	{
		/// <summary>One stats entry a day, keyed by disease id.</summary>
		public IDictionary<int, List<global::GameStats>> GameStats = new Dictionary<int, List<global::GameStats>>();

		/// <summary>One stats entry a day, keyed by LocalKey(disease id, country number).</summary>
		public IDictionary<int, List<global::LocalGameStats>> LocalGameStats = new Dictionary<int, List<global::LocalGameStats>>();

		public List<NewsItem> NewsStories = new List<NewsItem>();

		public static int LocalKey(int diseaseID, int countryNumber)
		{
			return diseaseID * 10000 + countryNumber;
		}
	}

	/// <summary>A news story of the day: its text and the diseases and countries it names.</summary>
	public class NewsItem
	{
		public int turn;

		public int priority;

		public ParameterisedString news;

		public Country[] countries = new Country[0];

		public Disease[] diseases = new Disease[0];

		public NewsItem()
		{
		}

		public NewsItem(ParameterisedString news, Disease disease, Country country, int priority)
		{
			this.news = news;
			this.priority = priority;
			this.diseases = new Disease[] { disease };
			this.countries = new Country[] { country };
			this.turn = World.instance != null ? World.instance.DiseaseTurn : 0;
		}

		public Disease disease
		{
			get { return diseases != null && diseases.Length > 0 ? diseases[0] : null; }
		}

		public Country country
		{
			get { return countries != null && countries.Length > 0 ? countries[0] : null; }
		}
	}

	/// <summary>Seconds of game time (real time times the speed) that make one day.</summary>
	public const float DAY_LENGTH = 1f;

	public World world;

	public GameState gameState = GameState.NotStarted;

	public int actualSpeed;

	/// <summary>The speed the local player asked for; the network games agree on actualSpeed from it.</summary>
	public int wantedSpeed = 1;

	public uint Difficulty = 1;

	public GameSetupParameters SetupParameters = new GameSetupParameters();

	public Scenario CurrentLoadedScenario;

	public ReplayData replayData = new ReplayData();

	public GameHistory gameHistory = new GameHistory();

	/// <summary>The Disease X values of a cure game (null in other games).</summary>
	public DiseaseSimulator diseaseSimulator;

	public int initialGameSeed;

	public float timeGameSessionStarted;

	public List<BonusIcon> bonusIcons = new List<BonusIcon>();

	public List<Vehicle> vehicles = new List<Vehicle>();

	public List<Gene> availableGenes = new List<Gene>();

	public Disease.ECheatType[] cheatsUsed = new Disease.ECheatType[0];

	public GameParameters gameParameters = new GameParameters();

	public EndGameReason endGameReason;

	public int currentThreshold;

	public Dictionary<EAbilityType, ActiveAbility> Abilities = new Dictionary<EAbilityType, ActiveAbility>();

	public List<ChatEntry> chatHistory = new List<ChatEntry>();

	public Action<ChatEntry> onChatAdded;

	public bool isChatMuted;

	public DiseaseColourSet[] diseaseColourSets;

	public DiseaseColourSet[] zombieDiseaseColourSets;

	public DiseaseColourSet[] neuraxDiseaseColourSets;

	public DiseaseColourSet[] simianDiseaseColourSets;

	public DiseaseColourSet[] vampireDiseaseColourSets;

	public DiseaseColourSet[] cureDiseaseColourSets;

	/// <summary>Game seconds played before this session (from a loaded save).</summary>
	protected int previousGameTime;

	/// <summary>Game time gathered towards the next day.</summary>
	protected float dayTimer;

	/// <summary>The country each ape horde on the map is over.</summary>
	protected Dictionary<HordeObject, Country> hordeCountries = new Dictionary<HordeObject, Country>();

	/// <summary>Bubbles that started to disappear: they can no longer be clicked.</summary>
	protected HashSet<BonusIcon> hidingBonusIcons = new HashSet<BonusIcon>();

	private System.Random seedGenerator;

	private int replayDayIndex;

	private int replayEventIndex;

	public float DeltaGameTime { get; protected set; }

	public int ActualSpeed
	{
		get { return actualSpeed; }
	}

	public GameState CurrentGameState
	{
		get { return gameState; }
	}

	public ReplayData ReplayData
	{
		get { return replayData; }
	}

	/// <summary>True while a recorded game plays back (the multiplayer end screen's replay).</summary>
	public bool IsReplayActive { get; protected set; }

	/// <summary>True once a game has recorded days and diseases that a replay can play back.</summary>
	public bool HasReplayData
	{
		get { return replayData != null && replayData.gameSeeds.Count > 0 && replayData.diseases.Count > 0; }
	}

	public List<BonusIcon> ActiveBonusIcons
	{
		get { return bonusIcons; }
	}

	public List<Vehicle> ActiveVehicles
	{
		get { return vehicles; }
	}

	/// <summary>The players in the game: one disease each.</summary>
	public virtual int NumberOfPlayers
	{
		get { return world != null && world.diseases.Count > 0 ? world.diseases.Count : 1; }
	}

	/// <summary>The game's RPC view; a local game has none.</summary>
	public virtual INetworkView networkView
	{
		get { return null; }
	}

	/// <summary>A game that ClearGame let go (it is destroyed at the end of the frame) runs no more: a player who left a network game doesn't see it end.</summary>
	protected virtual void Update()
	{
		if (CGameManager.game == this)
		{
			GameUpdate();
		}
	}

	#region Setup

	/// <summary>Resets the component for a new game; CGameManager.InitialiseGame calls it once.</summary>
	public virtual void Initialise()
	{
		gameState = GameState.NotStarted;
		actualSpeed = 0;
		wantedSpeed = 1;
		DeltaGameTime = 0f;
		dayTimer = 0f;
		IsReplayActive = false;
		world = null;
		CurrentLoadedScenario = null;
		SetupParameters = new GameSetupParameters();
		replayData = new ReplayData();
		gameHistory = new GameHistory();
		bonusIcons.Clear();
		vehicles.Clear();
		hidingBonusIcons.Clear();
		chatHistory.Clear();
		cheatsUsed = new Disease.ECheatType[0];
		previousGameTime = 0;
		EnsureColourSets();
		// The multiplayer lobby's plague editor offers the genes before the game is created.
		LoadGenes();
	}

	public virtual World CreateWorld()
	{
		return new SPWorld();
	}

	/// <summary>
	/// Builds the world with its countries, loads the genes and abilities of the game type, and
	/// sets the setup parameters from the game type, the disease type asked for and the scenario.
	/// The setup screens then choose the disease, the genes, the difficulty and the start country.
	/// </summary>
	public virtual void CreateGame(Scenario withScenario = null, Disease.EDiseaseType overrideDiseaseType = Disease.EDiseaseType.BACTERIA)
	{
		CurrentLoadedScenario = withScenario;
		gameState = GameState.NotStarted;
		actualSpeed = 0;
		DeltaGameTime = 0f;
		dayTimer = 0f;
		IsReplayActive = false;
		bonusIcons.Clear();
		vehicles.Clear();
		hidingBonusIcons.Clear();
		replayData = new ReplayData();
		gameHistory = new GameHistory();
		cheatsUsed = new Disease.ECheatType[0];
		previousGameTime = 0;

		BuildWorld();
		LoadGenes();
		LoadAbilities();

		GameSetupParameters setup = new GameSetupParameters();
		SetupParameters = setup;
		// No default name here: a single player disease is named as typed, else at random; the
		// network games name it after the player themselves.

		switch (overrideDiseaseType)
		{
		case Disease.EDiseaseType.TUTORIAL:
		case Disease.EDiseaseType.CURETUTORIAL:
			// The tutorials play one fixed disease on the easiest difficulty, without genes or cheats.
			setup.defaultDiseaseType = overrideDiseaseType;
			setup.cureScenarioDiseaseType = Disease.EDiseaseType.BACTERIA;
			setup.lockDiseaseType = true;
			setup.difficulty = CGameManager.Difficulties[0];
			setup.lockDifficulty = true;
			setup.lockAllGenes = true;
			setup.lockAllCheats = true;
			break;
		default:
			if (CGameManager.IsCureGame)
			{
				// The player is the cure; the type asked for is the disease it fights.
				setup.defaultDiseaseType = Disease.EDiseaseType.CURE;
				setup.cureScenarioDiseaseType = overrideDiseaseType;
				LoadDiseaseSimulator(true, false);
			}
			else
			{
				setup.defaultDiseaseType = overrideDiseaseType;
				// A speed run is started from the disease picked on its menu.
				setup.lockDiseaseType = CGameManager.gameType == GameType.SpeedRun;
			}
			break;
		}

		if (withScenario != null)
		{
			ApplyScenario(withScenario);
		}

		int difficultyIndex = CGameManager.Difficulties.IndexOf(setup.difficulty.Split(',')[0].Trim());
		if (difficultyIndex >= 0)
		{
			Difficulty = (uint)difficultyIndex;
		}
	}

	/// <summary>The scenario decides the allowed diseases, the difficulty, the start country and date.</summary>
	protected virtual void ApplyScenario(Scenario scenario)
	{
		ScenarioInformation info = scenario.scenarioInformation;
		if (info == null)
		{
			return;
		}
		HashSet<Disease.EDiseaseType> types = info.GetDiseaseTypes();
		if (types != null && types.Count > 0)
		{
			SetupParameters.allowedDiseaseTypes = types;
			foreach (Disease.EDiseaseType type in types)
			{
				SetupParameters.defaultDiseaseType = type;
				break;
			}
			SetupParameters.lockDiseaseType = types.Count == 1;
		}
		if (!string.IsNullOrEmpty(info.scenDifficulty))
		{
			SetupParameters.difficulty = info.scenDifficulty;
			SetupParameters.lockDifficulty = true;
		}
		if (!string.IsNullOrEmpty(info.scenNexus))
		{
			SetupParameters.fixedStartCountry = true;
			SetupParameters.startCountryID = info.scenNexus;
		}
		if (info.scenStartDate > 0)
		{
			world.startDate = info.scenStartDate;
		}
		if (info.scenScoreMultiplier > 0f)
		{
			world.scenarioScoreMultiplier = info.scenScoreMultiplier;
		}
	}

	/// <summary>
	/// A new world for the game (the old one emptied): building it loads its countries and makes it
	/// World.instance.
	/// </summary>
	protected void BuildWorld()
	{
		if (world != null)
		{
			world.Clear();
		}
		world = CreateWorld();
		World.instance = world;
	}

	/// <summary>The genes of the game type, from its genes file.</summary>
	protected virtual void LoadGenes()
	{
		string path = "Data/Genes/genes";
		if (CGameManager.gameType == GameType.VersusMP)
		{
			path = "Data/Multiplayer/Genes/genes";
		}
		else if (CGameManager.gameType == GameType.CoopMP)
		{
			path = "Data/Cooperative/Genes/genes";
		}
		availableGenes = Gene.LoadGenes(path);
	}

	/// <summary>
	/// The active abilities, from Data/Disease/abilities in the form ActiveAbilityExporter writes:
	/// an "AA:" line, then each ability's id as a " type:" line with its "  aa_key:value" lines
	/// below. Abilities the file lacks get an entry with their name as the title, so every ability
	/// can be looked up.
	/// </summary>
	protected virtual void LoadAbilities()
	{
		Abilities = new Dictionary<EAbilityType, ActiveAbility>();
		TextAsset asset = EncodedResources.Load("Data/Disease/abilities") as TextAsset;
		if (asset != null && !string.IsNullOrEmpty(asset.text))
		{
			ActiveAbility current = null;
			foreach (string raw in asset.text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'))
			{
				string line = raw.Trim();
				int colon = line.IndexOf(':');
				if (line.Length == 0 || line.StartsWith("#") || colon < 1 || line == "AA:")
				{
					continue;
				}
				string key = line.Substring(0, colon).Trim();
				string value = line.Substring(colon + 1).Trim();
				int indent = raw.Length - raw.TrimStart().Length;
				EAbilityType type;
				if (value.Length == 0 && indent <= 1 && Enum.TryParse(key, true, out type))
				{
					current = new ActiveAbility();
					Abilities[type] = current;
				}
				else if (current != null)
				{
					ApplyDataValue(current, key, value);
				}
			}
		}
		foreach (EAbilityType type in Enum.GetValues(typeof(EAbilityType)))
		{
			if (!Abilities.ContainsKey(type))
			{
				ActiveAbility ability = new ActiveAbility();
				ability.aaTitle = type.ToString();
				Abilities[type] = ability;
			}
		}
	}

	/// <summary>
	/// Creates (createNew, or when there is none) the Disease X values of a cure game, and with
	/// loadSaved takes the values the player last saved for its disease type.
	/// </summary>
	public void LoadDiseaseSimulator(bool createNew, bool loadSaved)
	{
		if (createNew || diseaseSimulator == null)
		{
			diseaseSimulator = new DiseaseSimulator();
			diseaseSimulator.SetSimulatorDiseaseType(SetupParameters.cureScenarioDiseaseType);
		}
		if (loadSaved)
		{
			diseaseSimulator.LoadSimulatorValues(diseaseSimulator.diseaseType);
		}
	}

	public virtual bool ConnectGameSession()
	{
		// A local game has no session to connect.
		return false;
	}

	/// <summary>A local game sets up the player's disease at once.</summary>
	public virtual void CreateMPGameSession(string diseaseName, Disease.EDiseaseType diseaseType, Gene[] genes, int difficulty)
	{
		Difficulty = (uint)difficulty;
		if (world == null)
		{
			CreateGame(null, diseaseType);
		}
		Difficulty = (uint)difficulty;
		ChooseDisease(diseaseName, diseaseType);
		ChooseGenes(genes);
	}

	public virtual void SetGameParameters(GameParameters mpParams)
	{
		gameParameters = mpParams;
	}

	/// <summary>Turns the extra (hint) popups on or off for the local player's disease.</summary>
	public virtual void UpdateExtraPopups(bool enabled)
	{
		Disease disease = GetMyDisease();
		if (disease != null)
		{
			disease.showExtraPopups = enabled;
		}
	}

	/// <summary>The local player's disease.</summary>
	public virtual void ChooseDisease(string diseaseName, Disease.EDiseaseType diseaseType)
	{
		AddDisease(diseaseName, diseaseType, CGameManager.localPlayerInfo, Disease.GetCheatFlags(cheatsUsed));
	}

	/// <summary>A disease with no player (a retry re-creates both players' diseases this way, the versus and co-op games give them their players).</summary>
	public virtual Disease AddDisease(string diseaseName, Disease.EDiseaseType diseaseType)
	{
		return AddDisease(diseaseName, diseaseType, null, 0);
	}

	/// <summary>The host started a rematch of a network game: this player's game and screens start over, its diseases and start countries follow from the host.</summary>
	[PlagueRPC]
	protected void RPCRematch(int difficulty)
	{
		CGameManager.InitialiseGame(CGameManager.gameType);
		CUIManager.instance.SetupScreens();
		IGame rematch = CGameManager.game;
		rematch.CreateGame(null, Disease.EDiseaseType.BACTERIA);
		rematch.Difficulty = (uint)difficulty;
		CInterfaceManager.instance.SetupOnlineGame();
		CInterfaceManager.instance.InitialiseCountryViews();
	}

	/// <summary>
	/// Adds a disease to the world for a player (null for none). In a cure game a disease type other
	/// than CURE names the disease the cure fights. The local player's disease moves the game on to
	/// choosing the start country.
	/// </summary>
	public virtual Disease AddDisease(string diseaseName, Disease.EDiseaseType diseaseType, IPlayerInfo player, int cheatFlags)
	{
		if (world == null)
		{
			Debug.LogError("IGame.AddDisease: no world; CreateGame must run first");
			return null;
		}
		Disease disease = world.CreateDisease();
		disease.name = diseaseName;
		disease.diseaseName = diseaseName;
		disease.difficulty = (int)Difficulty;
		disease.cheatFlags = cheatFlags;
		if (CGameManager.IsCureGame && diseaseType != Disease.EDiseaseType.CURE && diseaseType != Disease.EDiseaseType.CURETUTORIAL)
		{
			disease.cureScenario = CGameManager.GetCureScenarioType(diseaseType);
			diseaseType = Disease.EDiseaseType.CURE;
		}
		else if (diseaseType == Disease.EDiseaseType.CURE)
		{
			disease.cureScenario = CGameManager.GetCureScenarioType(SetupParameters.cureScenarioDiseaseType);
		}
		disease.diseaseType = diseaseType;
		disease.isSpeedRun = CGameManager.gameType == GameType.SpeedRun;
		if (CGameManager.usingDiseaseX && diseaseSimulator != null)
		{
			disease.simulator = diseaseSimulator;
		}
		world.AddDisease(disease);
		CreateLocalDiseases(disease);
		disease.Initialise();
		if (CurrentLoadedScenario != null && !string.IsNullOrEmpty(CurrentLoadedScenario.diseaseData))
		{
			ApplyDataText(disease, CurrentLoadedScenario.diseaseData);
		}
		if (player != null)
		{
			player.disease = disease;
			if (player == CGameManager.localPlayerInfo)
			{
				if (CInterfaceManager.instance != null)
				{
					CInterfaceManager.instance.localPlayerDisease = disease;
				}
				if (gameState == GameState.NotStarted)
				{
					gameState = GameState.ChoosingCountry;
				}
			}
		}
		return disease;
	}

	/// <summary>The disease's part in each country.</summary>
	protected void CreateLocalDiseases(Disease disease)
	{
		foreach (Country country in world.countries)
		{
			if (disease.GetLocalDisease(country) == null)
			{
				disease.CreateLocalDisease(country);
			}
		}
	}

	/// <summary>The local player's genes (empty slots are null).</summary>
	public virtual void ChooseGenes(Gene[] genes)
	{
		Disease disease = GetMyDisease();
		List<Gene> chosen = new List<Gene>();
		if (genes != null)
		{
			foreach (Gene gene in genes)
			{
				if (gene != null && !chosen.Contains(gene))
				{
					chosen.Add(gene);
				}
			}
		}
		replayData.genes = chosen.ConvertAll(g => g.id).ToArray();
		if (disease != null)
		{
			disease.ApplyGenes(chosen.ToArray());
		}
	}

	/// <summary>The cheats of the game; a disease already chosen takes them at once.</summary>
	public virtual void ChooseCheats(Disease.ECheatType[] cheats)
	{
		cheatsUsed = cheats ?? new Disease.ECheatType[0];
		Disease disease = GetMyDisease();
		if (disease != null)
		{
			disease.cheatFlags = Disease.GetCheatFlags(cheatsUsed);
		}
	}

	/// <summary>
	/// Sets the local player's start country ("random" picks one that is no one's start yet).
	/// False if there is no disease or no such country. Starting the game is the caller's part.
	/// </summary>
	public virtual bool ChooseCountry(string countryID, bool isTimeout = false)
	{
		Disease disease = GetMyDisease();
		if (world == null || disease == null)
		{
			return false;
		}
		Country country = FindStartCountry(countryID);
		if (country == null)
		{
			Debug.LogError("IGame.ChooseCountry: no country '" + countryID + "'");
			return false;
		}
		world.SetNexus(disease, country);
		return true;
	}

	protected Country FindStartCountry(string countryID)
	{
		if (countryID == "random")
		{
			List<Country> free = world.countries.FindAll(c => !world.nexusCountries.Contains(c));
			if (free.Count == 0)
			{
				return null;
			}
			return free[Random.Range(0, free.Count)];
		}
		return world.GetCountry(countryID);
	}

	/// <summary>
	/// Work that needs every disease chosen: the Disease X values go to a cure disease. Clients of a
	/// network game run it before DoStartGame too.
	/// </summary>
	public void PostDiseaseSelectionLoad()
	{
		if (world == null)
		{
			return;
		}
		if (CGameManager.usingDiseaseX && diseaseSimulator != null)
		{
			foreach (Disease disease in world.diseases)
			{
				if (disease.diseaseType == Disease.EDiseaseType.CURE)
				{
					disease.simulator = diseaseSimulator;
					disease.ApplySimulatorValues();
				}
			}
		}
	}

	/// <summary>Picks the game's seed (a replay reuses the recorded one) and starts it.</summary>
	public virtual void StartGame()
	{
		PostDiseaseSelectionLoad();
		int seed = IsReplayActive ? initialGameSeed : Random.Range(1, int.MaxValue);
		DoStartGame(seed);
	}

	/// <summary>
	/// Seeds the game, records what a replay needs, starts the simulation and the clock at speed 1,
	/// and shows the HUD.
	/// </summary>
	public virtual void DoStartGame(int seed)
	{
		initialGameSeed = seed;
		Random.InitState(seed);
		seedGenerator = new System.Random(seed);
		dayTimer = 0f;
		DeltaGameTime = 0f;

		if (!IsReplayActive)
		{
			replayData.initialSeed = seed;
			replayData.bonusIconCounter = BonusIcon.GetCounter();
			replayData.vehicleCounter = Vehicle.GetCounter();
			replayData.diseases.Clear();
			foreach (Disease disease in world.diseases)
			{
				replayData.diseases.Add(new ReplayData.DiseaseParameters(disease));
			}
		}

		world.StartSimulation();
		ApplyStartCheats();
		gameState = GameState.InProgress;
		timeGameSessionStarted = Time.realtimeSinceStartup;

		if (!IsReplayActive)
		{
			actualSpeed = wantedSpeed = 1;
			if (CGameManager.localPlayerInfo != null)
			{
				CGameManager.localPlayerInfo.gameSpeed = actualSpeed;
			}
			if (CUIManager.instance != null)
			{
				CUIManager.instance.SetActiveScreen("HUDScreen");
			}
		}
		CGameManager.GameSpeedChanged(actualSpeed, true);
		// A tutorial module on show as the game starts (patient zero's) holds it paused, as one shown later does.
		if (CGameManager.IsTutorialGame && !string.IsNullOrEmpty(BravoVel.TutorialSystem.GetActiveModuleName()))
		{
			CGameManager.SetPaused(true, true);
		}
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
	}

	#endregion

	#region Game loop

	/// <summary>
	/// Per frame: scales the frame time by the speed into DeltaGameTime, runs a day when a day's
	/// game time has passed, and ends the game once the world says it is over.
	/// </summary>
	public virtual void GameUpdate()
	{
		if (gameState != GameState.InProgress || world == null)
		{
			DeltaGameTime = 0f;
			return;
		}
		DeltaGameTime = Time.deltaTime * Mathf.Max(actualSpeed, 0);
		// What the player's actions made between days (flights, hordes) joins the game at once.
		CollectWorldOutput();

		if (world.gameEnded && world.turnsUntilGameEnd <= 0)
		{
			if (IsReplayActive)
			{
				StopReplay();
			}
			else
			{
				EndGame(EndGameReason.COMPLETE);
			}
			return;
		}

		if (actualSpeed <= 0)
		{
			return;
		}
		dayTimer += DeltaGameTime;
		if (dayTimer < DAY_LENGTH)
		{
			return;
		}
		dayTimer = Mathf.Min(dayTimer - DAY_LENGTH, DAY_LENGTH);
		AdvanceDay();
	}

	/// <summary>One day: the event phase, then the game phase, each with its own seed.</summary>
	protected void AdvanceDay()
	{
		int eventSeed;
		int gameSeed;
		if (IsReplayActive)
		{
			if (replayDayIndex >= replayData.gameSeeds.Count || replayDayIndex >= replayData.eventSeeds.Count)
			{
				StopReplay();
				return;
			}
			eventSeed = replayData.eventSeeds[replayDayIndex];
			gameSeed = replayData.gameSeeds[replayDayIndex];
			replayDayIndex++;
			FireDueReplayEvents();
			TriggerEventUpdate(eventSeed);
			FireDueReplayEvents();
			TriggerGameUpdate(gameSeed);
			return;
		}
		eventSeed = NextSeed();
		replayData.EventTurn(eventSeed);
		TriggerEventUpdate(eventSeed);
		gameSeed = NextSeed();
		replayData.GameTurn(gameSeed);
		TriggerGameUpdate(gameSeed);
	}

	private int NextSeed()
	{
		if (seedGenerator == null)
		{
			seedGenerator = new System.Random(initialGameSeed + (world != null ? world.DiseaseTurn : 0));
		}
		return seedGenerator.Next(1, int.MaxValue);
	}

	/// <summary>The event phase of a day: re-seeds the game and moves the event turn on.</summary>
	public virtual void TriggerEventUpdate(int seed)
	{
		Random.InitState(seed);
		world.eventTurn++;
		if (CurrentLoadedScenario != null)
		{
			GameEvent.UpdateEvents(world, CurrentLoadedScenario.events);
		}
		CollectWorldOutput();
	}

	/// <summary>
	/// The game phase of a day: re-seeds the game, runs the world's turn, records the day's stats,
	/// hands out the turn's achievements and refreshes the map.
	/// </summary>
	public virtual void TriggerGameUpdate(int seed)
	{
		Random.InitState(seed);
		Dictionary<Disease, int> evoPointsBefore = GetEvoPoints();
		world.DoGameUpdate(world.DiseaseTurn + 1);
		ApplyDailyCheats(evoPointsBefore);

		CollectWorldOutput();
		foreach (Disease disease in world.diseases)
		{
			RecordStats(disease);
		}
		if (!CGameManager.IsMultiplayerGame)
		{
			RecordLocalStats();
		}
		UpdateAchievements();
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
	}

	/// <summary>
	/// Takes what the world made since last time: its new vehicles and bubbles join the game's
	/// (the map shows the game's), its news stories go to the news history.
	/// </summary>
	protected void CollectWorldOutput()
	{
		if (world == null)
		{
			return;
		}
		foreach (Vehicle vehicle in world.newVehicles)
		{
			if (!vehicles.Contains(vehicle))
			{
				vehicles.Add(vehicle);
			}
		}
		world.newVehicles.Clear();
		foreach (BonusIcon icon in world.newBonusIcons)
		{
			if (!bonusIcons.Contains(icon))
			{
				bonusIcons.Add(icon);
			}
		}
		world.newBonusIcons.Clear();
		gameHistory.NewsStories.AddRange(world.newsItems);
		world.newsItems.Clear();
	}

	/// <summary>Today's stats of a disease, added to its history.</summary>
	public virtual GameStats RecordStats(Disease forDisease)
	{
		List<GameStats> list;
		if (!gameHistory.GameStats.TryGetValue(forDisease.id, out list))
		{
			list = new List<GameStats>();
			gameHistory.GameStats[forDisease.id] = list;
		}
		GameStats stats = new GameStats(forDisease);
		list.Add(stats);
		return stats;
	}

	/// <summary>Today's stats of every disease in every country.</summary>
	protected void RecordLocalStats()
	{
		foreach (Disease disease in world.diseases)
		{
			foreach (Country country in world.countries)
			{
				LocalDisease local = disease.GetLocalDisease(country);
				if (local == null)
				{
					continue;
				}
				int key = GameHistory.LocalKey(disease.id, country.countryNumber);
				List<LocalGameStats> list;
				if (!gameHistory.LocalGameStats.TryGetValue(key, out list))
				{
					list = new List<LocalGameStats>();
					gameHistory.LocalGameStats[key] = list;
				}
				list.Add(new LocalGameStats(local));
			}
		}
	}

	public List<GameStats> GetHistory(Disease disease)
	{
		List<GameStats> list;
		if (disease != null && gameHistory.GameStats.TryGetValue(disease.id, out list))
		{
			return list;
		}
		return new List<GameStats>();
	}

	public List<LocalGameStats> GetLocalHistory(LocalDisease localDisease)
	{
		List<LocalGameStats> list;
		if (localDisease != null && gameHistory.LocalGameStats.TryGetValue(GameHistory.LocalKey(localDisease.diseaseID, localDisease.countryNumber), out list))
		{
			return list;
		}
		return new List<LocalGameStats>();
	}

	/// <summary>Awards the local player the achievements the world collected this turn.</summary>
	public virtual void UpdateAchievements()
	{
		foreach (EAchievement achievement in world.achievements)
		{
			CGameManager.AwardAchievement(achievement);
		}
		world.ClearAchievements();
	}

	/// <summary>Sets the speed (0 pauses) and tells the listeners.</summary>
	public virtual void SetSpeed(int gameSpeed)
	{
		wantedSpeed = gameSpeed;
		actualSpeed = Mathf.Max(gameSpeed, 0);
		if (CGameManager.localPlayerInfo != null)
		{
			CGameManager.localPlayerInfo.gameSpeed = gameSpeed;
		}
		CGameManager.GameSpeedChanged(actualSpeed, true);
	}

	#endregion

	#region Player actions

	public virtual bool EvolveTech(Technology technology)
	{
		Disease disease = GetMyDisease();
		if (disease == null || technology == null)
		{
			return false;
		}
		if (!disease.CanEvolve(technology) || disease.IsTechEvolved(technology.id) || disease.GetEvolveCost(technology) > disease.evoPoints)
		{
			return false;
		}
		disease.EvolveTech(technology);
		replayData.AddEvent(ReplayData.ReplayEventType.TECH_EVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
		return true;
	}

	public virtual bool DeEvolveTech(Technology technology)
	{
		Disease disease = GetMyDisease();
		if (disease == null || technology == null)
		{
			return false;
		}
		if (!disease.CanDeEvolve(technology) || disease.GetDeEvolveCost(technology) > disease.evoPoints)
		{
			return false;
		}
		disease.DeEvolveTech(technology);
		replayData.AddEvent(ReplayData.ReplayEventType.TECH_DEEVOLVED, world.DiseaseTurn, world.eventTurn, disease, technology.id);
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
		return true;
	}

	/// <summary>
	/// The local player pops a bubble. A bubble that is disappearing can't be popped; a nuke bubble
	/// stays for the launch.
	/// </summary>
	public virtual bool ClickBonusIcon(BonusIcon bonusIcon)
	{
		if (IsReplayActive || bonusIcon == null || hidingBonusIcons.Contains(bonusIcon) || !bonusIcons.Contains(bonusIcon))
		{
			return false;
		}
		Disease disease = GetMyDisease();
		if (!world.ClickBonusIcon(bonusIcon, disease))
		{
			return false;
		}
		if (bonusIcon.type != BonusIcon.EBonusIconType.NUKE)
		{
			bonusIcons.Remove(bonusIcon);
		}
		replayData.AddEvent(ReplayData.ReplayEventType.BONUS_ICON_PRESSED, world.DiseaseTurn, world.eventTurn, disease, bonusIcon.id);
		return true;
	}

	/// <summary>A bubble starts to disappear: from now on it can't be popped.</summary>
	public virtual void StartHideBonusIcon(BonusIcon bonusIcon)
	{
		if (bonusIcon != null && bonusIcons.Contains(bonusIcon))
		{
			hidingBonusIcons.Add(bonusIcon);
		}
	}

	/// <summary>A bubble has gone without being popped.</summary>
	public virtual void HideBonusIcon(BonusIcon bonusIcon)
	{
		bonusIcons.Remove(bonusIcon);
		hidingBonusIcons.Remove(bonusIcon);
		// The disease offers no new DNA bubble while one shows.
		if (bonusIcon != null && bonusIcon.type == BonusIcon.EBonusIconType.DNA && bonusIcon.disease != null)
		{
			bonusIcon.disease.dnaBubbleShowing = false;
		}
	}

	/// <summary>
	/// A vehicle reached its destination (position: where a horde, drone or plane came down): the
	/// world applies what it carries.
	/// </summary>
	public virtual void VehicleArrived(Vehicle vehicle, Vector3? position = null)
	{
		if (vehicle == null || !vehicles.Contains(vehicle))
		{
			return;
		}
		if (position != null)
		{
			vehicle.currentPosition = position;
		}
		world.VehicleArrived(vehicle);
		vehicles.Remove(vehicle);
		CollectWorldOutput();
	}

	/// <summary>A horde left the land and was lost on the way.</summary>
	public void VehicleDisappeared(Vehicle vehicle)
	{
		if (vehicle == null)
		{
			return;
		}
		vehicles.Remove(vehicle);
		if (vehicle.currentCountry != null)
		{
			vehicle.currentCountry.apeHordeMoving = false;
		}
	}

	/// <summary>A drone was shot down over its target.</summary>
	public void DroneDestroyed(Vehicle vehicle)
	{
		if (vehicle == null)
		{
			return;
		}
		vehicles.Remove(vehicle);
	}

	/// <summary>The drone's start point is where it is now.</summary>
	public virtual void DroneSetSpawnPosition(Vehicle vehicle)
	{
		if (vehicle != null && vehicle.sourcePosition != null)
		{
			vehicle.currentPosition = vehicle.sourcePosition;
		}
	}

	/// <summary>
	/// An ape horde (its map object) crossed into another country (null: over the sea): the country
	/// it left no longer has a horde moving through it, the new one has.
	/// </summary>
	public void HordeCountryChange(HordeObject horde, Country country)
	{
		if (horde == null)
		{
			return;
		}
		Country previous;
		if (hordeCountries.TryGetValue(horde, out previous) && previous != null && previous != country)
		{
			previous.apeHordeMoving = false;
		}
		if (country != null)
		{
			country.apeHordeMoving = true;
			hordeCountries[horde] = country;
		}
		else
		{
			hordeCountries.Remove(horde);
		}
	}

	public virtual void CreateUnscheduledFlight(Country fromCountry, Country toCountry, Disease disease, Vector3 sourcePosition, Vector3 endPosition)
	{
		ProcessUnscheduledFlight(disease, fromCountry, toCountry, sourcePosition, endPosition);
	}

	/// <summary>
	/// A plane of infected from a country the disease is in (presetInfected: the count a replay or
	/// the host gives). Returns the infected on board, -1 if the disease can't pay or has no one there.
	/// </summary>
	protected virtual int ProcessUnscheduledFlight(Disease disease, Country fromCountry, Country toCountry, Vector3 sourcePosition, Vector3 endPosition, int presetInfected = -1)
	{
		int cost = CGameManager.GetActiveAbilityCost(EAbilityType.unscheduled_flight, disease);
		LocalDisease local = fromCountry.GetLocalDisease(disease);
		if (disease.evoPoints < cost || local == null || local.allInfected < 1)
		{
			Debug.Log("Unscheduled flight refused: " + disease.name + " points: " + disease.evoPoints + " cost: " + cost);
			return -1;
		}
		disease.SpendEvoPoints(cost);
		int infected = presetInfected >= 0 ? presetInfected : CUtils.IntRand(10, 30);
		infected = (int)Math.Min(infected, local.allInfected);
		Vehicle plane = Vehicle.Create();
		plane.delay = 0;
		plane.type = Vehicle.EVehicleType.Airplane;
		plane.subType = Vehicle.EVehicleSubType.Unscheduled;
		plane.actingDisease = disease;
		plane.SetRoute(fromCountry, toCountry, sourcePosition, endPosition);
		plane.AddInfected(disease, infected);
		world.AddVehicle(plane);
		disease.RecordActiveAbilityUse(EAbilityType.unscheduled_flight);
		if (!IsReplayActive)
		{
			replayData.AddEvent(ReplayData.ReplayEventType.UNSCHEDULED_FLIGHT, world.DiseaseTurn, world.eventTurn, disease, fromCountry.id + ":" + toCountry.id + ":" + infected);
		}
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
		return infected;
	}

	public virtual void CreateNukeLaunch(Country fromCountry, Country toCountry, Disease disease, Vector3 sourcePosition, Vector3 endPosition)
	{
		ProcessNukeLaunch(disease, fromCountry, toCountry, sourcePosition, endPosition);
	}

	/// <summary>A missile from a nuclear country; it strikes when it arrives (CreateNukeStrike).</summary>
	public virtual void ProcessNukeLaunch(Disease disease, Country fromCountry, Country toCountry, Vector3 sourcePosition, Vector3 endPosition)
	{
		Vehicle nuke = Vehicle.Create();
		nuke.delay = 0;
		nuke.type = Vehicle.EVehicleType.Missile;
		nuke.subType = Vehicle.EVehicleSubType.Nuke;
		nuke.actingDisease = disease;
		nuke.SetRoute(fromCountry, toCountry, sourcePosition, endPosition);
		world.AddVehicle(nuke);
		if (!IsReplayActive)
		{
			replayData.AddEvent(ReplayData.ReplayEventType.NUKE_LAUNCH, world.DiseaseTurn, world.eventTurn, disease, fromCountry.id + ":" + toCountry.id);
		}
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
	}

	public virtual void ImmuneShock(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessImmuneShock(countryID, pos, playerSender.disease);
		}
	}

	protected virtual void ProcessImmuneShock(string countryID, Vector3 pos, Disease disease)
	{
		LocalDisease local = PayForAbility(EAbilityType.immune_shock, countryID, disease);
		if (local == null)
		{
			return;
		}
		MPLocalDisease mpLocal = local as MPLocalDisease;
		if (mpLocal != null)
		{
			mpLocal.ImmuneShock();
		}
		else
		{
			(local as CoopLocalDisease)?.ImmuneShock();
		}
		CountryView view = GetCountryView(countryID);
		if (view != null)
		{
			view.ImmuneShockEffect(pos, disease == GetMyDisease());
		}
		RecordAbilityEvent(ReplayData.ReplayEventType.IMMUNE_SHOCK, disease, countryID, pos);
	}

	public virtual void BenignMimic(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessBenignMimic(countryID, pos, playerSender.disease);
		}
	}

	public virtual void ProcessBenignMimic(string countryID, Vector3 pos, Disease disease)
	{
		LocalDisease local = PayForAbility(EAbilityType.benign_mimic, countryID, disease);
		if (local == null)
		{
			return;
		}
		MPLocalDisease mpLocal = local as MPLocalDisease;
		if (mpLocal != null)
		{
			mpLocal.BenignMimic();
		}
		else
		{
			(local as CoopLocalDisease)?.BenignMimic();
		}
		CountryView view = GetCountryView(countryID);
		if (view != null)
		{
			view.BenignMimicEffect(pos, disease == GetMyDisease());
		}
		RecordAbilityEvent(ReplayData.ReplayEventType.BENIGN_MIMIC, disease, countryID, pos);
	}

	public virtual void InfectBoost(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessInfectBoost(countryID, pos, playerSender.disease);
		}
	}

	public virtual void ProcessInfectBoost(string countryID, Vector3 pos, Disease disease)
	{
		LocalDisease local = PayForAbility(EAbilityType.infect_boost, countryID, disease);
		if (local == null)
		{
			return;
		}
		(local as CoopLocalDisease)?.InfectBoost();
		CountryView view = GetCountryView(countryID);
		if (view != null)
		{
			view.InfectBoostEffect(pos, disease == GetMyDisease());
		}
		RecordAbilityEvent(ReplayData.ReplayEventType.INFECT_BOOST, disease, countryID, pos);
	}

	public virtual void LethalBoost(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null)
		{
			ProcessLethalBoost(countryID, pos, playerSender.disease);
		}
	}

	public virtual void ProcessLethalBoost(string countryID, Vector3 pos, Disease disease)
	{
		LocalDisease local = PayForAbility(EAbilityType.lethal_boost, countryID, disease);
		if (local == null)
		{
			return;
		}
		(local as CoopLocalDisease)?.LethalBoost();
		CountryView view = GetCountryView(countryID);
		if (view != null)
		{
			view.LethalBoostEffect(pos, disease == GetMyDisease());
		}
		RecordAbilityEvent(ReplayData.ReplayEventType.LETHAL_BOOST, disease, countryID, pos);
	}

	public virtual void CreateNukeStrike(string countryID, Vector3 pos, IPlayerInfo playerSender)
	{
		if (playerSender != null && playerSender.disease != null)
		{
			ProcessNukeStrike(countryID, pos, playerSender.disease);
		}
	}

	/// <summary>A missile hits: everyone in the country dies, the kills count for the sender.</summary>
	public virtual void ProcessNukeStrike(string countryID, Vector3 pos, Disease disease)
	{
		Country country = world.GetCountry(countryID);
		if (country == null || disease == null)
		{
			return;
		}
		CoopCountry coopCountry = country as CoopCountry;
		if (coopCountry != null)
		{
			coopCountry.NukeStrike(disease);
		}
		else
		{
			foreach (Disease other in world.diseases)
			{
				LocalDisease local = country.GetLocalDisease(other);
				if (local != null && local.allInfected > 0)
				{
					country.TransferPopulation(local.allInfected, Country.EPopulationType.INFECTED, other, Country.EPopulationType.DEAD);
				}
			}
			country.TransferPopulation(country.healthyPopulation, Country.EPopulationType.HEALTHY, disease, Country.EPopulationType.DEAD);
		}
		CountryView view = GetCountryView(countryID);
		if (view != null)
		{
			view.NukeStrikeEffect(pos, disease == GetMyDisease());
		}
		RecordAbilityEvent(ReplayData.ReplayEventType.NUKE_STRIKE, disease, countryID, pos);
	}

	/// <summary>Checks and spends an ability's cost; the disease's local disease in the country, or null.</summary>
	private LocalDisease PayForAbility(EAbilityType type, string countryID, Disease disease)
	{
		Country country = world.GetCountry(countryID);
		if (country == null || disease == null)
		{
			return null;
		}
		int cost = CGameManager.GetActiveAbilityCost(type, disease);
		if (disease.evoPoints < cost)
		{
			Debug.Log(type + " cost failed: " + disease.name + " points: " + disease.evoPoints + " cost: " + cost);
			return null;
		}
		disease.SpendEvoPoints(cost);
		disease.RecordActiveAbilityUse(type);
		return country.GetLocalDisease(disease);
	}

	private void RecordAbilityEvent(ReplayData.ReplayEventType type, Disease disease, string countryID, Vector3 pos)
	{
		if (!IsReplayActive)
		{
			replayData.AddEvent(type, world.DiseaseTurn, world.eventTurn, disease, countryID + ":" + pos.x.ToString(CultureInfo.InvariantCulture) + ":" + pos.y.ToString(CultureInfo.InvariantCulture) + ":" + pos.z.ToString(CultureInfo.InvariantCulture));
		}
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.UpdateInterface();
		}
	}

	private static CountryView GetCountryView(string countryID)
	{
		return CInterfaceManager.instance != null ? CInterfaceManager.instance.GetCountryView(countryID) : null;
	}

	#endregion

	#region Players and colours

	/// <summary>The local player's disease (the only one in single player).</summary>
	public virtual Disease GetMyDisease()
	{
		IPlayerInfo player = CGameManager.localPlayerInfo;
		if (player != null && player.disease != null)
		{
			return player.disease;
		}
		return world != null && world.diseases.Count > 0 ? world.diseases[0] : null;
	}

	/// <summary>The other player's disease (null with a single disease).</summary>
	public virtual Disease GetTheirDisease()
	{
		return GetOtherDisease(GetMyDisease());
	}

	public virtual Disease GetOtherDisease(Disease d)
	{
		if (world == null)
		{
			return null;
		}
		return world.diseases.Find(a => a != d);
	}

	/// <summary>
	/// Whether the local player sees the infected in a country: always in single player and co-op;
	/// in versus only where its own disease is (or starts), or at the rival's start with the gene
	/// that shows it.
	/// </summary>
	public bool CanSeeDots(Country country)
	{
		if (country == null)
		{
			return false;
		}
		if (!CGameManager.IsVersusMPGame)
		{
			return true;
		}
		Disease mine = GetMyDisease();
		if (mine == null)
		{
			return true;
		}
		if (mine.nexus == country || mine.secondNexus == country)
		{
			return true;
		}
		LocalDisease local = country.GetLocalDisease(mine);
		if (local != null && local.allInfected > 0)
		{
			return true;
		}
		MPLocalDisease mpLocal = local as MPLocalDisease;
		CoopLocalDisease coopLocal = local as CoopLocalDisease;
		if ((mpLocal != null && mpLocal.isVisible) || (coopLocal != null && coopLocal.isVisible))
		{
			return true;
		}
		Disease theirs = GetTheirDisease();
		return mine.nexusVisibility && theirs != null && theirs.nexus == country;
	}

	public DiseaseColourSet GetColourSet(int diseaseID)
	{
		Disease disease = world != null ? world.GetDisease(diseaseID) : null;
		if (disease == null)
		{
			EnsureColourSets();
			return diseaseColourSets[Mathf.Abs(diseaseID) % diseaseColourSets.Length];
		}
		return GetColourSet(disease);
	}

	/// <summary>The colours of a disease: by its type's palette, the local player's first.</summary>
	public virtual DiseaseColourSet GetColourSet(Disease disease)
	{
		EnsureColourSets();
		int index = 0;
		Disease mine = GetMyDisease();
		if (disease != mine && disease != null)
		{
			index = disease.id;
			if (index == 0 && mine != null)
			{
				index = mine.id;
			}
		}
		DiseaseColourSet[] sets = diseaseColourSets;
		if (disease != null)
		{
			switch (disease.diseaseType)
			{
			case Disease.EDiseaseType.NECROA:
				sets = zombieDiseaseColourSets;
				break;
			case Disease.EDiseaseType.NEURAX:
				sets = neuraxDiseaseColourSets;
				break;
			case Disease.EDiseaseType.SIMIAN_FLU:
				sets = simianDiseaseColourSets;
				break;
			case Disease.EDiseaseType.VAMPIRE:
				sets = vampireDiseaseColourSets;
				break;
			case Disease.EDiseaseType.CURE:
				sets = cureDiseaseColourSets;
				break;
			}
		}
		return sets[Mathf.Abs(index) % sets.Length];
	}

	/// <summary>
	/// The palettes come from the scene; a palette the scene left empty gets a plain one (red for
	/// the local player, blue for the other), so every lookup finds colours.
	/// </summary>
	protected void EnsureColourSets()
	{
		diseaseColourSets = PlainColourSets(diseaseColourSets);
		zombieDiseaseColourSets = PlainColourSets(zombieDiseaseColourSets);
		neuraxDiseaseColourSets = PlainColourSets(neuraxDiseaseColourSets);
		simianDiseaseColourSets = PlainColourSets(simianDiseaseColourSets);
		vampireDiseaseColourSets = PlainColourSets(vampireDiseaseColourSets);
		cureDiseaseColourSets = PlainColourSets(cureDiseaseColourSets);
	}

	private static DiseaseColourSet[] PlainColourSets(DiseaseColourSet[] sets)
	{
		if (sets != null && sets.Length > 0)
		{
			return sets;
		}
		return new DiseaseColourSet[] { PlainColourSet(new Color(0.8f, 0.1f, 0.1f)), PlainColourSet(new Color(0.1f, 0.3f, 0.9f)) };
	}

	private static DiseaseColourSet PlainColourSet(Color colour)
	{
		DiseaseColourSet set = new DiseaseColourSet();
		set.colours = new Color[] { colour };
		set.ratios = new int[] { 1 };
		set.lineColour = colour;
		set.infectedColour = colour;
		set.deadColour = new Color(0.15f, 0.15f, 0.15f);
		set.deadParticleColour = new Color(0.3f, 0.3f, 0.3f);
		return set;
	}

	#endregion

	#region Chat

	/// <summary>Adds a message to the game's chat (player null: a message from the game).</summary>
	public void AddChatMessage(IPlayerInfo player, string message)
	{
		ChatEntry entry = new ChatEntry();
		entry.id = chatHistory.Count;
		entry.player = player;
		entry.message = message;
		entry.createdAt = Time.time;
		chatHistory.Add(entry);
		if (onChatAdded != null)
		{
			onChatAdded(entry);
		}
	}

	/// <summary>Sends a chat message to the other players; a local game has none to send to.</summary>
	public virtual void SendChat(string message)
	{
		Debug.Log("Chat (local game, not sent): " + message);
	}

	public void SetChatMute(bool muted)
	{
		isChatMuted = muted;
	}

	#endregion

	#region End of the game

	/// <summary>
	/// Ends the game once: stops the clock, decides the result, records the player's stats and
	/// unlocks, and shows the result screen.
	/// </summary>
	public virtual void EndGame(EndGameReason reason)
	{
		if (IsReplayActive)
		{
			StopReplay();
			return;
		}
		if (gameState == GameState.EndGame)
		{
			return;
		}
		gameState = GameState.EndGame;
		endGameReason = reason;
		actualSpeed = 0;
		DeltaGameTime = 0f;
		CGameManager.GameSpeedChanged(0, true);
		CGameManager.RecordGameTimeEnd();

		CUIManager.Unlock unlock = new CUIManager.Unlock();
		unlock.gameType = CGameManager.gameType;
		if (world == null)
		{
			return;
		}

		EndGameResult result = GetEndGameResult(reason);
		world.gameEndResult = result;
		// A versus game cut short (the other player left, the connection was lost) is recorded
		// too: MultiplayerGame.RecordGameResult decides whether it counts.
		if (reason == EndGameReason.COMPLETE || CGameManager.IsVersusMPGame)
		{
			RecordGameResult(GetMyDisease(), unlock);
		}
		if (reason == EndGameReason.COMPLETE)
		{
			SubmitScore(GetMyDisease());
		}
		if (CNetworkManager.network != null)
		{
			CNetworkManager.network.SaveLocalPlayerData();
		}
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.EndGame(CGameManager.gameType, world.gameWon, world.winner, result, unlock);
		}
	}

	/// <summary>
	/// A finished game ends with the world dead (the disease won, or the cure lost) or the disease
	/// cured; a game cut short ends resigned or disconnected.
	/// </summary>
	protected virtual EndGameResult GetEndGameResult(EndGameReason reason)
	{
		switch (reason)
		{
		case EndGameReason.OPPONENT_LEFT:
			return EndGameResult.Resigned;
		case EndGameReason.DESYNC:
		case EndGameReason.LOST_CONNECTION:
			return EndGameResult.Disconnected;
		}
		Disease disease = GetMyDisease();
		if (disease == null)
		{
			return world.gameEndResult;
		}
		if (disease.diseaseType == Disease.EDiseaseType.CURE || disease.diseaseType == Disease.EDiseaseType.CURETUTORIAL)
		{
			return world.gameWon ? EndGameResult.Cured : EndGameResult.Dead;
		}
		if (world.gameWon)
		{
			return EndGameResult.Dead;
		}
		return disease.cureFlag || disease.cureCompletePercent >= 1f ? EndGameResult.Cured : EndGameResult.Dead;
	}

	/// <summary>
	/// Puts a finished single player game on its board (IScores.GetLeaderboardName of its mode),
	/// which keeps the player's best: a won speed run its days (the turn it was won on) on the
	/// disease type's board; a classic game the disease's score on the disease type's board, a
	/// cure game on the board of the disease it fought, an official scenario on the scenario's.
	/// </summary>
	protected void SubmitScore(Disease disease)
	{
		if (disease == null)
		{
			return;
		}
		bool won = world.gameWon && (world.winner == null || world.winner == disease);
		long score = disease.GetScore(won, CurrentLoadedScenario != null);
		string board;
		switch (CGameManager.gameType)
		{
		case GameType.SpeedRun:
			if (!won)
			{
				return;
			}
			board = IScores.GetLeaderboardName(GameType.SpeedRun, disease.diseaseType);
			score = world.DiseaseTurn;
			break;
		case GameType.Classic:
			board = IScores.GetLeaderboardName(GameType.Classic, disease.diseaseType);
			break;
		case GameType.Cure:
			board = IScores.GetLeaderboardName(GameType.Cure, SetupParameters.cureScenarioDiseaseType);
			break;
		case GameType.Official:
			if (CurrentLoadedScenario == null || CurrentLoadedScenario.scenarioInformation == null)
			{
				return;
			}
			board = IScores.GetLeaderboardName(GameType.Official, CurrentLoadedScenario.scenarioInformation.id);
			break;
		default:
			return;
		}
		CGameManager.scores.SubmitScore(board, score);
	}

	/// <summary>The local player's records of a finished game; the game type decides what it records.</summary>
	protected virtual void RecordGameResult(Disease disease, CUIManager.Unlock unlock)
	{
	}

	#endregion

	#region Saves

	/// <summary>Saves the game in a slot (0: a new slot); the metadata names the slot used.</summary>
	public virtual ISaves.SaveMetaData SaveGame(int slotID)
	{
		ISaves.SaveMetaData meta = new ISaves.SaveMetaData();
		meta.gameType = CGameManager.gameType;
		meta.difficulty = Difficulty;
		meta.isDiseaseX = CGameManager.usingDiseaseX;
		meta.date = DateTime.Now;
		meta.scenario = CurrentLoadedScenario != null && CurrentLoadedScenario.scenarioInformation != null ? CurrentLoadedScenario.scenarioInformation.id : null;
		Disease disease = GetMyDisease();
		if (disease != null)
		{
			meta.diseaseType = disease.diseaseType;
			meta.diseaseName = disease.name;
			meta.curePercent = Mathf.FloorToInt(disease.cureCompletePercent * 100f);
			if (world.totalPopulation > 0)
			{
				meta.deadPercent = (int)(100L * disease.totalDead / world.totalPopulation);
				meta.infectedPercent = (int)(100L * disease.totalInfected / world.totalPopulation);
			}
		}
		meta.valid = true;
		meta.saveSlot = CGameManager.saves.WriteGame(slotID, meta, GetSerializedGameState());
		return meta;
	}

	/// <summary>The whole game as text (GameSerializer's format).</summary>
	public virtual string GetSerializedGameState()
	{
		return GameSerializer.Save(this, world, gameHistory, GetGameTime(), false);
	}

	/// <summary>Seconds of play, this session and the sessions before it.</summary>
	protected int GetGameTime()
	{
		return previousGameTime + Mathf.FloorToInt(Time.realtimeSinceStartup - timeGameSessionStarted);
	}

	public virtual void RecoverGameState(string fromState, string replayState)
	{
		if (!string.IsNullOrEmpty(fromState))
		{
			LoadGameState(fromState, replayState);
		}
	}

	/// <summary>
	/// Puts a saved state (GetSerializedGameState) into the game, with the recorded replay if
	/// given. Countries come from the world's data first; the state fills them in.
	/// </summary>
	public void LoadGameState(string state, string replayState)
	{
		if (world == null)
		{
			BuildWorld();
		}
		if (availableGenes.Count == 0)
		{
			LoadGenes();
		}
		if (Abilities.Count == 0)
		{
			LoadAbilities();
		}
		if (!string.IsNullOrEmpty(replayState))
		{
			replayData = new ReplayData();
			GameSerializer.UnserializeReplay(replayData, replayState);
		}
		List<Vehicle> loadedVehicles = vehicles;
		List<BonusIcon> loadedIcons = bonusIcons;
		DiseaseSimulator simulator = diseaseSimulator;
		int gameTime;
		int seed;
		GameSerializer.LoadGame(state, world, replayData, gameHistory, availableGenes, ref loadedVehicles, ref loadedIcons, ref simulator, out gameTime, out seed);
		vehicles = loadedVehicles;
		bonusIcons = loadedIcons;
		diseaseSimulator = simulator;
		foreach (Disease disease in world.diseases)
		{
			RestoreTechnologies(disease);
		}
		previousGameTime = gameTime;
		initialGameSeed = seed;
		seedGenerator = new System.Random(seed + world.DiseaseTurn);

		// Players keep their disease when the state updated it in place, otherwise they take the
		// loaded disease with the same id (the first one in single player).
		IPlayerInfo player = CGameManager.localPlayerInfo;
		if (player != null && (player.disease == null || !world.diseases.Contains(player.disease)))
		{
			Disease loaded = player.disease != null ? world.diseases.Find(d => d.id == player.disease.id) : null;
			player.disease = loaded ?? (world.diseases.Count > 0 ? world.diseases[0] : null);
		}
		if (player != null && CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.localPlayerDisease = player.disease;
		}
	}

	/// <summary>
	/// A disease the loader made (not set up as a new one) takes its type's traits, as a new
	/// disease of the type gets them; the save says which are evolved and which locked, and where
	/// the shuffle cheats put them.
	/// </summary>
	private void RestoreTechnologies(Disease disease)
	{
		if (disease.technologies.Count > 0)
		{
			return;
		}
		Disease fresh = world.CreateDisease();
		if (fresh == null)
		{
			return;
		}
		fresh.diseaseType = disease.diseaseType;
		fresh.difficulty = disease.difficulty;
		fresh.Initialise();
		disease.technologies = fresh.technologies;
		foreach (Technology tech in disease.technologies)
		{
			int place;
			if (disease.shuffleMap != null && disease.shuffleMap.TryGetValue(tech.id, out place))
			{
				tech.gridPosition = place;
			}
			if (disease.shuffleStartMap != null && disease.shuffleStartMap.TryGetValue(tech.id, out place))
			{
				tech.startPoint = place;
			}
			if (disease.hasInitialTechLock)
			{
				tech.eventLocked = disease.initialTechLock.Contains(tech.id);
			}
			if (disease.hasInitialTechPadlock)
			{
				tech.padlocked = disease.initialTechPadlock.Contains(tech.id);
			}
		}
	}

	/// <summary>A loaded game goes on from where it was saved, at speed 1.</summary>
	public void ResumeLoadedGame()
	{
		gameState = GameState.InProgress;
		timeGameSessionStarted = Time.realtimeSinceStartup;
		dayTimer = 0f;
		actualSpeed = wantedSpeed = 1;
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.SetPortRendererState(true);
			CInterfaceManager.instance.InitialiseCountryViews();
			CInterfaceManager.instance.UpdateInterface();
		}
		if (CUIManager.instance != null)
		{
			CUIManager.instance.SetActiveScreen("HUDScreen");
		}
		CGameManager.GameSpeedChanged(actualSpeed, true);
	}

	#endregion

	#region Replay

	/// <summary>
	/// Plays the recorded game again from its start: a new world with the same diseases and start
	/// countries, the recorded seeds day by day, and the players' actions at the turns they came.
	/// </summary>
	public virtual void ReplayGame()
	{
		if (!HasReplayData)
		{
			return;
		}
		List<ReplayData.DiseaseParameters> parameters = new List<ReplayData.DiseaseParameters>(replayData.diseases);
		Dictionary<IPlayerInfo, int> playerDiseases = new Dictionary<IPlayerInfo, int>();
		foreach (IPlayerInfo player in CGameManager.Players())
		{
			if (player.disease != null)
			{
				playerDiseases[player] = player.disease.id;
			}
		}

		bonusIcons.Clear();
		vehicles.Clear();
		hidingBonusIcons.Clear();
		hordeCountries.Clear();
		gameHistory = new GameHistory();
		BonusIcon.ResetCounter(replayData.bonusIconCounter);
		Vehicle.ResetCounter(replayData.vehicleCounter);
		BuildWorld();
		IsReplayActive = true;
		replayDayIndex = 0;
		replayEventIndex = 0;
		gameState = GameState.ChoosingCountry;

		foreach (ReplayData.DiseaseParameters p in parameters)
		{
			Disease disease = world.CreateDisease();
			disease.name = p.name;
			disease.diseaseName = p.name;
			disease.difficulty = p.difficulty;
			disease.cheatFlags = p.cheatFlags;
			disease.diseaseType = p.diseaseType;
			world.AddDisease(disease);
			disease.id = p.diseaseID;
			CreateLocalDiseases(disease);
			disease.Initialise();
			foreach (KeyValuePair<IPlayerInfo, int> pair in playerDiseases)
			{
				if (pair.Value == p.diseaseID)
				{
					pair.Key.disease = disease;
				}
			}
			Country nexus = world.GetCountry(p.nexusID);
			if (nexus != null)
			{
				nexus.initialSpawnPosition = p.initialSpawnPosition;
				world.SetNexus(disease, nexus);
			}
			Country secondNexus = world.GetCountry(p.secondNexusID);
			if (secondNexus != null)
			{
				disease.secondNexus = secondNexus;
			}
		}
		if (replayData.geneStore.Count == 0 && replayData.genes != null)
		{
			Disease mine = GetMyDisease();
			if (mine != null)
			{
				mine.ApplyGenes(availableGenes.FindAll(g => Array.IndexOf(replayData.genes, g.id) >= 0).ToArray());
			}
		}
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.localPlayerDisease = GetMyDisease();
			CInterfaceManager.instance.InitialiseCountryViews();
		}
		StartGame();
	}

	/// <summary>The replay has played every recorded day: the clock stops.</summary>
	protected void StopReplay()
	{
		actualSpeed = 0;
		DeltaGameTime = 0f;
		gameState = GameState.EndGame;
		CGameManager.GameSpeedChanged(0, true);
	}

	/// <summary>Fires the recorded actions that came before or at the world's current turns.</summary>
	private void FireDueReplayEvents()
	{
		List<ReplayData.ReplayEvent> events = replayData.replayEvents;
		while (replayEventIndex < events.Count)
		{
			ReplayData.ReplayEvent e = events[replayEventIndex];
			if (e.turn > world.DiseaseTurn || (e.turn == world.DiseaseTurn && e.eventTurn > world.eventTurn))
			{
				break;
			}
			replayEventIndex++;
			FireReplayEvent(e);
		}
	}

	/// <summary>Replays one recorded action.</summary>
	protected virtual void FireReplayEvent(ReplayData.ReplayEvent replayEvent)
	{
		Disease disease = world.GetDisease(replayEvent.diseaseID);
		string[] parts = string.IsNullOrEmpty(replayEvent.param) ? new string[0] : replayEvent.param.Split(':');
		switch (replayEvent.type)
		{
		case ReplayData.ReplayEventType.BONUS_ICON_PRESSED:
		{
			BonusIcon icon = bonusIcons.Find(a => a.id == replayEvent.id);
			if (icon != null && disease != null && world.ClickBonusIcon(icon, disease))
			{
				if (icon.type != BonusIcon.EBonusIconType.NUKE)
				{
					bonusIcons.Remove(icon);
				}
				if (CInterfaceManager.instance != null)
				{
					CInterfaceManager.instance.ForceClickBonus(icon, disease);
				}
			}
			break;
		}
		case ReplayData.ReplayEventType.TECH_EVOLVED:
		case ReplayData.ReplayEventType.TECH_DEEVOLVED:
		{
			Technology technology = disease != null ? disease.GetTechnology(replayEvent.param) : null;
			if (technology != null)
			{
				if (replayEvent.type == ReplayData.ReplayEventType.TECH_EVOLVED)
				{
					disease.EvolveTech(technology);
				}
				else
				{
					disease.DeEvolveTech(technology);
				}
			}
			break;
		}
		case ReplayData.ReplayEventType.EVO_POINTS:
			if (disease != null)
			{
				disease.evoPoints += replayEvent.id;
			}
			break;
		case ReplayData.ReplayEventType.DNA_POINTS_GAINED:
			if (disease != null)
			{
				disease.dnaPointsGained += replayEvent.id;
			}
			break;
		case ReplayData.ReplayEventType.UNSCHEDULED_FLIGHT:
			if (disease != null && parts.Length >= 3)
			{
				Country from = world.GetCountry(parts[0]);
				Country to = world.GetCountry(parts[1]);
				if (from != null && to != null)
				{
					ProcessUnscheduledFlight(disease, from, to, CountryPosition(from), CountryPosition(to), int.Parse(parts[2]));
				}
			}
			break;
		case ReplayData.ReplayEventType.NUKE_LAUNCH:
			if (disease != null && parts.Length >= 2)
			{
				Country from = world.GetCountry(parts[0]);
				Country to = world.GetCountry(parts[1]);
				if (from != null && to != null)
				{
					ProcessNukeLaunch(disease, from, to, CountryPosition(from), CountryPosition(to));
				}
			}
			break;
		case ReplayData.ReplayEventType.IMMUNE_SHOCK:
		case ReplayData.ReplayEventType.BENIGN_MIMIC:
		case ReplayData.ReplayEventType.INFECT_BOOST:
		case ReplayData.ReplayEventType.LETHAL_BOOST:
		case ReplayData.ReplayEventType.NUKE_STRIKE:
			if (disease != null && parts.Length >= 4)
			{
				Vector3 pos = new Vector3(float.Parse(parts[1], CultureInfo.InvariantCulture), float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture));
				switch (replayEvent.type)
				{
				case ReplayData.ReplayEventType.IMMUNE_SHOCK:
					ProcessImmuneShock(parts[0], pos, disease);
					break;
				case ReplayData.ReplayEventType.BENIGN_MIMIC:
					ProcessBenignMimic(parts[0], pos, disease);
					break;
				case ReplayData.ReplayEventType.INFECT_BOOST:
					ProcessInfectBoost(parts[0], pos, disease);
					break;
				case ReplayData.ReplayEventType.LETHAL_BOOST:
					ProcessLethalBoost(parts[0], pos, disease);
					break;
				default:
					ProcessNukeStrike(parts[0], pos, disease);
					break;
				}
			}
			break;
		case ReplayData.ReplayEventType.ZOMBIE_HORDE:
		case ReplayData.ReplayEventType.NEURAX_PLANE:
			if (disease != null && parts.Length >= 3)
			{
				Country from = world.GetCountry(parts[0]);
				Country to = world.GetCountry(parts[1]);
				if (from != null && to != null)
				{
					World.EAbilityType ability = replayEvent.type == ReplayData.ReplayEventType.ZOMBIE_HORDE ? World.EAbilityType.zombie_horde : World.EAbilityType.neurax;
					world.UseActiveAbility(ability, disease, new Vector3[] { CountryPosition(from), CountryPosition(to) }, new Country[] { from, to }, int.Parse(parts[2]));
				}
			}
			break;
		default:
			// Log lines only tell what happened.
			break;
		}
	}

	/// <summary>Where a country is on the map (its view), for actions replayed without a position.</summary>
	private static Vector3 CountryPosition(Country country)
	{
		CountryView view = GetCountryView(country.id);
		return view != null ? view.transform.position : (country.initialSpawnPosition ?? Vector3.zero);
	}

	#endregion

	#region Data files

	/// <summary>Applies "key:value" lines (as a scenario's disease data holds them) to an object.</summary>
	protected internal static void ApplyDataText(object target, string text)
	{
		foreach (string raw in text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n'))
		{
			string line = raw.Trim();
			int colon = line.IndexOf(':');
			if (line.Length == 0 || line.StartsWith("#") || colon < 1)
			{
				continue;
			}
			ApplyDataValue(target, line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
		}
	}

	/// <summary>
	/// Sets the public field or property a data key names (as written, or snake_case as camelCase:
	/// aa_title is aaTitle) from its text; unknown keys and values that don't convert are skipped.
	/// </summary>
	protected internal static bool ApplyDataValue(object target, string key, string value)
	{
		MemberInfo member = FindDataMember(target.GetType(), key);
		if (member == null)
		{
			return false;
		}
		object converted;
		if (!TryConvert(value, MemberType(member), out converted))
		{
			return false;
		}
		try
		{
			SetMemberValue(target, member, converted);
			return true;
		}
		catch (Exception e)
		{
			Debug.LogWarning("Data value " + key + "=" + value + " not set on " + target.GetType().Name + ": " + e.Message);
			return false;
		}
	}

	private static MemberInfo FindDataMember(Type type, string key)
	{
		foreach (string name in new string[] { key, SnakeToCamel(key) })
		{
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null && !field.IsInitOnly)
			{
				return field;
			}
			PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
			{
				return property;
			}
		}
		return null;
	}

	private static string SnakeToCamel(string key)
	{
		string[] parts = key.Split('_');
		string result = parts[0];
		for (int i = 1; i < parts.Length; i++)
		{
			if (parts[i].Length > 0)
			{
				result += char.ToUpperInvariant(parts[i][0]) + parts[i].Substring(1);
			}
		}
		return result;
	}

	private static Type MemberType(MemberInfo member)
	{
		FieldInfo field = member as FieldInfo;
		return field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
	}

	private static void SetMemberValue(object target, MemberInfo member, object value)
	{
		FieldInfo field = member as FieldInfo;
		if (field != null)
		{
			field.SetValue(target, value);
		}
		else
		{
			((PropertyInfo)member).SetValue(target, value, null);
		}
	}

	private static bool TryConvert(string value, Type type, out object converted)
	{
		converted = null;
		Type underlying = Nullable.GetUnderlyingType(type) ?? type;
		try
		{
			if (underlying == typeof(string))
			{
				converted = value;
			}
			else if (underlying == typeof(bool))
			{
				converted = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase) || value.Equals("yes", StringComparison.OrdinalIgnoreCase);
			}
			else if (underlying.IsEnum)
			{
				converted = Enum.Parse(underlying, value, true);
			}
			else if (underlying.IsPrimitive || underlying == typeof(decimal))
			{
				converted = Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
			}
			else if (underlying == typeof(List<string>))
			{
				List<string> list = new List<string>();
				foreach (string item in value.Split(','))
				{
					if (item.Trim().Length > 0)
					{
						list.Add(item.Trim());
					}
				}
				converted = list;
			}
			else
			{
				return false;
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	#endregion
}
