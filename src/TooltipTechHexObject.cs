/*
 * Describes a tech hex for the local player's disease. Refresh refuses empty hexes and
 * technologies the disease cannot evolve. It then picks the unevolved tag, or for evolved ones the
 * evolved tag when de-evolving is possible and the final tag otherwise. Variables is rebuilt on
 * each read with the technology name and the cost of the next action.
 */
using UnityEngine;
using System.Collections.Generic;

public class TooltipTechHexObject : TooltipBase
{
	public string evolvedTag = "IG_MouseOver_Help_TechHex_Evolved";
	public string evolvedFinalTag = "IG_MouseOver_Help_TechHex_Evolved_Final";
	public string unevolvedTag = "IG_MouseOver_Help_TechHex_Unevolved";
	public string refundTag = "IG_MouseOver_Help_TechHex_Refund";
	public TechHex hex;

	public override Dictionary<string, string> Variables
	{
		get
		{
			if (hex.technology == null)
				return null;

			Disease disease = CInterfaceManager.instance.localPlayerDisease;

			// Evolved ids are stored lower-case, so the id is lowered before lookup. An evolved
			// technology is costed for de-evolving.
			int cost = disease.techEvolved.Contains(hex.technology.id.ToLowerInvariant()) ? disease.GetDeEvolveCost(hex.technology) : disease.GetEvolveCost(hex.technology);

			// A negative cost shows as its absolute value, with refund set to the localised refund
			// word plus a space. So -5 gives cost 5 and the refund word; a cost of 0 or more
			// leaves refund empty.
			string refund = Localised(refundTag) + " ";
			return new Dictionary<string, string>
			{
				{ "tech",   Localised(hex.technology.name) },
				{ "name",   Localised(hex.technology.name) },
				{ "cost",   Mathf.Abs(cost).ToString() },
				{ "refund", (cost < 0 ? refund : "") }
			};
		}
	}

	public override bool Refresh()
	{
		if (hex.technology == null)
			return false;
		Disease disease = CInterfaceManager.instance.localPlayerDisease;
		
		bool evolved = disease.techEvolved.Contains(hex.technology.id.ToLowerInvariant());
		
		// This check applies to evolved technologies too, so an evolved hex the disease cannot
		// evolve gets no tooltip.
		if (!disease.CanEvolve(hex.technology))
			return false;

		if (evolved)
			LocalisationTag = disease.CanDeEvolve(hex.technology) ? evolvedTag : evolvedFinalTag;
		else
			LocalisationTag = unevolvedTag;

		return true;
	}
}
