extern alias GameAssembly;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Scenario Creator's boot component: builds its scene as the game's Main does (the managers
/// over the game's data, then every screen and overlay under the name the code opens it by, the
/// modals' children by the names they look them up with, and the menu bar), then CUIManager's
/// Start shows the title screen with the taskbar.
/// </summary>
public class Main : MonoBehaviour
{
	/// <summary>The game's data files the creator reads through EncodedResources (paths under Resources, without extension).</summary>
	private static readonly string[] DataFiles =
	{
		"Data/World/countries",
		"Data/Disease/abilities",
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
	};

	/// <summary>Manager objects: name, component classes (comma-separated, added in this order).</summary>
	private static readonly string[,] Managers =
	{
		{ "EncodedResources", "EncodedResources" },
		{ "GameManager", "CGameManager" },
		{ "ActionManager", "CActionManager" },
		{ "OptionsManager", "OptionsManager" },
		{ "PNGLoader", "PNGLoader" },
	};

	/// <summary>Screens (one shown at a time): name, component class.</summary>
	private static readonly string[,] Screens =
	{
		{ "Title_Screen", "CTitleScreen" },
		{ "Meta_Data_Panel", "CScenarioScreen" },
	};

	/// <summary>Overlays (shown above the screen): name, component class.</summary>
	private static readonly string[,] Overlays =
	{
		{ "Taskbar", "CTaskbar" },
		{ "Sidebar", "CSideBar" },
		{ "Load_Overlay", "LoadScenarioScreen" },
		{ "Save_Overlay", "SaveScenarioScreen" },
		{ "COptionsScreen", "COptionsScreen" },
		{ "Help_Overlay", "CHelpScreen" },
		{ "Contact_Overlay", "CContactUsScreen" },
		{ "Privacy_Overlay", "CPrivacyOverlay" },
		{ "Confirmation_Modal", "ConfirmationModal" },
		{ "Error_Modal", "ErrorModal" },
		{ "Blocker_Modal", "BlockerModal" },
		{ "MessageModal", "MessageModal" },
		{ "StatusModal", "StatusModal" },
		{ "CommentModal", "CommentModal" },
		{ "RejectionModal", "RejectionModal" },
	};

	/// <summary>The children the modals find by name (GUIUtils): name, component class.</summary>
	private static readonly string[,] ModalChildren =
	{
		{ "Panel", "UIPanel" },
		{ "Text_Header", "UILabel" },
		{ "Text_Content", "UILabel" },
		{ "Button_Action_A", "UIButton" },
		{ "Button_Action_B", "UIButton" },
	};

	private readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	private void Awake()
	{
		EngineHost.LoadScene(BuildManagers);
		EngineHost.LoadScene(BuildInterface);
		AddModalChildren();
		AddCloseButtons();
		WireOverview();
	}

	private void BuildManagers()
	{
		for (int i = 0; i < Managers.GetLength(0); i++)
		{
			Add(Managers[i, 0], Managers[i, 1]);
		}
		List<EncodedResources.Resource> files = new List<EncodedResources.Resource>();
		foreach (string path in DataFiles)
		{
			TextAsset asset = Resources.Load<TextAsset>(path);
			files.Add(new EncodedResources.Resource { name = path.Substring(path.LastIndexOf('/') + 1), asset = asset, path = path + ".txt" });
		}
		objects["EncodedResources"].GetComponent<EncodedResources>().resources = files.ToArray();
	}

	private void BuildInterface()
	{
		GameObject uiRoot = new GameObject("UI Root");
		objects["UI Root"] = uiRoot;
		CUIManager ui = uiRoot.AddComponent<CUIManager>();
		for (int i = 0; i < Screens.GetLength(0); i++)
		{
			ui.screens.Add((CGameScreen)Add("UI Root/" + Screens[i, 0], Screens[i, 1]));
		}
		for (int i = 0; i < Overlays.GetLength(0); i++)
		{
			ui.overlays.Add((CGameScreen)Add("UI Root/" + Overlays[i, 0], Overlays[i, 1]));
		}
		ui.initialScreen = "Title_Screen";
		ui.initialOverlays.Add("Taskbar");
	}

	/// <summary>
	/// The modals' children, made once the scene is loaded (so that the scene links no other field
	/// to them).
	/// </summary>
	private void AddModalChildren()
	{
		for (int i = 0; i < Overlays.GetLength(0); i++)
		{
			if (objects["UI Root/" + Overlays[i, 0]].GetComponent<ModalMessageBox>() != null)
			{
				for (int c = 0; c < ModalChildren.GetLength(0); c++)
				{
					Add("UI Root/" + Overlays[i, 0] + "/" + ModalChildren[c, 0], ModalChildren[c, 1]);
				}
			}
		}
	}

	/// <summary>The overview's settings typed as text, each a row of its table bound by name (the last three are the victory's texts).</summary>
	private static readonly string[,] OverviewTexts =
	{
		{ "Title", "scenTitle" },
		{ "Description", "scenDescription" },
		{ "Victory_Title", "scenEndMessageTitle" },
		{ "Victory_Text", "scenEndMessageText" },
		{ "Victory_Tagline", "scenEndGameTagline" },
	};

	/// <summary>
	/// The overview "Meta_Data_Panel" as the scene links it: its table's rows (the texts, the start
	/// country's list), the month list (shown on the start month's button, which the date is read
	/// back from), the day and year fields' labels, a toggle for each difficulty and each disease type the game offers.
	/// </summary>
	private void WireOverview()
	{
		CScenarioScreen overview = objects["UI Root/Meta_Data_Panel"].GetComponent<CScenarioScreen>();
		string table = Register("UI Root/Meta_Data_Panel/variableTable", overview.variableTable);
		List<VariableSetter> victory = new List<VariableSetter>();
		for (int i = 0; i < OverviewTexts.GetLength(0); i++)
		{
			StringSetter setter = (StringSetter)Add(table + "/" + OverviewTexts[i, 0], "StringSetter");
			setter.variable = OverviewTexts[i, 1];
			setter.input.label = (UILabel)Add(Register(table + "/" + OverviewTexts[i, 0] + "/input", setter.input) + "/label", "UILabel");
			if (i >= 2)
			{
				victory.Add(setter);
			}
		}
		overview.customWinInputs = victory.ToArray();
		ListSetter country = (ListSetter)Add(table + "/Start_Country", "ListSetter");
		Destroy(country.list.gameObject);
		country.list = overview.startCountryList;
		country.variable = "scenNexus";
		country.failedValue = "";
		overview.countryListSetter = country;
		Destroy(overview.monthsList.gameObject);
		overview.monthsList = overview.startMonthDropdown;
		overview.startMonthDropdown.titleLabel = (UILabel)Add(Register("UI Root/Meta_Data_Panel/startMonth", overview.startMonth) + "/month", "UILabel");
		UI_Meta_Months_List months = overview.startMonthDropdown.gameObject.AddComponent<UI_Meta_Months_List>();
		months.list = overview.startMonthDropdown;
		months.ScenarioScreen = overview;
		overview.startDay.label = overview.startDayLabel;
		// The victory's switch is the lock of the custom win; the default icons are blank placeholders.
		Destroy(overview.customWinLockParent);
		overview.customWinLockParent = overview.victoryToggle.gameObject;
		overview.defaultIconTexture = new Texture2D(1, 1) { name = "Scenario_Icon_Default" };
		overview.victoryDefaultIconTexture = new Texture2D(1, 1) { name = "Victory_Icon_Default" };
		string difficulties = Register("UI Root/Meta_Data_Panel/difficultyObjects", overview.difficultyObjects);
		foreach (string difficulty in GameAssembly::CGameManager.Difficulties)
		{
			ToggleSelector toggle = (ToggleSelector)Add(difficulties + "/" + difficulty, "ToggleSelector");
			toggle.variable = difficulty;
			overview.difficultyToggles.Add(toggle);
		}
		string diseases = Register("UI Root/Meta_Data_Panel/diseaseDropdownParent", overview.diseaseDropdownParent);
		foreach (Disease.EDiseaseType type in GameAssembly::CGameManager.ActiveDiseases)
		{
			DiseaseUnlockHelper toggle = (DiseaseUnlockHelper)Add(diseases + "/" + type, "UIToggle,DiseaseUnlockHelper");
			toggle.buttonDiseaseType = type;
			overview.diseaseToggleObjects.Add(toggle);
		}
	}

	/// <summary>An object the scene filled in, under its path, for Add to put children under.</summary>
	private string Register(string path, Component component)
	{
		return Register(path, component.gameObject);
	}

	private string Register(string path, GameObject go)
	{
		objects[path] = go;
		return path;
	}

	/// <summary>The close buttons of the overlays that hold them in an array, made as the modals' children are.</summary>
	private void AddCloseButtons()
	{
		foreach (BaseScenarioScreen screen in objects["UI Root"].GetComponentsInChildren<BaseScenarioScreen>(true))
		{
			screen.m_cancelButton = new[] { (UIButton)Add("UI Root/" + screen.name + "/cancelButton", "UIButton") };
		}
		COptionsScreen options = objects["UI Root/COptionsScreen"].GetComponent<COptionsScreen>();
		options.close = new[] { (UIButton)Add("UI Root/COptionsScreen/closeButton", "UIButton") };
	}

	/// <summary>
	/// Creates the object at path (its parent must exist) with the named components (comma-separated,
	/// added in this order; the last is returned).
	/// </summary>
	private Component Add(string path, string classNames)
	{
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		if (slash >= 0)
		{
			go.transform.parent = objects[path.Substring(0, slash)].transform;
		}
		objects[path] = go;
		Component component = null;
		foreach (string className in classNames.Split(','))
		{
			component = go.AddComponent(FindClass(className));
		}
		return component;
	}

	/// <summary>A class of the creator, the game or the plug-ins, by name.</summary>
	private static Type FindClass(string className)
	{
		return Type.GetType(className) ?? typeof(EncodedResources).Assembly.GetType(className) ?? typeof(UIWidget).Assembly.GetType(className);
	}
}
