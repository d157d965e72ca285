/*
 * Checks that a scenario's events survive every conversion between the game's events XML and the
 * creator. Events are either set straight on the shared ScenarioCreatorAPI singleton from an XML
 * string, or built by driving the event editor with the scripted clicks and typed text that Run
 * takes. The result is then saved, loaded again and compared, either as serialised XML or as the
 * editor's syntax tree string. In each case the value to compare against is captured before the
 * save or conversion, so any change made on the way back shows up as a mismatch.
 */
extern alias Creator;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using ScenarioCreatorAPI = Creator::ScenarioCreatorAPI;

/// <summary>A scenario's events kept in its files as the game's events XML.</summary>
public partial class CreatorTests
{
	[Fact]
	public void EventsAreSavedAndLoadedAsTheGamesEventsXml()
	{
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		api.LoadDefaults();
		api.FinialiseNewScenario();
		api.useDefaultEvents = false;
		// If the infected in France pass 1000: a popup and a news item.
		api.GameEvents = GameEvent.LoadEvents("<GameEvents><GameEvent Name=\"france\"><LocalCondition><Conditions><Cond Op=\"GREATER_THAN\">" +
			"<FieldVal Field=\"allInfected\" Target=\"LOCALDISEASE\" Reference=\"france\" /><LiteralVal DataType=\"int\" Val=\"1000\" /></Cond></Conditions></LocalCondition>" +
			"<EventOutcome LogicalOp=\"ALWAYS\"><PopupTitle>France falls</PopupTitle><PopupMessage>Paris is infected.</PopupMessage><NewsMessage>Outbreak in France</NewsMessage></EventOutcome></GameEvent></GameEvents>");
		string xml = api.EventsToXML();
		api.LocalSaveCurrent("France");
		Boot();
		Run("click loadScenarioButton", "type Load_Overlay/m_filenameInput France", "click Load_Overlay/m_loadButton", "wait 2");
		Assert.False(api.useDefaultEvents);
		Assert.Equal(xml, api.EventsToXML());

		// The game reads the saved file as a scenario's events.
		List<GameEvent> events = GameEvent.LoadEvents(File.ReadAllText(Path.Combine(Application.persistentDataPath, "Scenarios", "France", "eventDataText.txt")));
		// The condition's first argument is the FieldVal naming the country, and the second is the
		// literal 1000.
		FieldVal infected = (FieldVal)events[0].localCondition.parameterConditions[0].arguments[0];
		Assert.Equal("france", infected.reference);
		Assert.Equal("Outbreak in France", events[0].outcomes[0].newsMessage.text);
	}

	/// <summary>Typed into the event editor: "if the infected in France pass 1000, show a popup and a news item".</summary>
	[Fact]
	public void EventEditorBuildsAnEventThatIsSavedAndLoadedWithTheSameTree()
	{
		ScenarioCreatorAPI api = NewScenarioWithEditors();
		// Outcome rows and their effect rows share the name "000. Statement 1", so appending that
		// name to this prefix addresses the first effect of the first outcome.
		string always = "Event_Standard/outcomePanel/container/table/000. Statement 1/effects/table/";
		// The condition is typed as variable, country and value and then applied. Clicking the
		// outcome's selection handle makes the popup and news inputs belong to that outcome. The
		// effect gets the PLUS comparator, and the final "show" returns the screen text checked
		// below.
		string shown = Run("click Events_Button", "wait 2", "click Event_Standard/newEventButton", "type Event_Standard/eventNameInput France",
			"click Event_Standard/eventCondition", "wait 2", "type Condition_Editor/variable/variableInput infected", "type Condition_Editor/variable/countryInput france",
			"type Condition_Editor/expression/input 1000", "click Condition_Editor/addAndButton", "click Condition_Editor/applyButton",
			"click Event_Standard/Add_Outcome", "click Event_Standard/outcomePanel/expressionMenu/addAlwaysOutcomeButton", "wait 2",
			"click " + always + "000. Statement 1/selectionHandle/handle",
			"type Event_Standard/popupTitleInput France falls", "type Event_Standard/popupMessageInput Paris is infected.", "type Event_Standard/newsMessageInput Outbreak in France",
			"click Event_Standard/addEffectButton", "wait 2", "click " + always + "000. Statement 1", "wait 2", "type Outcome_Editor/variable/variableInput dna",
			"click Outcome_Editor/Comparator", "click Outcome_Editor/comparatorDropdown/PLUS", "type Outcome_Editor/expression/input 5", "click Outcome_Editor/applyButton", "wait 2", "show");
		string tree = Creator::CEventScreen.instance.SyntaxTree.ToString();
		Assert.Contains("Infected > 1000", shown);
		Assert.Contains("DNA += 5", shown);
		Assert.Contains("popup.title: parameter.string", tree);

		SaveAndLoad(api, "France");
		Run("click Events_Button", "wait 2");
		Assert.Equal(tree, Creator::CEventScreen.instance.SyntaxTree.ToString());
		// The outcome editor opens on the assignment with its preview.
		shown = Run("click " + always + "000. Statement 1", "wait 2", "show");
		Assert.Contains("\"DNA += 5\"", shown.Substring(shown.IndexOf("Outcome_Editor")));
		// As the game reads an event: the condition finds the country, and the outcome runs there.
		Assert.Equal("france", ((FieldVal)api.GameEvents[0].localCondition.parameterConditions[0].arguments[0]).reference);
		Assert.Equal("Outbreak in France", api.GameEvents[0].outcomes[0].newsMessage.text);
	}

