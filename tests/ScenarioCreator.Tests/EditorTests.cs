extern alias Creator;
using Xunit;
using ScenarioCreatorAPI = Creator::ScenarioCreatorAPI;

/// <summary>The disease, world and government actions editors, each driven through the sidebar's buttons and kept through a save and a load.</summary>
public partial class CreatorTests
{
	/// <summary>A new scenario with every lab (disease, world, government, events), made through the New overlay, and the sidebar shown.</summary>
	private static ScenarioCreatorAPI NewScenarioWithEditors()
	{
		Run("click createScenarioButton", "wait 2", "click New_Overlay/diseaseToggle", "click New_Overlay/worldToggle", "click New_Overlay/governmentToggle",
			"click New_Overlay/eventsToggle", "click New_Overlay/createScenarioButton", "wait 2");
		return ScenarioCreatorAPI.Instance;
	}

	private void SaveAndLoad(ScenarioCreatorAPI api, string name)
	{
		api.LocalSaveCurrent(name);
		Boot();
		Run("click loadScenarioButton", "type Load_Overlay/m_filenameInput " + name, "click Load_Overlay/m_loadButton", "wait 2");
	}

	[Fact]
	public void WorldEditorChangesACountryAndAnAirRoute()
	{
		ScenarioCreatorAPI api = NewScenarioWithEditors();
		// Back to Peru after Japan: one click picks it again.
		Run("click Country_Data_Button", "wait 2", "click Country_Data_Panel/countryTable/peru", "click Country_Data_Panel/countryTable/japan",
			"click Country_Data_Panel/countryTable/peru", "wait 2",
			"type Country_Data_Panel/variableTable/originalPopulation/input 50000000",
			"click Country_Data_Panel/variableTable/wealthy/toggleSelector/on");
		Run("click Air_Routes_Button", "wait 2", "click Air_Routes_Panel/countryTable/usa", "wait 2",
			"click Air_Routes_Panel/addRouteButton", "wait 2",
			"click Air_Routes_Panel/routeTable/Route: -/destination/toggleButton");
		// The new row becomes a route of importance 40; removing that row removes the route.
		Run("click " + ElementNamed("Air_Routes_Panel/routeTable/Route: -/destination", "Peru"));
		Assert.Contains("\"40\"", Run("show"));
		Assert.Contains(api.SelectedAirRoutes, r => r.source.id == "usa" && r.destination != null && r.destination.id == "peru");
		Run("click Air_Routes_Panel/routeTable/Route: -/removeButton", "click Air_Routes_Panel/routeTable/Route: canada/removeButton");

		SaveAndLoad(api, "World");
		Country peru = api.Countries.Find(c => c.id == "peru");
		Assert.Equal(50000000L, peru.originalPopulation);
		Assert.True(peru.wealthy);
		Assert.DoesNotContain(api.SelectedAirRoutes, r => r.destination != null && (r.destination.id == "canada" || r.destination.id == "peru"));
	}

