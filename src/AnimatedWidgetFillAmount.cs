using UnityEngine;

/// <summary>
/// Allows you to animate the fill amount of a widget. Works for horizontal, vertical, radial, etc.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
public class AnimatedWidgetFillAmount : MonoBehaviour
{
	[Range(0f, 1f)]
	public float fillAmount = 1f;
	
	private UISprite mWidget;
	
	void Awake()
	{
		mWidget = GetComponent<UISprite>();
	}

	/// <summary>
	/// Copied every frame, edit mode included, so animating fillAmount drives the sprite.
	/// </summary>
	void Update()
	{
		mWidget.fillAmount = fillAmount;
	}
}
