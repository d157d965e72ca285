/*
 * Wraps a block container in a scrollable panel that can optionally collapse, and owns the block
 * limit and the menus its blocks open. Initialise gives the container this panel and builds the
 * container's prefab table, so it must run before any blocks are created. The Top setter stacks
 * the header, background and explanation vertically. Refresh runs every frame to relabel the
 * blocks and to show the explanation only while the panel is empty and expanded.
 */
using System;
using UnityEngine;

public class TooManyBlocksException : Exception
{
	public TooManyBlocksException(BlockPanel panel) : base("Too many blocks in BlockPanel " + panel.name)
	{
	}
}

public class BlockPanel : MonoBehaviour
{
	[Header("BlockPanel UI Elements")]
	[SerializeField]
	protected UIScrollView scrollView;
	[SerializeField]
	protected BlockContainer container;
	[SerializeField]
	protected ExpressionMenu expressionMenu;
	[SerializeField]
	protected ExpressionMenu rightClickMenu;

	[Header("Optional Elements")]
	[SerializeField]
	protected GameObject explanation;
	[SerializeField]
	protected UIToggle collapseToggle;
	[SerializeField]
	protected UISprite background;
	[SerializeField]
	protected UISprite header;

	[Header("Options")]
	[SerializeField]
	[Range(1, 128)]
	protected int blockLimit = 1024;

	private bool _supressToggle;

	public BlockContainer Blocks
	{
		get
		{
			return container;
		}
	}

	public ExpressionMenu Menu
	{
		get
		{
			return expressionMenu;
		}
	}

	public ExpressionMenu RightClickMenu
	{
		get
		{
			return rightClickMenu;
		}
	}

	public int FreeBlocks
	{
		get
		{
			// Counts every Block under the panel, nested ones included: a limit of 10 with 7
			// blocks leaves 3 free.
			int blockCount = GetComponentsInChildren<Block>().Length;
			return blockLimit - blockCount;
		}
	}

	public bool Collapsed
	{
		get
		{
			if (collapseToggle == null)
				return false;
			return collapseToggle.value;
		}
	}

	public int Top
	{
		get
		{
			// Reports the header's y position when a header exists and the background's otherwise,
			// truncated to an int.
			return (int)(header != null ?
				header.transform.localPosition.y : background.transform.localPosition.y);
		}
		set
		{
			int yPos = value;
			if (header)
			{
				Vector3 localPosition = header.transform.localPosition;
				localPosition.y = yPos;
				header.transform.localPosition = localPosition;
				// The background starts directly below the header: Top 100 with a header 30 high
				// puts the background at 70.
				yPos -= header.height;
			}
			Vector3 localPosition2 = background.transform.localPosition;
			localPosition2.y = yPos;
			background.transform.localPosition = localPosition2;
			if (explanation != null)
			{
				Vector3 position = explanation.transform.position;
				// Places the explanation 22 local units below the background, converted to world
				// space through its lossy scale.
				position.y = background.transform.position.y - (22f * explanation.transform.lossyScale.y);
				explanation.transform.position = position;
			}
			// Positions have changed, so the scroll view is reset and clamped back within its
			// bounds.
			ResetPosition();
		}
	}

	public void ResetPosition()
	{
		scrollView.ResetPosition();
		scrollView.UpdateScrollbars(true);
		scrollView.RestrictWithinBounds(true);
		scrollView.Press(false);
	}

	public int TotalHeight
	{
		get
		{
			return (header ? header.height : 0) + background.height;
		}
	}

	public int Height
	{
		get
		{
			return background.height;
		}
		set
		{
			background.height = value;
		}
	}

	public virtual EventNode SyntaxTree
	{
		get
		{
			return container.SyntaxTree;
		}
		set
		{
			container.SyntaxTree = value;
		}
	}
	public void Update()
	{
		Refresh();
	}

	public virtual void Initialise()
	{
		container.Panel = this;
		container.Initialise();
		if (collapseToggle != null)
		{
			Debug.Log(name + "ADD COLLAPSE DELEGATE");
			EventDelegate.Add(collapseToggle.onChange, ClickedToggleCollapse);
		}
	}
	
	public virtual void Refresh()
	{
		container.Refresh();
		if (explanation != null)
			explanation.SetActive(container.Empty && !Collapsed);
		scrollView.Press(false);
		if (scrollView.shouldMoveVertically)
			scrollView.UpdateScrollbars();
	}

	protected virtual void ClickedToggleCollapse()
	{
		scrollView.gameObject.SetActive(!collapseToggle.value);
		explanation.SetActive(!collapseToggle.value && container.Empty);
		CEventScreen.instance.UpdateHeights();
	}
}
