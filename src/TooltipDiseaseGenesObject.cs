/*
 * Builds the gene tooltip from the localised gene name and description joined by a dash, giving
 * "Name - Description".
 */
using UnityEngine;

public class TooltipDiseaseGenesObject : TooltipBase
{
	public Gene gene;
	private string format = "{0} - {1}";

	public override string Text
	{
		get
		{
			string name = CLocalisationManager.GetText(gene.geneName, CLocalisationManager.ETextType.EAllText);
			string description = CLocalisationManager.GetText(gene.geneDescription, CLocalisationManager.ETextType.EAllText);

			return string.Format(format, name, description);
		}
	}
}
