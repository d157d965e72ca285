// Part of the UI widget library stand-in: UIPanel, the holder of widgets with its own alpha and clip rectangle.
using UnityEngine;

public partial class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public int depth;
	public bool widgetsAreStatic;

	/// <summary>Runs when the clip rectangle changes (the panel scrolls or resizes).</summary>
	public System.Action onChange;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>Clip rectangle in the panel's space: centre x, centre y, width, height. Zero size clips nothing.</summary>
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set
		{
			if (mClipRange == value) return;
			mClipRange = value;
			if (onChange != null) onChange();
		}
	}

	public bool isClipped { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	public override Vector3[] worldCorners
	{
		get
		{
			if (!isClipped) return base.worldCorners;
			float x0 = mClipRange.x - mClipRange.z * 0.5f, x1 = mClipRange.x + mClipRange.z * 0.5f;
			float y0 = mClipRange.y - mClipRange.w * 0.5f, y1 = mClipRange.y + mClipRange.w * 0.5f;
			return new Vector3[] { transform.TransformPoint(new Vector3(x0, y0, 0f)), transform.TransformPoint(new Vector3(x0, y1, 0f)),
				transform.TransformPoint(new Vector3(x1, y1, 0f)), transform.TransformPoint(new Vector3(x1, y0, 0f)) };
		}
	}

	/// <summary>True when the world point lies inside the clip rectangle (always, for a panel that doesn't clip).</summary>
	public bool IsVisible(Vector3 worldPos, bool ignoreAlpha)
	{
		if (!ignoreAlpha && finalAlpha < 0.001f) return false;
		if (!isClipped) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - mClipRange.x) <= mClipRange.z * 0.5f && Mathf.Abs(p.y - mClipRange.y) <= mClipRange.w * 0.5f;
	}

	/// <summary>Sets the alpha of this panel and of every panel below it. Widgets keep their own alpha; the panels' alpha multiplies it (finalAlpha).</summary>
	public void SetAlphaRecursive(float val, bool rebuildList)
	{
		foreach (UIPanel p in GetComponentsInChildren<UIPanel>(true))
			p.alpha = val;
	}

	/// <summary>Nothing is drawn, so there is no draw call to rebuild.</summary>
	public void Refresh() { }
	public void Refresh(bool immediate) { }
}
