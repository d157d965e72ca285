using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// The scenario's events in its files: the game's events XML (root &lt;GameEvents&gt;, as the game's
/// Scenario.LoadScenario reads a scenario's "events" file), written from GameEvents and read back
/// through XMLManager.
/// </summary>
public partial class ScenarioCreatorAPI
{
	/// <summary>The events as the game's events XML.</summary>
	public string EventsToXML()
	{
		GameEvent.GameEventList list = new GameEvent.GameEventList();
		list.events = GameEvents;
		using (MemoryStream stream = new MemoryStream())
		{
			// UTF-8, as XMLManager reads it.
			new XmlSerializer(typeof(GameEvent.GameEventList)).Serialize(new StreamWriter(stream, new UTF8Encoding(false)), list);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	/// <summary>The events of the game's events XML; none for no text.</summary>
	public static List<GameEvent> EventsFromXML(string xml)
	{
		GameEvent.GameEventList list = XMLManager.LoadXMLData<GameEvent.GameEventList>(xml);
		return (list != null) ? list.events : new List<GameEvent>();
	}
}
