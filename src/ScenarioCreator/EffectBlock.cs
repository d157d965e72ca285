using UnityEngine;

/// <summary>
/// One effect of an outcome block: an assignment to a variable, or the popup and news. Its handle
/// shows the effect's summary; selecting the block opens its editor (CEventScreen.BlockSelected).
/// </summary>
public class EffectBlock : Block
{
	[SerializeField] protected UILabel summary;

	private EventNode tree = OutcomeExpressionEditorOverlay.BlankTree;

	public override EventNode SyntaxTree
	{
		get
		{
			return tree.Clone();
		}
		set
		{
			tree = value.Clone();
			summary.text = tree.Summary();
		}
	}

	public void OnClick()
	{
		CEventScreen.instance.EditEffect(this);
	}
}
