using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activates or deactivates an object when the UIToggle is changed. Keep in mind that this script modifies the enabled state of the game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Toggled Objects")]
public class UIEventToggledObjects : MonoBehaviour
{
	public bool autoCallback = true;
	public List<GameObject> activate;
	public List<GameObject> deactivate;

	UIToggle toggle;

	[HideInInspector]
	[SerializeField]
	GameObject target;

	[HideInInspector]
	[SerializeField]
	bool inverse = false;

	public UITable table;

	void Awake()
	{
		if (target != null)
		{
			// The serialized target is moved into a list only when both lists are empty, so it
			// never duplicates entries already set there.
			if (activate.Count == 0 && deactivate.Count == 0)
			{
				if (inverse)
				{
					deactivate.Add(target);
				}
				else
				{
					activate.Add(target);
				}
			}
			else
			{
				target = null;
			}
		}

		toggle = GetComponent<UIToggle>();
		if (autoCallback)
			EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void Toggle()
	{
		// UIToggle.current only holds a toggle during its change callback; call Force directly
		// from elsewhere.
		bool state = UIToggle.current.value;
		if (enabled) Force(state);
	}

	/// <summary>
	/// Activate or deactivate the objects.
	/// </summary>

	void Set(GameObject go, bool state)
	{
		if (go != null)
		{
			NGUITools.SetActive(go, state);
		}
	}

	/// <summary>
	/// Activate or deactivate the objects without changing the UIToggle's state.
	/// </summary>

	public void Force(bool val)
	{
		for (int i = 0; i < activate.Count; ++i)
		{
			GameObject go = activate[i];
			Set(go, val);
		}

		for (int i = 0; i < deactivate.Count; ++i)
		{
			GameObject go = deactivate[i];
			Set(go, !val);
		}

		// Showing or hiding rows changes the table's layout, so ask it to reposition.
		if(table != null)
		{
			table.repositionNow = true;
		}
	}

	public void AddDelegate()
	{
		if(toggle != null)
			EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void RemoveDelegate()
	{
		if(toggle != null)
			EventDelegate.Remove(toggle.onChange, Toggle);
	}
}
