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
		FieldVal infected = (FieldVal)events[0].localCondition.parameterConditions[0].arguments[0];
		Assert.Equal("france", infected.reference);
		Assert.Equal("Outbreak in France", events[0].outcomes[0].newsMessage.text);
	}
}
