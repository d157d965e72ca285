/// <summary>
/// A menu of the event editor (what may be added at a block, or put in an expression), opened at a
/// block as the taskbar's menus open; its items call the owner they are opened for.
/// </summary>
public class ExpressionMenu : TabMenu
{
	/// <summary>Where an expression stands: a value, a condition's variable, or an outcome's variable.</summary>
	public enum Scope
	{
		Expression,
		Condition,
		Outcome
	}
}
