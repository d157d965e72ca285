using UnityEngine;

/// <summary>
/// A simple component which passes the scroll wheel input to the specified panel.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Drag Panel Scroll Contents")]
public class UIDragPanelScrollContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	/// <summary>
	/// Falls back to the nearest UIDraggablePanel in a parent when none is assigned.
	/// </summary>
	void Start()
	{
        if (draggablePanel == null)
            draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}

	/// <summary>
	/// Ignored when the component is disabled, inactive, or has no panel.
	/// </summary>
	void OnScroll(float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
        {
            draggablePanel.Scroll(delta);
        }
	}
}
