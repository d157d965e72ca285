// Part of the UI widget library stand-in: UIImageButton. The game's version of the library makes it a
// UIButton (its clicks run onClick with UIButton.current set, which the game's handlers read), and
// UIButton is the game's own copy (src/UIButton.cs), so this file is compiled with the game
// (src/Game.csproj), not with the other stand-ins.
using UnityEngine;

/// <summary>A button that swaps the sprite of its target for normal, hover, pressed, disabled and selected.</summary>
public class UIImageButton : UIButton
{
	/// <summary>The sprite to swap; the first sprite of the object or its children when none.</summary>
	[HideInInspector] public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public override bool isEnabled
	{
		get { return base.isEnabled; }
		set
		{
			base.isEnabled = value;
			UpdateImage();
		}
	}

	UISprite sprite { get { return target != null ? target : GetComponentInChildren<UISprite>(); } }

	void Start() { UpdateImage(); }

	/// <summary>A selected button shows its pressed sprite.</summary>
	public override void OnSelected(bool selected)
	{
		base.OnSelected(selected);
		UpdateImage();
	}

	void UpdateImage()
	{
		UISprite s = sprite;
		if (s == null) return;
		string name = !isEnabled ? disabledSprite : (isSelected ? pressedSprite : normalSprite);
		if (!string.IsNullOrEmpty(name)) s.spriteName = name;
	}

	public override void OnHover(bool isOver)
	{
		base.OnHover(isOver);
		UISprite s = sprite;
		if (s != null && isEnabled && !isSelected)
		{
			string name = isOver ? hoverSprite : normalSprite;
			if (!string.IsNullOrEmpty(name)) s.spriteName = name;
		}
	}
}
