extern alias GameAssembly;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The Scenario Creator's boot component: builds its scene as the game's Main does (the managers
/// over the game's data, then every screen and overlay under the name the code opens it by, the
/// modals' children by the names they look them up with, and the menu bar), then CUIManager's
/// Start shows the title screen with the taskbar.
/// </summary>
public partial class Main : MonoBehaviour
{
	/// <summary>The game's data files the creator reads through EncodedResources (paths under Resources, without extension), besides each disease type's "disease" and "technologies".</summary>
	private static readonly string[] DataFiles =
	{
		"Data/World/countries",
		"Data/World/governmentActions",
		"Data/Disease/abilities",
	};

	/// <summary>Manager objects: name, component classes (comma-separated, added in this order); COptionsManager is the game's, which the game's tooltips register with.</summary>
	private static readonly string[,] Managers =
	{
		{ "EncodedResources", "EncodedResources" },
		{ "GameManager", "CGameManager" },
		{ "ActionManager", "CActionManager" },
		{ "OptionsManager", "OptionsManager" },
		{ "COptionsManager", "COptionsManager" },
		{ "PNGLoader", "PNGLoader" },
		{ "TabManager", "TabManager" },
	};

	/// <summary>Screens (one shown at a time): name, component class (left out while the class is not in the program).</summary>
	private static readonly string[,] Screens =
	{
		{ "Title_Screen", "CTitleScreen" },
		{ "Meta_Data_Panel", "CScenarioScreen" },
		{ "Disease_Panel", "CDiseaseScreen" },
		{ "Transmissions_Panel", "CTransmissionScreen" },
		{ "Symptoms_Panel", "CSymptomsScreen" },
		{ "Abilities_Panel", "CAbilitiesScreen" },
		{ "Country_Data_Panel", "CWorldScreen" },
		{ "Air_Routes_Panel", "CAirRoutesScreen" },
		{ "Sea_Routes_Panel", "CSeaRoutesScreen" },
		{ "Gov_Actions_Standard", "CGovActionsBase" },
		{ "Gov_Actions_Necroa", "CGovActionsNecroa" },
		{ "Gov_Actions_Neurax", "CGovActionsNeurax" },
		{ "Gov_Actions_Simian", "CGovActionsSimian" },
		{ "Gov_Actions_Vampire", "CGovActionsVampire" },
		{ "Event_Standard", "CEventScreen" },
		{ "Translations_Panel", "CTranslationScreen" },
	};

	/// <summary>Overlays (shown above the screen): name, component class.</summary>
	private static readonly string[,] Overlays =
	{
		{ "Taskbar", "CTaskbar" },
		{ "Sidebar", "CSideBar" },
		{ "New_Overlay", "CNewScenarioOverlay" },
		{ "Editor_Overlay", "CEditorOverlay" },
		{ "CDiseaseSelectOverlay", "CDiseaseSelectOverlay" },
		{ "Load_Overlay", "LoadScenarioScreen" },
		{ "Save_Overlay", "SaveScenarioScreen" },
		{ "Publish_Overlay", "PublishScenarioScreen" },
		{ "Import_Overlay", "ImportScenarioScreen" },
		{ "Loading_Modal_Overlay", "LoadingModalOverlay" },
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
		{ "Append_Overwrite_Modal", "AppendOverwriteModal" },
		{ "Create_New_Action_Modal", "GameItemCreateNewOverlay" },
		{ "Edit_Name_Modal", "GameItemRenameOverlay" },
		{ "Import_Actions_Overlay", "CImportActionOverlay" },
		{ "Condition_Editor", "ConditionEditorOverlay" },
		{ "Outcome_Editor", "OutcomeExpressionEditorOverlay" },
	};

	/// <summary>
	/// The taskbar's menus and their items (TabItem: the action, its data, whether it needs a
	/// scenario): menu, item, action, data, "scenario" for an item that needs one.
	/// </summary>
	private static readonly string[,] MenuItems =
	{
		{ "File", "New", "CallFunction", "NewScenario", "" },
		{ "File", "Load", "OpenOverlay", "Load_Overlay", "" },
		{ "File", "Import", "OpenOverlay", "Import_Overlay", "" },
		{ "File", "Save", "CallFunction", "SaveScenario", "scenario" },
		{ "File", "Close", "CallFunction", "BackToStartMenu", "scenario" },
		{ "File", "Options", "OpenOverlay", "COptionsScreen", "" },
		{ "File", "Main_Game", "CallFunction", "OpenMainGame", "" },
		{ "File", "Quit", "CallFunction", "CloseApplication", "" },
		{ "Edit", "Editors", "OpenOverlay", "Editor_Overlay", "scenario" },
		{ "Edit", "Add_Trait", "CallFunction", "AddEmptyTech", "scenario" },
		{ "Edit", "Delete_Trait", "CallFunction", "DeleteSelectedTech", "scenario" },
		{ "Help", "Help", "OpenOverlay", "Help_Overlay", "" },
		{ "Help", "Contact", "OpenOverlay", "Contact_Overlay", "" },
		{ "Help", "Privacy", "OpenOverlay", "Privacy_Overlay", "" },
	};

	/// <summary>The children the modals find by name (GUIUtils): name, component class.</summary>
	private static readonly string[,] ModalChildren =
	{
		{ "Panel", "UIPanel" },
		{ "Text_Header", "UILabel" },
		{ "Text_Content", "UILabel" },
		{ "Button_Action_A", "UIButton" },
		{ "Button_Action_A/Label", "UILabel" },
		{ "Button_Action_B", "UIButton" },
		{ "Button_Action_B/Label", "UILabel" },
	};

	private readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	private void Awake()
	{
		EngineHost.LoadScene(BuildManagers);
		EngineHost.LoadScene(BuildEditorPrefabs);
		EngineHost.LoadScene(BuildImportPrefab);
		EngineHost.LoadScene(BuildInterface);
		AddModalChildren();
		AddCloseButtons();
		WireOverview();
		WireContact();
		WireTranslations();
		EngineHost.LoadScene(BuildMenuBar);
		EngineHost.LoadScene(BuildPublishTabs);
		WirePublishTabs();
		WireEditors();
		WireNewScenario();
		WireEvents();
		ScenePartComponents.Add(PartComponents, objects, FindClass);
	}

	private void BuildManagers()
	{
		for (int i = 0; i < Managers.GetLength(0); i++)
		{
			Add(Managers[i, 0], Managers[i, 1]);
		}
		List<EncodedResources.Resource> files = new List<EncodedResources.Resource>();
		List<string> paths = new List<string>(DataFiles);
		foreach (Disease.EDiseaseType type in GameAssembly::CGameManager.ActiveDiseases)
		{
			paths.Add("Data/Disease/" + type + "/disease");
			paths.Add("Data/Disease/" + type + "/technologies");
		}
		foreach (string path in paths)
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
			AddView(ui.screens, Screens[i, 0], Screens[i, 1]);
		}
		for (int i = 0; i < Overlays.GetLength(0); i++)
		{
			AddView(ui.overlays, Overlays[i, 0], Overlays[i, 1]);
		}
		BuildMinimap();
		BuildEventEditor();
		ui.initialScreen = "Title_Screen";
		ui.initialOverlays.Add("Taskbar");
	}

	/// <summary>A screen or overlay under the UI manager, if its class is in the program (a creator screen, not the game's class of that name).</summary>
	private void AddView(List<CGameScreen> views, string name, string className)
	{
		Type type = FindClass(className);
		if (type != null && typeof(CGameScreen).IsAssignableFrom(type))
		{
			views.Add((CGameScreen)Add("UI Root/" + name, className));
		}
	}

	/// <summary>
	/// The modals' children, made once the scene is loaded (so that the scene links no other field
	/// to them).
	/// </summary>
	private void AddModalChildren()
	{
		for (int i = 0; i < Overlays.GetLength(0); i++)
		{
			GameObject overlay;
			ModalMessageBox modal = objects.TryGetValue("UI Root/" + Overlays[i, 0], out overlay) ? overlay.GetComponent<ModalMessageBox>() : null;
			if (modal != null)
			{
				for (int c = 0; c < ModalChildren.GetLength(0); c++)
				{
					Add("UI Root/" + Overlays[i, 0] + "/" + ModalChildren[c, 0], ModalChildren[c, 1]);
				}
				// The buttons and their labels are the ones a modal finds and writes their texts to.
				LinkChild(modal, "m_acceptButton", "UI Root/" + Overlays[i, 0] + "/Button_Action_A");
				LinkChild(modal, "m_declineButton", "UI Root/" + Overlays[i, 0] + "/Button_Action_B");
				LinkChild(modal, "m_acceptButtonLabel", "UI Root/" + Overlays[i, 0] + "/Button_Action_A/Label");
				LinkChild(modal, "m_declineButtonLabel", "UI Root/" + Overlays[i, 0] + "/Button_Action_B/Label");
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
		// The setter shows its failed text on the list's title, through the title's translator.
		Destroy(country.list.titleLabelTranslate.gameObject);
		country.list.titleLabelTranslate = country.list.titleLabel.gameObject.AddComponent<UILabelAutotranslate>();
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

	/// <summary>The support form's categories (localisation keys), as its list offers them: the game's.</summary>
	private static readonly string[] ContactCategories =
	{
		"FE_Bug_Category_Crash",
		"FE_Bug_Category_Gameplay",
		"FE_Bug_Category_Display",
		"FE_Bug_Category_Other",
	};

	/// <summary>The contact form as the scene links it (as the game's bug report form): each input shows its text, the category list its choice; its categories and defaults.</summary>
	private void WireContact()
	{
		CContactUsScreen contact = objects["UI Root/Contact_Overlay"].GetComponent<CContactUsScreen>();
		string path = "UI Root/Contact_Overlay";
		contact.emailInput.label = (UILabel)Add(Register(path + "/emailInput", contact.emailInput) + "/label", "UILabel");
		contact.textInput.label = (UILabel)Add(Register(path + "/textInput", contact.textInput) + "/label", "UILabel");
		// The form's messages show in the shared confirmation modal; its categories are text keys, shown translated.
		contact.mpConfirm = objects["UI Root/Confirmation_Modal"].GetComponent<ConfirmationModal>();
		UIDropdownPopupList list = contact.reportCatagoryList;
		list.autoTranslate = true;
		list.titleLabelTranslate = list.titleLabel.gameObject.AddComponent<UILabelAutotranslate>();
		list.prefabElement.autoTranslateLabel = list.prefabElement.nameLabel.gameObject.AddComponent<UILabelAutotranslate>();
		contact.catagories = ContactCategories;
		contact.defaultEmail = "you@example.com";
		contact.defaultCatagoryTag = "FE_Bug_Category_Choose";
		contact.defaultDescriptionTag = "FE_Bug_Description_Default";
		contact.submitCooldown = 30f;
	}

	/// <summary>
	/// The taskbar's menu bar: a tab for each menu (a toggle opening it) and the menu with its items
	/// (buttons), made in a scene load of their own after the rest, so that no other field is linked
	/// to their toggles and buttons. The classes are set by name: the menu bar joins once TabManager
	/// is in the program.
	/// </summary>
	private void BuildMenuBar()
	{
		Dictionary<string, Component> menus = new Dictionary<string, Component>();
		for (int i = 0; i < MenuItems.GetLength(0); i++)
		{
			string menu = "UI Root/Taskbar/" + MenuItems[i, 0];
			Component tabMenu;
			if (!menus.TryGetValue(menu, out tabMenu))
			{
				Component tab = Add(menu, "UIToggle,TabItem");
				tabMenu = Add(menu + "_Menu", "TabMenu");
				if (tab == null || tabMenu == null)
				{
					return;
				}
				SetTabItem(tab, "OpenTab", MenuItems[i, 0] + "_Menu", false, "button");
				SetField(tabMenu, "id", MenuItems[i, 0] + "_Menu");
				SetField(tabMenu, "openingButton", tab);
				menus[menu] = tabMenu;
			}
			Component item = Add(menu + "_Menu/" + MenuItems[i, 1], "UIButton,TabItem");
			SetTabItem(item, MenuItems[i, 2], MenuItems[i, 3], MenuItems[i, 4].Length > 0, "toggle");
			((IList)tabMenu.GetType().GetField("items").GetValue(tabMenu) ?? NewList(tabMenu, "items")).Add(item);
		}
	}

	private static void SetTabItem(Component item, string action, string data, bool requireScenario, string emptyField)
	{
		SetField(item, "actionType", Enum.Parse(typeof(ETabActionType), action));
		SetField(item, "data", data);
		SetField(item, "dataParams", new List<string>());
		SetField(item, "requireScenario", requireScenario);
		EngineHost.LeaveEmpty(item, emptyField);
		if (emptyField == "button")
		{
			EngineHost.LeaveEmpty(item, "buttonColor");
		}
	}

	private static void SetField(Component component, string field, object value)
	{
		component.GetType().GetField(field).SetValue(component, value);
	}

	private static IList NewList(Component component, string field)
	{
		IList list = (IList)Activator.CreateInstance(component.GetType().GetField(field).FieldType);
		SetField(component, field, list);
		return list;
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

	private void LinkChild(Component modal, string field, string path)
	{
		FieldInfo info = modal.GetType().GetField(field);
		if (info != null)
		{
			Destroy(((Component)info.GetValue(modal)).gameObject);
			info.SetValue(modal, objects[path].GetComponent(info.FieldType));
		}
	}

	/// <summary>
	/// What parts hold besides their field's type, where the code asks it of them: owner class, its
	/// fields (comma-separated) and the component class each of those parts holds too.
	/// </summary>
	private static readonly string[,] PartComponents =
	{
		{ "UIDropdownPopupList", "prefabElement", "UIButton" },
		{ "LanguageHelper", "languageLabel,exportLabelTranslate", "UILabel" },
	};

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
	/// added in this order; the last is returned), if those classes are in the program.
	/// </summary>
	private Component Add(string path, string classNames)
	{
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
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		if (slash >= 0)
		{
			go.transform.parent = objects[path.Substring(0, slash)].transform;
		}
		objects[path] = go;
		Component component = null;
		foreach (Type type in types)
		{
			component = go.AddComponent(type);
		}
		return component;
	}

	/// <summary>A class of the creator, the game or the plug-ins, by name.</summary>
	private static Type FindClass(string className)
	{
		return Type.GetType(className) ?? typeof(EncodedResources).Assembly.GetType(className) ?? typeof(UIWidget).Assembly.GetType(className);
	}
}
