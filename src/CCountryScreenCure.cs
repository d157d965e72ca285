/*
 * Fills the cure-mode country screen from the local player's disease data for that country.
 * Refresh marks the borders as unknown and shows the intel blockers while the player has no intel,
 * then calls the base refresh. The title, chart and stats overrides each read the country and its
 * local disease through the base fields mpCountry and mpLocalDisease.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CCountryScreenCure : CCountryScreen
{
	public List<GameObject> intelBlockers;

	public UILabel chartBlockerPopulation;

	public UILabel nonCompliance;
	public UILabel fatalityRate;

	public override void Refresh()
	{
		var disease = CNetworkManager.network.LocalPlayerInfo.disease;
		// Whether the player has intel is read here from the disease looked up by the local
		// player's info, whereas SetStats checks mpLocalDisease.
		var localDisease = Country.GetLocalDisease(disease);

		foreach (var b in mpBorders)
			b.unknown = !localDisease.hasIntel;
		
		for (int i = 0; i < intelBlockers.Count; i++)
		{
			intelBlockers[i].SetActive(!localDisease.hasIntel);
		}

		// Border and blocker state is set before the base refresh runs.
		base.Refresh();
	}

	public override void SetCountryTitle()
	{
		if (!global::Country.CheckUsesContinentTag(mpCountry.id))
		{
			// A null localised name falls back to an empty title.
			TitleText.text = CLocalisationManager.GetText(mpCountry.name, CLocalisationManager.ETextType.EAllText) ?? "";
		}
		else
		{ 
			string continentTag = CLocalisationManager.GetText(global::Country.GetContinentTag(mpCountry.continentType), CLocalisationManager.ETextType.EAllText);
			// Countries flagged by CheckUsesContinentTag get their localised continent tag
			// appended after a dash.
			TitleText.text = CLocalisationManager.GetText(mpCountry.name, CLocalisationManager.ETextType.EAllText)
			    + " – " + continentTag;
		}
	}

	public override void SetChart()
	{
		var factors = new float[]{ 
			mpCountry.totalHealthy,
			mpLocalDisease.infectedPopulation,
			mpCountry.totalDead,
			mpCountry.healthyRecoveredPopulation
		};

		Chart.SetFactors(factors);
		chartPopulation.text = mpCountry.originalPopulation.ToString();
		chartBlockerPopulation.text = mpCountry.originalPopulation.ToString();
	}

	public override void SetStats()
	{
		if (!statsZombieObject.activeSelf)
			statsZombieObject.SetActive(true);
		
		if (!mpLocalDisease.hasIntel)
		{
			statsHealthyValue.text = "???";
			statsInfectedValue.text = "???";
			statsDeadValue.text = "???";
			statsZombieValue.text = "???";
			// Without intel the rate labels are blanked rather than given placeholders.
			fatalityRate.text = "";
			nonCompliance.text = "";
		}
		else
		{
			statsHealthyValue.text = mpCountry.totalHealthy.ToString();
			statsInfectedValue.text = mpLocalDisease.infectedPopulation.ToString();
			statsDeadValue.text = mpCountry.deadPopulation.ToString();
			statsZombieValue.text = mpCountry.healthyRecoveredPopulation.ToString();
			fatalityRate.text = CUtils.FormatPercentSignificantDigits(mpLocalDisease.localEstimatedDeathRate * 100) + "%";
			// The truncated compliance gap is clamped to 0–100, so a compliance of 0.734 gives
			// 26.6, truncated to "26%", and any compliance above 1 shows "0%".
			nonCompliance.text = Mathf.Clamp((int) ((1f - mpLocalDisease.compliance) * 100), 0, 100) + "%";
		}
	}
}
