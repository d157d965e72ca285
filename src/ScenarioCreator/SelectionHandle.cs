using UnityEngine;

/// <summary>The toggle that selects a block in the event editor: its changes go to the block's ClickedSelected.</summary>
public class SelectionHandle : MonoBehaviour
{
	public UIToggle handle;

	public void Initialise()
	{
		EventDelegate.Add(handle.onChange, GetComponentInParent<Block>().ClickedSelected);
	}
}
