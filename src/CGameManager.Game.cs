using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game part of CGameManager: creating, loading and clearing the running game, pausing and its
/// speed, the date, the setup tables (disease types, difficulties, game types, their localisation
/// keys and sprites), scenarios, achievements and scores.
/// </summary>
public static partial class CGameManager
{
	/// <summary>The leaderboards and the player's own scores.</summary>
	public static IScores scores = new IScores();

	/// <summary>Tells the speed-driven effects that the game's speed changed.</summary>
	public static event Action onGameSpeedChange;

	/// <summary>The disease types of the classic game, in the order the setup lists (and unlocks) them.</summary>
	public static Disease.EDiseaseType[] ActiveDiseases =
	{
		Disease.EDiseaseType.BACTERIA,
		Disease.EDiseaseType.VIRUS,
		Disease.EDiseaseType.FUNGUS,
		Disease.EDiseaseType.PARASITE,
		Disease.EDiseaseType.PRION,
		Disease.EDiseaseType.NANO_VIRUS,
		Disease.EDiseaseType.BIO_WEAPON,
		Disease.EDiseaseType.NEURAX,
		Disease.EDiseaseType.NECROA,
		Disease.EDiseaseType.SIMIAN_FLU,
		Disease.EDiseaseType.VAMPIRE,
		Disease.EDiseaseType.FAKE_NEWS
	};

	/// <summary>The diseases a cure game can fight, Disease X (the player's own values) last.</summary>
	public static Disease.EDiseaseType[] ActiveDiseases_Cure =
	{
		Disease.EDiseaseType.BACTERIA,
		Disease.EDiseaseType.VIRUS,
		Disease.EDiseaseType.FUNGUS,
		Disease.EDiseaseType.PARASITE,
		Disease.EDiseaseType.PRION,
		Disease.EDiseaseType.NANO_VIRUS,
		Disease.EDiseaseType.BIO_WEAPON,
		Disease.EDiseaseType.DISEASEX
	};

	/// <summary>The difficulty ids (scenarios name them), easiest first; the index is the difficulty.</summary>
	public static List<string> Difficulties = new List<string> { "casual", "normal", "brutal", "mega_brutal" };

	/// <summary>Localisation keys of the difficulties' names, by difficulty.</summary>
	public static string[] DifficultyNames = { "FE_Difficulty_Casual", "FE_Difficulty_Normal", "FE_Difficulty_Brutal", "FE_Difficulty_Mega_Brutal" };

	/// <summary>
	/// Localisation keys of the difficulties' descriptions: the text's first line describes, each
	/// line after is a bullet point.
	/// </summary>
	public static string[] DifficultyDescriptions = { "FE_Difficulty_Casual_Description", "FE_Difficulty_Normal_Description", "FE_Difficulty_Brutal_Description", "FE_Difficulty_Mega_Brutal_Description" };

	/// <summary>Localisation keys of the cure game's difficulty descriptions.</summary>
	public static string[] CureDifficultyLabel = { "FE_Cure_Difficulty_Casual_Description", "FE_Cure_Difficulty_Normal_Description", "FE_Cure_Difficulty_Brutal_Description", "FE_Cure_Difficulty_Mega_Brutal_Description" };

	/// <summary>Localisation keys of the cure game's difficulty bullet points, three a difficulty.</summary>
	public static List<string[]> CureDifficultyBullets = new List<string[]>
	{
		Bullets("FE_Cure_Difficulty_Casual_Bullet_"),
		Bullets("FE_Cure_Difficulty_Normal_Bullet_"),
		Bullets("FE_Cure_Difficulty_Brutal_Bullet_"),
		Bullets("FE_Cure_Difficulty_Mega_Brutal_Bullet_")
	};

	/// <summary>Localisation keys of the game types' names.</summary>
	public static Dictionary<IGame.GameType, string> GameTypeNames = new Dictionary<IGame.GameType, string>
	{
		{ IGame.GameType.Invalid, "FE_Game_Mode_Invalid" },
		{ IGame.GameType.Classic, "FE_Game_Mode_Classic" },
		{ IGame.GameType.SpeedRun, "FE_Game_Mode_Speed_Run" },
		{ IGame.GameType.Official, "FE_Game_Mode_Official_Scenarios" },
		{ IGame.GameType.Custom, "FE_Game_Mode_Custom_Scenarios" },
		{ IGame.GameType.Tutorial, "FE_Help_Tutorial" },
		{ IGame.GameType.Cure, "FE_Game_Mode_Cure" },
		{ IGame.GameType.CureTutorial, "FE_Game_Mode_Cure_Tutorial" },
		{ IGame.GameType.VersusMP, "MP_Game_Mode_Versus" },
		{ IGame.GameType.CoopMP, "MP_Game_Mode_Coop" }
	};

