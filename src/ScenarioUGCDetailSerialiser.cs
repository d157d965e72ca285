/*
 * Saves and loads a page of scenario details as JSON, with the selected category kept by name and
 * index.
 */
using UnityEngine;
using System.IO;

using Newtonsoft.Json;

using BravoVel.UGC;

[JsonObject(MemberSerialization.OptOut)]
public class ScenarioUGCDetailSerialiser {

	private int _categoryIndex = -1;

	public string category;
	public int displayResults;
	public ScenarioUGCDetail[] scenarioMetaDataArray;

	public int categoryIndex { 
		get { 
			return _categoryIndex;
		}
		set { 
			// Setting the index also looks up the category name, so the index must lie within
			// CSCategoryTags.categoryTags.
			_categoryIndex = value;
			category = CSCategoryTags.categoryTags[_categoryIndex];
		}
	}

	public void Save(string path) {
		// Save appends ".txt" but Load reads the path unchanged, so a caller must pass the full
		// file name.
		File.WriteAllText(path + ".txt", JsonWrapper.Serialise(this));
	}

	public string ToJson() {
		return JsonWrapper.Serialise(this);
	}

	public static ScenarioUGCDetailSerialiser Load(string path) {
		JsonSerializerSettings settings = new JsonSerializerSettings();
		settings.TypeNameHandling = TypeNameHandling.None;
		return JsonConvert.DeserializeObject<ScenarioUGCDetailSerialiser>(File.ReadAllText(path), settings);
	}

}
