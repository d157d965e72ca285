/// <summary>
/// A condition (or a term of an expression) of a scenario event, read from the event XML.
/// </summary>
public partial class ParameterCondition
{
	/// <summary>How a term combines with the next: arithmetic, or a comparison.</summary>
	public enum ECombinationOp
	{
		NONE,
		MULTIPLY,
		DIVIDE,
		PLUS,
		MINUS,
		EQUALS,
		LESS_THAN,
		GREATER_THAN,
		LESS_THAN_OR_EQUAL,
		GREATER_THAN_OR_EQUAL,
		NOT_EQUAL
	}
}
