using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ImportScenarioCell.
/// The class for the scenario cell for the import menu.
/// Each cell is a button which represents a workshop scenario you are subscribed to.
/// </summary>
public class ImportScenarioCell : MonoBehaviour {

	/// <summary>
	/// UI Elements.
	/// </summary>
	[Header("UI elements")]
	[SerializeField] UILabel scenarioTitleLabel = null;
	/// <summary>
	/// Reused pooled cells keep this texture until PopulateWithData clears it or ScenarioTexture is
	/// set.
	/// </summary>
	[SerializeField] UITexture scenarioTexture = null;
	[SerializeField] UIButton button = null;
	
	ulong publishedFileID;

	/// <summary>
	/// Property for exposing the OnCellClick components list from the button class for use in the parent ScrollSelect screen.
	/// </summary>
	public List<EventDelegate> OnCellClick {
		// This is the button's own onClick list, so handlers added here stay on the button;
		// pooling and repopulating never clear them.
		get {
			return button.onClick;
		}
	}

	/// <summary>
	/// Property for exposing the current scenario title.
	/// </summary>
	public string ScenarioTitle {
		get {
			return scenarioTitleLabel.text;
		}
	}

	/// <summary>
	/// Property for exposing the current scenarios published file id (for downloading it via the Workshop API)
	/// </summary>
	public ulong PublishedFileID {
		get {
			return publishedFileID;
		}
	}

	/// <summary>
	/// Property for exposing the current scenarios preview image to re-use when selecting a workshop item.
	/// </summary>
	public Texture ScenarioTexture {
		get {
			return scenarioTexture.mainTexture;
		}
		set {
			scenarioTexture.mainTexture = value;
		}
	}

	/// <summary>
	/// Populates its texture and title via variables sent from the parent list.
	/// </summary>
	/// <param name="titleText">The title of the scenario</param>
	/// <param name="publishedFileID">The publishing ID of the scenario</param>
	public void PopulateWithData(string titleText, ulong publishedFileID) {
		
		// The preview is cleared below as well, so a reused cell never shows the previous
		// scenario's image.
		scenarioTitleLabel.text = titleText;

		// Store published file ID
		this.publishedFileID = publishedFileID;

		// Clear the texture
		scenarioTexture.mainTexture = null;

	}
	
	// Static List for pooling ImportScenarioCell objects.
	static IList<ImportScenarioCell> importScenarioCellObjectPool = new List<ImportScenarioCell>();
	
	/// <summary>
	/// A static function for putting ImportScenarioCell objects into the object pool.
	/// </summary>
	/// <param name="importScenarioCellObject">Import scenario cell object.</param>
	public static void PoolObject(ImportScenarioCell importScenarioCellObject) {
		// Set inactive and add to pool
		importScenarioCellObject.gameObject.SetActive(false);
		// The pool does not check for duplicates, so each cell must be pooled only once per use.
		importScenarioCellObjectPool.Add(importScenarioCellObject);
	}
	
	/// <summary>
	/// A static function for creating a new object from the pool.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="prefab">Prefab.</param>
	public static ImportScenarioCell CreateObject(ImportScenarioCell prefab) {
		
		// Use a pooled object if one is available
		ImportScenarioCell importScenarioCellObject;
		// The first pooled cell is reused first. With an empty pool a new copy of the prefab is
		// made, so the prefab must carry an ImportScenarioCell component.
		if (importScenarioCellObjectPool.Count > 0) {
			importScenarioCellObject = importScenarioCellObjectPool[0];
			importScenarioCellObjectPool.RemoveAt(0);
			//activate the object, since we deactivated the object when we pooled it
			importScenarioCellObject.gameObject.SetActive(true);
		} else {
			// A new copy has no parent, so the caller has to place it.
			importScenarioCellObject = Instantiate(prefab.gameObject).GetComponent<ImportScenarioCell>();
		}
		return importScenarioCellObject;
		
	}
}
