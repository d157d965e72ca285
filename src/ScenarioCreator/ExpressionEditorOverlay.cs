/// <summary>
/// The editor of a comparison or assignment: a variable, its comparator and the value; a numeric
/// variable takes an expression, a non-numeric one a value of its own (State).
/// </summary>
public class ExpressionEditorOverlay : HandleEditorOverlay
{
	public enum State
	{
		Expression,
		NonNumeric
	}
}
