using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Converts between a flat outcome list and a tree of outcome blocks, and adds blocks on user
/// clicks.
/// </summary>
public class OutcomePanel : BlockPanel
{
    public bool ElsesValid => (container as ConditionalBlockContainer).ElsesValid;

    /// <summary>
    /// Gets a new list of XML event outcomes based on a tree of blocks.
    /// </summary>
    public static List<EventOutcome> XMLFromTree(EventNode tree)
    {
        List<EventOutcome> outcomes = new List<EventOutcome>();

        foreach (var child in tree.Children)
        {
            outcomes.AddRange(OutcomeBlock.XMLFromTree(child));
        }

        return outcomes;
    }

    /// <summary>
    /// Gets a new tree of event blocks based on a list of XML event outcomes.
    /// </summary>
    /// <param name="outcomes">The outcomes to group into blocks.</param>
    /// <returns>The root node holding one child per outcome block.</returns>
    public static EventNode TreeFromXML(IEnumerable<EventOutcome> outcomes)
    {
        EventNode rootNode = new EventNode("do", null, null, "outcomes");
        List<EventOutcome> blocks = new List<EventOutcome>();

        // Outcomes are grouped in order: a group runs from one ALWAYS or IF to just before the
        // next. Leading outcomes of other kinds form a group of their own.
        foreach (EventOutcome o in outcomes)
        {
            // Always and if create new blocks.
            if (o.logicalOp == EventOutcome.ELogicalOp.ALWAYS || o.logicalOp == EventOutcome.ELogicalOp.IF)
            {
                // If the collected outcomes list is not empty, we're starting a new block with this one.
                if (blocks.Count > 0)
                {
                    rootNode.Children.Add(OutcomeBlock.TreeFromXML(blocks));
                }
                // Clearing after the flush means each ALWAYS or IF outcome starts a fresh group
                // that holds it and the outcomes that follow it.
                blocks.Clear();
            }
            blocks.Add(o);
        }
        // Flush the last group; an empty input yields a root with no children.
        if (blocks.Count > 0)
        {
            rootNode.Children.Add(OutcomeBlock.TreeFromXML(blocks));
        }
        return rootNode;
    }

    /// <summary>
    /// Adds an always block and an effect block.
    /// </summary>
    public void ClickedAddAlways()
    {
        var alwaysBlock = container.InstantiateBlock<AlwaysBlock>(false);
        // InstantiateBlock can return null, in which case no effect is added.
        if (alwaysBlock != null)
        {
            alwaysBlock.Effects.InstantiateBlock<EffectBlock>(true);
        }
    }

    /// <summary>
    /// Adds an if block and an effect block.
    /// </summary>
    public void ClickedAddIf()
    {
        var ifBlock = container.InstantiateBlock<IfBlock>(false);
        if (ifBlock != null)
        {
            ifBlock.Effects.InstantiateBlock<EffectBlock>(true);
        }
    }

    /// <summary>
    /// Adds an else-if block and an effect block.
    /// </summary>
    public void ClickedAddElseIf()
    {
        // Out of an abundance of caution, disable advanced mode, as below we'll always be adding an IfBlock.
        CEventScreen.instance.DisableAdvancedModeToggle();

        // If it's selected, just add that one.
        IfBlock parentBlock = CEventScreen.instance.SelectedBlock as IfBlock;

        // Otherwise, just add at the end.
        if (parentBlock == null || parentBlock.Panel != this)
        {
            if (container.Last != null)
            {
                // Falls back to the last block only if it is an if block; otherwise parentBlock
                // stays null and nothing is added.
                parentBlock = container.Last as IfBlock;
            }
        }

        if (parentBlock != null)
        {
            var elseBlock = parentBlock.AddElseIfBlock();
            if (elseBlock != null)
            {
                elseBlock.Effects.InstantiateBlock<EffectBlock>(true);
            }
        }
    }

    /// <summary>
    /// Adds an Else block and an Effect block, if there isn't already an Else block.
    /// </summary>
    public void ClickedAddElse()
    {
        // Out of an abundance of caution, disable advanced mode, as below we'll always be adding an IfBlock.
        CEventScreen.instance.DisableAdvancedModeToggle();

        // If it's selected, just add to that!
        IfBlock parentBlock = CEventScreen.instance.SelectedBlock as IfBlock;

        // Otherwise, just add to the end.
        if (parentBlock == null || parentBlock.Panel != this)
        {
            if (container.Last != null)
            {
                // As with else-if, a last block that is not an if block leaves parentBlock null.
                parentBlock = container.Last as IfBlock;
            }
        }

        // Only add an else to an if
        if (parentBlock != null && parentBlock.Else == null)
        {
            ElseBlock elseBlock = parentBlock.AddElseBlock();
            if (elseBlock != null)
            {
                elseBlock.Effects.InstantiateBlock<EffectBlock>(true);
            }
        }
    }

    /// <summary>
    /// Adds an effect block.
    /// </summary>
    public void ClickedAddEffect()
    {
        // If it's selected, just add to that!
        OutcomeBlock parentBlock = CEventScreen.instance.SelectedBlock as OutcomeBlock;

        // Otherwise, just add to the end, if it belongs here
        if (parentBlock == null || parentBlock.Panel != this)
        {
            if (container.Last != null)
            {
                // A selected block from another panel is replaced, so effects are only added
                // within this panel.
                parentBlock = container.Last as OutcomeBlock;
            }
        }

        if (parentBlock != null)
        {
            // Unlike the other handlers, this effect is created with false rather than true.
            parentBlock.Effects.InstantiateBlock<EffectBlock>(false);
        }
    }
}
