/*
 * Prefixes the country status text with the localised country name and a line break. Each read
 * first copies the minimap's ape mode into Apes.
 */
using UnityEngine;

public class TooltipMinimapCountry : TooltipCountryStatusObject
{
	private string format = "{0}:\n{1}";

	public override string Text
	{
		get
		{
			Apes = MiniMapController.instance.apeMode;
			if (Country == null)
			{
				return base.Text;
			}
			string locationName = CLocalisationManager.GetText(Country.name, CLocalisationManager.ETextType.EAllText);

			return string.Format(format, locationName, base.Text);
		}
	}
}
