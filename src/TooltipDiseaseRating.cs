/// <summary>
/// Returns the same fixed text on every read, whatever the disease.
/// </summary>
public class TooltipDiseaseRating : TooltipBase
{
	public string localisationRated = "FE_Disease_Select_Rating";
	public string localisationUnreated = "FE_Disease_Select_Rating_None";

	public override string Text
	{
		get { return "DISEASE RATING TEXT"; }
	}
}
