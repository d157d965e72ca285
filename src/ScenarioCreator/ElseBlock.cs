/// <summary>The "else" of an if block: its effects run when no condition of the chain held.</summary>
public class ElseBlock : OutcomeBlock
{
	public static EventOutcome XMLFromTree(EventNode tree)
	{
		return EffectBlockContainer.XMLFromTree(tree, EventOutcome.ELogicalOp.ELSE, new EventOutcome());
	}

	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		return new EventNode("conditional", "else", new System.Collections.Generic.List<EventNode> { EffectBlockContainer.TreeFromXML(outcome) });
	}

	public override EventNode SyntaxTree
	{
		get
		{
			EventNode tree = base.SyntaxTree;
			tree.Data = "else";
			return tree;
		}
		set
		{
			base.SyntaxTree = value;
		}
	}
}
