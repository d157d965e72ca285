/*
 * An else-if outcome block: its tree holds its effects and its own condition, written with the
 * ELSEIF op.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>An "else if" of an if block: a condition of its own and its effects.</summary>
public class ElseIfBlock : OutcomeBlock
{
	[SerializeField] protected ConditionHandle condition;

	public static EventOutcome XMLFromTree(EventNode tree)
	{
		return EffectBlockContainer.XMLFromTree(tree, EventOutcome.ELogicalOp.ELSEIF, ConditionEditorOverlay.XMLFromTree(tree.Find("condition")));
	}

	public static EventNode TreeFromXML(EventOutcome outcome)
	{
		return new EventNode("conditional", "elseif", new List<EventNode> { EffectBlockContainer.TreeFromXML(outcome), ConditionEditorOverlay.TreeFromXML(outcome) });
	}

	public override EventNode SyntaxTree
	{
		get
		{
			EventNode tree = base.SyntaxTree;
			tree.Data = "elseif";
			// The condition is appended after the effects, and the setter finds it again by its
			// "condition" label.
			tree.Children.Add(condition.SyntaxTree);
			return tree;
		}
		set
		{
			base.SyntaxTree = value;
			condition.SyntaxTree = value.Find("condition");
		}
	}

	public override void Initialise()
	{
		base.Initialise();
		condition.Panel = Panel;
		condition.Initialise();
	}
}
