/*
 * Holds an ordered list of child blocks inside an NGUI table, and on each refresh relabels them,
 * applies Simple mode and repositions them. It creates blocks from prefabs looked up by type,
 * parents them here and then initialises them, and the owning panel's FreeBlocks caps their number
 * unless a creation is forced. Moving, removing and duplicating edit the children list and then
 * refresh. Derived containers must supply the SyntaxTree setter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BlockContainer : MonoBehaviour
{
	[Header("Block Container")]
	[Tooltip("How to label child statements in this container.")]
	[SerializeField]
	protected NamingScheme naming;

	[Tooltip("Table containing child blocks.")]
	[SerializeField]
	protected UITable table;

	[SerializeField]
	protected List<Block> childBlockPrefabs;

	public BlockPanel Panel { get; set; }
	public Block Parent { get; set; }

	/// <summary>
	/// Initialise fills this from childBlockPrefabs with one entry per concrete type, and a later
	/// prefab of the same type replaces an earlier one; InstantiateBlock&lt;T&gt; throws if T was
	/// never registered.
	/// </summary>
	protected Dictionary<Type, Block> typeToPrefab = new Dictionary<Type, Block>();
	protected List<Block> children = new List<Block>();
	public Block First
	{
		get
		{
			if (Empty)
				return null;
			else
				return children[0];
		}
	}
	public Block Last
	{
		get
		{
			if (Empty)
				return null;
			else
				return children[children.Count - 1];
		}
	}
	public bool Empty
	{
		get
		{
			return children.Count == 0;
		}
	}
	public int Count
	{
		get
		{
			return children.Count;
		}
	}

	private bool simple_ = false;
	public bool Simple
	{
		get
		{
			return simple_;
		}
		set
		{
			simple_ = value;
			Refresh();
		}
	}

	/// <summary>
	/// Shifts the generated labels: with offset 2, index 0 becomes '3' under Numbers or 'c' under
	/// Letters.
	/// </summary>
	public int LabelOffset { get; set; }

	protected static string letters = "abcdefghijklmnopqrstuvwxyz";
	public enum NamingScheme
	{
		Numbers,
		Letters
	}

	public virtual EventNode SyntaxTree
	{
		get
		{
			List<EventNode> childTrees = new List<EventNode>();
			foreach (Block child in children)
				childTrees.Add(child.SyntaxTree);
			return new EventNode("operator", "undefined", childTrees);
		}
		set
		{
			Clear();
			Debug.LogError("BlockContainer.SyntaxTree doesn't know which blocks to instantiate - use a derived class.");
		}
	}
	
	public virtual void AddChildFromSyntaxTree<T>(EventNode tree) where T : Block
	{
		Block block = InstantiateBlock<T>();
		if (block != null)
		{
			block.SyntaxTree = tree;
		}
	}

	public virtual void Update()
	{
		Refresh();
	}

	public virtual void Initialise()
	{
		foreach (Block block in childBlockPrefabs)
			typeToPrefab[block.GetType()] = block;
	}

	public virtual void Refresh()
	{
		for (int i = 0; i < children.Count; i++)
		{
			children[i].Simple = Simple;
			RelabelChild(children[i], i);
		}
		table.repositionNow = true;
	}

	protected virtual void RelabelChild(Block child, int index)
	{
		string label = "?";
		if (naming == NamingScheme.Letters)
		{
			int i = index;
			label = "";
			// Produces a single letter and wraps after 'z': index 27 with offset 0 gives
			// letters[27 % 26], which is 'b'. A negative sum leaves the label empty.
			while (i + LabelOffset >= 0)
			{
				label += letters[(i + LabelOffset) % letters.Length];
				i -= letters.Length;
				break;
			}
		}
		else if (naming == NamingScheme.Numbers)
		{
			label = (index + LabelOffset + 1).ToString();
		}
		child.Identifier = label;
		child.name = string.Format("{0:D3}. Statement {1}", index, label);
	}
	
	public virtual void Clear()
	{
		foreach (Block child in children)
		{
			Destroy(child.gameObject);
		}
		children.Clear();
	}

	public T InstantiateBlock<T>(bool force = false) where T : Block
	{
		return InstantiateBlock<T>(typeToPrefab[typeof(T)] as T, force);
	}

	public T InstantiateBlock<T>(T prefab, bool force) where T : Block
	{
		// Returns null when the panel has no room left, unless force is set, so callers must
		// handle a null result.
		if (Panel.FreeBlocks < 1 && !force)
			return null;
		T instance = Instantiate(prefab);
		// Parenting first gives the block its Container, Panel and Parent before Initialise runs;
		// Refresh then assigns its label.
		ParentBlock(instance);
		instance.Initialise();
		Refresh();
		return instance;
	}

	public virtual void ParentBlock(Block block, bool prepend = false)
	{
		if (block.Container != null)
			block.Container.RemoveChild(block);
		block.Container = this;
		block.Panel = Panel;
		// Children take the container's Parent block rather than the container itself, so
		// Block.Label chains through the enclosing block.
		block.Parent = Parent;
		block.transform.parent = table.transform;
		block.transform.localPosition = Vector3.zero;
		block.transform.localScale = Vector3.one;
		if (prepend)
			children.Insert(0, block);
		else
			children.Add(block);
	}

	public virtual bool RemoveChild(Block child)
	{
		children.Remove(child);

		return true;
	}

	public virtual bool MoveChildUp(Block child)
	{
		if (child == First)
			return false;
		int index = children.IndexOf(child);
		children.RemoveAt(index);
		children.Insert(index - 1, child);
		Refresh();
		return true;
	}

	public virtual bool MoveChildDown(Block child)
	{
		Debug.Log("MOVING CHILD: " + child + " DOWN, last? " + (child == Last));
		if (child == Last)
			return false;
		int index = children.IndexOf(child);
		children.RemoveAt(index);
		children.Insert(index + 1, child);

		Refresh();

		return true;
	}

	public virtual Block DuplicateChild(Block child)
	{
		// Refuses when the child plus its nested blocks exceeds the panel's free capacity: a block
		// holding 3 nested blocks needs 4 free slots.
		if (child.BlockCount > Panel.FreeBlocks)
			return null;

		Type key = child.GetType();
		// When this type has no registered prefab, duplication goes through the whole container's
		// syntax tree: the child's subtree is cloned in just after it, and the setter rebuilds
		// every child.
		if (!typeToPrefab.ContainsKey(key))
		{
			int index = children.IndexOf(child);
			EventNode tree = SyntaxTree;
			tree.Children.Insert(index + 1, tree.Children[index].Clone());
			SyntaxTree = tree;
			return null;
		}

		Block prefab = typeToPrefab[key];
		Block duplicate = InstantiateBlock(prefab, false);
		duplicate.SyntaxTree = child.SyntaxTree;
		return duplicate;
	}

	public virtual Block ChildAbove(Block child)
	{
		if (child == First)
			return null;
		int index = children.IndexOf(child);
		return children[index - 1];
	}

	public virtual Block ChildBelow(Block child)
	{
		if (child == Last)
			return null;
		int index = children.IndexOf(child);
		return children[index + 1];
	}
}
