using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The editors' part of the creator's scene: the minimap of the world editor's screens (a mesh a
/// country, named by its id), their templates (prefabs), the country values' rows, and the sidebar's
/// buttons that open each editor's screens.
/// </summary>
public partial class Main
{
	/// <summary>The sidebar's buttons (of the screens the program has): section field, button name, the screen it opens.</summary>
	private static readonly string[,] MenuButtons =
	{
		{ "diseaseSection", "Disease_Button", "Disease_Panel" },
		{ "diseaseSection", "Transmissions_Button", "Transmissions_Panel" },
		{ "diseaseSection", "Symptoms_Button", "Symptoms_Panel" },
		{ "diseaseSection", "Abilities_Button", "Abilities_Panel" },
		{ "worldSection", "Country_Data_Button", "Country_Data_Panel" },
		{ "worldSection", "Air_Routes_Button", "Air_Routes_Panel" },
		{ "worldSection", "Sea_Routes_Button", "Sea_Routes_Panel" },
		{ "governmentSection", "Gov_Actions_Standard_Button", "Gov_Actions_Standard" },
		{ "governmentSection", "Gov_Actions_Necroa_Button", "Gov_Actions_Necroa" },
		{ "governmentSection", "Gov_Actions_Neurax_Button", "Gov_Actions_Neurax" },
		{ "governmentSection", "Gov_Actions_Simian_Button", "Gov_Actions_Simian" },
		{ "governmentSection", "Gov_Actions_Vampire_Button", "Gov_Actions_Vampire" },
	};

	/// <summary>The government actions' screens: screen, its family, the disease type whose scenarios show its sidebar button (none: every scenario).</summary>
	private static readonly string[,] GovScreens =
	{
		{ "Gov_Actions_Standard", "STANDARD", "" },
		{ "Gov_Actions_Necroa", "NECROA", "NECROA" },
		{ "Gov_Actions_Neurax", "NEURAX", "NEURAX" },
		{ "Gov_Actions_Simian", "SIMIAN", "SIMIAN_FLU" },
		{ "Gov_Actions_Vampire", "VAMPIRE", "VAMPIRE" },
	};

	/// <summary>The government action's rows (GovernmentAction members) and the screen's fields that hold them.</summary>
	private static readonly string[] GovActionRows = { "actionName", "newsFlag", "newsContent" };

	private static readonly string[] GovActionFields = { "actionNameInput", "newsToggle", "newsContentInput" };

	/// <summary>The action list's buttons (TabItems calling the list): the screen's button field, the list's method.</summary>
	private static readonly string[,] GovListButtons =
	{
		{ "addActionButton", "ClickedCreate" },
		{ "copyActionButton", "ClickedDuplicate" },
		{ "deleteActionButton", "ClickedDelete" },
	};

	/// <summary>The country values' rows (Country members).</summary>
	private static readonly string[] CountryRows =
	{
		"name", "originalPopulation", "importance", "medicalBudget", "startCountryEvoBonus", "wealthy", "poverty",
		"urban", "rural", "hot", "cold", "humid", "arid", "airport", "hasPorts", "isNuclear",
	};

	/// <summary>The trait screens' rows (Technology members) and the screen's fields that hold them.</summary>
	private static readonly string[] TraitRows = { "name", "description", "cost" };

	private static readonly string[] TraitFields = { "techName", "techDescription", "techCost" };

	/// <summary>The hex backgrounds a trait can have (their switches' group: this and the next two, one a trait screen).</summary>
	private static readonly Technology.EHexType[] HexBackgrounds =
	{
		Technology.EHexType.GENERAL, Technology.EHexType.NECROA, Technology.EHexType.NEURAX, Technology.EHexType.YELLOW,
		Technology.EHexType.GREEN, Technology.EHexType.VAMP, Technology.EHexType.VAMP_WHITE,
	};

	private const int HexBackgroundGroup = 40;

	/// <summary>The radio group of the country screens' country buttons.</summary>
	private const int CountryGroup = 2;

	/// <summary>A trait's requirement rows (the first three all needed, the others one of them), each a list of the disease's traits with its remove button.</summary>
	private static readonly string[] RequirementRows =
	{
		"53_Primary_Tech_Requirement", "54_Secondary_Tech_Requirement", "55_Tertiary_Tech_Requirement",
		"57_Primary_Alternative_Tech_Requirement", "58_Secondary_Alternative_Tech_Requirement", "59_Tertiary_Alternative_Tech_Requirement",
	};

