using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Steamworks;
using UnityEngine;

/// <summary>
/// The boot component: builds the game's scene (the managers with the map's country views, the
/// templates the screens copy, the screens with their subscreens and rows of buttons, and the
/// overlays, each under the name the code looks it up with) and starts the Steam network.
/// CUIManager's Start then runs the splash, the loading screen and the main menu.
/// </summary>
public class Main : MonoBehaviour
{
	public static Main instance;

	/// <summary>The store's id of the cure expansion.</summary>
	public static uint cureDLCAppId;

	/// <summary>The data files the game reads through EncodedResources (paths under Resources, without extension; listed as text assets).</summary>
	private static readonly string[] DataFiles =
	{
		"Data/Game/randomnames",
		"Data/Tutorial/tutorial",
		"Data/World/countries",
		"Data/World/governmentActions",
		"Data/Genes/genes",
		"Data/Multiplayer/Genes/genes",
		"Data/Cooperative/Genes/genes",
		"Data/Multiplayer/Events/standard_normal_mp",
		"Data/Cooperative/Events/standard_normal_mp",
		"Data/Disease/abilities",
		"Data/Disease/cure",
		"Data/Disease/BACTERIA/disease",
		"Data/Disease/BACTERIA/technologies",
		"Data/Disease/VIRUS/disease",
		"Data/Disease/VIRUS/technologies",
		"Data/Disease/FUNGUS/disease",
		"Data/Disease/FUNGUS/technologies",
		"Data/Disease/PARASITE/disease",
		"Data/Disease/PARASITE/technologies",
		"Data/Disease/PRION/disease",
		"Data/Disease/PRION/technologies",
		"Data/Disease/NANO_VIRUS/disease",
		"Data/Disease/NANO_VIRUS/technologies",
		"Data/Disease/BIO_WEAPON/disease",
		"Data/Disease/BIO_WEAPON/technologies",
		"Data/Disease/NEURAX/disease",
		"Data/Disease/NEURAX/technologies",
		"Data/Disease/NECROA/disease",
		"Data/Disease/NECROA/technologies",
		"Data/Disease/SIMIAN_FLU/disease",
		"Data/Disease/SIMIAN_FLU/technologies",
		"Data/Disease/VAMPIRE/disease",
		"Data/Disease/VAMPIRE/technologies",
		"Data/Disease/FAKE_NEWS/disease",
		"Data/Disease/FAKE_NEWS/technologies",
		"Data/Disease/CURE/disease",
		"Data/Disease/CURE/technologies",
	};

	/// <summary>Objects made one per block of a data file (its unindented "id:" lines) and named by the id: parent path, data file, component class.</summary>
	private static readonly string[,] DataChildren =
	{
		{ "WorldMapController", "Data/World/countries", "CountryView" },
	};

	/// <summary>
	/// Templates the screens copy (prefabs), kept under the inactive object "Prefabs" and linked by
	/// name to the fields of the same name: name, component classes (added in this order).
	/// </summary>
	private static readonly string[,] Prefabs =
	{
		{ "diseaseSelectButtonPrefab", "UIImageButton,CGSDiseaseSelectButton" },
		{ "diseaseSelectButtonPrefabNecroa", "UIImageButton,CGSDiseaseSelectButton" },
		{ "diseaseSelectButtonPrefabNeurax", "UIImageButton,CGSDiseaseSelectButton" },
		{ "diseaseSelectButtonPrefabSimian", "UIImageButton,CGSDiseaseSelectButton" },
		{ "diseaseSelectButtonPrefabVampire", "UIImageButton,CGSDiseaseSelectButton" },
		{ "diseaseTemplate", "UIImageButton,UIToggle,CMainDiseaseSelectButton" },
		{ "chatOverlayPfb", "CChatOverlay" },
		{ "hexPrefab", "UIButton,TechHex" },
		{ "contentPrefab", "EvolutionHistory" },
		{ "newsTemplate", "NewsHistoryObject" },
		{ "dateTemplate", "NewsDateObject" },
		{ "statSlider", "UISlider,DiseaseXSlider" },
		{ "abilityTemplate", "UIImageButton,AbilityButton" },
		{ "tagLabelPrefab", "UILabel" },
		{ "customScenarioPrefab", "UILabel,UIButton" },
		{ "friendCellPrefab", "MPFriendTableCell" },
		{ "entryPrefab", "MultiplayerRankingsEntryItem" },
		// A network game's plane trail: a straight spline between its two nodes.
		{ "airDiseaseTrailPrefab", "Spline,MPVehicleDiseaseTrail" },
		{ "airDiseaseTrailPrefab/sourceNode", "SplineNode" },
		{ "airDiseaseTrailPrefab/destinationNode", "SplineNode" },
	};

	/// <summary>Manager objects: name, component classes (comma-separated, added in this order).</summary>
	private static readonly string[,] Managers =
	{
		{ "EncodedResources", "EncodedResources" },
		{ "OptionsManager", "COptionsManager" },
		{ "ActionManager", "CActionManager" },
		{ "SoundManager", "CSoundManager" },
		{ "DynamicMusic", "DynamicMusic" },
		{ "SteamControllerManager", "CSteamControllerManager" },
		{ "InterfaceManager", "CInterfaceManager" },
		{ "RandomNameGenerator", "RandomNameGenerator" },
		{ "SteamNetwork", "CNetworkSteam,INetworkView" },
		{ "NetworkRPCCache", "NetworkRPCCache" },
		{ "TutorialSystem", "BravoVel.PIETutorialSystem" },
		{ "WorldMapController", "WorldMapController" },
		{ "MultiplayerRankings", "MultiplayerRankings" },
		{ "Camera_Zoom", "Camera_Zoom" },
		{ "MiniMapController", "MiniMapController" },
		{ "MapEffects", "EffectsManager" },
		{ "MapEffects/flow", "FlowController,FlowSpeedController" },
		{ "SocialShare", "CSocialShare" },
		{ "CountryStateCamera", "AmplifyColorEffect,CountryStateCamera" },
		{ "PNGLoader", "PNGLoader" },
	};

