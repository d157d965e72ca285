using UnityEngine;

/// <summary>
/// Allows you to animate the width + height of a widget.
/// </summary>

[ExecuteInEditMode]
public class AnimatedWidgetSize : MonoBehaviour
{
	[SerializeField] private float width = 100f;
	[SerializeField] private float height = 100f;
	
	public UIWidget widget;
	
	/// <summary>
	/// Starts from the widget's real size, so the first Update keeps it rather than snapping to
	/// 100.
	/// </summary>
	void Start()
	{
		if (widget != null)
		{
			width = widget.width;
			height = widget.height;
		}
	}

	void Update()
	{
		if (widget != null)
		{
			// Widget sizes are integers, so values are rounded.
			widget.width = Mathf.RoundToInt(width);
			widget.height = Mathf.RoundToInt(height);
		}
	}
}