	/// <summary>The editors' templates, under an inactive root so that only their copies run; the screens link them by field name.</summary>
	private void BuildEditorPrefabs()
	{
		GameObject root = new GameObject("Prefabs");
		root.SetActive(false);
		objects["Prefabs"] = root;
		// The country lists' buttons pick one country at a time.
		((UIToggle)Add("Prefabs/countryButtonPrefab", "UIToggle")).group = CountryGroup;
		Add("Prefabs/countryButtonPrefab/Text", "UILabel");
		// A hex's tree is set by the tree that copies it.
		TechHex hex = (TechHex)Add("Prefabs/techHexPrefab", "UIButton,TechHex");
		hex.gameObject.AddComponent<BoxCollider>();
		EngineHost.LeaveEmpty(hex, "techScreen");
		Add(Group("Prefabs/Air") + "/routePrefab", "AirRoutePrefab");
		Add("Prefabs/elementPrefab", "UIButton,UIToggle,ActionsListElement");
		Add("Prefabs/addNewPrefab", "UIButton,UIDropdownPopupElement");
		Add(Group("Prefabs/Sea") + "/routePrefab", "SeaRoutePrefab");
	}

	/// <summary>The trait screens' trees: screen, the kind of trait its tree holds.</summary>
	private static readonly string[,] TraitTrees =
	{
		{ "Symptoms_Panel", "symptom" },
		{ "Transmissions_Panel", "transmission" },
		{ "Abilities_Panel", "ability" },
	};

	/// <summary>The minimap the country screens select on, and the trait screens' trees.</summary>
	private void BuildMinimap()
	{
		GameObject screen;
		for (int i = 0; i < TraitTrees.GetLength(0); i++)
		{
			if (objects.TryGetValue("UI Root/" + TraitTrees[i, 0], out screen))
			{
				Component tree = screen.AddComponent(FindClass("TechTree"));
				tree.GetType().GetField("technologyType").SetValue(tree, Enum.Parse(typeof(Technology.ETechType), TraitTrees[i, 1]));
				// The context menus, each under an id of its own, which they register by as they wake.
				Component traits = screen.GetComponent(FindClass("TechManagementScreen"));
				foreach (string menu in new[] { "contextAddMenu", "contextDeleteMenu" })
				{
					Component tabMenu = Add("UI Root/" + TraitTrees[i, 0] + "/" + menu, "TabMenu");
					SetField(tabMenu, "id", TraitTrees[i, 0] + "_" + menu);
					traits.GetType().GetField(menu).SetValue(traits, tabMenu);
				}
			}
		}
		MinimapView minimap = (MinimapView)Add("UI Root/Minimap", "MinimapView");
		foreach (Country country in new World().countries)
		{
			minimap.WorldCountries.Add(objects[Group("UI Root/Minimap/" + country.id)].AddComponent<MeshRenderer>());
		}
	}

	/// <summary>
	/// A row in the screen's variable table for each member, its setter by the member's type: a yes/no
	/// switch for a bool, a text field for the others (whole numbers for an int or a long).
	/// </summary>
	private void AddRows(string screen, Type owner, string[] members)
	{
		string table = Register(screen + "/variableTable", objects[screen].GetComponent<CSimpleBindingScreen>().variableTable);
		foreach (string member in members)
		{
			PropertyInfo property = owner.GetProperty(member);
			Type type = property != null ? property.PropertyType : owner.GetField(member).FieldType;
			string row = table + "/" + member;
			VariableSetter setter = (VariableSetter)Add(row, type == typeof(bool) ? "BoolSetter" : type == typeof(long) ? "LongSetter" : type == typeof(int) ? "IntSetter" : "StringSetter");
			setter.variable = member;
			if (setter is BoolSetter)
			{
				EngineHost.LoadScene(() =>
				{
					ToggleSelector selector = (ToggleSelector)Add(row + "/toggleSelector", "ToggleSelector");
					selector.on = (UIToggle)Add(row + "/toggleSelector/on", "UIToggle");
					selector.off = (UIToggle)Add(row + "/toggleSelector/off", "UIToggle");
					((BoolSetter)setter).toggleSelector = selector;
				});
			}
			else
			{
				UIInput input = setter is LongSetter ? ((LongSetter)setter).input : ((StringSetter)setter).input;
				input.label = (UILabel)Add(Register(row + "/input", input) + "/label", "UILabel");
			}
		}
	}

