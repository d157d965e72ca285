using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>
/// Texts built from a ParameterisedString (news items, popup titles and messages).
/// </summary>
public static partial class CLocalisationManager
{
	/// <summary>
	/// The text of a ParameterisedString: its text looked up as a key (unless useLocalisation is
	/// off), each "%s" replaced in order by the next parameter's value, then "%D" by the first
	/// disease's name and "%C" by the first country's localised name. A parameter's value is its
	/// field read from those objects ("disease.name", "country.name", or another member of them,
	/// e.g. "country.population"); a parameter without a field, or whose field can't be read, gives
	/// its literal. Null gives an empty string.
	/// </summary>
	public static string GetParameterisedText(ParameterisedString text, Disease[] diseases, Country[] countries)
	{
		if (text == null || text.text == null)
		{
			return string.Empty;
		}
		Disease disease = (diseases != null && diseases.Length > 0) ? diseases[0] : null;
		Country country = (countries != null && countries.Length > 0) ? countries[0] : null;

		Dictionary<string, string> marks = new Dictionary<string, string>();
		if (disease != null)
		{
			marks["D"] = disease.name ?? string.Empty;
		}
		if (country != null)
		{
			marks["C"] = GetText(country.name);
		}

		string result;
		if (text.useLocalisation)
		{
			result = GetLocalisedText(text.text, marks);
		}
		else
		{
			result = text.text;
			foreach (KeyValuePair<string, string> mark in marks)
			{
				result = result.Replace("%" + mark.Key, mark.Value);
			}
		}

		int count = (text.parameters != null) ? text.parameters.Count : 0;
		if (count == 0)
		{
			return result;
		}
		string[] values = new string[count];
		for (int i = 0; i < count; i++)
		{
			values[i] = GetParameterValue(text.parameters[i], disease, country);
		}
		return FillMarks(result, values);
	}

	/// <summary>
	/// A parameter's text: "disease.name" is the disease's name as the player gave it,
	/// "country.name" the country's localised name; other members are read from the object (numbers
	/// in the active culture, whole numbers with group separators).
	/// </summary>
	private static string GetParameterValue(StringParameter parameter, Disease disease, Country country)
	{
		if (parameter == null)
		{
			return string.Empty;
		}
		if (!string.IsNullOrEmpty(parameter.field))
		{
			int dot = parameter.field.IndexOf('.');
			string owner = (dot < 0) ? parameter.field : parameter.field.Substring(0, dot);
			string member = (dot < 0) ? "name" : parameter.field.Substring(dot + 1);
			object target = null;
			if (string.Equals(owner, "disease", StringComparison.OrdinalIgnoreCase))
			{
				target = disease;
			}
			else if (string.Equals(owner, "country", StringComparison.OrdinalIgnoreCase))
			{
				target = country;
			}
			if (target != null)
			{
				if (string.Equals(member, "name", StringComparison.OrdinalIgnoreCase))
				{
					return (target == country) ? GetText(country.name) : (disease.name ?? string.Empty);
				}
				string value;
				if (TryReadMember(target, member, out value))
				{
					return value;
				}
			}
		}
		return parameter.literal ?? string.Empty;
	}

	private static bool TryReadMember(object target, string member, out string value)
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
		object read = null;
		bool found = false;
		FieldInfo field = target.GetType().GetField(member, flags);
		if (field != null)
		{
			read = field.GetValue(target);
			found = true;
		}
		else
		{
			PropertyInfo property = target.GetType().GetProperty(member, flags);
			if (property != null && property.CanRead && property.GetIndexParameters().Length == 0)
			{
				read = property.GetValue(target, null);
				found = true;
			}
		}
		if (!found)
		{
			value = null;
			return false;
		}
		if (read is float || read is double || read is decimal)
		{
			value = Convert.ToDouble(read).ToString("#,0.##");
		}
		else if (read is int || read is long || read is uint || read is ulong || read is short)
		{
			value = Convert.ToInt64(read).ToString("N0");
		}
		else
		{
			value = (read != null) ? read.ToString() : string.Empty;
		}
		return true;
	}

	/// <summary>
	/// Replaces the "%s" marks of a text in order by the values; marks beyond the values stay.
	/// </summary>
	private static string FillMarks(string text, string[] values)
	{
		StringBuilder builder = new StringBuilder();
		int next = 0;
		int start = 0;
		while (next < values.Length)
		{
			int mark = text.IndexOf("%s", start, StringComparison.Ordinal);
			if (mark < 0)
			{
				break;
			}
			builder.Append(text, start, mark - start);
			builder.Append(values[next++]);
			start = mark + 2;
		}
		builder.Append(text, start, text.Length - start);
		return builder.ToString();
	}
}
