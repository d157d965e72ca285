/*
 * Manages a grid of hex cells for one technology type. It creates 55 cells once, numbered 1 to 55,
 * and fills them from the current disease's technologies on enable. Pressing the left button on a
 * hex that holds a technology starts a drag; on release the dragged hex swaps grid places with the
 * hex found beneath it, or snaps back if there is none. A right-click selects a hex and opens a
 * context menu. All mouse handling is skipped while a tab menu or blocking modal is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TechTree : CGameScreen
{
	public Technology.ETechType technologyType;
	public Transform techTreeContainer;
	public TechHex techHexPrefab;
	/// <summary>
	/// Maps each grid position to the hex currently at that position; SwitchHexes keeps these keys
	/// and each hex's gridID in step.
	/// </summary>
	IDictionary<int, TechHex> hexes = new Dictionary<int, TechHex>();
	public static int HEXES_IN_GRID = 55;

	TechHex currentHex;
	TechHex dragHex;
	TechManagementScreen techScreen;

	Vector3 offset;

	void OnEnable()
	{
		// With no current disease, nothing is created or filled.
		if(ScenarioCreatorAPI.Instance.CurrentDisease == null)
		{
			Debug.LogWarning("TECH: Tech Tree has no disease", this);
			return;
		}

		techScreen = GetComponent<TechManagementScreen>();

		CreateHexes();
		SetHexes(ScenarioCreatorAPI.Instance.CurrentDisease);
	}

	public TechHex GetHexFromID(int gridPos)
	{
		if(hexes.ContainsKey(gridPos))
			return hexes[gridPos];
		return null;
	}

	public void CreateHexes()
	{
		// Builds the grid only when it is empty, so enabling the screen again reuses the existing
		// hexes instead of creating more.
		if (hexes.Count == 0)
		{
			for (int i = 1; i <= HEXES_IN_GRID; i++)
			{
				TechHex tempHex = GameObject.Instantiate(techHexPrefab, techTreeContainer.position, techTreeContainer.rotation);
				tempHex.transform.parent = techTreeContainer;
				tempHex.SetGridPosition(i);
				tempHex.transform.localScale = new Vector3(1, 1, 1);
				tempHex.techScreen = this;
				tempHex.Clear();
				hexes[i] = tempHex;
			}
		}
	}

	public void ClearHexes()
	{
		foreach (KeyValuePair<int, TechHex> hex in hexes)
		{
			hex.Value.Clear();
		}
	}

	public void SetHexes(Disease d)
	{
		if (d == null)
			Debug.LogError("SetHexes called with null disease: " + d);
		else if (hexes == null)
			Debug.LogError("SetHexes called but hexes dictionary is null");
		else
		{
			foreach (Technology t in d.technologies)
			{
				if (t == null)
					Debug.Log("Null technology, skipping");
				else if (t.gridType == technologyType)
				{
					TechHex temp;
					// A technology whose gridPosition has no hex, such as 0 or any value above 55,
					// is logged and skipped.
					hexes.TryGetValue(t.gridPosition, out temp);
					if (temp == null)
					{
						Debug.LogError("Unable to set hex in position: " + t.gridPosition + " - tech " + t.name);
					}
					else
					{
						temp.CreateTech(t);
					}
				}
			}
		}
	}

	public void SetCurrentHex(TechHex hex)
	{
		currentHex = hex;
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetMouseButtonDown(0) &&
				!TabManager.instance.tabMenuOpen &&
				!BlockerModal.Instance.gameObject.activeInHierarchy)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				TechHex hex = hit.collider.GetComponent<TechHex>();
				if (hex != null)
				{
					if (currentHex != null)
						currentHex.SetSelected(false);

					if (currentHex != hex)
					{
						techScreen.SetTechInfo(hex);
					}

					currentHex = hex;

					if (currentHex.tech != null)
					{
						// Keeps the grab offset so the hex does not jump to centre on the cursor
						// while it is dragged.
						offset = currentHex.transform.position - hit.point;
						dragHex = currentHex;
						// The dragged hex's collider is turned off so the drop raycast can reach
						// the hex beneath it.
						dragHex.SetCollider(false);
						dragHex.Move(true);
					}
					currentHex.SetSelected(true);
				}
			}
		}

		if (Input.GetMouseButtonUp(0) &&
				!TabManager.instance.tabMenuOpen &&
				!BlockerModal.Instance.gameObject.activeInHierarchy)
		{
			if (dragHex != null)
			{
				dragHex.Move(false);
				//match up the 2 hexes
				Ray temp = new Ray(dragHex.transform.position - Camera.main.transform.forward, Camera.main.transform.forward);
				RaycastHit tempHit;
				TechHex hex = null;
				if (Physics.Raycast(temp, out tempHit))
				{
					hex = tempHit.collider.GetComponent<TechHex>();
				}

				if (hex != null)
				{
					SwitchHexes(dragHex, hex);
					techScreen.SetTechInfoLite(dragHex);
				}
				else
				{
					// If no hex was hit, the dragged hex goes back to its place and its collider
					// is restored.
					dragHex.ResetPosition();
					dragHex.SetCollider(true);
				}
				dragHex = null;
			}
		}

		if (dragHex != null)
		{
			dragHex.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
		}

		if (Input.GetMouseButtonUp(1) &&
				!TabManager.instance.tabMenuOpen &&
				!BlockerModal.Instance.gameObject.activeInHierarchy)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				TechHex hex = hit.collider.GetComponent<TechHex>();
				if (hex != null)
				{
					if (currentHex != null)
						currentHex.SetSelected(false);

					if (currentHex != hex)
					{
						techScreen.SetTechInfo(hex);
					}

					currentHex = hex;

					currentHex.SetSelected(true);

					techScreen.ShowContextMenu(hex, hit.point);
				}
			}
		}
	}

	public void SwitchHexesByID(int id1, int id2)
	{
		SwitchHexes(hexes[id1], hexes[id2]);
	}

	public void SwitchHexes(TechHex hex1, TechHex hex2)
	{
		int pos1 = hex1.gridID;
		int pos2 = hex2.gridID;

		// Swaps both the dictionary entries and each hex's stored grid position, then turns the
		// colliders on: swapping 3 and 7 leaves hexes[3] holding the hex that was at 7.
		hexes[pos1] = hex2;
		hexes[pos2] = hex1;
		hex1.SetGridPosition(pos2);
		hex2.SetGridPosition(pos1);

		hex1.SetCollider(true);
		hex2.SetCollider(true);
	}

	public void ClearSelection()
	{
		if (currentHex != null)
		{
			currentHex.SetSelected(false);
			currentHex = null;
		}
	}
}
