using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// The boot component: builds the game's scene (the managers, the screens with their
/// subscreens, and the overlays, each under the name the code looks it up with) and starts the
/// Steam network. CUIManager's Start then runs the splash, the loading screen and the main menu.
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
		"Data/Genes/genes",
		"Data/Multiplayer/Genes/genes",
		"Data/Cooperative/Genes/genes",
		"Data/Disease/abilities",
		"Data/Disease/cure",
	};

	/// <summary>Manager objects: name, component class.</summary>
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
		{ "SteamNetwork", "CNetworkSteam" },
		{ "TutorialSystem", "BravoVel.PIETutorialSystem" },
		{ "WorldMapController", "WorldMapController" },
		{ "MultiplayerRankings", "MultiplayerRankings" },
		{ "Camera_Zoom", "Camera_Zoom" },
	};

	/// <summary>Screens and their subscreens: path, component class, subscreen category ("" for main; "*" marks an initial subscreen).</summary>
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
		{ "MainMenuScreen/Main_Sub_Help", "CMainHelpSubScreen", "" },
		{ "MainMenuScreen/Main_Sub_About", "CMainAboutSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Load", "CMainLoadSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Official", "CMainOfficialSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Speedrun", "CMainSpeedSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Credits", "CMainCreditsSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Licenses", "CMainCreditsSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_ReportBug", "CMainReportSubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Privacy", "CMainPrivacySubScreen", "" },
		{ "MainMenuScreen/Menu_Sub_Merchandise", "MerchandiseScreen", "" },
		{ "MainMenuScreen/MultiplayerLobby", "MultiplayerLobbyScreen", "" },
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
		{ "HUDScreen", "CHUDScreen", "" },
		{ "WorldScreen", "CWorldScreen", "" },
		{ "CountryScreen", "CCountryScreen", "" },
		{ "DiseaseScreen", "CDiseaseScreen", "" },
		{ "GraphScreen", "SinglePlayerGraphScreen", "" },
		{ "PauseScreen", "CPauseScreen", "" },
		{ "PauseScreen/Pause_Sub_Main", "CPauseMainSubScreen", "*" },
		{ "PauseScreen/Pause_Sub_Save", "CPauseSaveSubScreen", "" },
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
		{ "Tut_Major_Overlay", "BravoVel.Tutorial.TutorialPopupOverlay" },
		{ "Tut_Minor_Overlay_Blue", "BravoVel.Tutorial.TutorialPopupOverlay" },
		{ "Tut_Minor_Overlay_Red", "BravoVel.Tutorial.TutorialPopupOverlay" },
		{ "Tut_Minor_Overlay_Cure", "BravoVel.Tutorial.TutorialPopupOverlay" },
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

	private readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	/// <summary>The purchase check of the cure expansion: asks the store whether the user owns it.</summary>
	public static bool HasCureDLC()
	{
		return SteamApps.BIsDlcInstalled(new AppId_t { m_AppId = cureDLCAppId });
	}

	private void Awake()
	{
		instance = this;
		EngineHost.LoadScene(BuildManagers);
		CNetworkManager.InitialiseSteam();
		CNetworkManager.network.Initialize();
		EngineHost.LoadScene(BuildInterface);
		SetOptionChoices();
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
	}

	/// <summary>Gives each selector of the options screen the values of its enum, named by their own names.</summary>
	private void SetOptionChoices()
	{
		GameObject options;
		if (!objects.TryGetValue("MainMenuScreen/Main_Sub_Options", out options))
		{
			return;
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

	/// <summary>Creates the object at path (its parent must exist) with the named component, if that class is in the program.</summary>
	private Component Add(string path, string className, Transform root = null)
	{
		Type type = Type.GetType(className);
		int slash = path.LastIndexOf('/');
		if (type == null || (slash >= 0 && !objects.ContainsKey(path.Substring(0, slash))))
		{
			return null;
		}
		GameObject go = new GameObject(path.Substring(slash + 1));
		go.transform.parent = slash < 0 ? root : objects[path.Substring(0, slash)].transform;
		objects[path] = go;
		return go.AddComponent(type);
	}

	private T Overlay<T>(string name) where T : Component
	{
		GameObject go;
		return objects.TryGetValue(name, out go) ? go.GetComponent<T>() : null;
	}
}
