extern alias GameAssembly;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

/// <summary>
/// The disease editor's data: the traits of every disease type as templates, and the scenario's
/// disease kept in its diseaseDataText: its type and values as "key:value" lines (the form of the
/// game's disease data), then its traits, an unindented "id:" line each with indented "key:value"
/// lines (the form of the game's technologies files).
/// </summary>
public partial class ScenarioCreatorAPI
{
	/// <summary>The disease values the disease editor shows (Disease members).</summary>
	public static readonly string[] DiseaseValues =
	{
		"name", "evoPoints", "globalInfectiousness", "globalSeverity", "globalLethality", "mutation",
		"airTransmission", "seaTransmission", "landTransmission", "hot", "cold", "humid", "arid",
		"wealthy", "poverty", "urban", "rural",
	};

	/// <summary>The trait values the editor writes (Technology members); a trait's other data values are written as read.</summary>
	private static readonly string[] TechValues =
	{
		"name", "description", "gridType", "techHexType", "gridPosition", "cost", "devolveCostMultipler", "cantDevolve",
		"isPreEvolved", "startPoint", "baseGraphic", "graphicOverlay", "techOverlay",
	};

	private Dictionary<string, Technology> templateTechs;

	/// <summary>The traits of every disease type the game offers, by id (the first type's where two share one).</summary>
	public Dictionary<string, Technology> allTechs
	{
		get
		{
			if (templateTechs == null)
			{
				templateTechs = new Dictionary<string, Technology>();
				foreach (Disease.EDiseaseType type in GameAssembly::CGameManager.ActiveDiseases)
				{
					foreach (Technology tech in GetDiseaseTechs(type))
					{
						if (!templateTechs.ContainsKey(tech.id))
						{
							templateTechs[tech.id] = tech;
						}
					}
				}
			}
			return templateTechs;
		}
	}

	/// <summary>The template trait with the id, or null.</summary>
	public Technology GetTemplateTech(string id)
	{
		Technology tech;
		return id != null && allTechs.TryGetValue(id, out tech) ? tech : null;
	}

	/// <summary>The disease type's description, the game's own text of its disease choice.</summary>
	public string GetDiseaseDescription(Disease.EDiseaseType type)
	{
		return CLocalisationManager.GetText(GameAssembly::CGameManager.DiseaseDescriptions[type]);
	}

	private string DiseaseToText(Disease disease)
	{
		StringBuilder text = new StringBuilder("diseaseType:" + disease.diseaseType + "\n");
		foreach (string key in DiseaseValues)
		{
			AppendValue(text, "", key, MemberValue(disease, key));
		}
		foreach (Technology tech in disease.technologies)
		{
			text.Append(tech.id).Append(":\n");
			HashSet<string> written = new HashSet<string>();
			foreach (string key in TechValues)
			{
				AppendValue(text, "\t", key, MemberValue(tech, key));
				written.Add(DataKey(key));
			}
			AppendValue(text, "\t", "techRequirementAnd", string.Join(",", tech.requiredTechAND.ToArray()));
			AppendValue(text, "\t", "techRequirementOr", string.Join(",", tech.requiredTechOR.ToArray()));
			written.Add(DataKey("techRequirementAnd"));
			written.Add(DataKey("techRequirementOr"));
			foreach (KeyValuePair<string, string> pair in tech.dataValues)
			{
				if (!written.Contains(DataKey(pair.Key)))
				{
					AppendValue(text, "\t", pair.Key, pair.Value);
				}
			}
		}
		return text.ToString();
	}

	/// <summary>The scenario's disease from its diseaseDataText: a new disease of its type, with its values and traits.</summary>
	private void LoadDisease(string text)
	{
		CurrentDisease = null;
		if (text == null)
		{
			return;
		}
		SPDisease disease = null;
		List<Technology> techs = new List<Technology>();
		string id = null;
		Dictionary<string, string> block = null;
		foreach (string line in (text + "\nend:").Replace("\r\n", "\n").Split('\n'))
		{
			string trimmed = line.Trim();
			int colon = trimmed.IndexOf(':');
			if (colon <= 0)
			{
				continue;
			}
			string key = trimmed.Substring(0, colon);
			string value = trimmed.Substring(colon + 1);
			if (char.IsWhiteSpace(line[0]))
			{
				if (block != null)
				{
					block[key] = value;
				}
				continue;
			}
			if (id != null)
			{
				techs.Add(new Technology(id, block));
			}
			id = null;
			if (value.Length == 0)
			{
				id = key;
				block = new Dictionary<string, string>();
			}
			else if (key == "diseaseType")
			{
				disease = new SPDisease();
				disease.diseaseType = (Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), value);
				disease.Initialise();
			}
			else if (disease != null)
			{
				SetMemberValue(disease, key, value);
			}
		}
		if (disease != null)
		{
			disease.technologies = techs;
		}
		CurrentDisease = disease;
	}

	private static void AppendValue(StringBuilder text, string indent, string key, object value)
	{
		string s = Convert.ToString(value, CultureInfo.InvariantCulture);
		if (!string.IsNullOrEmpty(s))
		{
			text.Append(indent).Append(key).Append(':').Append(s.Replace("\n", " ")).Append('\n');
		}
	}

	/// <summary>A data key as the game matches it: any case, with or without underscores.</summary>
	private static string DataKey(string key)
	{
		return key.Replace("_", "").ToLowerInvariant();
	}

	private static object MemberValue(object target, string name)
	{
		PropertyInfo property = target.GetType().GetProperty(name);
		FieldInfo field = target.GetType().GetField(name);
		return property != null ? property.GetValue(target, null) : field != null ? field.GetValue(target) : null;
	}

	private static void SetMemberValue(object target, string name, string value)
	{
		PropertyInfo property = target.GetType().GetProperty(name);
		FieldInfo field = target.GetType().GetField(name);
		Type type = property != null ? property.PropertyType : field != null ? field.FieldType : null;
		if (type == null)
		{
			return;
		}
		object converted = type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		if (property != null)
		{
			property.SetValue(target, converted, null);
		}
		else
		{
			field.SetValue(target, converted);
		}
	}
}
