/*
 * Scales HUD bar segments along X to population shares taken from FudgedPercentages. Assigning
 * Population passes it to the tooltip and refreshes the bar. Which demographics are shown depends
 * on the population type, falling back to the SetOrder order and then to Infected and Dead.
 */
using System.Collections.Generic;

using UnityEngine;


public class HudBarObject : MonoBehaviour
{
	public GameObject infected;
	public GameObject dead;
	public GameObject healthy;

	public TooltipPopulationBarAll tooltip;

	public UISprite healthySprite;
	public UISprite infectedSprite;
	public UISprite deadSprite;

	private Population _population;

	public Population Population
	{
		get
		{
			return _population;
		}
		set
		{
			_population = value;
			tooltip.Population = value;
			Refresh();
		}
	}

	/// <summary>
	/// Only X changes, so a share of 0.25 gives a segment a quarter of its unscaled width.
	/// </summary>
	private Vector3 Scale(float scale)
	{
		return new Vector3(scale, 1, 1);
	}

	private Population.Demographic[] currentOrder = null;

	/// <summary>
	/// Set the display order.
	/// </summary>
	public void SetOrder(params Population.Demographic[] order)
	{
		currentOrder = order;
	}

	public void SetSprites(string dead, string infected, string healthy)
	{
		this.deadSprite.spriteName = dead;
		this.infectedSprite.spriteName = infected;
		this.healthySprite.spriteName = healthy;
	}



	public virtual void Refresh()
	{

		Dictionary<Population.Demographic, float> percentages = Population.FudgedPercentages(Population.DefaultMinimumShare);

		float infectedPercent = 0.0f;
		float zombiePercent = 0.0f;
		float deadPercent = 0.0f;

		if(Population.Type_ == Population.Type.Simian)
		{
			infectedPercent = percentages[Population.Demographic.ApeIntelligent];
			deadPercent = percentages[Population.Demographic.ApeDead];
		}
		else if(Population.Type_ == Population.Type.Necroa)
		{
			infectedPercent = percentages[Population.Demographic.Infected];
			zombiePercent = percentages[Population.Demographic.Zombie];
			deadPercent = percentages[Population.Demographic.Dead];
		}
		else if (Population.Type_ == Population.Type.Cure)
		{
			infectedPercent = percentages[Population.Demographic.Infected];
			zombiePercent = percentages[Population.Demographic.Zombie];
			deadPercent = percentages[Population.Demographic.Dead];
		}
		else if(currentOrder != null && currentOrder.Length > 2)
		{
			infectedPercent = percentages[currentOrder[1]];
			deadPercent = percentages[currentOrder[0]];
		}
		else
		{
			infectedPercent = percentages[Population.Demographic.Infected];
			deadPercent = percentages[Population.Demographic.Dead];
		} 

		// The infected segment is cumulative: with infected 0.3, zombie 0.1 and dead 0.2 it scales
		// to 0.6, while dead scales to 0.2.
		infected.transform.localScale = Scale(infectedPercent + zombiePercent + deadPercent);
		dead.transform.localScale = Scale(deadPercent);
		if (Population.Type_ == Population.Type.Cure)
		{
			// In cure mode zombies leave the infected segment, and the healthy segment, if
			// assigned, covers everything except the zombie share.
			float healthyPercent = 1.0f;
			healthyPercent = 1.0f - percentages[Population.Demographic.Zombie];
			infected.transform.localScale = Scale(infectedPercent + deadPercent);
			dead.transform.localScale = Scale(deadPercent);
			if (healthy != null)
			{
				healthy.transform.localScale = Scale(healthyPercent);
			}
		}
	}
}
