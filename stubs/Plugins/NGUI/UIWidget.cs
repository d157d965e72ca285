// Part of the UI widget library stand-in: UIWidget, a rectangle with colour, alpha, size and depth.
using UnityEngine;

public partial class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	public int depth;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width { get { return mWidth; } set { mWidth = Mathf.Max(0, value); } }
	public int height { get { return mHeight; } set { mHeight = Mathf.Max(0, value); } }

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	/// <summary>Active, enabled and not faded out by its own or a panel's alpha.</summary>
	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>Local corners around the centre: bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] localCorners
	{
		get
		{
			float x = mWidth * 0.5f, y = mHeight * 0.5f;
			return new Vector3[] { new Vector3(-x, -y, 0f), new Vector3(-x, y, 0f), new Vector3(x, y, 0f), new Vector3(x, -y, 0f) };
		}
	}

	public override Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
			return c;
		}
	}

	/// <summary>Bounds in the widget's own space.</summary>
	public Bounds CalculateBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(mWidth, mHeight, 0f));
	}

	/// <summary>Nothing is drawn, so there is no geometry to rebuild.</summary>
	public virtual void MarkAsChanged() { }

	/// <summary>Rounds the position to whole pixels; sprites also take their sprite's size.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}

	/// <summary>Moves and sizes the widget so its edges sit on the anchors that have targets (in the parent's space).</summary>
	public override void ResetAnchors()
	{
		Transform parent = transform.parent;
		if (parent == null) return;
		Vector3 pos = transform.localPosition;
		float left = pos.x - mWidth * 0.5f, right = pos.x + mWidth * 0.5f;
		float bottom = pos.y - mHeight * 0.5f, top = pos.y + mHeight * 0.5f;
		if (leftAnchor.target != null) left = Edge(parent, leftAnchor, true);
		if (rightAnchor.target != null) right = Edge(parent, rightAnchor, true);
		if (bottomAnchor.target != null) bottom = Edge(parent, bottomAnchor, false);
		if (topAnchor.target != null) top = Edge(parent, topAnchor, false);
		width = Mathf.RoundToInt(Mathf.Abs(right - left));
		height = Mathf.RoundToInt(Mathf.Abs(top - bottom));
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, pos.z);
	}

	static float Edge(Transform parent, AnchorPoint anchor, bool horizontal)
	{
		UIRect rect = anchor.target.GetComponent<UIRect>();
		Vector3[] corners = rect != null ? rect.worldCorners : new Vector3[] { anchor.target.position, anchor.target.position, anchor.target.position, anchor.target.position };
		Vector3 min = parent.InverseTransformPoint(corners[0]);
		Vector3 max = parent.InverseTransformPoint(corners[2]);
		return horizontal ? Mathf.Lerp(min.x, max.x, anchor.relative) + anchor.absolute : Mathf.Lerp(min.y, max.y, anchor.relative) + anchor.absolute;
	}
}
