using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Reads a data block's text values into the public fields of the object it describes (Technology,
/// Gene).
/// </summary>
public static class DataFields
{
	private static readonly Dictionary<Type, Dictionary<string, FieldInfo>> fieldsByType = new Dictionary<Type, Dictionary<string, FieldInfo>>();

	/// <summary>
	/// Sets the target's field the key names (case and underscores ignored) from the text value;
	/// a list is ids separated by commas. Unknown keys, fields marked DataImporterIgnore and
	/// values that don't parse are left alone; a bad value is logged under the target's name.
	/// </summary>
	public static void Set(object target, string key, string value, string name)
	{
		Dictionary<string, FieldInfo> dataFields;
		if (!fieldsByType.TryGetValue(target.GetType(), out dataFields))
		{
			dataFields = new Dictionary<string, FieldInfo>();
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!field.IsDefined(typeof(DataImporterIgnore), true))
				{
					dataFields[field.Name.ToLowerInvariant()] = field;
				}
			}
			fieldsByType[target.GetType()] = dataFields;
		}

		FieldInfo info;
		if (key == null || !dataFields.TryGetValue(key.Replace("_", "").Trim().ToLowerInvariant(), out info))
		{
			return;
		}
		string text = (value ?? string.Empty).Trim();
		try
		{
			Type t = info.FieldType;
			if (t == typeof(string))
			{
				info.SetValue(target, text);
			}
			else if (t == typeof(List<string>))
			{
				info.SetValue(target, SplitIds(text));
			}
			else if (t.IsEnum)
			{
				info.SetValue(target, Enum.Parse(t, text, true));
			}
			else if (t == typeof(bool))
			{
				info.SetValue(target, text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase));
			}
			else if (t == typeof(int))
			{
				info.SetValue(target, (int)Math.Round(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture)));
			}
			else if (t == typeof(float))
			{
				info.SetValue(target, float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture));
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning(name + ": can't read '" + key + "' from '" + value + "': " + e.Message);
		}
	}

	public static List<string> SplitIds(string text)
	{
		List<string> ids = new List<string>();
		if (string.IsNullOrEmpty(text))
		{
			return ids;
		}
		foreach (string part in text.Split(new char[] { ',', ';' }))
		{
			string techId = part.Trim();
			if (techId.Length > 0)
			{
				ids.Add(techId);
			}
		}
		return ids;
	}
}
