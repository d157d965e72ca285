/*
 * Builds the country status tooltip. CountryStatus turns a country's populations into abbreviated
 * display strings keyed by placeholder names. Refresh picks a localisation tag by game mode and
 * then fills Variables from that method. The tag check runs zombies first, then the Apes flag,
 * then the cure game, and falls back to standardTag. CountryStatus is static, so other tooltips
 * can reuse it for a country they find on their own.
 */
using UnityEngine;
using System.Collections.Generic;

public class TooltipCountryStatusObject : TooltipBase
{
	public string standardTag;
	public string zombiesTag;
	public string simianTag;
	/// <summary>
	/// Unlike the three public tags, the cure tag is fixed here rather than set in the inspector.
	/// </summary>
	private string cureTag = "IG_MouseOver_Help_World_Screen_Country_Status_Cure";

	[Range(0,3)]
	public int decimalPlaces = 1;

	public Country Country
	{
		get; set;
	}

	public bool Apes
	{
		get; set;
	}

	public static bool Cure { get { return CGameManager.IsCureGame; } }

	public static Dictionary<string, string> CountryStatus(Country country, int decimalPlaces)
	{
		Population p;
		// A multiplayer country is checked before the cure game, so it uses the Multiplayer
		// breakdown even in a cure game. The ape figures always come from a separate Simian
		// population.
		if (country is MPCountry)
			p = new Population(country, Population.Type.Multiplayer);
		else if (Cure)
			p = new Population(country, Population.Type.Cure);
		else
			p = new Population(country, Population.Type.Necroa);
		Population Apes = new Population(country, Population.Type.Simian);

		var abbreviated = p.Abbreviated;
		var apesAbbreviated = Apes.Abbreviated;

		var status = new Dictionary<string, string>
		{
			{ "healthy",       abbreviated[Population.Demographic.Healthy] },
			{ "infected",      abbreviated[Population.Demographic.Infected] },
			{ "dead",          abbreviated[Population.Demographic.Dead] },
			{ "zombies",       abbreviated[Population.Demographic.Zombie] },
			{ "ape_healthy",   apesAbbreviated[Population.Demographic.ApeWild] },
			{ "ape_infected",  apesAbbreviated[Population.Demographic.ApeIntelligent] },
			{ "ape_dead",      apesAbbreviated[Population.Demographic.ApeDead] }
		};

		// In a cure game the four human figures are masked until the local player's disease has
		// intel on this country. The ape figures are left as they are.
		if (Cure && !country.GetLocalDisease(CInterfaceManager.instance.localPlayerDisease).hasIntel)
		{
			status["healthy"] = "???";
			status["infected"] = "???";
			status["dead"] = "???";
			status["zombies"] = "???";
		}

		return status;
	}
	
	public override bool Refresh()
	{
		// With no country assigned, this returns false without touching the tag or the variables.
		if (Country == null)	return false;

		if (CInterfaceManager.ZombiesActive)
			LocalisationTag = zombiesTag;
		else if (Apes)
			LocalisationTag = simianTag;
		else if (Cure)
			LocalisationTag = cureTag;
		else
			LocalisationTag = standardTag;

		Variables = CountryStatus(Country, decimalPlaces);
		return true;
	}
}
