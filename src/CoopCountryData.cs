using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The co-op country record shared with the native co-op library "PlagueExternalCoop":
/// CoopCountry forwards its state here (mData), and CoopDiseaseExternal.SetCountries registers
/// every record pinned, so the library reads and writes the fields in place (CoopCountryExternal,
/// CoopLocalDiseaseExternal). Its fields are the versus record's (MPCountryData) followed by the
/// co-op ones here, laid out in declaration order with 8-byte packing, so adding, removing or
/// reordering a field changes the memory layout the library relies on; append rather than insert.
/// Reals are doubles (CoopCountry reads them back as float) and flags are int fields behind bool
/// properties. The country id is held inline as a fixed block of UTF-16
/// characters at the end rather than as a string reference, because a record holding an object
/// reference cannot be pinned.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
public class CoopCountryData : MPCountryData
{
	/// <summary>Characters the id block holds, including the terminating zero.</summary>
	public const int IdLength = 64;

	/// <summary>
	/// A zero-terminated UTF-16 string of at most IdLength - 1 characters, stored in place.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public unsafe struct IdChars
	{
		public fixed char chars[IdLength];
	}

	/// <summary>
	/// The country's id, kept in the inline _id block. An id longer than IdLength - 1 characters
	/// is cut to fit (and logged); null is stored as the empty id and read back as "".
	/// </summary>
	public unsafe string id
	{
		get
		{
			fixed (char* p = this._id.chars)
			{
				int length = 0;
				while (length < IdLength && p[length] != '\0')
				{
					length++;
				}
				return new string(p, 0, length);
			}
		}
		set
		{
			string text = value ?? string.Empty;
			if (text.Length > IdLength - 1)
			{
				Debug.LogError("Country id too long for the co-op record: " + text);
				text = text.Substring(0, IdLength - 1);
			}
			fixed (char* p = this._id.chars)
			{
				for (int i = 0; i < IdLength; i++)
				{
					p[i] = (i < text.Length) ? text[i] : '\0';
				}
			}
		}
	}

	public int infectBoostCount;

	public int lethalBoostCount;

	public ECoopLabState coopLabStatus;

	public int coopLabDiseaseId;

	/// <summary>Storage of id (see there).</summary>
	public IdChars _id;
}