	/// <summary>Screens, their subscreens and the parts of them that are of a subclass of the field's type: path, component class, subscreen category ("" for main; "*" marks an initial subscreen).</summary>
	private static readonly string[,] Screens =
	{
		{ "MainMenuScreen", "CMainMenuScreen", "" },
		{ "MainMenuScreen/Main_Sub_Main", "CMainStartSubScreen", "Start*" },
		{ "MainMenuScreen/Main_Sub_NewGame", "CMainNewSubScreen", "" },
		{ "MainMenuScreen/Main_Sub_Multi", "CMainMultiSubScreen", "" },
		{ "MainMenuScreen/Main_Sub_Options", "CMainOptionsSubScreen", "" },
		{ "MainMenuScreen/Main_Sub_Stats_Select", "StatsLeaderboardsSelectScreen", "" },
		{ "MainMenuScreen/Main_Sub_Statistics", "CMainStatsSubScreen", "" },
		{ "MainMenuScreen/Main_Sub_Highscore", "CMainScoresSubScreen", "" },
		{ "MainMenuScreen/Main_Sub_Achievements", "CMainAchievementsSubScreen", "" },
		{ "MainMenuScreen/Main_Sub_HowToPlay", "CMainHowToPlaySubScreen", "" },
		{ "MainMenuScreen/Main_Sub_HowToPlay_MP", "MultiplayerHowToPlaySubScreen", "" },
		{ "MainMenuScreen/Main_Sub_Help", "CMainHelpSubScreen", "Start" },
		{ "MainMenuScreen/Main_Sub_About", "CMainAboutSubScreen", "Start" },
		{ "MainMenuScreen/Menu_Sub_Load", "CMainLoadSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Official", "CMainOfficialSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Custom", "CMainCustomSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_ScenarioReport", "CScenarioReportSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Speedrun", "CMainSpeedSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Credits", "CMainCreditsSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Licenses", "CMainCreditsSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_ReportBug", "CMainReportSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Privacy", "CMainPrivacySubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Merchandise", "MerchandiseScreen", "Start" },
		{ "MainMenuScreen/MultiplayerLobby", "MultiplayerLobbyScreen", "" },
		{ "MainMenuScreen/MultiplayerLobby/rankingsWidget", "MultiplayerRankingsWidget", "" },
		{ "MainMenuScreen/MultiplayerLobby/statusUI", "LobbyGameModeStatusUI", "" },
		{ "MainMenuScreen/MultiplayerLobby/mySlot", "LobbyPlayerMySlotUI", "" },
		{ "MainMenuScreen/MultiplayerLobby/mySlot/statsUI", "LobbyPlayerStatsUI", "" },
		{ "MainMenuScreen/MultiplayerLobby/mySlot/plagueDetailsUI", "LobbyPlayerPlagueDetailsUI", "" },
		{ "MainMenuScreen/MultiplayerLobby/opponentSlot", "LobbyPlayerOpponentSlotUI", "" },
		{ "MainMenuScreen/MultiplayerLobby/opponentSlot/statsUI", "LobbyPlayerStatsUI", "" },
		{ "MainMenuScreen/MultiplayerLobby/opponentSlot/plagueDetailsUI", "LobbyPlayerPlagueDetailsUI", "" },
		{ "MainMenuScreen/Multi_GameMode", "MultiplayerGameModeScreen", "" },
		{ "MultiplayerScreen", "CMultiplayerScreen", "" },
		{ "MultiplayerScreen/Multi_Prototype", "MultiplayerPrototypeScreen", "*" },
		{ "SplashLoadingScreen", "CSplashLoadingScreen", "" },
		{ "GameSetupScreen", "CGSScreen", "" },
		{ "GameSetupScreen/DiseaseSelection", "CGSDiseaseSubScreen", "*" },
		{ "GameSetupScreen/GeneSelection", "CGSGeneSubScreen", "" },
		{ "GameSetupScreen/DifficultySelection", "CGSDifficultySubScreen", "" },
		{ "GameSetupScreen_Cure", "CGSScreen", "" },
		{ "GameSetupScreen_Cure/DiseaseSelection", "CGSDiseaseSubScreen", "*" },
		{ "GameSetupScreen_Cure/DiseaseXSelection", "CGSDiseaseXSubScreen", "" },
		{ "GameSetupScreen_Cure/GeneSelection", "CGSGeneSubScreen", "" },
		{ "GameSetupScreen_Cure/DifficultySelection", "CGSDifficultySubScreen", "" },
		{ "StartCountryScreen", "CCountrySelect", "" },
		{ "StartCountryScreen/popupSubscreen", "CHUDPopupSubScreen", "popup" },
		{ "StartCountryScreen/mpPopupSubscreen", "CHUDMPPopupSubScreen", "mppopup" },
		{ "HUDScreen", "CHUDScreen", "" },
		{ "HUDScreen/contextSubscreen", "CHUDContextSubScreen", "context*" },
		{ "HUDScreen/contextSubscreen/humanText", "HudTextObject", "" },
		{ "HUDScreen/necroaSubscreen", "CHUDNecroaSubScreen", "context" },
		{ "HUDScreen/necroaSubscreen/humanText", "HudTextObject", "" },
		// A Simian Flu game's context bar, in the plain one's place (CHUDScreen.SetActive).
		{ "HUDScreen/simianSubscreen", "CHUDSimianContextSubScreen", "context" },
		{ "HUDScreen/simianSubscreen/humanText", "HudTextObject", "" },
		{ "HUDScreen/simianSubscreen/secondText", "HudTextObject", "" },
		{ "HUDScreen/simianSubscreen/apeText", "HudTextObject", "" },
		{ "HUDScreen/abilitySubscreen", "CHUDAbilitySubScreen", "ability*" },
		{ "HUDScreen/abilityHelpSubScreen", "CHUDAbilitiesHelpSubScreen", "popup" },
		{ "HUDScreen/popupSubscreen", "CHUDPopupSubScreen", "popup" },
		{ "WorldScreen", "CWorldScreenApe", "" },
		{ "CountryScreen", "CCountryScreenApe", "" },
		{ "CountryScreen/countryGraph", "CCountryGraphSubScreen", "graph*" },
		// The cure game's own versions, shown in its place in cure games (CUIManager.GetScreen).
		{ "StartCountryScreen_Cure", "CCountrySelectCure", "" },
		{ "StartCountryScreen_Cure/popupSubscreen", "CHUDPopupSubScreen", "popup" },
		{ "HUDScreen_Cure", "CHUDScreen", "" },
		{ "HUDScreen_Cure/contextSubscreen", "CHUDCureContextSubScreen", "context*" },
		{ "HUDScreen_Cure/contextSubscreen/humanText", "HudTextObjectCure", "" },
		{ "HUDScreen_Cure/abilitySubscreen", "CHUDAbilitySubScreen", "ability*" },
		{ "HUDScreen_Cure/popupSubscreen", "CHUDPopupSubScreen", "popup" },
		{ "WorldScreen_Cure", "CWorldScreenCure", "" },
		{ "CountryScreen_Cure", "CCountryScreenCure", "" },
		{ "CountryScreen_Cure/countryGraph", "CCountryGraphSubScreen", "graph*" },
		// The network games' own versions, shown in their place in versus and co-op games.
		{ "HUDScreenMP", "CHUDScreen", "" },
		{ "HUDScreenMP/contextSubscreen", "CHUDContextSubScreen", "context*" },
		{ "HUDScreenMP/contextSubscreen/humanText", "HudTextObject", "" },
		{ "HUDScreenMP/abilitySubscreen", "CHUDAbilitySubScreen", "ability*" },
		{ "HUDScreenMP/popupSubscreen", "CHUDPopupSubScreen", "popup" },
		{ "HUDScreenMP/eventsPopup", "MultiplayerEventsPopup", "events*" },
		{ "HUDScreenMP/pingometer", "Pingometer", "" },
		{ "WorldScreenMP", "CWorldScreenMP", "" },
		{ "CountryScreenMP", "CCountryScreenMP", "" },
		{ "CountryScreenMP/countryGraph", "CCountryGraphSubScreen", "graph*" },
		{ "GraphScreenMP", "MultiPlayerGraphScreen", "" },
		// Before the classic one, whose screen stays CDiseaseScreen.instance (the co-op game's).
		{ "DiseaseScreen_Cure", "CDiseaseScreen", "" },
		{ "DiseaseScreen_Cure/techTree", "CTechTreeSubScreen", "tree*" },
		{ "DiseaseScreen_Cure/techOverview", "CDiseaseTechOverviewSubScreen", "overview*" },
		{ "DiseaseScreen_Cure/control", "CDiseaseControlSubScreen", "info*" },
		{ "DiseaseScreen_Cure/countries", "CDiseaseCureCountrySubScreen", "info" },
		{ "DiseaseScreen", "CDiseaseScreen", "" },
		{ "DiseaseScreen/techTree", "CTechTreeSubScreen", "tree*" },
		{ "DiseaseScreen/techOverview", "CDiseaseTechOverviewSubScreen", "overview*" },
		{ "DiseaseScreen/body", "CDiseaseBodySubScreen", "info*" },
		{ "DiseaseScreen/graph", "CDiseaseGraphSubScreen", "info" },
		{ "DiseaseScreen/evolutionHistory", "CEvolutionHistorySubScreen", "info" },
		{ "GraphScreen", "CGraphScreen", "" },
		{ "PauseScreen", "CPauseScreen", "" },
		{ "PauseScreen/Pause_Sub_Main", "CPauseMainSubScreen", "*" },
		{ "PauseScreen/Pause_Sub_Save", "CPauseSaveSubScreen", "" },
		{ "PauseScreen/Pause_Sub_Load", "CMainLoadSubScreen", "" },
		{ "PauseScreen/Pause_Sub_Options", "CMainOptionsSubScreen", "" },
		{ "PauseScreen/Pause_Sub_MP", "CPauseMPSubScreen", "" },
		{ "ResultScreen", "CResultScreen", "" },
		{ "EndScreen", "EndScreen", "" },
		{ "MP_EndScreen", "MultiplayerEndScreen", "" },
	};

	/// <summary>Overlays: name, component class.</summary>
	private static readonly string[,] Overlays =
	{
		{ "Splash", "CSplashScreen" },
		{ "Red_Confirm_Overlay", "CConfirmOverlay" },
		{ "Red_Confirm_Overlay_Cure", "CConfirmOverlay" },
		{ "Red_Confirm_Overlay_Single", "CConfirmOverlay" },
		{ "Red_Confirm_Overlay_Single_Cure", "CConfirmOverlay" },
		{ "Standard_Confirm_Overlay", "CConfirmOverlay" },
		{ "Mobile_Confirm_Overlay", "CConfirmOverlay" },
		{ "Kickstarter_Confirm_Overlay", "CConfirmOverlay" },
		{ "CureDLC_Confirm_Overlay", "CConfirmOverlay" },
		{ "Cure_Confirm_Overlay", "CConfirmOverlay" },
		{ "Red_Confirm_Image_Overlay", "CConfirmImageOverlay" },
		{ "Red_Translation_Overlay", "CConfirmLocalisationOverlay" },
		{ "Red_Settings_Overlay", "CSettingsOverlay" },
		{ "Red_Settings_Overlay_Cure", "CSettingsOverlay" },
		{ "Cheat_Overlay", "CGSCheatOverlay" },
		{ "Cheat_Overlay_Cure", "CGSCheatOverlay" },
		{ "Popup_Overlay", "CPopupOverlay" },
		{ "MP_Result_Overlay", "MultiplayerResultOverlay" },
		{ "Tut_Major_Overlay", "BravoVel.Tutorial.TutorialPopupOverlay" },
		{ "Tut_Minor_Overlay_Blue", "BravoVel.Tutorial.TutorialPopupOverlay" },
		{ "Tut_Minor_Overlay_Red", "BravoVel.Tutorial.TutorialPopupOverlay" },
		{ "Tut_Minor_Overlay_Cure", "BravoVel.Tutorial.TutorialPopupOverlay" },
	};

