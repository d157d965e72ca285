using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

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

	private List<EventVariable> eventVariables;

	/// <summary>
	/// The event editor's variables, from Resources "Data/Events/eventVariables": a tab-separated
	/// table, its first row naming the EventVariable field each column fills, then a variable a row.
	/// </summary>
	public List<EventVariable> EventVariables
	{
		get
		{
			if (eventVariables == null)
			{
				eventVariables = new List<EventVariable>();
				string[] columns = null;
				foreach (string line in Resources.Load<TextAsset>("Data/Events/eventVariables").text.Split('\n'))
				{
					if (line.Trim().Length == 0 || line.StartsWith("#"))
						continue;
					string[] cells = line.TrimEnd('\r').Split('\t');
					if (columns == null)
					{
						columns = cells;
						continue;
					}
					EventVariable variable = new EventVariable();
					for (int i = 0; i < columns.Length && i < cells.Length; i++)
					{
						FieldInfo member = typeof(EventVariable).GetField(columns[i]);
						member.SetValue(variable, Convert.ChangeType(cells[i], member.FieldType));
					}
					eventVariables.Add(variable);
				}
			}
			return eventVariables;
		}
	}

	/// <summary>The event variable of a tree's variable node: its member name and what it belongs to (an EReflectionTarget's name); null for none.</summary>
	public EventVariable GetEventVariable(string data, string label)
	{
		return EventVariables.Find(v => v.CamelCaseID == data && v.ReflectionTarget.ToString() == label);
	}
}
