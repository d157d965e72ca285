using System;
using System.Globalization;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;

/// <summary>
/// Shared helpers: Base64 and compression for save strings, Vector3 text form, random numbers and
/// display formatting.
/// </summary>
public static class CUtils
{
	/// <summary>Separator between the x, y and z parts of a serialised Vector3.</summary>
	private const char VECTOR_SEPARATOR = ',';

	///////////////////////////////////////////////////////////////
	// Base64
	///////////////////////////////////////////////////////////////

	/// <summary>
	/// UTF-8 bytes of the text as Base64. The result holds no '\n', ':', ',' or '|', so it can sit
	/// inside the serializer's lines and lists. Null encodes as an empty string.
	/// </summary>
	public static string Base64Encode(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
	}

	/// <summary>
	/// The bytes as Base64. Null encodes as an empty string.
	/// </summary>
	public static string Base64Encode(byte[] data)
	{
		if (data == null)
		{
			return string.Empty;
		}
		return Convert.ToBase64String(data);
	}

	/// <summary>
	/// Reverse of Base64Encode(string): Base64 to UTF-8 text. Null or empty gives an empty string;
	/// anything that is not Base64 throws a FormatException, which the serializer catches per line.
	/// </summary>
	public static string Base64Decode(string encoded)
	{
		if (string.IsNullOrEmpty(encoded))
		{
			return string.Empty;
		}
		return Encoding.UTF8.GetString(Convert.FromBase64String(encoded.Trim()));
	}

	/// <summary>
	/// Reverse of Base64Encode(byte[]). Null or empty gives an empty array; text that is not Base64
	/// throws a FormatException.
	/// </summary>
	public static byte[] Base64DecodeBytes(string encoded)
	{
		if (string.IsNullOrEmpty(encoded))
		{
			return new byte[0];
		}
		return Convert.FromBase64String(encoded.Trim());
	}

	///////////////////////////////////////////////////////////////
	// Compression
	///////////////////////////////////////////////////////////////

	/// <summary>
	/// The text's UTF-8 bytes, GZip-compressed. Unzip gives the text back. Null is taken as empty.
	/// </summary>
	public static byte[] Zip(string text)
	{
		byte[] raw = Encoding.UTF8.GetBytes(text ?? string.Empty);
		using (MemoryStream output = new MemoryStream())
		{
			using (GZipOutputStream gzip = new GZipOutputStream(output))
			{
				gzip.IsStreamOwner = false;
				gzip.SetLevel(9);
				gzip.Write(raw, 0, raw.Length);
			}
			return output.ToArray();
		}
	}

	/// <summary>
	/// Reverse of Zip: GZip bytes to UTF-8 text. Null or empty gives an empty string; data that is
	/// not GZip throws.
	/// </summary>
	public static string Unzip(byte[] data)
	{
		if (data == null || data.Length == 0)
		{
			return string.Empty;
		}
		using (GZipInputStream gzip = new GZipInputStream(new MemoryStream(data)))
		using (MemoryStream output = new MemoryStream())
		{
			byte[] buffer = new byte[4096];
			int count;
			while ((count = gzip.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, count);
			}
			return Encoding.UTF8.GetString(output.ToArray());
		}
	}

	///////////////////////////////////////////////////////////////
	// Vector3 text form
	///////////////////////////////////////////////////////////////