	/// <summary>An event of the game's XML read into the editor's tree and written back: conditions (techs researched, events not fired), the if / else if / else chain, assignments, news, an achievement, the end message.</summary>
	[Fact]
	public void EventTreeRoundTripsThroughTheGamesXml()
	{
		// One disease condition with tech and not-fired lists, followed by an IF, ELSEIF and ELSE
		// outcome, so the conversion has to keep both the chain order and each kind of element.
		string xml = "<GameEvents><GameEvent Name=\"chain\" MaxTimes=\"1\"><Types /><DiseaseCondition RandomChance=\"0\" RandomRoll=\"0\"><AnyTechResearched>false</AnyTechResearched><AnyEventFired>false</AnyEventFired>" +
			"<Conditions><Cond Op=\"GREATER_THAN\"><FieldVal Field=\"evoPoints\" Op=\"SET\" Target=\"DISEASE\" /><LiteralVal Val=\"10\" /></Cond></Conditions>" +
			"<TechResearched><Tech>coughing</Tech></TechResearched><EventsNotFired><Event>france</Event></EventsNotFired></DiseaseCondition>" +
			"<EventOutcome Chance=\"1\" LogicalOp=\"IF\"><LocalEffect><Effects><Effect MapOp=\"NONE\" Target=\"DISEASE\" PopulationFrom=\"\" PopulationTo=\"\" Field=\"evoPoints\" Op=\"MINUS\"><Parameter Op=\"NONE\"><LiteralVal Val=\"5\" /></Parameter></Effect></Effects></LocalEffect>" +
			"<NewsMessage>Less DNA</NewsMessage><DynamicNewsItem>false</DynamicNewsItem><CountryCondition><Conditions><Cond Op=\"LESS_THAN\"><FieldVal Field=\"totalDead\" Op=\"SET\" Target=\"COUNTRY\" Reference=\"china\" /><LiteralVal Val=\"3\" /></Cond></Conditions></CountryCondition></EventOutcome>" +
			"<EventOutcome Chance=\"1\" LogicalOp=\"ELSEIF\"><LocalEffect><Effects /></LocalEffect><PopupTitle>Else if</PopupTitle><DynamicNewsItem>false</DynamicNewsItem></EventOutcome>" +
			"<EventOutcome Chance=\"1\" LogicalOp=\"ELSE\"><LocalEffect><Effects /></LocalEffect><Achievement>A_BottleSmasher</Achievement><DynamicNewsItem>false</DynamicNewsItem>" +
			"<GameEndMessage><Title>The end</Title><Text>All gone.</Text></GameEndMessage></EventOutcome></GameEvent></GameEvents>";
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		api.GameEvents = GameEvent.LoadEvents(xml);
		string saved = api.EventsToXML();
		Creator::EventNode tree = Creator::CEventScreen.TreeFromXML(api.GameEvents[0]);
		// The ELSEIF outcome ends up as the first child of the tree's "elses" node, and the first
		// line of its Structure names its kind.
		Assert.Equal("conditional (elseif)", tree.Find("elses").Children[0].Structure().Split('\n')[0]);
		api.GameEvents[0] = new GameEvent { name = "chain" };
		Creator::CEventScreen.XMLFromTree(tree, api.GameEvents[0]);
		Assert.Equal(saved, api.EventsToXML());
	}

	/// <summary>An event loaded with an if and its else keeps that one else when "else" is added again.</summary>
	[Fact]
	public void ALoadedIfTakesNoSecondElse()
	{
		ScenarioCreatorAPI api = NewScenarioWithEditors();
		api.GameEvents = GameEvent.LoadEvents("<GameEvents><GameEvent Name=\"dna\"><DiseaseCondition><Conditions><Cond Op=\"GREATER_THAN\"><FieldVal Field=\"evoPoints\" Target=\"DISEASE\" />" +
			"<LiteralVal DataType=\"int\" Val=\"10\" /></Cond></Conditions></DiseaseCondition><EventOutcome LogicalOp=\"IF\"><NewsMessage>Rich</NewsMessage></EventOutcome>" +
			"<EventOutcome LogicalOp=\"ELSE\"><NewsMessage>Poor</NewsMessage></EventOutcome></GameEvent></GameEvents>");
		// The else is added through the menu while the loaded event already has one.
		Run("click Events_Button", "wait 2", "click Event_Standard/Add_Outcome", "click Event_Standard/outcomePanel/expressionMenu/addElseOutcomeButton", "wait 2");
		// Exactly one tree line may mention an else, so a second else added beside the loaded one
		// fails the check.
		Assert.Single(Creator::CEventScreen.instance.SyntaxTree.ToString().Split('\n'), line => line.Contains("conditional (else)"));
	}

	/// <summary>An outcome's variable chosen after a text variable stays the one chosen.</summary>
	[Fact]
	public void AnOutcomeKeepsANumberVariableChosenAfterATextOne()
	{
		NewScenarioWithEditors();
		string always = "Event_Standard/outcomePanel/container/table/000. Statement 1/effects/table/";
		// The text variable is typed first and then replaced by dna in the same input. No
		// comparator is chosen, unlike the PLUS in the second test.
		string shown = Run("click Events_Button", "wait 2", "click Event_Standard/newEventButton", "type Event_Standard/eventNameInput Name",
			"click Event_Standard/Add_Outcome", "click Event_Standard/outcomePanel/expressionMenu/addAlwaysOutcomeButton", "wait 2",
			"click Event_Standard/addEffectButton", "wait 2", "click " + always + "000. Statement 1", "wait 2",
			"type Outcome_Editor/variable/variableInput disease_name", "type Outcome_Editor/variable/variableInput dna",
			"type Outcome_Editor/expression/input 5", "click Outcome_Editor/applyButton", "wait 2", "show");
		// With no comparator chosen, the preview shows a plain assignment of the number variable,
		// "=", rather than "+=".
		Assert.Contains("DNA = 5", shown);
	}
}
