/*
 * Converts between a list of else-if/else outcomes and an "elses" syntax tree node, and keeps else
 * blocks after the else-if blocks in the container. XMLFromTree flattens each child through
 * OutcomeBlock. TreeFromXML and the SyntaxTree setter rebuild children by type. Refresh reorders
 * the children before the base refresh runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class ElseBlockContainer : BlockContainer
{
    public static List<EventOutcome> XMLFromTree(EventNode tree)
    {
        List<EventOutcome> l = new List<EventOutcome>();

        foreach (EventNode child in tree.Children)
        {
            l.AddRange(OutcomeBlock.XMLFromTree(child));
        }

        return l;
    }

    public static EventNode TreeFromXML(List<EventOutcome> outcomes)
    {
        EventNode root = new EventNode("do", "elses", null, "elses");
        foreach (EventOutcome outcome in outcomes)
        {
            // Outcomes whose logicalOp is neither ELSEIF nor ELSE are dropped without error.
            if (outcome.logicalOp == EventOutcome.ELogicalOp.ELSEIF)
            {
                root.Children.Add(ElseIfBlock.TreeFromXML(outcome));
            }
            else if (outcome.logicalOp == EventOutcome.ELogicalOp.ELSE)
            {
                root.Children.Add(ElseBlock.TreeFromXML(outcome));
            }
        }

        return root;
    }

    public override EventNode SyntaxTree
    {
        get
        {
            EventNode root = base.SyntaxTree;
            // Relabels the base tree as "elses" so it matches the root that TreeFromXML builds.
            root.Data = "elses";
            root.Label = "elses";
            return root;
        }
        set
        {
            foreach (EventNode child in value.Children)
            {
                // Children whose Data is neither "elseif" nor "else" are ignored.
                if (child.Data == "elseif")
                {
                    AddChildFromSyntaxTree<ElseIfBlock>(child);
                }
                else if (child.Data == "else")
                {
                    AddChildFromSyntaxTree<ElseBlock>(child);
                }
            }
        }
    }


	public override void Refresh()
	{
        List<ElseBlock> elseBlocks = new List<ElseBlock>();

        foreach (Block block in children)
        {
            ElseBlock elseBlock = block as ElseBlock;
            if (elseBlock != null)
            {
                elseBlocks.Add(elseBlock);
            }

            block.Parent = null;
        }

        // Moves each else block to the end and keeps their order, so [else, elseifA, elseifB]
        // becomes [elseifA, elseifB, else].
        foreach (ElseBlock block in elseBlocks)
        {
            children.Remove(block);
            children.Add(block);
        }

        base.Refresh();
	}
	
	public override Block DuplicateChild(Block child)
	{
        // Duplicating an else block is refused by returning null.
        if (child is ElseBlock)
        {
            return null;
        }
        else
        {
		    return base.DuplicateChild(child);
        }
	}
}
