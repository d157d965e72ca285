/*
 * Keeps a static pool of deactivated game objects per type. Recycle deactivates an object and
 * files it under its runtime type, and InstanciatePrefab<T> reuses the oldest object pooled under
 * T before instantiating the prefab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RecycleHelper : MonoBehaviour
{
	public static Dictionary<Type, List<GameObject>> buffer = new Dictionary<Type, List<GameObject>>();

	public static GameObject InstanciatePrefab<T>(GameObject prefab, Transform parent = null)
	{
		GameObject res = null;

		Type type = typeof(T);

		if (buffer.ContainsKey(type) && buffer[type].Count > 0)
		{
			res = buffer[type][0];
			res.SetActive(true);
			buffer[type].RemoveAt(0);
		}

		if (res == null)
		{
			res = GameObject.Instantiate(prefab);
		}

		if (parent != null)
		{
			// Reparenting resets local position and scale, so reused and new objects end up placed
			// the same way.
			res.transform.parent = parent;
			res.transform.localPosition = Vector3.zero;
			res.transform.localScale = Vector3.one;
		}

		return res;
	}

	public virtual void Recycle()
	{
		Type type = GetType();

		if (!buffer.ContainsKey(type))
		{
			buffer[type] = new List<GameObject>();
		}

		buffer[type].Add(this.gameObject);

		this.gameObject.SetActive(false);
	}
}
