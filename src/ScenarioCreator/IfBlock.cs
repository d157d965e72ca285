/*
 * Edits an if/else-if/else chain: a condition handle, the effect container inherited from
 * OutcomeBlock and a container of else blocks. Its tree is a "conditional" node with Data "if"
 * whose children are found by the labels "condition", "effects" and "elses", so their order does
 * not matter to readers using Find. XMLFromTree flattens such a tree into a list whose first entry
 * is the IF outcome followed by the else outcomes, and TreeFromXML reads the list back the same
 * way. Initialise passes Panel down to the condition and else container before they are used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IfBlock : OutcomeBlock
{
    [Header("UI Elements")]
    [SerializeField] protected UITable table;

    [SerializeField] protected ConditionHandle condition;
    [SerializeField] protected ElseBlockContainer elses;

    public ElseBlockContainer Elses { get { return elses; } }
    
    /// <summary>
    /// Tracks the one plain else block of the chain; it is set when a tree is assigned and replaced
    /// by AddElseBlock.
    /// </summary>
    public ElseBlock Else { get; private set; }

    public static List<EventOutcome> XMLFromTree(EventNode tree)
    {
        List<EventOutcome> outcomes = new List<EventOutcome>();
        // The condition's outcome is built first and then has its logical op and local effect
        // overwritten, so all effects of the if branch end up in localEffect.
        EventOutcome onlyOutcome = ConditionEditorOverlay.XMLFromTree(tree.Find("condition"));
        onlyOutcome.logicalOp = EventOutcome.ELogicalOp.IF;
        onlyOutcome.localEffect = new LocalEffect();
        onlyOutcome.localEffect.parameterEffects = EffectBlockContainer.XMLFromTree(tree.Find("effects"), onlyOutcome).ToArray();
        outcomes.Add(onlyOutcome);
        outcomes.AddRange(ElseBlockContainer.XMLFromTree(tree.Find("elses")));
        return outcomes;
    }

    public static EventNode TreeFromXML(List<EventOutcome> outcomes)
    {
        // Needs at least one outcome; the first is always read as the if branch.
        EventNode conditionTree = ConditionEditorOverlay.TreeFromXML(outcomes[0]);
        conditionTree.Label = "condition";

        // Disease, country and local effect lists are merged in that order into one list of
        // effects for the block.
        List<ParameterEffect> effects = new List<ParameterEffect>();
        EventOutcome outcome = outcomes[0];
        if (outcome.diseaseEffect != null)
            effects.AddRange(outcome.diseaseEffect.parameterEffects);
        if (outcome.countryEffect != null)
            effects.AddRange(outcome.countryEffect.parameterEffects);
        if (outcome.localEffect != null)
            effects.AddRange(outcome.localEffect.parameterEffects);

        EventNode effectsTree = EffectBlockContainer.TreeFromXML(effects, outcomes[0]);

        // With a single outcome the range is empty, giving an else container with no branches.
        EventNode elsesTree = ElseBlockContainer.TreeFromXML(outcomes.GetRange(1, outcomes.Count - 1));

        List<EventNode> children = new List<EventNode>() { conditionTree, effectsTree, elsesTree };
        return new EventNode("conditional", "if", children);
    }

    public override EventNode SyntaxTree
    {
        get
        {
            // The base getter yields a "conditional" node holding only the effects; changing Data
            // and appending condition and elses gives the child order effects, condition, elses.
            EventNode syntaxTree = base.SyntaxTree; // Effects
            syntaxTree.Data = "if";
            syntaxTree.Children.Add(condition.SyntaxTree);
            syntaxTree.Children.Add(elses.SyntaxTree);
            return syntaxTree;
        }
        set
        {
            effects.SyntaxTree = value.Find("effects");
            condition.SyntaxTree = value.Find("condition");
            elses.SyntaxTree = value.Find("elses");
            // Keeps the last block whose exact type is ElseBlock, excluding derived types, and
            // whose nearest ElseBlockContainer is this block's own, so else blocks of nested ifs
            // are ignored.
            Else = elses.GetComponentsInChildren<ElseBlock>(true)
                .LastOrDefault(b => b.GetType() == typeof(ElseBlock) && b.GetComponentInParent<ElseBlockContainer>(true) == elses);
        }
    }

    /// <summary>
    /// Unity calls Update every frame while the block is enabled, so the table layout is refreshed
    /// continuously.
    /// </summary>
    public virtual void Update()
    {
        Refresh();
    }

    public override void Initialise()
    {
        base.Initialise();
        condition.Panel = Panel;
        condition.Initialise();
        elses.Panel = Panel;
        elses.Initialise();
    }

    public override void Refresh()
    {
        // Flags the table to reposition its rows, picking up else blocks added or removed since
        // the last refresh.
        table.repositionNow = true;
        base.Refresh();
    }

    public ElseIfBlock AddElseIfBlock()
    {
        return elses.InstantiateBlock<ElseIfBlock>(false);
    }

    public ElseBlock AddElseBlock()
    {
        // Only one plain else may exist, so any current one is deleted before a new one is
        // created.
        if (Else != null)
            Else.ClickedDelete();
        Else = elses.InstantiateBlock<ElseBlock>(false);
        return Else;
    }
}
