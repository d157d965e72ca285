using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Writing and reading a slot's game (IGame.SaveGame, CGameManager.LoadGame), and the scenario a
/// save belongs to.
/// </summary>
public partial class ISaves
{
	public partial class SaveMetaData
	{
		/// <summary>The id of the scenario the game plays (null for none).</summary>
		public string scenario;
	}

	/// <summary>
	/// Writes a game and its metadata to a slot; slot 0 (or less) takes the first free slot. Returns
	/// the slot used.
	/// </summary>
	public int WriteGame(int slot, SaveMetaData meta, string data)
	{
		Directory.CreateDirectory(Folder);
		if (slot <= 0)
		{
			slot = 1;
			while (File.Exists(MetaPath(slot)) || File.Exists(DataPath(slot)))
			{
				slot++;
			}
		}
		meta.saveSlot = slot;
		meta.valid = true;
		File.WriteAllText(DataPath(slot), data);
		File.WriteAllText(MetaPath(slot), JsonConvert.SerializeObject(meta));
		return slot;
	}

	/// <summary>The game saved in a slot, or null when the slot holds none.</summary>
	public string ReadGame(int slot)
	{
		return File.Exists(DataPath(slot)) ? File.ReadAllText(DataPath(slot)) : null;
	}
}
