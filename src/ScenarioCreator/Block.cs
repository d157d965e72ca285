/*
 * Base component for one statement in a nested block editor. It records its panel, its parent
 * block and its container, and shows a dotted identifier and an optional description. It turns
 * clicks into selection, reordering, duplication and deletion by passing each request to its
 * container. Subclasses supply the SyntaxTree conversion; the base version only logs an error.
 */
using Ixnotec;
using UnityEngine;

public class Block : MonoBehaviour
{
	[Header("UI Elements")]
	[Tooltip("Handle for selecting this element")]
	[SerializeField]
	protected SelectionHandle selectionHandle;

	[Tooltip("Label to identify this statment e.g '1.', 'c.'")]
	[SerializeField]
	protected UILabel identifier;

	[Tooltip("Label to describe this statement e.g 'and', 'or', 'else if'")]
	[SerializeField]
	protected UILabel description;

	private string _identifier = "?";

	public BlockPanel Panel { get; set; }
	public Block Parent { get; set; }
	public BlockContainer Container { get; set; }

	public virtual bool Simple
	{
		get
		{
			// Simple mode is nothing more than the description label being hidden; the container
			// copies its own Simple flag onto each child when it refreshes.
			return !description.gameObject.activeSelf;
		}
		set
		{
			description.gameObject.SetActive(!value);
		}
	}

	public string Label
	{
		get
		{
			// Labels chain through the parent blocks: a block with identifier 'b' under a parent
			// labelled '2' yields '2.b'.
			if (Parent == null)
				return Identifier;
			return string.Format("{0}.{1}", Parent.Label, Identifier);
		}
	}

	public virtual string Identifier
	{
		get
		{
			return _identifier;
		}
		set
		{
			// The on-screen label gets a trailing dot, so '3' shows as '3.', while the stored
			// identifier used by Label stays bare.
			if (identifier != null)
				identifier.text = string.Format("{0}.", value);
			_identifier = value;
		}
	}

	public virtual string Description
	{
		set
		{
			if (description)
				description.text = CLocalisationManager.GetText(value);
		}
	}

	public int BlockCount
	{
		get
		{
			// Counts this block together with every block nested under it; DuplicateChild compares
			// this count with the panel's free capacity.
			return GetComponentsInChildren<Block>().Length;
		}
	}

	public virtual void Initialise()
	{
		selectionHandle.Initialise();
	}

	public virtual void Refresh()
	{
		Container.Refresh();
	}

	private static bool _suppressCallback = false;

	public virtual void ClickedSelected()
	{
		// This flag is set while the code below changes the handle toggle, so any callback into
		// this method that the change triggers returns early.
		if (_suppressCallback)
			return;

		// NGUI reports the right mouse button as touch ID -2, so this branch handles right-clicks.
		if (UICamera.currentTouchID == -2)
		{
			if (Panel.RightClickMenu)
			{
				if (Parent != null)
				{
					// A right-click on a child of an AlwaysBlock, or on the only child in its
					// container, is passed to the outermost ancestor, and that ancestor is
					// selected and gets the menu instead.
					if (Parent is AlwaysBlock || Container.Count == 1)
					{
						Block block = Parent;
						while (block.Parent != null)
							block = block.Parent;
						block.ClickedSelected();
						return;
					}
				}

				_suppressCallback = true;
				selectionHandle.handle.value = true;
				_suppressCallback = false;

				CEventScreen.instance.BlockSelected(this);
				TabManager.instance.CloseAllTabMenus();
				Panel.RightClickMenu.ToggleAt(this, null, false);
			}
		}
		else
		{
			if (UIToggle.current.value)
			{
				CEventScreen.instance.BlockSelected(this);
			}
			else if (CEventScreen.instance.SelectedBlock == this)
			{
				CEventScreen.instance.BlockSelected(null);
			}
		}
	}

	public virtual void ClickedMoveUp()
	{
		Container.MoveChildUp(this);
	}

	public virtual void ClickedMoveDown()
	{
		Container.MoveChildDown(this);
	}

	public virtual void ClickedDuplicate()
	{
		Container.DuplicateChild(this);
	}

	public virtual void ClickedDelete()
	{
		if (!Container.RemoveChild(this))
			return;
		if (CEventScreen.instance.SelectedBlock == this)
			CEventScreen.instance.BlockSelected(null);
		Destroy(gameObject);
	}

	public virtual EventNode SyntaxTree
	{
		get
		{
			Debug.LogError("Syntax setting not implemented properly.");
			return new EventNode("unimplemented");
		}
		set
		{
			Debug.LogError("Syntax loading not implemented properly.\n" + value);
		}
	}
}
