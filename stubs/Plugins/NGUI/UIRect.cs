// Part of the UI widget library stand-in: UIRect, the base of widgets and panels (alpha and edge anchors).
using UnityEngine;

public partial class UIRect : MonoBehaviour
{
	/// <summary>An edge anchor: the edge sits at 'relative' (0 = left/bottom, 1 = right/top) of the target plus 'absolute' pixels.</summary>
	[System.Serializable]
	public partial class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }
		public AnchorPoint(float relative) { this.relative = relative; }

		public void Set(float relative, float absolute)
		{
			this.relative = relative;
			this.absolute = Mathf.RoundToInt(absolute);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	[SerializeField] float mAlpha = 1f;

	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	/// <summary>The alpha multiplied by the alpha of the panels above (the stand-in draws nothing; this tells what would show).</summary>
	public virtual float finalAlpha
	{
		get
		{
			UIPanel parentPanel = transform.parent == null ? null : NGUITools.FindInParents<UIPanel>(transform.parent);
			return alpha * (parentPanel == null ? 1f : parentPanel.finalAlpha);
		}
	}

	/// <summary>Corners in world space: bottom-left, top-left, top-right, bottom-right.</summary>
	public virtual Vector3[] worldCorners
	{
		get
		{
			Vector3 p = transform.position;
			return new Vector3[] { p, p, p, p };
		}
	}

	/// <summary>Applies the anchors again after their targets have changed.</summary>
	public virtual void ResetAnchors() { }
}
