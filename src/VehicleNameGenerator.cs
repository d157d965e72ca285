/*
 * Builds random vehicle names from an XML resource that lists components and patterns. Each
 * component is a named list of text options, and each pattern is an ordered list of component
 * references. Load deserialises the file and Initialise indexes components by name. Generate then
 * picks a random pattern and one random option for each of its elements.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

[XmlRoot("Generator")]
public class VehicleNameGenerator
{
	public List<Component> Components = new List<Component>();
	public List<Pattern> Patterns = new List<Pattern>();

	
	/// <summary>
	/// XmlSerializer skips this property, so it stays null until Initialise fills it, and Generate
	/// cannot work before that.
	/// </summary>
	[XmlIgnore]
	public Dictionary<string, List<Component.Option>> ComponentNames { get; set; }

	public void Initialise()
	{
		ComponentNames = new Dictionary<string, List<Component.Option>>();
		// A repeated component name overwrites the earlier entry, so the last one wins.
		foreach (var component in Components)
			ComponentNames[component.name] = component.Options;
	}

	public string Generate()
	{
		var builder = new StringBuilder();

		// Integer Random.Range excludes the maximum, so every index is valid. At least one pattern
		// is needed, and each element's component must match a loaded component name or the
		// dictionary lookup throws.
		foreach (var element in Patterns[Random.Range(0, Patterns.Count)].Elements)
		{
			var options = ComponentNames[element.component];
			var option = options[Random.Range(0, options.Count)];

			// Each part is followed by a space, so a two-element pattern gives text like "A B "
			// with a trailing space.
			builder.Append(string.Format("{0} ", option.text));
		}

		return builder.ToString();
	}

	public class Component
	{
		[XmlAttribute("name")]
		public string name;
		public List<Option> Options = new List<Option>();

		public class Option
		{
			[XmlAttribute("text")]
			public string text;
		}
	}

	public class Pattern
	{
		public List<Element> Elements = new List<Element>();

		public class Element
		{
			[XmlAttribute("component")]
			public string component;
		}
	}

	/// <summary>
	/// Runs once when the class is first used, and is null if the resource is missing.
	/// </summary>
	[XmlIgnore]
	public static VehicleNameGenerator Boat = Load("Data/VehicleNaming/Boat");

	[XmlIgnore]
	public static VehicleNameGenerator Plane = Load("Data/VehicleNaming/Plane");

	public static VehicleNameGenerator Load(string path)
	{
		var xmlFile = Resources.Load(path) as TextAsset;
		if (xmlFile == null)
		{
			Debug.LogError("Failed to load name generation xml.");
			return null;
		}

		var serialiser = new XmlSerializer(typeof(VehicleNameGenerator));
		using (var stringReader = new StringReader(xmlFile.text))
		{
			var ret = serialiser.Deserialize(stringReader) as VehicleNameGenerator;
			ret.Initialise();
			return ret;
		}
	}
}
