using UnityEngine;

/// <summary>
/// The creator's hex of a trait tree (TechTree): an empty place of the grid or a trait, with its
/// background by hex type, its icon and overlay (chosen from the atlas or uploaded) and its number
/// badge. The tree lays the hexes out by grid position and drags them by their colliders; a click
/// selects the hex, as a press on it does.
/// </summary>
public class TechHex : MonoBehaviour
{
	/// <summary>Grid places a row; odd rows sit half a hex to the right.</summary>
	private const int HexesInRow = 11;

	private const float HexWidth = 80f;

	private const float RowHeight = 70f;

	/// <summary>The trait shown; null for an empty place.</summary>
	public Technology tech;

	/// <summary>The place on the grid, 1 to TechTree.HEXES_IN_GRID.</summary>
	public int gridID;

	/// <summary>The tree the hex belongs to; set by the tree.</summary>
	public TechTree techScreen;

	public UISprite background;

	public UITexture icon;

	public UITexture overlay;

	public UISprite number;

	public UISprite selected;

	/// <summary>Raised while the hex is dragged, so that it is drawn over the others.</summary>
	private const float DragLift = -1f;

	/// <summary>A trait of the tree's disease: shown as it is.</summary>
	public void CreateTech(Technology technology)
	{
		SetTech(ScenarioCreatorAPI.Instance.CurrentDisease, technology, true, true);
	}

	/// <summary>
	/// Shows the trait: its background and its icons, an uploaded one of the scenario before the
	/// trait's own texture. A trait the disease has not evolved and cannot afford is dimmed.
	/// </summary>
	public void SetTech(Disease disease, Technology technology, bool researched, bool canAfford)
	{
		tech = technology;
		if (tech != null)
		{
			tech.gridPosition = gridID;
		}
		ExportData export = ScenarioCreatorAPI.Instance.ExportData;
		SetIcon(icon, tech != null ? (Texture)export.TryGetUserUploadedIcon(tech.baseGraphic ?? "") ?? tech.customGraphic : null);
		SetIcon(overlay, tech != null ? (Texture)export.TryGetUserUploadedIcon(tech.graphicOverlay ?? "") ?? tech.customOverlay : null);
		string numberName = tech != null ? tech.GetNumber() : null;
		NGUITools.SetActive(number.gameObject, numberName != null && numberName != "tech_0");
		number.spriteName = numberName;
		icon.alpha = researched || canAfford ? 1f : 0.5f;
		UpdateBackground();
	}

	private static void SetIcon(UITexture texture, Texture image)
	{
		texture.mainTexture = image;
		NGUITools.SetActive(texture.gameObject, image != null);
	}

	/// <summary>The background of the trait's hex type; an empty place has the empty one.</summary>
	public void UpdateBackground()
	{
		background.spriteName = tech == null ? "hex_empty" : "hex_" + tech.techHexType.ToString().ToLowerInvariant();
	}

	/// <summary>Empties the place.</summary>
	public void Clear()
	{
		SetTech(null, null, true, true);
		SetSelected(false);
	}

	public void SetSelected(bool b)
	{
		NGUITools.SetActive(selected.gameObject, b);
	}

	/// <summary>The hex takes the place (and its name, "Hex_" and the place) and moves there; its trait goes with it.</summary>
	public void SetGridPosition(int id)
	{
		gridID = id;
		name = "Hex_" + id;
		if (tech != null)
		{
			tech.gridPosition = id;
		}
		ResetPosition();
	}

	/// <summary>Back to the hex's own place on the grid.</summary>
	public void ResetPosition()
	{
		int row = (gridID - 1) / HexesInRow;
		int column = (gridID - 1) % HexesInRow;
		transform.localPosition = new Vector3((column + (row % 2) * 0.5f) * HexWidth, -row * RowHeight, 0f);
	}

	/// <summary>A dragged hex lets the ray find the hex under it.</summary>
	public void SetCollider(bool on)
	{
		Collider hexCollider = GetComponent<Collider>();
		if (hexCollider != null)
		{
			hexCollider.enabled = on;
		}
	}

	/// <summary>Lifts the hex over the others while it is dragged, and puts it down again.</summary>
	public void Move(bool dragging)
	{
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(position.x, position.y, dragging ? DragLift : 0f);
	}

	/// <summary>Selects the hex on its tree and shows its trait, as a press on it does.</summary>
	public void OnClick()
	{
		TechManagementScreen screen = techScreen.GetComponent<TechManagementScreen>();
		techScreen.ClearSelection();
		screen.SetTechInfo(this);
		SetSelected(true);
	}
}
