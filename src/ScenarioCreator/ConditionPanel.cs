/// <summary>The panel of a condition's statements: an "or" statement needs one before it.</summary>
public class ConditionPanel : BlockPanel
{
	public bool ElsesValid
	{
		get
		{
			return !Blocks.Empty;
		}
	}
}