	/// <summary>
	/// A screen's rows of the selected item's values, which the screen fills and the setters write:
	/// the screen's field of each becomes the row's setter (or its input, or its switch).
	/// </summary>
	private void AddBoundRows(string screen, Type owner, string[] rows, Component view, string[] fields)
	{
		AddRows(screen, owner, rows);
		for (int i = 0; i < rows.Length; i++)
		{
			FieldInfo field = view.GetType().GetField(fields[i]);
			VariableSetter setter = objects[screen + "/variableTable/" + rows[i]].GetComponent<VariableSetter>();
			Component part = field.FieldType.IsInstanceOfType(setter) ? setter : setter is BoolSetter ? ((BoolSetter)setter).toggleSelector : ((StringSetter)setter).input;
			Destroy(((Component)field.GetValue(view)).gameObject);
			field.SetValue(view, part);
		}
	}

	/// <summary>
	/// A government actions screen's rows and list: the list's templates and its buttons (add,
	/// copy, delete, rename), and the screen's button in the sidebar's government section, shown for the
	/// scenarios of its disease type.
	/// </summary>
	private void WireGovActions(CSideBar sidebar)
	{
		for (int i = 0; i < GovScreens.GetLength(0); i++)
		{
			string screen = "UI Root/" + GovScreens[i, 0];
			CGovActionsBase view = objects[screen].GetComponent<CGovActionsBase>();
			view.screenActionType = (GovernmentAction.EActionDiseaseType)Enum.Parse(typeof(GovernmentAction.EActionDiseaseType), GovScreens[i, 1]);
			view.actionsList.baseItemName = "Action";
			AddBoundRows(screen, typeof(GovernmentAction), GovActionRows, view, GovActionFields);
			List<TabItem> items = new List<TabItem>();
			EngineHost.LoadScene(() =>
			{
				for (int b = 0; b < GovListButtons.GetLength(0); b++)
				{
					UIButton button = (UIButton)typeof(CGovActionsBase).GetField(GovListButtons[b, 0]).GetValue(view);
					TabItem item = button.gameObject.AddComponent<TabItem>();
					SetTabItem(item, "CallFunction", GovListButtons[b, 1], false, "toggle");
					items.Add(item);
				}
				// A second click on it within a second and a half opens the rename modal for the chosen action.
				TabItem rename = (TabItem)Add(Register(screen + "/actionsList", view.actionsList) + "/renameButton", "UIButton,TabItem");
				SetTabItem(rename, "CallFunction", "ClickedRename", false, "toggle");
				items.Add(rename);
			});
			view.actionsList.items = items.ToArray();
			DiseaseObject family = new DiseaseObject { allTypes = GovScreens[i, 2].Length == 0, diseaseType = new List<Disease.EDiseaseType>() };
			if (!family.allTypes)
			{
				family.diseaseType.Add((Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), GovScreens[i, 2]));
			}
			string button = "UI Root/Sidebar/governmentSection/" + GovScreens[i, 0] + "_Button";
			family.gameObjects = new List<GameObject> { objects[button] };
			family.tabLine = (UISprite)Add(button + "/tabLine", "UISprite");
			sidebar.diseaseObjects.Add(family);
		}
		GameItemRenameOverlay renameModal = objects["UI Root/Edit_Name_Modal"].GetComponent<GameItemRenameOverlay>();
		// The modal's title and prompt show their keys' texts: each label has the translation the modal runs.
		foreach (string label in new[] { "title", "prompt" })
		{
			FieldInfo translation = typeof(GameItemRenameOverlay).GetField(label + "AutoTranslate", BindingFlags.Instance | BindingFlags.NonPublic);
			Destroy(((Component)translation.GetValue(renameModal)).gameObject);
			Component shown = (Component)typeof(GameItemRenameOverlay).GetField(label, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(renameModal);
			translation.SetValue(renameModal, shown.gameObject.AddComponent<UILabelAutotranslate>());
		}
		EventDelegate.Add(((UIButton)Add("UI Root/Edit_Name_Modal/acceptButton", "UIButton")).onClick, renameModal.ClickedAccept);
		EventDelegate.Add(((UIButton)Add("UI Root/Edit_Name_Modal/cancelButton", "UIButton")).onClick, renameModal.ClickedCancel);
	}

