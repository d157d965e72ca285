/*
 * Fills one evolution history row. SetTech shows the tech's hex as researched, with the tech's
 * localised name and the date it evolved, and SetEmpty clears both labels.
 */
using System;
using UnityEngine;

public class MPEvolutionHistory : MonoBehaviour
{
	public UIDragPanelContents panel;

	public UILabel techName;

	public UILabel techDate;

	public MPTechHex techHex;

	public void SetTech(Disease d, int playerId, TechHistory techEvent, bool canAfford = false)
	{
		this.techHex.gameObject.SetActive(true);
		Technology technology = d.GetTechnology(techEvent.id);
		this.techName.text = CLocalisationManager.GetText(technology.name, CLocalisationManager.ETextType.EAllText);
		this.techDate.text = string.Empty;
		if (!technology.isPreEvolved)
		{
			// The date is the world start date plus the event's turn in days; for example, turn 10
			// gives the start plus ten days. Pre-evolved techs keep an empty date.
			this.techDate.text = CUtils.FormatDateShort(new DateTime(World.instance.startDate).AddDays((double)techEvent.turn));
		}
		this.techHex.SetTech(d, playerId, technology, true, canAfford);
	}

	public void SetEmpty(Disease d)
	{
		// A null disease leaves the hex unchanged and only clears the labels.
		if (d != null)
		{
			this.techHex.SetTechEmpty(d);
		}
		this.techName.text = "";
		this.techDate.text = "";
	}
}
