// Part of the UI widget library stand-in: UIWidgetContainer, UIButtonColor (base of src's UIButton) and UIImageButton.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Marks scripts that hold widgets (buttons, toggles, grids, tables...).</summary>
public partial class UIWidgetContainer : MonoBehaviour
{
}

public partial class UIButtonColor : UIWidgetContainer
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	[SerializeField] bool mIsEnabled = true;
	[SerializeField] State mState = State.Normal;

	/// <summary>Disabled buttons ignore clicks. A disabled script counts as a disabled button.</summary>
	public virtual bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			if (mIsEnabled == value) return;
			mIsEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public State state { get { return mState; } set { SetState(value, false); } }

	/// <summary>Sets the look of the button (no colours are drawn; the state is held).</summary>
	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}

	public virtual void OnHover(bool isOver)
	{
		if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
	}

	public virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	/// <summary>Shows an image button as selected or not.</summary>
	public static void SetSelected(UIImageButton button, bool selected)
	{
		if (button != null) button.OnSelected(selected);
	}
}

/// <summary>A button that swaps the sprite of its target for normal, hover, pressed, disabled and selected.</summary>
public partial class UIImageButton : MonoBehaviour
{
	[SerializeField] bool mIsEnabled = true;
	bool mSelected;

	/// <summary>The sprite to swap; the first sprite of the object or its children when none.</summary>
	[HideInInspector] public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			UpdateImage();
		}
	}

	UISprite sprite { get { return target != null ? target : GetComponentInChildren<UISprite>(); } }

	void Start() { UpdateImage(); }

	/// <summary>A selected button shows its pressed sprite.</summary>
	public void OnSelected(bool selected)
	{
		mSelected = selected;
		UpdateImage();
	}

	void UpdateImage()
	{
		UISprite s = sprite;
		if (s == null) return;
		string name = !isEnabled ? disabledSprite : (mSelected ? pressedSprite : normalSprite);
		if (!string.IsNullOrEmpty(name)) s.spriteName = name;
	}

	void OnHover(bool isOver)
	{
		UISprite s = sprite;
		if (s != null && isEnabled && !mSelected)
		{
			string name = isOver ? hoverSprite : normalSprite;
			if (!string.IsNullOrEmpty(name)) s.spriteName = name;
		}
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