	/// <summary>
	/// "x,y,z" in the invariant culture with round-trip precision, e.g. "1.5,-2,0.25". A null vector
	/// gives an empty string, which UnserializeNullableVector3 reads back as null. The text holds no
	/// '\n', ':' or '|', the separators the serializer puts around it.
	/// </summary>
	public static string SerializeVector3(Vector3? vector)
	{
		if (!vector.HasValue)
		{
			return string.Empty;
		}
		Vector3 v = vector.Value;
		return v.x.ToString("R", CultureInfo.InvariantCulture) + VECTOR_SEPARATOR
			+ v.y.ToString("R", CultureInfo.InvariantCulture) + VECTOR_SEPARATOR
			+ v.z.ToString("R", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Reverse of SerializeVector3. Empty or malformed text logs an error and gives Vector3.zero.
	/// </summary>
	public static Vector3 UnserializeVector3(string text)
	{
		Vector3? vector = UnserializeNullableVector3(text);
		if (!vector.HasValue)
		{
			Debug.LogError("Could not unserialize Vector3 from '" + text + "'");
			return Vector3.zero;
		}
		return vector.Value;
	}

	/// <summary>
	/// Reverse of SerializeVector3 for an optional position: empty text (a null vector) gives null.
	/// Malformed text also gives null.
	/// </summary>
	public static Vector3? UnserializeNullableVector3(string text)
	{
		if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
		{
			return null;
		}
		string[] parts = text.Trim().Split(VECTOR_SEPARATOR);
		if (parts.Length != 3)
		{
			return null;
		}
		float x, y, z;
		if (!float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			|| !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
			|| !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
		{
			return null;
		}
		return new Vector3(x, y, z);
	}

	///////////////////////////////////////////////////////////////
	// Random numbers
	///////////////////////////////////////////////////////////////

	/// <summary>
	/// A whole number from min to max, both included (as ModelUtils.IntRand): IntRand(5, 10) can
	/// give 10.
	/// </summary>
	public static int IntRand(int min, int max)
	{
		// Random.Range's int overload excludes its upper bound.
		return UnityEngine.Random.Range(min, max + 1);
	}

	/// <summary>
	/// A float from min to max, both ends reachable (as ModelUtils.FloatRand).
	/// </summary>
	public static float FloatRand(float min, float max)
	{
		return UnityEngine.Random.Range(min, max);
	}

	///////////////////////////////////////////////////////////////
	// Text
	///////////////////////////////////////////////////////////////

	/// <summary>
	/// Text longer than limit is cut so that it plus the suffix is limit characters long, e.g.
	/// ("Abcdefghij", 8, "...") gives "Abcde...". Text within the limit is returned as it is; null
	/// gives an empty string.
	/// </summary>
	public static string CharacterLimit(string text, int limit, string suffix)
	{
		if (text == null)
		{
			return string.Empty;
		}
		if (limit < 0 || text.Length <= limit)
		{
			return text;
		}
		if (suffix == null)
		{
			suffix = string.Empty;
		}
		int keep = limit - suffix.Length;
		if (keep <= 0)
		{
			// No room for the suffix: a plain cut.
			return text.Substring(0, limit);
		}
		return text.Substring(0, keep).TrimEnd() + suffix;
	}

	/// <summary>
	/// Makes a text safe as the value of a one-line "key:value" entry: line breaks become the
	/// literal "\n" escape the localisation files use, tabs become spaces, and the ends are
	/// trimmed. Null gives an empty string.
	/// </summary>
	public static string SanitiseString(string text)
	{
		if (text == null)
		{
			return string.Empty;
		}
		return text.Replace("\r\n", "\\n").Replace("\r", "\\n").Replace("\n", "\\n").Replace("\t", " ").Trim();
	}

	/// <summary>
	/// True if a scenario text field holds a real text (or text key): not null, not blank, and not
	/// "0", which scenarios store for a field left unset.
	/// </summary>
	public static bool IsValidScenarioText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		string trimmed = text.Trim();
		return trimmed.Length > 0 && trimmed != "0";
	}

	/// <summary>
	/// A type's name as written in C#: "int", "string", "List&lt;int&gt;", "float[]",
	/// "Dictionary&lt;string, Vector3&gt;".
	/// </summary>
	public static string GetFriendlyTypeName(Type type)
	{
		if (type == null)
		{
			return "null";
		}
		if (type.IsArray)
		{
			int rank = type.GetArrayRank();
			return GetFriendlyTypeName(type.GetElementType()) + "[" + new string(',', rank - 1) + "]";
		}
		if (type.IsGenericType)
		{
			if (type.GetGenericTypeDefinition() == typeof(Nullable<>))
			{
				return GetFriendlyTypeName(type.GetGenericArguments()[0]) + "?";
			}
			string name = type.Name;
			int tick = name.IndexOf('`');
			if (tick >= 0)
			{
				name = name.Substring(0, tick);
			}
			Type[] args = type.GetGenericArguments();
			StringBuilder sb = new StringBuilder(name).Append('<');
			for (int i = 0; i < args.Length; i++)
			{
				if (i > 0)
				{
					sb.Append(", ");
				}
				sb.Append(GetFriendlyTypeName(args[i]));
			}
			return sb.Append('>').ToString();
		}
		switch (Type.GetTypeCode(type))
		{
			case TypeCode.Boolean: return "bool";
			case TypeCode.Byte: return "byte";
			case TypeCode.SByte: return "sbyte";
			case TypeCode.Char: return "char";
			case TypeCode.Int16: return type.IsEnum ? type.Name : "short";
			case TypeCode.UInt16: return type.IsEnum ? type.Name : "ushort";
			case TypeCode.Int32: return type.IsEnum ? type.Name : "int";
			case TypeCode.UInt32: return type.IsEnum ? type.Name : "uint";
			case TypeCode.Int64: return type.IsEnum ? type.Name : "long";
			case TypeCode.UInt64: return type.IsEnum ? type.Name : "ulong";
			case TypeCode.Single: return "float";
			case TypeCode.Double: return "double";
			case TypeCode.Decimal: return "decimal";
			case TypeCode.String: return "string";
		}
		if (type == typeof(object))
		{
			return "object";
		}
		return type.Name;
	}

	///////////////////////////////////////////////////////////////
	// Display formatting
	///////////////////////////////////////////////////////////////

	/// <summary>
	/// A HUD figure rounded to a whole number, the same rounding (Mathf.RoundToInt) that picks the
	/// change labels' colour, so a figure that reads "0" is always shown in the neutral colour.
	/// isPercent appends "%"; showSign puts "+" before a figure above zero (a negative one always
	/// has its "-"). E.g. (1234567.4, false, false) gives "1234567", (12.6, true, true) "+13%",
	/// (-0.3, true, true) "0%".
	/// </summary>
	public static string FormatValueToDisplay(float value, bool isPercent, bool showSign)
	{
		if (float.IsNaN(value) || float.IsInfinity(value))
		{
			value = 0f;
		}
		// Populations can exceed the int range, so large values round in double instead.
		double rounded = Math.Abs(value) < int.MaxValue ? Mathf.RoundToInt(value) : Math.Round(value);
		string text = rounded.ToString("0", CultureInfo.InvariantCulture);
		if (showSign && rounded > 0)
		{
			text = "+" + text;
		}
		if (isPercent)
		{
			text += "%";
		}
		return text;
	}

	/// <summary>
	/// A percentage (without the "%") with two significant digits, but never rounding away whole
	/// digits: 0.01234 gives "0.012", 2.345 "2.3", 45.6 "46", 100 "100", 0 "0". Trailing zeros are
	/// dropped.
	/// </summary>
	public static string FormatPercentSignificantDigits(float value)
	{
		const int SIGNIFICANT_DIGITS = 2;
		if (float.IsNaN(value) || float.IsInfinity(value) || value == 0f)
		{
			return "0";
		}
		double abs = Math.Abs(value);
		// Digits before the point: 1 for 1..9.99, 2 for 10..99.9; 0 or less below 1.
		int magnitude = (int)Math.Floor(Math.Log10(abs)) + 1;
		int decimals = Math.Max(0, SIGNIFICANT_DIGITS - magnitude);
		// Keeps decimals within what Math.Round accepts; smaller values read as 0.
		decimals = Math.Min(decimals, 15);
		double rounded = Math.Round(value, decimals, MidpointRounding.AwayFromZero);
		if (rounded == 0)
		{
			return "0";
		}
		return rounded.ToString("0." + new string('#', Math.Max(decimals, 1)), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A game date as numbers, day-month-year, e.g. "5-3-2024", the same form as the cure ETA date.
	/// </summary>
	public static string FormatDateShort(DateTime date)
	{
		return date.Day.ToString(CultureInfo.InvariantCulture) + "-" + date.Month.ToString(CultureInfo.InvariantCulture) + "-" + date.Year.ToString(CultureInfo.InvariantCulture);
	}
}