	/// <summary>
	/// Values the scene gives fields of its objects before they wake: object path, field (a dotted
	/// path reaches into a plain serialized class), and the value: names or numbers separated by
	/// commas for an array of them, "#N" for an array of N empty asset slots, a plain value (a
	/// flag, a number), or "" for a field the scene leaves empty. The country state camera has an entry per country state
	/// (CountryView.StateCount); the single player HUD has no chat, co-op bar, gems or dominance bar; a page of
	/// the rankings holds 100 entries (MultiplayerRankings.PopulatePage).
	/// </summary>
	private static readonly string[,] Values =
	{
		{ "CountryStateCamera", "defaultImageDefinition.textures", "#7" },
		{ "CountryStateCamera", "glassTextures", "#7" },
		{ "CountryStateCamera", "glassBumpMaps", "#7" },
		{ "CountryStateCamera", "fadeLevels", "0,0.2,0.3,0.4,0.5,0.6,0.8" },
		{ "CountryStateCamera", "fadeAnimationAmount", "0,0.05,0.05,0.05,0.05,0.05,0" },
		{ "MultiplayerRankings", "entriesPerPage", "100" },
		{ "GameSetupScreen/DifficultySelection", "difficultySprites", "Difficulty_Casual,Difficulty_Normal,Difficulty_Brutal,Difficulty_Mega_Brutal" },
		{ "GameSetupScreen_Cure/DiseaseSelection", "isCureScreen", "true" },
		{ "GameSetupScreen_Cure/DifficultySelection", "difficultySprites", "Difficulty_Casual,Difficulty_Normal,Difficulty_Brutal,Difficulty_Mega_Brutal" },
		{ "HUDScreen", "chatOverlay", "" },
		{ "HUDScreen", "coopBar", "" },
		{ "HUDScreen", "gemSubscreen", "" },
		{ "HUDScreen", "newsTicker", "" },
		{ "HUDScreen_Cure", "chatOverlay", "" },
		{ "HUDScreen_Cure", "coopBar", "" },
		{ "HUDScreen", "dominanceBar", "" },
		{ "HUDScreen_Cure", "dominanceBar", "" },
		{ "HUDScreen_Cure", "gemSubscreen", "" },
		{ "HUDScreen_Cure", "newsTicker", "" },
		{ "HUDScreenMP", "gemSubscreen", "" },
		{ "HUDScreenMP", "newsTicker", "" },
		{ "DiseaseScreen_Cure/countries", "countryChangeSpeed", "1" },
		{ "MainMenuScreen/MultiplayerLobby/rankingsWidget", "entriesToShow", "10" },
	};

	/// <summary>The options screen's selectors and the enum whose values each one offers.</summary>
	private static readonly Dictionary<string, Type> OptionChoices = new Dictionary<string, Type>
	{
		{ "generalInterface", typeof(EInterfaceType) },
		{ "generalTooltip", typeof(EState) },
		{ "generalAutopause", typeof(EState) },
		{ "generalPopups", typeof(EState) },
		{ "generalBackpause", typeof(EState) },
		{ "generalPlayVideo", typeof(EState) },
		{ "generalPityMode", typeof(EState) },
		{ "videoWindowed", typeof(EWindowedType) },
		{ "videoDynamics", typeof(EState) },
		{ "videoParticles", typeof(EState) },
		{ "videoVSync", typeof(EVSync) },
		{ "videoAnisotropic", typeof(AnisotropicFiltering) },
	};

	/// <summary>
	/// Rows of objects a screen or subscreen holds in an array or list field: owner class, field,
	/// the row's component classes (added in this order), the row field that takes the row's index
	/// ("" for none), and the rows' names.
	/// </summary>
	private static object[,] Rows()
	{
		return new object[,]
		{
			{ "CGSDifficultySubScreen", "buttons", "UIImageButton,DifficultySelectButton", "difficulty", CGameManager.Difficulties },
			{ "CMainSpeedSubScreen", "ranks", "SpeedRankObject", "", Numbered("rank", SpeedRanks) },
			{ "CGSGeneSubScreen", "geneTypeButtons", "UIImageButton,GeneTypeButton", "", Numbered("geneSlot", GeneSlots) },
			{ "CGSGeneSubScreen", "geneSelectButtons", "UIImageButton,GeneSelectButton", "", Numbered("gene", MostGenesInACategory()) },
			{ "CGSDiseaseXSubScreen", "diseaseXToggles", "UIToggle", "", Numbered("tab", DiseaseXTabs) },
			{ "CCountrySelect", "mpIcons", "CountryIcon", "", Numbered("trait", TraitIcons) },
			{ "CHUDContextSubScreen", "mpIcons", "CountryIcon", "", Numbered("trait", TraitIcons) },
			{ "LobbyPlayerPlagueDetailsUI", "geneItems", "LobbyPlayerGeneItem", "", Numbered("gene", LobbyGenes) },
			{ "LobbyPlayerStatsUI", "geneItems", "LobbyPlayerGeneItem", "", Numbered("gene", LobbyGenes) },
			{ "LobbyGameModeStatusUI", "difficultyToggles", "UIToggle,LobbyDifficultyToggle", "difficulty", CGameManager.GetCoopDifficulties().ConvertAll(d => CGameManager.Difficulties[d]) },
			{ "MPFriendTableCell", "statusIcons", "UISprite", "", new[] { "offline", "online" } },
			{ "CCountryScreen", "mpIcons", "CountryIcon", "", Numbered("trait", TraitIcons) },
			// The human and ape tabs of the Simian Flu's world and country screens.
			{ "CWorldScreenApe", "humanAndApeToggle", "UIToggle", "", ApeTabs },
			{ "CWorldScreenApe", "humanAndApeStats", "UIWidget", "", new[] { "humanStats", "apeStats" } },
			{ "CWorldScreenApe", "humanAndApeCountryStateIcons", "UIWidget", "", new[] { "humanCountryStateIcons", "apeCountryStateIcons" } },
			{ "CCountryScreenApe", "humanAndApeToggle", "UIToggle", "", ApeTabs },
			{ "CCountryScreenApe", "humanAndApeStats", "UIWidget", "", new[] { "humanStats", "apeStats" } },
			// The co-op lab bar's lab slots of each player (CoopLabBar.UpdateLabDisplay).
			{ "CoopLabBar", "p1LabAnimators", "UnityEngine.Animator", "", Numbered("p1Lab", CoopLabSlots) },
			{ "CoopLabBar", "p2LabAnimators", "UnityEngine.Animator", "", Numbered("p2Lab", CoopLabSlots) },
		};
	}

	/// <summary>The toggles of the human and ape tabs, by the names CCountryScreenApe.ToggleTab knows them.</summary>
	private static readonly string[] ApeTabs = { "Button_Graph_Toggle_Infected", "Button_Graph_Toggle_Apes" };

	/// <summary>The lab slots a co-op player has on the lab bar: above three, the first shows the count.</summary>
	private const int CoopLabSlots = 3;

	/// <summary>The trait icons of a country (Country.Traits): climate, humidity, wealth, land.</summary>
	private const int TraitIcons = 4;

	/// <summary>The Disease X step's tabs: the type, then the three parts of the stats (CGSDiseaseXSubScreen.LoadDiseaseXTabStats).</summary>
	private const int DiseaseXTabs = 4;

	/// <summary>The genes of a plague in the multiplayer lobby (LobbyPlagueEditorUI.insertedGenes).</summary>
	private const int LobbyGenes = 3;

	/// <summary>The gene slots of the setup: one per gene category a disease has.</summary>
	private const int GeneSlots = 5;

	/// <summary>The rows of a speed run board the speed run page lists: its top ten.</summary>
	private const int SpeedRanks = 10;

	private readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	/// <summary>The entries of Values already given.</summary>
	private readonly HashSet<int> valuesSet = new HashSet<int>();

	/// <summary>The purchase check of the cure expansion: asks the store whether the user owns it.</summary>
	public static bool HasCureDLC()
	{
		return SteamApps.BIsDlcInstalled(new AppId_t { m_AppId = cureDLCAppId });
	}

	private void Awake()
	{
		instance = this;
		SPPluginManager.InitialisePluginCallbacks();
		MPPluginManager.InitialisePluginCallbacks();
		CoopPluginManager.InitialisePluginCallbacks();
		EngineHost.LoadScene(BuildManagers);
		CNetworkManager.InitialiseSteam();
		// The network's own RPC view, view id 0, as the scene registers it.
		CNetworkManager.network.RegisterNetworkView(objects["SteamNetwork"].GetComponent<INetworkView>());
		CNetworkManager.network.Initialize();
		EngineHost.LoadScene(BuildPrefabs);
		EngineHost.LoadScene(BuildInterface);
		BuildRows();
		AddPromotions();
		AddCheatRows();
		AddGraphAxisLabels();
		AddHUDParts();
		SetOptionChoices();
		AddSubScreenButtons();
		WireReportForm();
		WireMenu();
		NestParts();
		ScenePartComponents.Add(PartComponents, objects, FindClass);
		SetUpController();
	}

