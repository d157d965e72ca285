// Part of the UI widget library stand-in: NGUITools (object helpers), NGUIMath (bounds and spring maths) and RealTime.
using UnityEngine;

public static partial class NGUITools
{
	/// <summary>Volume of interface sounds, 0..1 (sound itself is a device the stand-in doesn't have).</summary>
	public static float soundVolume = 1f;

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	/// <summary>
	/// Activates or deactivates the object. Activating also wakes children that are all inactive (a subtree that
	/// was switched off as a whole), level by level; children switched off on their own stay off.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (state) ActivateChildren(go.transform);
	}

	static void ActivateChildren(Transform t)
	{
		if (t.childCount == 0) return;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			child.gameObject.SetActive(true);
			ActivateChildren(child);
		}
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>A new empty child of the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab as a child of the parent, at the parent's origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null) return AddChild(parent);
		GameObject go = Object.Instantiate<GameObject>(prefab);
		Attach(parent, go);
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/// <summary>Destroys the object; a GameObject leaves its parent at once, so layouts of the same frame don't see it.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go == null && obj is Transform) go = ((Transform)obj).gameObject;
		if (go != null)
		{
			go.transform.SetParent(null, true);
			Object.Destroy(go);
		}
		else
		{
			Object.Destroy(obj);
		}
	}

	/// <summary>The first T on the object or one of its parents.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The topmost parent of the object.</summary>
	public static GameObject GetRoot(GameObject go)
	{
		return go == null ? null : go.transform.root.gameObject;
	}
}

public static partial class NGUIMath
{
	/// <summary>The part of the way a spring of that strength moves in deltaTime seconds (0..1).</summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime <= 0f) return 0f;
		return Mathf.Clamp01(1f - Mathf.Exp(-strength * deltaTime));
	}

	/// <summary>Bounds of the active widgets of the object and its children, in the object's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	/// <summary>Bounds of the widgets below content, in the space of relativeTo; empty bounds at the origin when there are none.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corner);
				if (!any)
				{
					min = max = p;
					any = true;
				}
				else
				{
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}

/// <summary>Time that runs while the game's time is scaled (paused).</summary>
public partial class RealTime : MonoBehaviour
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
