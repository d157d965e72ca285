using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The saved games: one slot a file pair in the program's data folder, "save{slot}.meta" with the
/// slot's metadata (JSON) beside "save{slot}.dat" with the game itself.
/// </summary>
public partial class ISaves
{
	/// <summary>What the load and save lists show of a slot.</summary>
	public partial class SaveMetaData
	{
		public int saveSlot;
		public bool valid;
		public IGame.GameType gameType;
		public Disease.EDiseaseType diseaseType;
		public string diseaseName;
		public uint difficulty;
		public int curePercent;
		public int deadPercent;
		public int infectedPercent;
		public bool isDiseaseX;
		public DateTime date;
	}

	private string Folder
	{
		get { return Path.Combine(Application.persistentDataPath, "Saves"); }
	}

	private string MetaPath(int slot)
	{
		return Path.Combine(Folder, "save" + slot + ".meta");
	}

	private string DataPath(int slot)
	{
		return Path.Combine(Folder, "save" + slot + ".dat");
	}

	/// <summary>The saved games, oldest slot first; a slot whose metadata can't be read is listed as not valid.</summary>
	public List<SaveMetaData> GetSavedGames()
	{
		List<SaveMetaData> saves = new List<SaveMetaData>();
		if (!Directory.Exists(Folder))
		{
			return saves;
		}
		foreach (string file in Directory.GetFiles(Folder, "save*.meta"))
		{
			int slot;
			if (!int.TryParse(Path.GetFileNameWithoutExtension(file).Substring(4), out slot))
			{
				continue;
			}
			SaveMetaData meta;
			try
			{
				meta = JsonConvert.DeserializeObject<SaveMetaData>(File.ReadAllText(file));
				meta.valid = File.Exists(DataPath(slot));
			}
			catch (Exception e)
			{
				Debug.LogWarning("Unreadable save " + file + ": " + e.Message);
				meta = new SaveMetaData { valid = false };
			}
			meta.saveSlot = slot;
			saves.Add(meta);
		}
		saves.Sort((a, b) => a.saveSlot.CompareTo(b.saveSlot));
		return saves;
	}

	public void DeleteGame(int slot)
	{
		File.Delete(MetaPath(slot));
		File.Delete(DataPath(slot));
	}

	/// <summary>A save has no picture here: a blank placeholder.</summary>
	public Texture2D GetTexture(int slot)
	{
		return new Texture2D(1, 1);
	}
}