	/// <summary>An object with no component of its own at path (its parent must exist), for others to sit under.</summary>
	private string Group(string path)
	{
		int slash = path.LastIndexOf('/');
		GameObject go = new GameObject(path.Substring(slash + 1));
		go.transform.parent = objects[path.Substring(0, slash)].transform;
		objects[path] = go;
		return path;
	}

	/// <summary>The rows, helpers and buttons made once the scene is loaded, so that it links no other field to them.</summary>
	private void WireEditors()
	{
		objects["UI Root/Minimap"].GetComponent<MinimapView>().Initialise();
		// The action list's entries show their (translated) names on their own label.
		ActionsListElement element = objects["Prefabs/elementPrefab"].GetComponent<ActionsListElement>();
		Destroy(element.autoTranslateLabel.gameObject);
		element.autoTranslateLabel = element.nameLabel.gameObject.AddComponent<UILabelAutotranslate>();
		AirRoutePrefab air = objects["Prefabs/Air/routePrefab"].GetComponent<AirRoutePrefab>();
		air.destination.toggleButton.gameObject.AddComponent<RouteHelper>().list = air.destination;
		AddRows("UI Root/Country_Data_Panel", typeof(Country), CountryRows);
		AddRows("UI Root/Disease_Panel", typeof(Disease), ScenarioCreatorAPI.DiseaseValues);
		for (int i = 0; i < TraitTrees.GetLength(0); i++)
		{
			if (objects.ContainsKey("UI Root/" + TraitTrees[i, 0]))
			{
				string screen = "UI Root/" + TraitTrees[i, 0];
				TechManagementScreen traits = objects[screen].GetComponent<TechManagementScreen>();
				AddBoundRows(screen, typeof(Technology), TraitRows, traits, TraitFields);
				// The trait's rows are the variables the screen hides while an empty place is picked.
				Destroy(traits.AbilitiesVariables);
				traits.AbilitiesVariables = traits.variableTable.gameObject;
				traits.startTechFalseObject.AddComponent<UITable>();
				// The hex backgrounds to choose from, one switch a screen, in the order the screen reads them.
				string backgrounds = Group(screen + "/techBackgrounds");
				foreach (Technology.EHexType type in HexBackgrounds)
				{
					HexBackgroundHelper background = (HexBackgroundHelper)Add(backgrounds + "/" + type, "UIToggle,HexBackgroundHelper");
					background.hexType = type;
					background.toggle.group = HexBackgroundGroup + i;
					traits.techBackgrounds.Add(background);
				}
				// The requirement rows' lists are copies of the screen's list of traits (the scene links no other field to them).
				for (int r = 0; r < RequirementRows.Length; r++)
				{
					UIDropdownPopupList list = Instantiate(traits.sidebarDefaultTechList, objects[Group(screen + "/" + RequirementRows[r])].transform);
					list.name = "list";
					(r < 3 ? traits.andRequirements : traits.orRequirements).Add(list);
					traits.techRemoveButtons.Add((UIButton)Add(Register(screen + "/" + RequirementRows[r] + "/list", list) + "/Remove_Button", "UIButton"));
				}
			}
		}
		CSideBar sidebar = objects["UI Root/Sidebar"].GetComponent<CSideBar>();
		for (int i = 0; i < MenuButtons.GetLength(0); i++)
		{
			if (!objects.ContainsKey("UI Root/" + MenuButtons[i, 2]))
			{
				continue;
			}
			GameObject section = (GameObject)typeof(CSideBar).GetField(MenuButtons[i, 0]).GetValue(sidebar);
			string screen = MenuButtons[i, 2];
			UIButton button = (UIButton)Add(Register("UI Root/Sidebar/" + MenuButtons[i, 0], section) + "/" + MenuButtons[i, 1], "UIButton");
			EventDelegate.Add(button.onClick, () => CUIManager.instance.SetActiveScreen(screen));
		}
		WireGovActions(sidebar);
	}
}