	/// <summary>The managers and the data: the interface reads them when it wakes.</summary>
	private void BuildManagers()
	{
		for (int i = 0; i < Managers.GetLength(0); i++)
		{
			Add(Managers[i, 0], Managers[i, 1]);
		}
		EncodedResources resources = objects["EncodedResources"].GetComponent<EncodedResources>();
		List<EncodedResources.Resource> files = new List<EncodedResources.Resource>();
		foreach (string path in DataFiles)
		{
			TextAsset asset = Resources.Load<TextAsset>(path);
			files.Add(new EncodedResources.Resource { name = path.Substring(path.LastIndexOf('/') + 1), asset = asset, path = path + ".txt" });
		}
		resources.resources = files.ToArray();
		// RPCs travel as the index of their method's name: every side lists the [PlagueRPC] methods in one order.
		SortedSet<string> rpcMethods = new SortedSet<string>(StringComparer.Ordinal);
		foreach (Type type in typeof(Main).Assembly.GetTypes())
		{
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (method.IsDefined(typeof(PlagueRPC), false))
				{
					rpcMethods.Add(method.Name);
				}
			}
		}
		objects["NetworkRPCCache"].GetComponent<NetworkRPCCache>().rpcMethodNames = new List<string>(rpcMethods);
		for (int i = 0; i < DataChildren.GetLength(0); i++)
		{
			TextAsset asset = Resources.Load<TextAsset>(DataChildren[i, 1]);
			foreach (string id in BlockIds(asset != null ? asset.text : ""))
			{
				Add(DataChildren[i, 0] + "/" + id, DataChildren[i, 2]);
			}
		}
		SetValues();
		BuildTutorialModules();
	}

	/// <summary>The ids of an id-block file: its unindented "id:" lines ('#' starts a comment).</summary>
	private static List<string> BlockIds(string text)
	{
		List<string> ids = new List<string>();
		foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
		{
			string trimmed = line.Trim();
			if (trimmed.Length > 1 && !char.IsWhiteSpace(line[0]) && trimmed[0] != '#' && trimmed.EndsWith(":"))
			{
				ids.Add(trimmed.Substring(0, trimmed.Length - 1).Trim());
			}
		}
		return ids;
	}

	/// <summary>The templates, under an inactive root so that only copies of them run.</summary>
	private void BuildPrefabs()
	{
		GameObject root = new GameObject("Prefabs");
		root.SetActive(false);
		objects["Prefabs"] = root;
		for (int i = 0; i < Prefabs.GetLength(0); i++)
		{
			Add("Prefabs/" + Prefabs[i, 0], Prefabs[i, 1]);
		}
		// The network games' disease trails on the map, linked to their template.
		Add("DiseaseTrailParticles", "DiseaseTrailParticles");
	}

	/// <summary>
	/// The rows of each screen or subscreen of a row's owner class, made once the scene is loaded so
	/// that the scene links no other field to them.
	/// </summary>
	private void BuildRows()
	{
		object[,] rows = Rows();
		for (int r = 0; r < rows.GetLength(0); r++)
		{
			Type owner = FindClass((string)rows[r, 0]);
			FieldInfo field = owner != null ? owner.GetField((string)rows[r, 1]) : null;
			string classes = (string)rows[r, 2];
			Type rowClass = FindClass(classes.Substring(classes.LastIndexOf(',') + 1));
			if (rowClass == null || field == null)
			{
				continue;
			}
			FieldInfo indexField = ((string)rows[r, 3]).Length > 0 ? rowClass.GetField((string)rows[r, 3]) : null;
			IList<string> names = (IList<string>)rows[r, 4];
			foreach (KeyValuePair<string, GameObject> pair in new List<KeyValuePair<string, GameObject>>(objects))
			{
				Component holder = pair.Value.GetComponent(owner);
				if (holder == null)
				{
					continue;
				}
				// A GameObject array holds the rows' objects.
				bool objectRows = field.FieldType == typeof(GameObject[]);
				IList list = field.FieldType.IsArray ? Array.CreateInstance(objectRows ? typeof(GameObject) : rowClass, names.Count) : (IList)Activator.CreateInstance(field.FieldType);
				for (int i = 0; i < names.Count; i++)
				{
					Component row = Add(pair.Key + "/" + names[i], classes);
					if (indexField != null)
					{
						indexField.SetValue(row, i);
					}
					if (list.IsFixedSize)
					{
						list[i] = objectRows ? (object)row.gameObject : row;
					}
					else
					{
						list.Add(row);
					}
				}
				field.SetValue(holder, list);
			}
		}
	}

	/// <summary>The fixed day labels under each graph's x axis: the first day, the last and evenly between.</summary>
	private const int GraphAxisLabels = 5;

	/// <summary>
	/// Each graph (GraphRenderer, inside the screens) gets its fixed x axis labels, which the graph
	/// screens write the days into.
	/// </summary>
	private void AddGraphAxisLabels()
	{
		FieldInfo field = typeof(GraphRenderer).GetField("fixedXAxisLabels", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (KeyValuePair<string, GameObject> pair in new List<KeyValuePair<string, GameObject>>(objects))
		{
			if (pair.Key.IndexOf('/') >= 0)
			{
				continue;
			}
			foreach (GraphRenderer graph in pair.Value.GetComponentsInChildren<GraphRenderer>(true))
			{
				List<UILabel> labels = new List<UILabel>();
				foreach (string name in Numbered("dayLabel", GraphAxisLabels))
				{
					GameObject label = new GameObject(name);
					label.transform.parent = graph.transform;
					labels.Add(label.AddComponent<UILabel>());
				}
				field.SetValue(graph, labels);
			}
		}
	}

	private static List<string> Numbered(string prefix, int count)
	{
		List<string> names = new List<string>();
		for (int i = 1; i <= count; i++)
		{
			names.Add(prefix + i);
		}
		return names;
	}

	/// <summary>How many genes the fullest category of the single player genes has: the gene list shows them all.</summary>
	private static int MostGenesInACategory()
	{
		Dictionary<Gene.EGeneCategory, int> counts = new Dictionary<Gene.EGeneCategory, int>();
		int most = 0;
		foreach (Gene gene in Gene.LoadGenes("Data/Genes/genes"))
		{
			int count;
			counts.TryGetValue(gene.geneCategory, out count);
			counts[gene.geneCategory] = ++count;
			most = Math.Max(most, count);
		}
		return most;
	}

	/// <summary>The screens and overlays under the UI manager.</summary>
	private void BuildInterface()
	{
		GameObject uiRoot = new GameObject("UI Root");
		CUIManager ui = uiRoot.AddComponent<CUIManager>();
		for (int i = 0; i < Screens.GetLength(0); i++)
		{
			string path = Screens[i, 0];
			Component component = Add(path, Screens[i, 1], uiRoot.transform);
			IGameScreen screen = component as IGameScreen;
			IGameSubScreen subScreen = component as IGameSubScreen;
			if (screen != null)
			{
				ui.screens.Add(screen);
			}
			else if (subScreen != null)
			{
				IGameScreen owner = objects[path.Substring(0, path.IndexOf('/'))].GetComponent<IGameScreen>();
				string category = Screens[i, 2].TrimEnd('*');
				subScreen.category = category.Length > 0 ? category : null;
				// Kept inactive, as the scene holds it, until its screen shows it.
				subScreen.gameObject.SetActive(false);
				owner.subScreens.Add(subScreen);
				if (Screens[i, 2].EndsWith("*"))
				{
					owner.initialSubScreens.Add(subScreen);
				}
			}
		}
		for (int i = 0; i < Overlays.GetLength(0); i++)
		{
			CGameOverlay overlay = Add(Overlays[i, 0], Overlays[i, 1], uiRoot.transform) as CGameOverlay;
			if (overlay != null)
			{
				ui.overlays.Add(overlay);
			}
		}
		// The promotions' carousel wakes once its panels are made (AddPromotions).
		Add("MainMenuScreen/promoRotation", "UIPromoRotation").gameObject.SetActive(false);
		// The network games' events popup wakes with the scene: the game reaches it
		// (MultiplayerEventsPopup.instance) before its HUD shows.
		objects["HUDScreenMP/eventsPopup"].SetActive(true);
		// The network games' HUD has the co-op bar with its lab bar, shown in co-op games only
		// (CHUDScreen.SetActive; the lab bar once the co-op game sets it up).
		Child<CoopBar>("HUDScreenMP/coopBar").gameObject.SetActive(false);
		Child<CoopLabBar>("HUDScreenMP/coopBar/labBar").gameObject.SetActive(false);
		// Its versus bar too, shown in versus games only (CHUDScreen.SetActive).
		Child<GeneticDominanceBar>("HUDScreenMP/dominanceBar").gameObject.SetActive(false);
		ui.initialScreen = objects["MainMenuScreen"].GetComponent<IGameScreen>();
		ui.redConfirmOverlay = Overlay<CConfirmOverlay>("Red_Confirm_Overlay");
		ui.redConfirmOverlayCure = Overlay<CConfirmOverlay>("Red_Confirm_Overlay_Cure");
		ui.redSingleButtonConfirmOverlay = Overlay<CConfirmOverlay>("Red_Confirm_Overlay_Single");
		ui.standardConfirmOverlay = Overlay<CConfirmOverlay>("Standard_Confirm_Overlay");
		ui.mobileConfirmOverlay = Overlay<CConfirmOverlay>("Mobile_Confirm_Overlay");
		ui.kickstarterConfirmOverlay = Overlay<CConfirmOverlay>("Kickstarter_Confirm_Overlay");
		ui.cureDLCOverlay = Overlay<CConfirmOverlay>("CureDLC_Confirm_Overlay");
		ui.cureConfirmOverlay = Overlay<CConfirmOverlay>("Cure_Confirm_Overlay");
		ui.redConfirmImageOverlay = Overlay<CConfirmOverlay>("Red_Confirm_Image_Overlay");
		ui.popupOverlay = Overlay<CPopupOverlay>("Popup_Overlay");
		SetValues();
	}

	/// <summary>The main menu's promotions, shown one at a time: name, link, analytics event.</summary>
	private static readonly string[,] Promotions =
	{
		{ "promoCureDLC", "http://game.example/getcureevolved", "Click Promo CureDLC" },
		{ "promoMobile", "http://links.example/?http://www.game.example", "Click Promo Mobile" },
		{ "promoSoundtrack", "steam://store/315960", "Click Promo Soundtrack" },
	};

	/// <summary>
	/// The promotions' carousel's panels (blank art), each opening its link, with their selection
	/// buttons, made once the scene is loaded (as BuildRows' rows are); then the carousel wakes.
	/// </summary>
	private void AddPromotions()
	{
		UIPromoRotation rotation = objects["MainMenuScreen/promoRotation"].GetComponent<UIPromoRotation>();
		rotation.panels = new UIPromoRotation.PanelInfo[Promotions.GetLength(0)];
		for (int i = 0; i < rotation.panels.Length; i++)
		{
			string path = "MainMenuScreen/promoRotation/" + Promotions[i, 0];
			rotation.panels[i].panel = (UIImageButton)Add(path, "UIImageButton");
			rotation.panels[i].selectionButton = (UIImageButton)Add(path + "Button", "UIImageButton");
			rotation.panels[i].link = Promotions[i, 1];
			rotation.panels[i].analyticsEvent = Promotions[i, 2];
		}
		rotation.gameObject.SetActive(true);
	}

	/// <summary>
	/// The HUD's parts that need more than the scene fills, made once it is loaded (so that the
	/// scene links no other label or button to them): the news ticker is a scrolling label as wide
	/// as the screen, the news history plays its open and close animations, and the pause button
	/// opens the pause screen (with a breadcrumb, which a network game's pause menu goes back through).
	/// The network games' population bar (HudMPBarObject). The result screen's ending art.
	/// </summary>
	private void AddHUDParts()
	{
		foreach (string name in new[] { "HUDScreen", "HUDScreen_Cure", "HUDScreenMP" })
		{
			CHUDScreen hud = objects[name].GetComponent<CHUDScreen>();
			hud.newsTicker = (NewsItemObject)Add(name + "/newsTicker", "UILabel,NewsItemObject");
			hud.newsTicker.GetComponent<UILabel>().width = 1920;
			hud.newsHistory.gameObject.AddComponent<Animator>();
			hud.newsHistory.gameObject.AddComponent<Animation>();
			ButtonChooseScreen pause = Child<UIButton>(name + "/buttonPause").gameObject.AddComponent<ButtonChooseScreen>();
			pause.screenName = "PauseScreen";
			pause.saveBreadcrumb = true;
		}
		// The network games' population bar shows both players' diseases, a sprite for each part.
		CHUDContextSubScreen mpContext = objects["HUDScreenMP/contextSubscreen"].GetComponent<CHUDContextSubScreen>();
		Destroy(mpContext.humanBar.gameObject);
		EngineHost.LoadScene(() =>
		{
			mpContext.humanBar = (HudBarObject)Add("HUDScreenMP/contextSubscreen/humanBar", "HudMPBarObject");
			foreach (string part in new[] { "deadShared", "infectedP1", "shared", "infectedP2", "healthy", "unknown", "deadDividerSingle", "deadDividerBoth" })
			{
				Add("HUDScreenMP/contextSubscreen/humanBar/" + part, "UISprite");
			}
		});
		// The Necroa bar's title of the infected, as the scene's label holds it: its subscreen sets it only when turning back from zombies.
		objects["HUDScreen/necroaSubscreen/humanText"].GetComponent<HudTextObject>().SetInfectedText("IG_Infected");
		// The result screen's ending art: the disease won, the disease lost.
		CResultScreen result = objects["ResultScreen"].GetComponent<CResultScreen>();
		result.endingSprites = new[] { Child<UISprite>("ResultScreen/endingWon").gameObject, Child<UISprite>("ResultScreen/endingLost").gameObject };
	}

	/// <summary>
	/// Gives each selector of the options screen the values of its enum, named by their own names,
	/// and the speed run page's ranking selector the boards the high scores offer (friends, around the player).
	/// </summary>
	private void SetOptionChoices()
	{
		OptionsSelector ranks = objects["MainMenuScreen/Menu_Sub_Speedrun"].GetComponent<CMainSpeedSubScreen>().rankSelector;
		ranks.enumName = typeof(ERank).Name;
		ranks.optionEnum = new List<string> { ERank.Friends.ToString(), ERank.User.ToString() };
		ranks.optionLoc = new List<string> { CMainScoresSubScreen.RankNames[ERank.Friends], CMainScoresSubScreen.RankNames[ERank.User] };
		foreach (string path in OptionsScreens)
		{
			GameObject options;
			if (!objects.TryGetValue(path, out options))
			{
				continue;
			}
			foreach (OptionsSelector selector in options.GetComponentsInChildren<OptionsSelector>(true))
			{
				Type choices;
				if (OptionChoices.TryGetValue(selector.name, out choices))
				{
					selector.enumName = choices.Name;
					selector.optionEnum = new List<string>(Enum.GetNames(choices));
					selector.optionLoc = new List<string>(selector.optionEnum);
				}
			}
		}
	}

	/// <summary>The options screens: the main menu's, and the pause menu's during a game.</summary>
	private static readonly string[] OptionsScreens = { "MainMenuScreen/Main_Sub_Options", "PauseScreen/Pause_Sub_Options" };

	/// <summary>
	/// Creates the object at path (its parent must exist) with the named components (comma-separated,
	/// added in this order; the last is returned), if those classes are in the program.
	/// </summary>
	private Component Add(string path, string classNames, Transform root = null)
	{
		int slash = path.LastIndexOf('/');
		if (objects.ContainsKey(path) || (slash >= 0 && !objects.ContainsKey(path.Substring(0, slash))))
		{
			return null;
		}
		List<Type> types = new List<Type>();
		foreach (string className in classNames.Split(','))
		{
			Type type = FindClass(className);
			if (type == null)
			{
				return null;
			}
			types.Add(type);
		}
		GameObject go = new GameObject(path.Substring(slash + 1));
		go.transform.parent = slash < 0 ? root : objects[path.Substring(0, slash)].transform;
		objects[path] = go;
		Component component = null;
		foreach (Type type in types)
		{
			component = go.AddComponent(type);
		}
		return component;
	}

	/// <summary>Gives the objects made since the last call their values from Values.</summary>
	private void SetValues()
	{
		for (int i = 0; i < Values.GetLength(0); i++)
		{
			GameObject go;
			if (valuesSet.Contains(i) || !objects.TryGetValue(Values[i, 0], out go))
			{
				continue;
			}
			valuesSet.Add(i);
			string[] fieldPath = Values[i, 1].Split('.');
			foreach (MonoBehaviour component in go.GetComponents<MonoBehaviour>())
			{
				object target = component;
				FieldInfo field = null;
				for (int f = 0; f < fieldPath.Length && target != null; f++)
				{
					field = target.GetType().GetField(fieldPath[f]);
					if (field != null && f < fieldPath.Length - 1)
					{
						object inner = field.GetValue(target) ?? Activator.CreateInstance(field.FieldType);
						field.SetValue(target, inner);
						target = inner;
					}
				}
				if (field != null && Values[i, 2].Length == 0 && target == component)
				{
					EngineHost.LeaveEmpty(component, field.Name);
				}
				else if (field != null && field.FieldType.IsArray)
				{
					field.SetValue(target, ArrayValue(field.FieldType.GetElementType(), Values[i, 2]));
				}
				else if (field != null && Values[i, 2].Length > 0 && !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
				{
					field.SetValue(target, Convert.ChangeType(Values[i, 2], field.FieldType, CultureInfo.InvariantCulture));
				}
			}
		}
	}

	private static Array ArrayValue(Type element, string text)
	{
		if (text.StartsWith("#"))
		{
			return Array.CreateInstance(element, int.Parse(text.Substring(1)));
		}
		string[] items = text.Split(',');
		Array array = Array.CreateInstance(element, items.Length);
		for (int i = 0; i < items.Length; i++)
		{
			array.SetValue(Convert.ChangeType(items[i].Trim(), element, CultureInfo.InvariantCulture), i);
		}
		return array;
	}

	/// <summary>A class of the game or of the plug-ins, by name; an engine class by its full name (UnityEngine.Animator).</summary>
	private static Type FindClass(string className)
	{
		return Type.GetType(className) ?? typeof(UIWidget).Assembly.GetType(className) ?? typeof(Animator).Assembly.GetType(className);
	}

	/// <summary>Buttons that open a subscreen (ButtonChooseSubScreen, with a breadcrumb): button path, subscreen path.</summary>
	private static readonly string[,] SubScreenButtons =
	{
		{ "MainMenuScreen/buttonHelp", "MainMenuScreen/Main_Sub_Help" },
		{ "MainMenuScreen/buttonAbout", "MainMenuScreen/Main_Sub_About" },
		{ "MainMenuScreen/Main_Sub_Multi/buttonPlayOnline", "MainMenuScreen/Multi_GameMode" },
		{ "DiseaseScreen/buttonBody", "DiseaseScreen/body" },
		{ "DiseaseScreen/buttonGraph", "DiseaseScreen/graph" },
		{ "DiseaseScreen/buttonHistory", "DiseaseScreen/evolutionHistory" },
		{ "DiseaseScreen_Cure/buttonControl", "DiseaseScreen_Cure/control" },
		{ "DiseaseScreen_Cure/buttonCountries", "DiseaseScreen_Cure/countries" },
	};

	/// <summary>Buttons that open a screen (ButtonChooseScreen): button path, screen name, whether Back returns to where it was ("" for no).</summary>
	private static readonly string[,] ScreenButtons =
	{
		{ "HUDScreen/buttonDisease", "DiseaseScreen", "" },
		{ "HUDScreen/buttonWorld", "WorldScreen", "" },
		{ "DiseaseScreen/buttonWorld", "WorldScreen", "" },
		{ "DiseaseScreen/buttonHUD", "HUDScreen", "" },
		{ "WorldScreen/buttonDisease", "DiseaseScreen", "" },
		{ "WorldScreen/buttonHUD", "HUDScreen", "" },
		{ "CountryScreen/buttonHUD", "HUDScreen", "" },
		{ "HUDScreenMP/buttonDisease", "DiseaseScreen", "" },
		{ "HUDScreenMP/buttonWorld", "WorldScreen", "" },
		{ "WorldScreenMP/buttonDisease", "DiseaseScreen", "" },
		{ "WorldScreenMP/buttonHUD", "HUDScreen", "" },
		{ "CountryScreenMP/buttonHUD", "HUDScreen", "" },
		{ "HUDScreen_Cure/buttonDisease", "DiseaseScreen", "" },
		{ "HUDScreen_Cure/buttonWorld", "WorldScreen", "" },
		{ "WorldScreen_Cure/buttonDisease", "DiseaseScreen", "" },
		{ "WorldScreen_Cure/buttonHUD", "HUDScreen", "" },
		{ "CountryScreen_Cure/buttonHUD", "HUDScreen", "" },
		{ "DiseaseScreen_Cure/buttonWorld", "WorldScreen", "" },
		{ "DiseaseScreen_Cure/buttonHUD", "HUDScreen", "" },
	};

	/// <summary>The bug report's categories (localisation keys), as the form's list offers them.</summary>
	private static readonly string[] ReportCategories =
	{
		"FE_Bug_Category_Crash",
		"FE_Bug_Category_Gameplay",
		"FE_Bug_Category_Multiplayer",
		"FE_Bug_Category_Display",
		"FE_Bug_Category_Other",
	};

	private void AddSubScreenButtons()
	{
		for (int i = 0; i < SubScreenButtons.GetLength(0); i++)
		{
			GameObject target;
			if (!objects.TryGetValue(SubScreenButtons[i, 1], out target))
			{
				continue;
			}
			ButtonChooseSubScreen button = Child<UIButton>(SubScreenButtons[i, 0]).gameObject.AddComponent<ButtonChooseSubScreen>();
			button.saveBreadcrumb = true;
			button.subScreens = new[] { target.GetComponent<IGameSubScreen>() };
		}
		for (int i = 0; i < ScreenButtons.GetLength(0); i++)
		{
			ButtonChooseScreen button = Child<UIButton>(ScreenButtons[i, 0]).gameObject.AddComponent<ButtonChooseScreen>();
			button.screenName = ScreenButtons[i, 1];
			button.saveBreadcrumb = ScreenButtons[i, 2].Length > 0;
		}
	}

	/// <summary>
	/// The bug report form as the scene links it: each input shows its text in the form's label; the
	/// category list shows the chosen category, translated, in the subject label and its rows
	/// translate their names; the form's categories and defaults.
	/// </summary>
	private void WireReportForm()
	{
		GameObject go;
		if (!objects.TryGetValue("MainMenuScreen/Menu_Sub_ReportBug", out go))
		{
			return;
		}
		CMainReportSubScreen report = go.GetComponent<CMainReportSubScreen>();
		report.inputFrom.label = report.reportFrom;
		report.inputBody.label = report.reportBody;
		report.reportCatagoryList.titleLabel = report.reportSubject;
		TranslateList(report.reportCatagoryList);
		report.reportSubjectAuto = report.reportCatagoryList.titleLabelTranslate;
		report.catagories = ReportCategories;
		report.defaultEmail = "you@example.com";
		report.defaultCatagoryTag = "FE_Bug_Category_Choose";
		report.defaultDescriptionTag = "FE_Bug_Description_Default";
		report.submitCooldown = 30f;
	}

	/// <summary>A list whose names are text keys: its rows and its title show them translated.</summary>
	private static void TranslateList(UIDropdownPopupList list)
	{
		list.autoTranslate = true;
		list.titleLabelTranslate = list.titleLabel.gameObject.AddComponent<UILabelAutotranslate>();
		list.prefabElement.autoTranslateLabel = list.prefabElement.nameLabel.gameObject.AddComponent<UILabelAutotranslate>();
	}

	/// <summary>
	/// What the loaded scene links up: the menu's merchandise button opens the merchandise page and
	/// the social buttons their pages; the statistics' tabs (one radio group, as is the choice of
	/// statistics or leaderboards) and the options screen's category toggles carry the names their
	/// screens tell them apart by; the high-score lists show their (key) names translated, as does
	/// the options screen's anti-aliasing list; the New Game page's game types are one radio group,
	/// as are the options screen's categories, whose controls sit in them, and the custom scenarios'
	/// tabs (whose icon has its material), the multiplayer modes, the lobby's difficulties, the
	/// plague editor's tabs and the Simian Flu screens' human and ape tabs; and a language change translates the options screen's selectors at once.
	/// </summary>
	private void WireMenu()
	{
		CMainMenuScreen menu = objects["MainMenuScreen"].GetComponent<CMainMenuScreen>();
		EventDelegate.Set(menu.buttonMerchandise.onClick, new EventDelegate(menu, "Merchandise"));
		CSocialShare.instance.discordPage = "http://links.example/discord";
		CSocialShare.instance.facebookPage = "http://links.example/facebook";
		CSocialShare.instance.twitterPage = "http://links.example/twitter";
		CMainStatsSubScreen stats = objects["MainMenuScreen/Main_Sub_Statistics"].GetComponent<CMainStatsSubScreen>();
		stats.toggleSP.name = "Toggle_Stats_SP";
		stats.toggleVS.name = "Toggle_Stats_VS";
		stats.toggleCoop.name = "Toggle_Stats_Coop";
		stats.toggleGlobal.name = "Toggle_Stats_Global";
		foreach (UIToggle toggle in new[] { stats.toggleSP, stats.toggleVS, stats.toggleCoop, stats.toggleGlobal })
		{
			toggle.group = StatsToggleGroup;
		}
		StatsLeaderboardsSelectScreen select = objects["MainMenuScreen/Main_Sub_Stats_Select"].GetComponent<StatsLeaderboardsSelectScreen>();
		foreach (UIToggle toggle in new[] { select.leaderboards, select.stats, select.achievements })
		{
			toggle.group = StatsSelectToggleGroup;
		}
		MultiplayerGameModeScreen modes = objects["MainMenuScreen/Multi_GameMode"].GetComponent<MultiplayerGameModeScreen>();
		foreach (UIToggle toggle in new[] { modes.quickMatch, modes.coop, modes.howToPlay })
		{
			toggle.group = MultiplayerModeToggleGroup;
		}
		MultiplayerLobbyScreen lobby = objects["MainMenuScreen/MultiplayerLobby"].GetComponent<MultiplayerLobbyScreen>();
		foreach (LobbyDifficultyToggle toggle in lobby.statusUI.difficultyToggles)
		{
			toggle.mainToggle.group = LobbyDifficultyToggleGroup;
		}
		LobbyPlagueEditorUI editor = lobby.plagueEditorUI;
		foreach (LobbyPlagueEditorMenuItem tab in new[] { editor.menuDiseaseItem, editor.menuGene1Item, editor.menuGene2Item, editor.menuGene3Item })
		{
			tab.mainTgl.group = PlagueEditorTabsGroup;
		}
		foreach (UIToggle toggle in objects["WorldScreen"].GetComponent<CWorldScreenApe>().humanAndApeToggle)
		{
			toggle.group = WorldApeTabsGroup;
		}
		foreach (UIToggle toggle in objects["CountryScreen"].GetComponent<CCountryScreenApe>().humanAndApeToggle)
		{
			toggle.group = CountryApeTabsGroup;
		}
		CMainScoresSubScreen scores = objects["MainMenuScreen/Main_Sub_Highscore"].GetComponent<CMainScoresSubScreen>();
		foreach (UIDropdownPopupList list in new[] { scores.modeList, scores.plagueList, scores.curePlagueList, scores.scenarioList, scores.rankList, scores.difficultyList })
		{
			TranslateList(list);
		}
		GameObject go;
		if (objects.TryGetValue("MainMenuScreen/Main_Sub_NewGame", out go))
		{
			// The game types are one radio group: one of them is chosen at a time.
			foreach (UIToggle toggle in go.GetComponentsInChildren<UIToggle>(true))
			{
				toggle.group = NewGameToggleGroup;
			}
		}
		if (objects.TryGetValue("MainMenuScreen/Menu_Sub_Custom", out go))
		{
			// The custom scenarios' tabs are one radio group too.
			CMainCustomSubScreen custom = go.GetComponent<CMainCustomSubScreen>();
			custom.scenarioDetails.scenarioIconTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
			foreach (UIToggle tab in new[] { custom.featuredTab, custom.newTab, custom.allTab, custom.downloadedTab })
			{
				tab.group = CustomScenarioTabsGroup;
			}
		}
		for (int i = 0; i < OptionsScreens.Length; i++)
		{
			if (!objects.TryGetValue(OptionsScreens[i], out go))
			{
				continue;
			}
			CMainOptionsSubScreen options = go.GetComponent<CMainOptionsSubScreen>();
			options.toggleAccessability.name = "Toggle_Options_Accessability";
			options.toggleAudio.name = "Toggle_Options_Audio";
			options.toggleControls.name = "Toggle_Options_Controls";
			options.toggleGameplay.name = "Toggle_Options_Gameplay";
			options.toggleVideo.name = "Toggle_Options_Video";
			foreach (UIToggle toggle in new[] { options.toggleAccessability, options.toggleAudio, options.toggleControls, options.toggleGameplay, options.toggleVideo })
			{
				toggle.group = i == 0 ? OptionsToggleGroup : PauseOptionsToggleGroup;
			}
			TranslateList(options.videoAAPopup);
			List<UILabelAutotranslate> labels = new List<UILabelAutotranslate>();
			foreach (OptionsSelector selector in go.GetComponentsInChildren<OptionsSelector>(true))
			{
				labels.Add(selector.optionCurrent);
			}
			options.translateLabels = labels.ToArray();
		}
	}

	/// <summary>The radio groups of the New Game page's game types and of the options screen's categories.</summary>
	private const int NewGameToggleGroup = 1, OptionsToggleGroup = 2;

	private const int CustomScenarioTabsGroup = 3;

	/// <summary>The radio groups of the statistics' tabs and of the statistics and leaderboards choice.</summary>
	private const int StatsToggleGroup = 4, StatsSelectToggleGroup = 5;

	/// <summary>The radio group of the pause menu's options categories.</summary>
	private const int PauseOptionsToggleGroup = 6;

	/// <summary>The radio groups of the multiplayer modes, the lobby's difficulties and the plague editor's tabs.</summary>
	private const int MultiplayerModeToggleGroup = 7, LobbyDifficultyToggleGroup = 8, PlagueEditorTabsGroup = 9;

	/// <summary>The radio groups of the Simian Flu's human and ape tabs on the world and the country screen.</summary>
	private const int WorldApeTabsGroup = 10, CountryApeTabsGroup = 11;

	/// <summary>
	/// Parts that the code shows and hides together, nested as the scene holds them: owner class,
	/// its fields (comma-separated; "name*" for every field whose name starts so) and the field of
	/// the part they sit in ("" for a template the code copies, kept inactive).
	/// </summary>
	private static readonly string[,] NestedParts =
	{
		{ "CMainOptionsSubScreen", "access*", "catagoryAccessability" },
		{ "CMainOptionsSubScreen", "audio*", "catagoryAudio" },
		{ "CMainOptionsSubScreen", "control*", "catagoryControls" },
		{ "CMainOptionsSubScreen", "general*", "catagoryGameplay" },
		{ "CMainOptionsSubScreen", "video*", "catagoryVideo" },
		{ "CConfirmOverlay", "buttonAText", "buttonA" },
		{ "CConfirmOverlay", "buttonBText", "buttonB" },
		{ "CLoadSaveSubScreen", "picture,cureProgress,deathPercent,infectedPercent,difficulty,gameName,diseaseName,plagueType,gameType", "saveDescriptionPanel" },
		{ "CLoadSaveSubScreen", "buttonPrefab,buttonPrefabCure", "" },
		{ "CMainOfficialSubScreen", "scenarioTemplate", "" },
		{ "CMainScoresSubScreen", "rankList", "rankingParent" },
		{ "CMainScoresSubScreen", "plagueList", "plagueParent" },
		{ "CMainScoresSubScreen", "curePlagueList", "curePlagueParent" },
		{ "CMainScoresSubScreen", "scenarioList", "scenarioParent" },
		{ "CMainScoresSubScreen", "difficultyList", "difficultyParent" },
		{ "CMainScoresSubScreen", "mpCurrentPageLabel,mpTotalPagesLabel,mpPrevPageButton,mpNextPageButton", "mpPagesObject" },
		{ "CMainScoresSubScreen", "mpRankLabel,mpBadgeSprite,mpGoToRankButton", "mpViewerRankObject" },
		{ "CTechTreeSubScreen", "techName,techDescription,techCost", "detailPanel" },
		{ "CHUDSimianContextSubScreen", "humanText", "firstParent" },
		{ "CHUDSimianContextSubScreen", "secondText", "secondParent" },
		{ "CHUDSimianContextSubScreen", "apeToggle", "apeToggleParent" },
		{ "CHUDSimianContextSubScreen", "humanToggle", "humanToggleParent" },
		{ "CWorldScreenApe", "humanAndApeToggle", "apeToggleParent" },
		{ "CWorldScreenApe", "stats*", "humanAndApeStats[0]" },
		{ "CWorldScreenApe", "apeStatsDeadValue,apeStatsInfectedValue,apeStatsHealthyValue", "humanAndApeStats[1]" },
		{ "CWorldScreenApe", "StatusContents,StatusGrid,StatusScroll", "humanCountryContainer" },
		{ "CWorldScreenApe", "apeStatusContents,apeStatusGrid,apeStatusScroll", "apeCountryContainer" },
		{ "CCountryScreenApe", "humanAndApeToggle", "apeToggleParent" },
		{ "CCountryScreenApe", "stats*", "humanAndApeStats[0]" },
		{ "CCountryScreenApe", "apeStatsDeadValue,apeStatsInfectedValue,apeStatsHealthyValue", "apeStatsParent" },
		{ "CCountryScreenApe", "apeStatsParent", "humanAndApeStats[1]" },
	};

	/// <summary>Moves each part of NestedParts that the scene made beside its container into it.</summary>
	private void NestParts()
	{
		for (int i = 0; i < NestedParts.GetLength(0); i++)
		{
			Type owner = FindClass(NestedParts[i, 0]);
			List<string> names = new List<string>(NestedParts[i, 1].Split(','));
			foreach (GameObject go in objects.Values)
			{
				Component component = go.GetComponent(owner);
				if (component == null)
				{
					continue;
				}
				// A container in a row field is named with its index: "field[1]".
				string[] containerName = NestedParts[i, 2].TrimEnd(']').Split('[');
				object containerValue = containerName[0].Length > 0 ? owner.GetField(containerName[0]).GetValue(component) : null;
				Transform container = PartOf(containerName.Length > 1 ? ((IList)containerValue)[int.Parse(containerName[1])] : containerValue);
				foreach (FieldInfo field in owner.GetFields())
				{
					if (!names.Exists(n => n == field.Name || (n.EndsWith("*") && field.Name.StartsWith(n.TrimEnd('*')))))
					{
						continue;
					}
					object value = field.GetValue(component);
					// A row field's parts (an array or list of rows) are each nested.
					foreach (object item in value is IList ? (IList)value : new[] { value })
					{
						Transform part = PartOf(item);
						if (part == null || part.parent != go.transform)
						{
							continue;
						}
						if (container != null)
						{
							part.parent = container;
						}
						else
						{
							part.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// What parts hold besides their field's type, where the code asks it of them: owner class, its
	/// fields (comma-separated) and the component classes each of those parts holds too.
	/// </summary>
	private static readonly string[,] PartComponents =
	{
		{ "UIDropdownPopupList", "prefabElement", "UIButton" },
		{ "CMainNewSubScreen", "buttonClassic,buttonSpeed,buttonOfficial,buttonCustom,buttonTutorial,buttonCure", "UIImageButton" },
		{ "CMainOptionsSubScreen", "controlsActionTemplate", "ActionLabel" },
		{ "ActionLabel", "actionName,actionPrimary,actionAlternate", "UILabel" },
		{ "OptionsSelector", "optionCurrent", "UILabel" },
		{ "HudTextObject", "infectedText,deadText", "UILabel" },
		{ "CWorldScreenCure", "authorityReason", "UILabel" },
		{ "CLoadSaveSubScreen", "buttonPrefab,buttonPrefabCure", "UIButton,UIToggle" },
		{ "CMainOfficialSubScreen", "scenarioTemplate", "UIButton,UIToggle" },
		{ "CMainCreditsSubScreen", "mpCreditParent,mpCreditParent2", "UITable" },
		{ "MultiplayerEndScreen", "techHistoryItemPrefab", "MPEndscreenTechHex" },
		{ "CWorldScreen", "StatusContents", "UIPanel" },
	};

	/// <summary>The transform of a field's object or component; null for other values.</summary>
	private static Transform PartOf(object value)
	{
		return value is GameObject ? ((GameObject)value).transform : value is Component ? ((Component)value).transform : null;
	}

	/// <summary>
	/// Starts the controller input and lays out the start menu for it: the UI camera sees the
	/// interface as the screen shows it (orthographic, one unit from the middle to the top) and
	/// holds the widget library's event camera, which clicks what is under the cursor; each start
	/// menu button, placed in a column below the middle, has a cursor anchor linked to the buttons
	/// above and below it, and each confirm overlay's two buttons (A left, B right, below the
	/// middle) have anchors of that overlay.
	/// </summary>
	private void SetUpController()
	{
		CSteamControllerManager controller = CSteamControllerManager.instance;
		controller.Initialize();
		controller.uiCamera.orthographic = true;
		controller.uiCamera.orthographicSize = 1f;
		controller.uiCamera.gameObject.AddComponent<UICamera>();
		for (int i = 0; i < Overlays.GetLength(0); i++)
		{
			CConfirmOverlay overlay = Overlay<CGameOverlay>(Overlays[i, 0]) as CConfirmOverlay;
			if (overlay != null)
			{
				CControllerCursorAnchor a = AddCursorAnchor(overlay.buttonA, new Vector3(-0.2f, -0.5f, 0f));
				CControllerCursorAnchor b = AddCursorAnchor(overlay.buttonB, new Vector3(0.2f, -0.5f, 0f));
				a.overlay = b.overlay = overlay;
				a.right = b;
				b.left = a;
			}
		}
		GameObject start;
		if (!objects.TryGetValue("MainMenuScreen/Main_Sub_Main", out start))
		{
			return;
		}
		CMainStartSubScreen menu = start.GetComponent<CMainStartSubScreen>();
		UIButton[] buttons = { menu.buttonSinglePlayer, menu.buttonMultiPlayer, menu.buttonScenarioCreator, menu.buttonLeaderboard, menu.buttonOptions, menu.buttonLoad, menu.buttonQuit };
		List<CControllerCursorAnchor> anchors = new List<CControllerCursorAnchor>();
		foreach (UIButton button in buttons)
		{
			anchors.Add(AddCursorAnchor(button, new Vector3(0f, -0.1f - 0.12f * anchors.Count, 0f)));
		}
		for (int i = 0; i < anchors.Count; i++)
		{
			anchors[i].up = i > 0 ? anchors[i - 1] : null;
			anchors[i].down = i < anchors.Count - 1 ? anchors[i + 1] : null;
		}
	}

	/// <summary>Places the button and gives it a cursor anchor whose references stay empty, as a scene leaves them.</summary>
	private static CControllerCursorAnchor AddCursorAnchor(UIButton button, Vector3 position)
	{
		button.transform.localPosition = position;
		CControllerCursorAnchor anchor = button.gameObject.AddComponent<CControllerCursorAnchor>();
		// The engine filled the anchor's empty references (panel, bubble, overlay, list...).
		foreach (FieldInfo field in typeof(CControllerCursorAnchor).GetFields())
		{
			Component filled = field.GetValue(anchor) as Component;
			if (filled != null)
			{
				if (filled.transform.parent == button.transform)
				{
					DestroyImmediate(filled.gameObject);
				}
				field.SetValue(anchor, null);
			}
		}
		return anchor;
	}

	/// <summary>
	/// The tutorial's module objects, one per module of the tutorial data and in its order (a
	/// module linked to the next shows the next one of this list), named by the module: the engine
	/// gives each its auto-dismiss timer and the anchor its popup is placed under.
	/// </summary>
	private void BuildTutorialModules()
	{
		TextAsset asset = Resources.Load<TextAsset>("Data/Tutorial/tutorial");
		BravoVel.Tutorial.Tutorials data = asset != null ? XMLManager.LoadXMLData<BravoVel.Tutorial.Tutorials>(asset.text) : null;
		List<TutorialModuleObject> modules = new List<TutorialModuleObject>();
		if (data != null && data.modules != null)
		{
			foreach (BravoVel.Tutorial.Module module in data.modules)
			{
				TutorialModuleObject moduleObject = Add("TutorialSystem/" + module.Name, "TutorialModuleObject") as TutorialModuleObject;
				moduleObject.moduleName = module.Name;
				modules.Add(moduleObject);
			}
		}
		objects["TutorialSystem"].GetComponent<BravoVel.PIETutorialSystem>().tutorialModuleObjects = modules.ToArray();
	}

	/// <summary>
	/// The cheat overlays' rows (made once the scene is loaded, as BuildRows' are), one a cheat, named
	/// after it: its toggle, with a lock sign, an open sign and the rating sprite. The cure game's
	/// overlay has the cure cheats.
	/// </summary>
	private void AddCheatRows()
	{
		Disease.ECheatType[] diseaseCheats = { Disease.ECheatType.IMMUNE, Disease.ECheatType.TURBO, Disease.ECheatType.SHUFFLE, Disease.ECheatType.LUCKY_DIP, Disease.ECheatType.DOUBLE_STRAIN };
		Disease.ECheatType[] cureCheats = { Disease.ECheatType.ADVANCE_PLANNING, Disease.ECheatType.FULL_SUPPORT, Disease.ECheatType.MAXIMUM_POWER, Disease.ECheatType.THE_AVENGERS, Disease.ECheatType.CURE_SHUFFLE, Disease.ECheatType.CURE_LUCKY_DIP };
		AddCheatRows("Cheat_Overlay", diseaseCheats, false);
		AddCheatRows("Cheat_Overlay_Cure", cureCheats, true);
	}

	private void AddCheatRows(string overlayName, Disease.ECheatType[] cheats, bool isCureScreen)
	{
		CGSCheatOverlay overlay = Overlay<CGSCheatOverlay>(overlayName);
		overlay.isCureScreen = isCureScreen;
		overlay.toggles = new List<CGSCheatOverlay.CheatButtonLink>();
		foreach (Disease.ECheatType cheat in cheats)
		{
			string path = overlayName + "/" + cheat;
			CGSCheatOverlay.CheatButtonLink link = new CGSCheatOverlay.CheatButtonLink();
			link.cheatType = cheat;
			link.toggle = (UIToggle)Add(path, "UIToggle");
			link.locked = new GameObject[] { Add(path + "/locked", "UISprite").gameObject };
			link.unlocked = new GameObject[] { Add(path + "/unlocked", "UISprite").gameObject };
			link.completionSprite = (UISprite)Add(path + "/completion", "UISprite");
			overlay.toggles.Add(link);
		}
	}

	/// <summary>Creates the object at path (its parent must exist) with a component of type T.</summary>
	private T Child<T>(string path) where T : Component
	{
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		go.transform.parent = objects[path.Substring(0, slash)].transform;
		objects[path] = go;
		return go.AddComponent<T>();
	}

	private T Overlay<T>(string name) where T : Component
	{
		GameObject go;
		return objects.TryGetValue(name, out go) ? go.GetComponent<T>() : null;
	}
}
