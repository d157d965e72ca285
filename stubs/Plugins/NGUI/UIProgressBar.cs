// Part of the UI widget library stand-in: UIProgressBar, UISlider and UIScrollBar (a value from 0 to 1).
using System.Collections.Generic;
using UnityEngine;

public partial class UIProgressBar : UIWidgetContainer
{
	public delegate void OnDragFinished();

	/// <summary>The bar whose onChange runs.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	/// <summary>Runs when a drag of the bar ends (no dragging happens in the stand-in).</summary>
	public OnDragFinished onDragFinished;

	[SerializeField] float mValue = 1f;

	/// <summary>Clamped to 0..1; a change runs onChange with current set.</summary>
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			UIProgressBar previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	/// <summary>Would redraw the bar for its value; nothing is drawn.</summary>
	public virtual void ForceUpdate() { }
}

public partial class UISlider : UIProgressBar
{
	/// <summary>Size of the full bar in pixels.</summary>
	public Vector2 fullSize = Vector2.zero;
}

public partial class UIScrollBar : UISlider
{
	[SerializeField] float mSize = 1f;
	[SerializeField] float mAlpha = 1f;

	/// <summary>The part of the content that shows, 0..1.</summary>
	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
