using UnityEngine;

/// <summary>
/// A co-op gem placed on a country: the effect of its GemAbility on that country's local disease
/// while it lasts. It is listed in its country's activeGemEffects; the co-op world lists it in
/// activeGems and, when it changes, in updatedGems for the map to redraw.
/// </summary>
public class GemEffect
{
	/// <summary>The last id given to a gem (ids start at 1); host and client make gems in the same order.</summary>
	private static int counter;

	public int id;

	/// <summary>The ability the gem was bought as.</summary>
	public GemAbility ability;

	/// <summary>The disease that placed the gem.</summary>
	public Disease disease;

	/// <summary>The country the gem is in.</summary>
	public Country country;

	/// <summary>Where the gem was put on the map; null lets the map pick a place in the country.</summary>
	public Vector3? position;

	/// <summary>Game turns left before the gem expires.</summary>
	public int lifeTime;

	/// <summary>Game turns left before a moved gem works again; it has no effect while above 0.</summary>
	public int pauseTime;

	public double infectivityModifer;
	public double lethalityModifer;
	public double severityModifer;
	public bool isInfectityAMultiplyer;
	public bool isLethalityAMultiplyer;
	public bool isSeverityAMultiplyer;
	public double localConditionMultiplierMin;
	public double localConditionMultiplierMax;

	/// <summary>The gem destroys the other gems in its country.</summary>
	public bool smashGems;

	/// <summary>A gem of the ability, placed by the disease in the country, with the next id.</summary>
	public GemEffect(Disease disease, Country country, GemAbility ability)
	{
		counter++;
		id = counter;
		this.disease = disease;
		this.ability = ability;
		lifeTime = ability.lifeTime;
		infectivityModifer = ability.infectivityModifer;
		lethalityModifer = ability.lethalityModifer;
		severityModifer = ability.severityModifer;
		isInfectityAMultiplyer = ability.isInfectityAMultiplyer;
		isLethalityAMultiplyer = ability.isLethalityAMultiplyer;
		isSeverityAMultiplyer = ability.isSeverityAMultiplyer;
		localConditionMultiplierMin = ability.localConditionMultiplierMin;
		localConditionMultiplierMax = ability.localConditionMultiplierMax;
		smashGems = ability.smashGems;
		SetCountry(country, false);
	}

	/// <summary>
	/// Moves the gem to another country's list. A moved gem (moved true) rests for the ability's
	/// pauseTime turns and is listed in the co-op world's updatedGems so the map moves it.
	/// </summary>
	public void SetCountry(Country newCountry, bool moved)
	{
		CoopCountry oldCoopCountry = country as CoopCountry;
		if (oldCoopCountry != null)
		{
			oldCoopCountry.RemoveGem(this);
		}
		country = newCountry;
		CoopCountry newCoopCountry = country as CoopCountry;
		if (newCoopCountry != null && !newCoopCountry.activeGemEffects.Contains(this))
		{
			newCoopCountry.AddGem(this);
		}
		if (moved)
		{
			pauseTime = (ability != null) ? ability.pauseTime : 0;
			CoopWorld coopWorld = World.instance as CoopWorld;
			if (coopWorld != null && !coopWorld.updatedGems.Contains(this))
			{
				coopWorld.updatedGems.Add(this);
			}
		}
	}

	/// <summary>
	/// Ends the gem: it leaves its country and the co-op world's active gems (the world lists it
	/// as updated so the map removes it).
	/// </summary>
	public void Destroy()
	{
		CoopCountry coopCountry = country as CoopCountry;
		if (coopCountry != null)
		{
			coopCountry.RemoveGem(this);
		}
		lifeTime = 0;
		CoopWorld coopWorld = World.instance as CoopWorld;
		if (coopWorld != null && coopWorld.activeGems.Contains(this))
		{
			coopWorld.RemoveGemEffect(this);
		}
	}
}
