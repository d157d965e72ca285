using System.Collections.Generic;

/// <summary>
/// The condition of an event, an "if" or an "else if" block: its label shows the condition; a click
/// opens the condition editor on it.
/// </summary>
public class ConditionHandle : SyntaxHandle
{
	public BlockPanel Panel { get; set; }

	private EventNode syntaxTree = ConditionEditorOverlay.BlankTree;

	public EventNode SyntaxTree
	{
		get
		{
			return syntaxTree.Clone();
		}
		set
		{
			syntaxTree = value.Clone();
			syntaxTree.Label = "condition";
		}
	}

	public override string Label
	{
		get
		{
			return syntaxTree.Summary();
		}
	}

	public void Initialise()
	{
		SyntaxTree = ConditionEditorOverlay.BlankTree;
	}

	public void OnClick()
	{
		((ConditionEditorOverlay)CUIManager.instance.GetOverlay("Condition_Editor")).Edit(SyntaxTree, tree => SyntaxTree = tree);
	}
}
