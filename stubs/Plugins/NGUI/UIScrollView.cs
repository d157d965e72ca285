// Part of the UI widget library stand-in: UIScrollView and UIDraggablePanel (a clipped panel whose content scrolls), UIDragPanelContents and SpringPanel.
using UnityEngine;

/// <summary>
/// The content is the widgets below the panel's object. Scrolling moves the object and shifts the panel's clip
/// rectangle the other way, so the content moves under a fixed window. Drag amounts run 0 (top/left) to 1 (bottom/right).
/// </summary>
[RequireComponent(typeof(UIPanel))]
public partial class UIScrollView : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	/// <summary>Wheel movement in pixels per unit of scroll.</summary>
	public float scrollWheelFactor = 100f;

	float mDragX, mDragY;
	bool mPressed;
	bool mUpdatingBars;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public bool isPressed { get { return mPressed; } }

	public Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool shouldMoveHorizontally { get { UIPanel p = panel; return p.isClipped && bounds.size.x > p.clipRange.z + 0.5f; } }
	public bool shouldMoveVertically { get { UIPanel p = panel; return p.isClipped && bounds.size.y > p.clipRange.w + 0.5f; } }

	void Start()
	{
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
		UpdateScrollbars(true);
	}

	void OnScrollBar()
	{
		if (!mUpdatingBars && verticalScrollBar != null) SetDragAmount(mDragX, verticalScrollBar.value, false);
	}

	/// <summary>Moves the content so the window shows the given part of it.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mDragX = Mathf.Clamp01(x);
		mDragY = Mathf.Clamp01(y);
		UIPanel p = panel;
		if (p.isClipped)
		{
			Bounds b = bounds;
			Vector4 clip = p.clipRange;
			float cx = clip.x, cy = clip.y;
			if (b.size.x > clip.z) cx = Mathf.Lerp(b.min.x + clip.z * 0.5f, b.max.x - clip.z * 0.5f, mDragX);
			if (b.size.y > clip.w) cy = Mathf.Lerp(b.max.y - clip.w * 0.5f, b.min.y + clip.w * 0.5f, mDragY);
			Vector3 shift = new Vector3(cx - clip.x, cy - clip.y, 0f);
			transform.localPosition -= shift;
			p.clipRange = new Vector4(cx, cy, clip.z, clip.w);
		}
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
		UpdateScrollbars(true);
	}

	/// <summary>Shows the same part of the content again, after the content has changed.</summary>
	public void UpdatePosition()
	{
		SetDragAmount(mDragX, mDragY, false);
	}

	public void UpdateScrollbars() { UpdateScrollbars(true); }

	/// <summary>Sets the scroll bar to the shown part.</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (verticalScrollBar == null) return;
		UIPanel p = panel;
		float content = bounds.size.y;
		mUpdatingBars = true;
		verticalScrollBar.barSize = p.isClipped && content > 0f ? Mathf.Clamp01(p.clipRange.w / content) : 1f;
		verticalScrollBar.value = mDragY;
		mUpdatingBars = false;
	}

	/// <summary>Keeps the window inside the content; true when the content had to move.</summary>
	public bool RestrictWithinBounds(bool instant)
	{
		Vector3 before = transform.localPosition;
		SetDragAmount(shouldMoveHorizontally ? mDragX : 0f, shouldMoveVertically ? mDragY : 0f, false);
		return transform.localPosition != before;
	}

	/// <summary>A press or release of the content (drags don't happen in the stand-in).</summary>
	public void Press(bool pressed)
	{
		mPressed = pressed;
	}

	/// <summary>Scrolls by wheel units (positive scrolls up).</summary>
	public void Scroll(float delta)
	{
		if (!shouldMoveVertically) return;
		float range = bounds.size.y - panel.clipRange.w;
		SetDragAmount(mDragX, mDragY - delta * scrollWheelFactor / range, true);
	}
}

/// <summary>The older name of the scroll view.</summary>
public partial class UIDraggablePanel : UIScrollView
{
}

/// <summary>Marks widgets whose drags would move a draggable panel (no dragging happens in the stand-in).</summary>
public partial class UIDragPanelContents : MonoBehaviour
{
}

/// <summary>Moves a panel's object to a target position with a spring, shifting the clip rectangle so the window stays put.</summary>
public partial class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;
	UIScrollView mScroll;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) { return Begin(go, pos, strength, false); }

	/// <summary>Starts the spring; with 'instant' the object jumps at once.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength, bool instant)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		if (instant) sp.Step(1f);
		return sp;
	}

	void Update()
	{
		Step(NGUIMath.SpringLerp(strength, RealTime.deltaTime));
	}

	void Step(float t)
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		if (mScroll == null) mScroll = GetComponent<UIScrollView>();
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, t);
		bool done = (after - target).magnitude < 0.01f;
		if (done) after = target;
		transform.localPosition = after;
		if (mPanel != null)
		{
			Vector3 d = after - before;
			Vector4 c = mPanel.clipRange;
			mPanel.clipRange = new Vector4(c.x - d.x, c.y - d.y, c.z, c.w);
		}
		if (mScroll != null) mScroll.UpdateScrollbars(false);
		if (done)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
