using System;
using UnityEngine;

/// <summary>
/// One line of the evolution history screen: an evolved trait's hex, its name and the game day it
/// was evolved on (traits the disease started with have no day). An empty line shows nothing.
/// </summary>
public class EvolutionHistory : MonoBehaviour
{
	public TechHex techHex;

	public UILabel techName;

	public UILabel techDate;

	public void SetTech(Disease d, TechHistory techEvent, bool canAfford)
	{
		Technology technology = d.GetTechnology(techEvent.id);
		if (technology == null)
		{
			SetEmpty(d);
			return;
		}
		techHex.SetTech(technology, true, canAfford);
		techName.text = CLocalisationManager.GetText(technology.name, CLocalisationManager.ETextType.EAllText);
		techDate.text = string.Empty;
		if (!technology.isPreEvolved && World.instance != null)
		{
			techDate.text = CUtils.FormatDateShort(new DateTime(World.instance.startDate).AddDays(techEvent.turn));
		}
	}

	public void SetEmpty(Disease d)
	{
		techHex.Clear();
		techName.text = string.Empty;
		techDate.text = string.Empty;
	}
}
