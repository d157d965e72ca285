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
