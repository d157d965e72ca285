using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editors' part of the creator's scene: the minimap of the world editor's screens (a mesh a
/// country, named by its id), their templates (prefabs), the country values' rows, and the sidebar's
/// buttons that open each editor's screens.
/// </summary>
public partial class Main
{
	/// <summary>The sidebar's buttons: section field, button name, the screen it opens.</summary>
	private static readonly string[,] MenuButtons =
	{
		{ "worldSection", "Country_Data_Button", "Country_Data_Panel" },
		{ "worldSection", "Air_Routes_Button", "Air_Routes_Panel" },
		{ "worldSection", "Sea_Routes_Button", "Sea_Routes_Panel" },
	};

	/// <summary>The country values' rows: Country member, setter class.</summary>
	private static readonly string[,] CountryRows =
	{
		{ "name", "StringSetter" },
		{ "originalPopulation", "LongSetter" },
		{ "importance", "IntSetter" },
		{ "medicalBudget", "IntSetter" },
		{ "startCountryEvoBonus", "IntSetter" },
		{ "wealthy", "BoolSetter" },
		{ "poverty", "BoolSetter" },
		{ "urban", "BoolSetter" },
		{ "rural", "BoolSetter" },
		{ "hot", "BoolSetter" },
		{ "cold", "BoolSetter" },
		{ "humid", "BoolSetter" },
		{ "arid", "BoolSetter" },
		{ "airport", "BoolSetter" },
		{ "hasPorts", "BoolSetter" },
		{ "isNuclear", "BoolSetter" },
	};

	/// <summary>The editors' templates, under an inactive root so that only their copies run; the screens link them by field name.</summary>
	private void BuildEditorPrefabs()
	{
		GameObject root = new GameObject("Prefabs");
		root.SetActive(false);
		objects["Prefabs"] = root;
		Add("Prefabs/countryButtonPrefab", "UIToggle");
		Add("Prefabs/countryButtonPrefab/Text", "UILabel");
		Add(Group("Prefabs/Air") + "/routePrefab", "AirRoutePrefab");
		Add(Group("Prefabs/Sea") + "/routePrefab", "SeaRoutePrefab");
	}

	/// <summary>The minimap the country screens select on.</summary>
	private void BuildMinimap()
	{
		MinimapView minimap = (MinimapView)Add("UI Root/Minimap", "MinimapView");
		foreach (Country country in new World().countries)
		{
			minimap.WorldCountries.Add(objects[Group("UI Root/Minimap/" + country.id)].AddComponent<MeshRenderer>());
		}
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
		AirRoutePrefab air = objects["Prefabs/Air/routePrefab"].GetComponent<AirRoutePrefab>();
		air.destination.toggleButton.gameObject.AddComponent<RouteHelper>().list = air.destination;
		CWorldScreen world = objects["UI Root/Country_Data_Panel"].GetComponent<CWorldScreen>();
		string table = Register("UI Root/Country_Data_Panel/variableTable", world.variableTable);
		for (int i = 0; i < CountryRows.GetLength(0); i++)
		{
			VariableSetter setter = (VariableSetter)Add(table + "/" + CountryRows[i, 0], CountryRows[i, 1]);
			setter.variable = CountryRows[i, 0];
			StringSetter text = setter as StringSetter;
			LongSetter number = setter as LongSetter;
			UIInput input = text != null ? text.input : number != null ? number.input : null;
			if (setter is BoolSetter)
			{
				string row = table + "/" + CountryRows[i, 0];
				EngineHost.LoadScene(() =>
				{
					ToggleSelector selector = (ToggleSelector)Add(row + "/toggleSelector", "ToggleSelector");
					selector.on = (UIToggle)Add(row + "/toggleSelector/on", "UIToggle");
					selector.off = (UIToggle)Add(row + "/toggleSelector/off", "UIToggle");
					((BoolSetter)setter).toggleSelector = selector;
				});
			}
			if (input != null)
			{
				input.label = (UILabel)Add(Register(table + "/" + CountryRows[i, 0] + "/input", input) + "/label", "UILabel");
			}
		}
		CSideBar sidebar = objects["UI Root/Sidebar"].GetComponent<CSideBar>();
		for (int i = 0; i < MenuButtons.GetLength(0); i++)
		{
			GameObject section = (GameObject)typeof(CSideBar).GetField(MenuButtons[i, 0]).GetValue(sidebar);
			string screen = MenuButtons[i, 2];
			UIButton button = (UIButton)Add(Register("UI Root/Sidebar/" + MenuButtons[i, 0], section) + "/" + MenuButtons[i, 1], "UIButton");
			EventDelegate.Add(button.onClick, () => CUIManager.instance.SetActiveScreen(screen));
		}
	}
}