	/// <summary>Localisation keys of the gene categories' names.</summary>
	public static Dictionary<Gene.EGeneCategory, string> GeneCategoryNames = KeysFor<Gene.EGeneCategory>("FE_Gene_Category_");

	/// <summary>Localisation keys of the diseases' descriptions on the setup screen.</summary>
	public static Dictionary<Disease.EDiseaseType, string> DiseaseDescriptions = KeysFor<Disease.EDiseaseType>("FE_Disease_Description_");

	/// <summary>Localisation keys of the hint on a locked disease ("%s" is the disease's name).</summary>
	public static Dictionary<Disease.EDiseaseType, string> DiseaseDescriptionLocked = KeysFor<Disease.EDiseaseType>("FE_Disease_Locked_");

	/// <summary>Localisation keys of the cure game's disease descriptions.</summary>
	public static Dictionary<Disease.EDiseaseType, string> CureDiseaseDescriptions = KeysFor<Disease.EDiseaseType>("FE_Cure_Disease_Description_");

	/// <summary>Localisation keys of the cure game's hint on a locked disease.</summary>
	public static Dictionary<Disease.EDiseaseType, string> CureDiseaseDescriptionLocked = KeysFor<Disease.EDiseaseType>("FE_Cure_Disease_Locked_");

	/// <summary>Localisation keys of the months, January first.</summary>
	public static List<string> Months = new List<string> { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };

	/// <summary>The official scenarios, by id (the SP_Scenario_ stats name them).</summary>
	private static readonly string[] OfficialScenarioIds =
	{
		"black_death", "created_equal", "global_warming", "golden_age", "ice_age", "mirror_earth", "pirate_plague",
		"shut_down_everything", "smallpox", "sovereign_default", "swine_flu", "volcanic_ash", "who_cares", "xenophobia",
		"artificial_organs", "frozen_virus", "nipah_virus", "unknown_origin", "christmas_spirit", "teleportation"
	};

	/// <summary>The scenarios open from the start; finishing one opens them all.</summary>
	public static List<string> DefaultScenarios = new List<string> { "black_death", "swine_flu", "smallpox" };

	private static List<ScenarioInformation> officialScenarios;

	/// <summary>Set by SetPaused: the speed to go back to, and whether the tutorial holds the pause.</summary>
	private static int speedBeforePause;

	private static bool pausedByTutorial;

	/// <summary>The disease type being timed (RecordGameTimeStart), and since when.</summary>
	private static Disease.EDiseaseType? timedDiseaseType;

	private static float timedSince;

	#region The running game

	/// <summary>
	/// A new game of the current gameType: the game component, its world and setup, then the setup
	/// screen (the cure game's for cure games; the tutorials' callers open it themselves).
	/// </summary>
	public static void CreateGame(Scenario scenario, Disease.EDiseaseType diseaseType)
	{
		InitialiseGame(gameType);
		game.CreateGame(scenario, diseaseType);
		if (CUIManager.instance != null && !IsTutorialGame)
		{
			CUIManager.instance.SetActiveScreen(IsCureGame ? "GameSetupScreen_Cure" : "GameSetupScreen");
		}
	}

	/// <summary>
	/// Replaces the running game with a new, empty one of the type: a MultiplayerGame for versus, a
	/// CooperativeGame for co-op, a StandardGame otherwise.
	/// </summary>
	public static void InitialiseGame(IGame.GameType type)
	{
		ClearGame();
		gameType = type;
		GameObject gameObject = new GameObject("Game");
		if (type == IGame.GameType.VersusMP)
		{
			game = gameObject.AddComponent<MultiplayerGame>();
		}
		else if (type == IGame.GameType.CoopMP)
		{
			game = gameObject.AddComponent<CooperativeGame>();
		}
		else
		{
			game = gameObject.AddComponent<StandardGame>();
		}
		game.Initialise();
	}

