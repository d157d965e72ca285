/// <summary>
/// Puts the world's current disease turn count in the days variable, and refreshes to false before
/// a world exists.
/// </summary>
public class TooltipDate : TooltipObject
{
	public override bool Refresh()
	{
		if (World.instance == null) return false;
		
		Variables["days"] = World.instance.DiseaseTurn.ToString();
		return true;
	}
}
