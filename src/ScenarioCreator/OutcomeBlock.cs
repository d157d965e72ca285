/*
 * Base block for one outcome of an event, owning an effect container. The static converters
 * dispatch on the kind of outcome: XMLFromTree by the tree's Data and TreeFromXML by the first
 * outcome's logical op, returning null for anything unrecognised. Subclasses extend the SyntaxTree
 * getter by changing Data and adding children.
 */
using System.Collections.Generic;
using UnityEngine;

public class OutcomeBlock : Block
{
    [Header("OutcomeBlock UI Elements")]
    [SerializeField] protected EffectBlockContainer effects;
	
	public EffectBlockContainer Effects { get { return effects; } }

    public static List<EventOutcome> XMLFromTree(EventNode tree)
    {
        // Each kind yields a one-element list except "if", which returns the whole chain of
        // outcomes.
        if (tree.Data == "always")
        {
            return new List<EventOutcome>() { AlwaysBlock.XMLFromTree(tree) };
        }
        if (tree.Data == "if")
        {
            return IfBlock.XMLFromTree(tree);
        }
        if (tree.Data == "elseif")
        {
            return new List<EventOutcome>() { ElseIfBlock.XMLFromTree(tree) };
        }
        if (tree.Data == "else")
        {
            return new List<EventOutcome>() { ElseBlock.XMLFromTree(tree) };
        }
        return null;
    }

	public static EventNode TreeFromXML(List<EventOutcome> outcomes)
	{
		// Only ALWAYS and IF start a block here; else-if and else outcomes are read only as part
		// of an if chain.
		if(outcomes[0].logicalOp == EventOutcome.ELogicalOp.ALWAYS)
			return AlwaysBlock.TreeFromXML(outcomes[0]);
        if (outcomes[0].logicalOp == EventOutcome.ELogicalOp.IF)
			return IfBlock.TreeFromXML(outcomes);
        return null;
	}
	
    public override EventNode SyntaxTree {
        get {
            return new EventNode("conditional", "unspecified") {
                Children = { effects.SyntaxTree }
            };
        }
        set {
			effects.SyntaxTree = value.Find("effects");
        }
    }
	
	public override void Initialise()  {
		base.Initialise();
		
		// The effect container gets its parent and panel before its own Initialise runs.
		effects.Parent = this;
		effects.Panel = Panel;
		effects.Initialise();
	}
}
