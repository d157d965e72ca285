/// <summary>
/// Fills the tech variable with the localised name of the assigned technology, and refreshes to
/// false when none is set.
/// </summary>
public class TooltipDiseaseEvolveButton : TooltipObject
{
	public Technology Technology
	{
		get; set;
	}

	public override bool Refresh()
	{
		if (Technology == null)	return false;

		Variables["tech"] = Localised(Technology.name);
		return true;
	}
}
