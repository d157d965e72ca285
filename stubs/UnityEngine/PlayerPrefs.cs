// Part of the engine stand-in: PlayerPrefs, kept as JSON in Application.persistentDataPath (written on each change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		private sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store s_store;

		private static string FilePath { get { return Path.Combine(EngineHost.DataPath, "PlayerPrefs.json"); } }

		private static Store Data
		{
			get
			{
				if (s_store == null) s_store = Read();
				return s_store;
			}
		}

		private static Store Read()
		{
			try
			{
				if (File.Exists(FilePath))
				{
					Store s = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath));
					if (s != null)
					{
						if (s.ints == null) s.ints = new Dictionary<string, int>();
						if (s.floats == null) s.floats = new Dictionary<string, float>();
						if (s.strings == null) s.strings = new Dictionary<string, string>();
						return s;
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: could not read " + FilePath + ": " + e.Message);
			}
			return new Store();
		}

		private static void Write()
		{
			try
			{
				Directory.CreateDirectory(EngineHost.DataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: could not write " + FilePath + ": " + e.Message);
			}
		}

		// Drops the cache; the next access reads the file again.
		internal static void Reload() { s_store = null; }

		private static void RemoveEverywhere(string key)
		{
			Data.ints.Remove(key);
			Data.floats.Remove(key);
			Data.strings.Remove(key);
		}

		/// <summary>
		/// Each setter rewrites the whole JSON file at once, while Unity keeps changes in memory
		/// until Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { RemoveEverywhere(key); Data.ints[key] = value; Write(); }
		public static void SetFloat(string key, float value) { RemoveEverywhere(key); Data.floats[key] = value; Write(); }
		public static void SetString(string key, string value) { RemoveEverywhere(key); Data.strings[key] = value ?? ""; Write(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return Data.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }

		public static bool HasKey(string key)
		{
			return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key) { RemoveEverywhere(key); Write(); }

		public static void DeleteAll()
		{
			Data.ints.Clear();
			Data.floats.Clear();
			Data.strings.Clear();
			Write();
		}

		public static void Save() { Write(); }
	}
}
