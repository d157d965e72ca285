using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// The world editor's data: the scenario's countries and their air and sea routes, each route once
/// (as the game's countries file lists it), kept in the scenario's countryDataText in the form of that
/// file. A route with no destination ("-") is a Random route.
/// </summary>
public partial class ScenarioCreatorAPI
{
	public List<TravelRoute> SelectedAirRoutes = new List<TravelRoute>();

	public List<TravelRoute> SelectedSeaRoutes = new List<TravelRoute>();

	/// <summary>The game's world: the countries, and their routes, of the game's own countries file.</summary>
	public void LoadDefaultWorld()
	{
		Countries = new List<Country>(new World().countries);
		SelectedAirRoutes = new List<TravelRoute>();
		SelectedSeaRoutes = new List<TravelRoute>();
		foreach (Country country in Countries)
		{
			SelectedAirRoutes.AddRange(country.airRoutes);
			SelectedSeaRoutes.AddRange(country.seaRoutes);
		}
	}

	/// <summary>The country's values become the game's own again (its routes stay).</summary>
	public void SetCountryToDefault(Country country)
	{
		Dictionary<string, string> values;
		if (ReadCountryBlocks(EncodedResources.Load(World.CountriesPath).text).TryGetValue(country.id, out values))
		{
			country.LoadData(CountryValues(values));
		}
	}

	/// <summary>The world as the game's countries file writes it: each country's values, its neighbours and the routes it is the source of.</summary>
	private string WorldToText()
	{
		Dictionary<string, Dictionary<string, string>> defaults = ReadCountryBlocks(EncodedResources.Load(World.CountriesPath).text);
		StringBuilder text = new StringBuilder();
		foreach (Country country in Countries)
		{
			text.Append(country.id).Append(":\n");
			Dictionary<string, string> keys;
			if (defaults.TryGetValue(country.id, out keys))
			{
				foreach (string key in CountryValues(keys).Keys)
				{
					PropertyInfo property = typeof(Country).GetProperty(key);
					FieldInfo field = typeof(Country).GetField(key);
					object value = property != null ? property.GetValue(country, null) : field != null ? field.GetValue(country) : null;
					text.Append('\t').Append(key).Append(':').Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append('\n');
				}
			}
			text.Append("\tneighbours:").Append(string.Join(",", country.neighbours.ConvertAll(c => c.id))).Append('\n');
			text.Append("\tairRoutes:").Append(RoutesFrom(country, SelectedAirRoutes)).Append('\n');
			text.Append("\tseaRoutes:").Append(RoutesFrom(country, SelectedSeaRoutes)).Append('\n');
		}
		return text.ToString();
	}

	private static string RoutesFrom(Country country, List<TravelRoute> routes)
	{
		List<string> entries = new List<string>();
		foreach (TravelRoute route in routes)
		{
			if (route.source == country)
			{
				entries.Add((route.destination == null ? "-" : route.destination.id) + "/" + route.frequency.ToString(CultureInfo.InvariantCulture));
			}
		}
		return string.Join(",", entries);
	}

	/// <summary>The game's world with the values and routes of a scenario's countryDataText.</summary>
	private void LoadWorld(string text)
	{
		LoadDefaultWorld();
		if (text == null)
		{
			return;
		}
		SelectedAirRoutes.Clear();
		SelectedSeaRoutes.Clear();
		foreach (KeyValuePair<string, Dictionary<string, string>> block in ReadCountryBlocks(text))
		{
			Country country = Countries.Find(c => c.id == block.Key);
			if (country != null)
			{
				country.LoadData(CountryValues(block.Value));
				ReadRoutes(country, block.Value, "airRoutes", SelectedAirRoutes);
				ReadRoutes(country, block.Value, "seaRoutes", SelectedSeaRoutes);
			}
		}
	}

	private void ReadRoutes(Country country, Dictionary<string, string> values, string key, List<TravelRoute> routes)
	{
		string list;
		if (!values.TryGetValue(key, out list))
		{
			return;
		}
		foreach (string entry in list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = entry.Trim().Split('/');
			Country destination = Countries.Find(c => c.id == parts[0]);
			float frequency;
			if ((destination != null || parts[0] == "-") && parts.Length > 1 && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out frequency))
			{
				routes.Add(new TravelRoute(frequency) { source = country, destination = destination });
			}
		}
	}

	/// <summary>A block's values without its links to other countries, which LoadData would add to.</summary>
	private static Dictionary<string, string> CountryValues(Dictionary<string, string> values)
	{
		Dictionary<string, string> copy = new Dictionary<string, string>(values);
		copy.Remove("neighbours");
		copy.Remove("airRoutes");
		copy.Remove("seaRoutes");
		return copy;
	}

	/// <summary>The blocks of a countries file: an unindented "id:" line, then indented "key:value" lines; '#' starts a comment.</summary>
	private static Dictionary<string, Dictionary<string, string>> ReadCountryBlocks(string text)
	{
		Dictionary<string, Dictionary<string, string>> blocks = new Dictionary<string, Dictionary<string, string>>();
		Dictionary<string, string> current = null;
		foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
		{
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed[0] == '#')
			{
				continue;
			}
			int colon = trimmed.IndexOf(':');
			if (!char.IsWhiteSpace(line[0]) && trimmed.EndsWith(":"))
			{
				current = new Dictionary<string, string>();
				blocks[trimmed.Substring(0, trimmed.Length - 1)] = current;
			}
			else if (current != null && colon > 0)
			{
				current[trimmed.Substring(0, colon).Trim()] = trimmed.Substring(colon + 1).Trim();
			}
		}
		return blocks;
	}
}
