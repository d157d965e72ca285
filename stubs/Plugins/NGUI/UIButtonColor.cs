// Part of the UI widget library stand-in: UIWidgetContainer and UIButtonColor (base of src's UIButton; UIImageButton is compiled with the game, see UIImageButton.cs).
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

	bool mSelected;

	/// <summary>Whether the button shows as selected (a chosen entry of a list).</summary>
	public bool isSelected { get { return mSelected; } }

	/// <summary>Shows the button as selected or not (the state is held; an image button swaps its sprite too).</summary>
	public virtual void OnSelected(bool selected)
	{
		mSelected = selected;
	}

	/// <summary>Shows a button as selected or not.</summary>
	public static void SetSelected(UIButtonColor button, bool selected)
	{
		if (button != null) button.OnSelected(selected);
	}
}
