/// <summary>
/// The outcome panel's blocks: "always" and "if" blocks; an "else if" or "else" is valid only after
/// an "if".
/// </summary>
public class ConditionalBlockContainer : BlockContainer
{
	public bool ElsesValid
	{
		get
		{
			return Last is IfBlock;
		}
	}

	public override EventNode SyntaxTree
	{
		get
		{
			EventNode root = base.SyntaxTree;
			root.Type = "do";
			root.Data = null;
			root.Label = "outcomes";
			return root;
		}
		set
		{
			Clear();
			foreach (EventNode child in value.Children)
			{
				if (child.Data == "always")
				{
					AddChildFromSyntaxTree<AlwaysBlock>(child);
				}
				else if (child.Data == "if")
				{
					AddChildFromSyntaxTree<IfBlock>(child);
				}
			}
		}
	}
}