	/// <summary>Ends the running game's life: its world, its map objects and its component.</summary>
	public static void ClearGame()
	{
		RecordGameTimeEnd();
		speedBeforePause = 0;
		pausedByTutorial = false;
		pausePopup = false;
		usingDiseaseX = false;
		if (game == null)
		{
			return;
		}
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.Cleanup();
		}
		if (game.world != null)
		{
			game.world.Clear();
			if (World.instance == game.world)
			{
				World.instance = null;
			}
		}
		foreach (IPlayerInfo player in Players())
		{
			player.disease = null;
		}
		// The network games' figures of each disease are kept for that game's diseases only.
		MPPlayerData.Clear();
		UnityEngine.Object.Destroy(game.gameObject);
		game = null;
		if (onGameSpeedChange != null)
		{
			onGameSpeedChange();
		}
	}

	/// <summary>
	/// Loads the game saved in a slot and goes on playing it. False if the slot holds no game or the
	/// game can't be read; bFile is true once a saved game was loaded.
	/// </summary>
	public static bool LoadGame(int slot, ref bool bFile)
	{
		ISaves.SaveMetaData meta = saves.GetSavedGames().Find(m => m.saveSlot == slot);
		string data = saves.ReadGame(slot);
		if (meta == null || !meta.valid || string.IsNullOrEmpty(data))
		{
			return false;
		}
		gameType = meta.gameType;
		InitialiseGame(meta.gameType);
		usingDiseaseX = meta.isDiseaseX;
		try
		{
			game.CreateGame(meta.gameType == IGame.GameType.Custom ? LoadCustomScenario(meta.scenario) : LoadOfficialScenario(meta.scenario), meta.diseaseType);
			game.Difficulty = meta.difficulty;
			game.LoadGameState(data, null);
		}
		catch (Exception e)
		{
			Debug.LogError("Could not load the game in slot " + slot + ": " + e);
			ClearGame();
			return false;
		}
		if (game.world == null || game.world.diseases.Count == 0)
		{
			Debug.LogError("The game in slot " + slot + " has no disease");
			ClearGame();
			return false;
		}
		bFile = true;
		game.ResumeLoadedGame();
		return true;
	}

	/// <summary>
	/// A disease from a scenario's disease data ("key:value" lines naming its members), added to the
	/// world when asked.
	/// </summary>
	public static Disease ImportDisease(string diseaseData, bool addToWorld, Scenario scenario)
	{
		World world = World.instance ?? (game != null ? game.world : null);
		Disease disease = world != null ? world.CreateDisease() : new SPDisease();
		if (!string.IsNullOrEmpty(diseaseData))
		{
			IGame.ApplyDataText(disease, diseaseData);
		}
		if (addToWorld && world != null)
		{
			world.AddDisease(disease);
			foreach (Country country in world.countries)
			{
				disease.CreateLocalDisease(country);
			}
		}
		return disease;
	}

	/// <summary>Whether the game is a practice game against the computer (the network games' IsAIGame flag).</summary>
	public static bool IsAIGame
	{
		get
		{
			if (game == null || !IsMultiplayerGame)
			{
				return false;
			}
			MultiplayerGame versusGame = game as MultiplayerGame;
			if (versusGame != null)
			{
				return versusGame.IsAIGame;
			}
			CooperativeGame coopGame = game as CooperativeGame;
			return coopGame != null && coopGame.IsAIGame;
		}
	}

	/// <summary>The local player and the connected ones.</summary>
	public static List<IPlayerInfo> Players()
	{
		List<IPlayerInfo> players = new List<IPlayerInfo>();
		if (localPlayerInfo != null)
		{
			players.Add(localPlayerInfo);
		}
		if (CNetworkManager.network != null)
		{
			foreach (IPlayerInfo player in CNetworkManager.network.PlayerInfos)
			{
				if (player != null && !players.Contains(player))
				{
					players.Add(player);
				}
			}
		}
		return players;
	}

	#endregion

	#region Pause and speed

	/// <summary>
	/// Pauses or resumes a single-player game for a popup (fromTutorial: for the tutorial, whose
	/// pause only the tutorial lifts). Resuming goes back to the speed before the pause; a game the
	/// player had paused stays paused. Network games never pause.
	/// </summary>
	public static void SetPaused(bool paused, bool fromTutorial)
	{
		if (game == null || IsMultiplayerGame)
		{
			return;
		}
		if (paused)
		{
			if (fromTutorial)
			{
				pausedByTutorial = true;
			}
			if (game.ActualSpeed > 0)
			{
				speedBeforePause = game.ActualSpeed;
				game.SetSpeed(0);
			}
			return;
		}
		if (fromTutorial)
		{
			pausedByTutorial = false;
		}
		else if (pausedByTutorial)
		{
			return;
		}
		if (game.ActualSpeed == 0 && speedBeforePause > 0)
		{
			game.SetSpeed(speedBeforePause);
		}
		speedBeforePause = 0;
	}

	/// <summary>The game's speed changed (a negative speed counts down to a resume).</summary>
	public static void GameSpeedChanged(int gameSpeed, bool changed)
	{
		GameSpeedChanged(gameSpeed, changed, gameSpeed, gameSpeed);
	}

	/// <summary>The game's speed changed; in a network game also each player's wanted speed.</summary>
	public static void GameSpeedChanged(int gameSpeed, bool changed, int localSpeed, int otherSpeed)
	{
		if (changed)
		{
			Debug.Log("Game speed " + gameSpeed + " (local " + localSpeed + ", other " + otherSpeed + ")");
		}
		if (onGameSpeedChange != null)
		{
			onGameSpeedChange();
		}
	}

	#endregion

	#region Date

	/// <summary>Today in the game: the world's start date plus a day a turn.</summary>
	public static DateTime currentGameDate
	{
		get
		{
			World world = World.instance;
			if (world == null)
			{
				return DateTime.Today;
			}
			return new DateTime(world.startDate).AddDays(world.DiseaseTurn);
		}
	}

	/// <summary>Today in the game as "day Month year", the month localised.</summary>
	public static string GetDisplayDate()
	{
		return GetDisplayDate(currentGameDate);
	}

	/// <summary>The game's date on a turn (a news story's day), as GetDisplayDate shows today.</summary>
	public static string GetDisplayDate(int turn)
	{
		return GetDisplayDate(currentGameDate.AddDays(turn - (World.instance != null ? World.instance.DiseaseTurn : 0)));
	}

	private static string GetDisplayDate(DateTime date)
	{
		return date.Day + " " + CLocalisationManager.GetText(Months[date.Month - 1]) + " " + date.Year;
	}

	#endregion

	#region Setup tables

	public static string GetDiseaseName(Disease.EDiseaseType diseaseType)
	{
		switch (diseaseType)
		{
		case Disease.EDiseaseType.NANO_VIRUS:
			return "Nano-Virus";
		case Disease.EDiseaseType.BIO_WEAPON:
			return "Bio-Weapon";
		case Disease.EDiseaseType.SIMIAN_FLU:
			return "Simian Flu";
		case Disease.EDiseaseType.FAKE_NEWS:
			return "Fake News";
		case Disease.EDiseaseType.DISEASEX:
			return "Disease X";
		case Disease.EDiseaseType.CURETUTORIAL:
			return "Cure Tutorial";
		case Disease.EDiseaseType.WMA:
			return "WMA";
		default:
			string name = diseaseType.ToString();
			return name.Substring(0, 1) + name.Substring(1).ToLowerInvariant();
		}
	}

	public static string GetDiseaseNameLoc(Disease.EDiseaseType diseaseType)
	{
		return CLocalisationManager.GetText(GetDiseaseName(diseaseType), CLocalisationManager.ETextType.EAllText);
	}

	/// <summary>The disease type's icon sprite (a second player's takes "_P2").</summary>
	public static string GetDiseaseSprite(Disease.EDiseaseType diseaseType)
	{
		return "Disease_Icon_" + diseaseType;
	}

	/// <summary>The disease type's description in the multiplayer lobby, localised.</summary>
	public static string GetDiseaseDescriptionMPLoc(Disease.EDiseaseType diseaseType)
	{
		return CLocalisationManager.GetText("MP_Disease_Description_" + diseaseType, CLocalisationManager.ETextType.EAllText);
	}

	/// <summary>The background sprite of a disease type's tech hexes (empty: a hex with no trait).</summary>
	public static string GetDiseaseTechBackground(Disease.EDiseaseType diseaseType, bool empty)
	{
		return "Tech_Hex_" + diseaseType + (empty ? "_Empty" : "");
	}

	public static string GetGeneBackgroundSprite(string geneID, bool disabled)
	{
		return GetGeneBackgroundSprite(geneID, disabled, 0);
	}

	/// <summary>The background sprite of a gene slot: by the gene's category, greyed when disabled, the second player's own.</summary>
	public static string GetGeneBackgroundSprite(string geneID, bool disabled, int playerId)
	{
		string category = "empty";
		if (game != null)
		{
			Gene gene = game.availableGenes.Find(g => g.id == geneID);
			if (gene != null)
			{
				category = gene.geneCategory.ToString();
			}
		}
		return "Gene_BG_" + category + (disabled ? "_Disabled" : "") + (playerId == 1 ? "_P2" : "");
	}

	/// <summary>The localisation key of a game mode's name.</summary>
	public static string GetGameModeName(IGame.GameType type)
	{
		string key;
		return GameTypeNames.TryGetValue(type, out key) ? key : type.ToString();
	}

	/// <summary>The cure game's world title: the threat the local disease's alert level stands for, localised.</summary>
	public static string GetWorldDefconText()
	{
		IPlayerInfo player = localPlayerInfo;
		int level = player != null && player.disease != null ? Mathf.Clamp(player.disease.alertLevel, 0, 5) : 0;
		return CLocalisationManager.GetText("IG_Cure_World_Defcon_" + level, CLocalisationManager.ETextType.EAllText);
	}

	/// <summary>The sprite of one star of a scenario's rating: full when earned.</summary>
	public static string GetDifficultyIcon(int starValue)
	{
		return "Bio_Hazard_Small_" + (starValue > 0 ? "Full" : "Empty");
	}

	/// <summary>The co-op difficulties, as indexes of Difficulties: casual to brutal.</summary>
	public static List<int> GetCoopDifficulties()
	{
		return new List<int> { 0, 1, 2 };
	}

	/// <summary>Disease X is its own cure scenario; every other disease is the standard one.</summary>
	public static Disease.ECureScenario GetCureScenarioType(Disease.EDiseaseType diseaseType)
	{
		return diseaseType == Disease.EDiseaseType.DISEASEX ? Disease.ECureScenario.Cure_DiseaseX : Disease.ECureScenario.Cure_Standard;
	}

	public static Disease.ECureScenario GetCureScenarioType(Scenario scenario)
	{
		return GetCureScenarioType(scenario != null && scenario.scenarioInformation != null ? scenario.scenarioInformation.id : null);
	}

	/// <summary>The cure scenario of a scenario id (a save's): the frozen virus, Disease X, or the standard one.</summary>
	public static Disease.ECureScenario GetCureScenarioType(string scenarioID)
	{
		if (!string.IsNullOrEmpty(scenarioID))
		{
			string id = scenarioID.ToLowerInvariant();
			if (id.Contains("frozen_virus"))
			{
				return Disease.ECureScenario.Cure_Frozen_Virus;
			}
			if (id.Contains("diseasex") || id.Contains("disease_x"))
			{
				return Disease.ECureScenario.Cure_DiseaseX;
			}
		}
		return Disease.ECureScenario.Cure_Standard;
	}

	/// <summary>The disease a cure scenario fights.</summary>
	public static Disease.EDiseaseType GetCureDiseaseType(Disease.ECureScenario cureScenario)
	{
		switch (cureScenario)
		{
		case Disease.ECureScenario.Cure_DiseaseX:
			return Disease.EDiseaseType.DISEASEX;
		case Disease.ECureScenario.Cure_Frozen_Virus:
			return Disease.EDiseaseType.VIRUS;
		default:
			return Disease.EDiseaseType.BACTERIA;
		}
	}

	/// <summary>An ability's DNA cost for the disease: the ability's data with the disease's changes.</summary>
	public static int GetActiveAbilityCost(EAbilityType abilityType, Disease disease)
	{
		if (disease == null)
		{
			return 0;
		}
		ActiveAbility ability = null;
		if (game != null)
		{
			game.Abilities.TryGetValue(abilityType, out ability);
		}
		return Mathf.RoundToInt(disease.GetActiveAbilityCost(ability, abilityType));
	}

	/// <summary>
	/// The stars (0-5) of a speed run: its score is the days the disease needed to win, and each
	/// full 100 days under 800 earns a star (300 days: 5 stars, 650 days: 1).
	/// </summary>
	public static int GetSpeedrunScore(Disease.EDiseaseType diseaseType, long score)
	{
		if (score <= 0)
		{
			return 0;
		}
		return (int)Math.Max(0L, Math.Min(5L, (800L - score) / 100L));
	}

	#endregion

	#region Time, achievements and scenarios

	/// <summary>Starts timing the play of a disease type (ends the timing going on).</summary>
	public static void RecordGameTimeStart(Disease.EDiseaseType diseaseType)
	{
		RecordGameTimeEnd();
		timedDiseaseType = diseaseType;
		timedSince = Time.realtimeSinceStartup;
	}

	/// <summary>Adds the seconds since RecordGameTimeStart to the player's "GameTime_TYPE" stat.</summary>
	public static void RecordGameTimeEnd()
	{
		if (timedDiseaseType == null)
		{
			return;
		}
		int seconds = Mathf.FloorToInt(Time.realtimeSinceStartup - timedSince);
		if (localPlayerInfo != null && seconds > 0)
		{
			localPlayerInfo.UpdateIntStat("GameTime_" + timedDiseaseType.Value, seconds);
		}
		timedDiseaseType = null;
	}

	/// <summary>Gives the local player the achievement, once.</summary>
	public static void AwardAchievement(EAchievement achievement)
	{
		IPlayerInfo player = localPlayerInfo;
		if (player == null || !IsAchievementActive(achievement) || player.GetAchievement(achievement))
		{
			return;
		}
		player.SetAchievement(achievement);
	}

	/// <summary>Every achievement but None can be earned.</summary>
	public static bool IsAchievementActive(EAchievement achievement)
	{
		return achievement != EAchievement.None;
	}

	public static string GetAchievementTitle(EAchievement achievement)
	{
		return "ACH_" + achievement + "_Title";
	}

	public static string GetAchievementDescription(EAchievement achievement)
	{
		return "ACH_" + achievement + "_Description";
	}

	/// <summary>The official scenarios the game holds, in order (read once, from their scenario files).</summary>
	public static List<ScenarioInformation> OfficialScenarios
	{
		get
		{
			if (officialScenarios == null)
			{
				officialScenarios = new List<ScenarioInformation>();
				foreach (string id in OfficialScenarioIds)
				{
					string folder = Scenario.OfficialScenariosPath + id + ".scenario";
					if (Scenario.ReadResource(folder + "/" + Scenario.ScenarioFileName) == null)
					{
						continue;
					}
					Scenario scenario = Scenario.LoadScenario(id);
					if (scenario != null && scenario.scenarioInformation != null && !string.IsNullOrEmpty(scenario.scenarioInformation.scenTitle))
					{
						scenario.scenarioInformation.id = id;
						if (string.IsNullOrEmpty(scenario.scenarioInformation.filePath))
						{
							scenario.scenarioInformation.filePath = folder;
						}
						officialScenarios.Add(scenario.scenarioInformation);
					}
				}
			}
			return officialScenarios;
		}
	}

	public static ScenarioInformation GetOfficialScenario(string id)
	{
		return OfficialScenarios.Find(s => s.id == id);
	}

	/// <summary>Opens every official scenario to the local player.</summary>
	public static void UnlockAllScenariosForPlayer()
	{
		IPlayerInfo player = localPlayerInfo;
		if (player == null)
		{
			return;
		}
		foreach (ScenarioInformation info in OfficialScenarios)
		{
			if (!player.GetScenarioUnlocked(info.id))
			{
				player.SetScenarioUnlocked(info.id);
			}
		}
	}

	/// <summary>An official scenario loaded for play, by id (null for none).</summary>
	private static Scenario LoadOfficialScenario(string id)
	{
		ScenarioInformation info = string.IsNullOrEmpty(id) ? null : GetOfficialScenario(id);
		if (info == null)
		{
			return null;
		}
		Scenario scenario = Scenario.LoadScenario(info.filePath);
		if (scenario != null)
		{
			scenario.scenarioInformation = info;
			scenario.isOfficial = true;
		}
		return scenario;
	}

	/// <summary>A downloaded scenario loaded for play from its copy in the scenario cache, by id (null for none).</summary>
	private static Scenario LoadCustomScenario(string id)
	{
		long scenarioId;
		Scenario scenario = long.TryParse(id, out scenarioId) ? Scenario.LoadScenario(id, false, false, CustomScenarioCache.GetPath(scenarioId)) : null;
		if (scenario != null)
		{
			scenario.scenarioInformation.id = id;
		}
		return scenario;
	}

	#endregion

	private static string[] Bullets(string prefix)
	{
		return new string[] { prefix + "1", prefix + "2", prefix + "3" };
	}

	private static Dictionary<T, string> KeysFor<T>(string prefix) where T : struct, Enum
	{
		Dictionary<T, string> keys = new Dictionary<T, string>();
		foreach (T value in Enum.GetValues(typeof(T)))
		{
			keys[value] = prefix + value;
		}
		return keys;
	}
}
