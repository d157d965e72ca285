using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game map and its views: country views, bubbles and the map's renderers.
/// </summary>
public partial class CInterfaceManager : MonoBehaviour
{
	public static CInterfaceManager instance;

	/// <summary>The renderers of the ports on the map, hidden outside a game.</summary>
	public List<Renderer> portRenderers = new List<Renderer>();

	private void Awake()
	{
		instance = this;
	}

	public void SetPortRendererState(bool state)
	{
		foreach (Renderer portRenderer in portRenderers)
		{
			portRenderer.enabled = state;
		}
	}
}
