// Part of the UI widget library stand-in: UIGrid (children in fixed-size cells) and UITable (children in rows and columns sized to fit).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>Cells per line before a new line starts; 0 is no limit.</summary>
	public int maxPerLine;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>The children that take a cell, sorted by name when 'sorted'.</summary>
	public List<Transform> GetChildList()
	{
		return UITable.ChildList(transform, hideInactive, sorted);
	}

	/// <summary>Places the children in cells in order, left to right and top to bottom.</summary>
	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
		repositionNow = false;
	}
}

public partial class UITable : UIWidgetContainer
{
	public delegate void OnReposition();

	public enum Direction
	{
		Down,
		Up
	}

	/// <summary>Children per row before a new row starts; 0 is no limit.</summary>
	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted;
	public bool hideInactive = true;
	public bool repositionNow;

	/// <summary>Runs after each Reposition.</summary>
	public OnReposition onReposition;

	/// <summary>The children in table order (active ones only when hideInactive; by name when sorted).</summary>
	public List<Transform> children { get { return ChildList(transform, hideInactive, sorted); } }

	/// <summary>The panel the table is in.</summary>
	public UIPanel mPanel { get { return NGUITools.FindInParents<UIPanel>(gameObject); } }

	void Start() { Reposition(); }

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void ForceReposition() { Reposition(); }

	/// <summary>Places the children in rows, each column as wide as its widest child and each row as tall as its tallest.</summary>
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> list = children;
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		Bounds[] bounds = new Bounds[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; i++)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], bounds[i].size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], bounds[i].size.y);
		}
		float y = padding.y;
		for (int r = 0; r < rowHeight.Length; r++)
		{
			float x = padding.x;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				int i = r * cols + c;
				Transform t = list[i];
				float py = direction == Direction.Down ? -y - bounds[i].max.y : y - bounds[i].min.y;
				t.localPosition = new Vector3(x - bounds[i].min.x, py, t.localPosition.z);
				x += colWidth[c] + padding.x * 2f;
			}
			y += rowHeight[r] + padding.y * 2f;
		}
		if (onReposition != null) onReposition();
	}

	internal static List<Transform> ChildList(Transform parent, bool hideInactive, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return sorted ? list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList() : list;
	}
}