	[Fact]
	public void DiseaseEditorChangesTheDiseaseAndItsSymptomTree()
	{
		ScenarioCreatorAPI api = NewScenarioWithEditors();
		api.SetNewDiseaseType(Disease.EDiseaseType.VIRUS);
		int traits = api.CurrentDisease.technologies.Count;
		Run("click Disease_Button", "wait 2",
			"type Disease_Panel/variableTable/name/input Red Fever",
			"type Disease_Panel/variableTable/evoPoints/input 12",
			"type Disease_Panel/variableTable/airTransmission/input 0.5");
		// An empty place after Coughing shows no rows to type Coughing's name in; a trait added there, with its values, an uploaded icon
		// and a requirement; nausea moved to place 20 (a word is no place: logged); fever removed.
		const string tree = "Symptoms_Panel/";
		Run("click Symptoms_Button", "wait 2", "click " + tree + "techTreeContainer/Hex_1", "click " + tree + "techTreeContainer/Hex_50",
			"type " + tree + "variableTable/name/input Sneezing", "click " + tree + "AddTechHexButton",
			"type " + tree + "variableTable/name/input Red eyes",
			"type " + tree + "variableTable/description/input Sore eyes",
			"type " + tree + "variableTable/cost/input 7");
		string icon = System.IO.Path.Combine(dataPath, "eye.png");
		System.IO.File.WriteAllBytes(icon, new UnityEngine.Texture2D(78, 78).EncodeToPNG());
		Run("file " + icon, "click " + tree + "BaseIconSelection/uploadButton", "wait 2",
			"click " + ElementNamed(tree + "53_Primary_Tech_Requirement/list", "Coughing"),
			"click " + tree + "techTreeContainer/Hex_2", "type " + tree + "TechGrid word", "type " + tree + "TechGrid 20",
			"click " + tree + "techTreeContainer/Hex_5", "click " + tree + "RemoveTechHexButton");

		SaveAndLoad(api, "Fever");
		Disease disease = api.CurrentDisease;
		Assert.Equal(Disease.EDiseaseType.VIRUS, disease.diseaseType);
		Assert.Equal("Red Fever", disease.name);
		Assert.Equal(12, disease.evoPoints);
		Assert.Equal(0.5f, disease.airTransmission);
		Technology added = disease.technologies.Find(t => t.name == "Red eyes");
		Assert.Equal(Technology.ETechType.symptom, added.gridType);
		Assert.Equal(50, added.gridPosition);
		Assert.Equal(7, added.cost);
		Assert.Equal("Sore eyes", added.description);
		Assert.Equal(new[] { "coughing" }, added.requiredTechAND);
		Assert.Equal("eye.png", added.baseGraphic);
		Assert.True(api.ExportData.HasUserDefinedIcon("eye.png"));
		Assert.Equal("Coughing", disease.technologies.Find(t => t.id == "coughing").name);
		Assert.Equal(20, disease.technologies.Find(t => t.id == "nausea").gridPosition);
		Assert.DoesNotContain(disease.technologies, t => t.id == "fever");
		Assert.Equal(traits, disease.technologies.Count);
	}

	[Fact]
	public void GovernmentActionsEditorCreatesRenamesDuplicatesImportsAndDeletesActions()
	{
		ScenarioCreatorAPI api = NewScenarioWithEditors();
		const string screen = "Gov_Actions_Standard/";
		Run("click Gov_Actions_Standard_Button", "wait 2", "click " + screen + "addActionButton",
			"type " + screen + "variableTable/actionName/input Masks",
			"click " + screen + "variableTable/newsFlag/toggleSelector/on",
			"type " + screen + "variableTable/newsContent/input %C hands out masks",
			"click " + screen + "copyActionButton", "click " + screen + "actionsList/renameButton", "click " + screen + "actionsList/renameButton");
		// The rename modal and the news helpers show texts, not their keys.
		string shown = Run("show");
		Assert.Contains("\"Rename the action\"", shown);
		Assert.Contains("\"Evolution Name\"", shown);
		Run("type Edit_Name_Modal/nameEntry Gloves", "click Edit_Name_Modal/acceptButton",
			"click " + screen + "actionsList/table/Action: Ports closed", "click " + screen + "deleteActionButton",
			"click " + screen + "importActionButton", "click Import_Actions_Overlay/familyList/containerTable/01");
		// The action taken from the Necroa list comes back as a copy of the screen's own.
		Run("click " + ElementNamed("Import_Actions_Overlay/actionList", "Ports closed"), "click Import_Actions_Overlay/closeButton");

		SaveAndLoad(api, "Actions");
		System.Collections.Generic.List<GovernmentAction> actions = api.GetGovActionsList(GovernmentAction.EActionDiseaseType.STANDARD);
		Assert.Equal(new[] { "Airports closed", "Borders closed", "Masks", "Gloves", "Ports closed" }, actions.ConvertAll(a => a.actionName));
		Assert.All(actions.GetRange(2, 2), a => Assert.True(a.newsFlag && a.newsContent == "%C hands out masks"));
		Assert.NotEqual(actions[2].id, actions[3].id);
		Assert.NotEqual("close_ports", actions[4].id);
		Assert.Equal(3, api.GetGovActionsList(GovernmentAction.EActionDiseaseType.NECROA).Count);
		Assert.Contains("[Action: Gloves]", Run("click Gov_Actions_Standard_Button", "wait 2", "show"));
	}
}
