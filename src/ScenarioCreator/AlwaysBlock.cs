/// <summary>An outcome that runs whenever the event fires: its effects only.</summary>
public class AlwaysBlock : OutcomeBlock
{
	/// <summary>
	/// Builds the outcome by passing the block's tree, the ALWAYS operator and a fresh EventOutcome
	/// to EffectBlockContainer.
	/// </summary>
	public static EventOutcome XMLFromTree(EventNode tree)
	{
		return EffectBlockContainer.XMLFromTree(tree, EventOutcome.ELogicalOp.ALWAYS, new EventOutcome());
	}

	/// <summary>
	/// Reverse of XMLFromTree: a "conditional" node with data "always" and one child, the tree of
	/// the outcome's effects.
	/// </summary>
	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		return new EventNode("conditional", "always", new System.Collections.Generic.List<EventNode> { EffectBlockContainer.TreeFromXML(outcome) });
	}

	public override EventNode SyntaxTree
	{
		get
		{
			EventNode tree = base.SyntaxTree;
			// The base tree's data is set to "always", matching the node TreeFromXML builds.
			tree.Data = "always";
			return tree;
		}
		set
		{
			base.SyntaxTree = value;
		}
	}
}
