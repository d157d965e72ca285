/*
 * Holds a helper that builds a GameObject's full hierarchy path by walking up its parents.
 */
using UnityEngine;

public class UnityMenuFixTooltips : MonoBehaviour
{
	private static string ObjectPath(GameObject object_)
	{
		// An object B under root A gives /A/B.
		string path = "/" + object_.name;
		while (object_.transform.parent != null)
		{
			object_ = object_.transform.parent.gameObject;
			path = "/" + object_.name + path;
		}
		return path;
	}
}
