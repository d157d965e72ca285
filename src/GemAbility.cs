/// <summary>
/// A co-op gem the players can buy with DNA and place on a country (by key in the game's
/// gemAbilities): its name, description, icon and cost, and the effect a placed gem has
/// (copied into each GemEffect).
/// </summary>
public class GemAbility
{
	/// <summary>Localisation key of the name.</summary>
	public string name;

	/// <summary>Localisation key of the description; "%s" is replaced by the cost.</summary>
	public string description;

	/// <summary>Sprite of the gem's button.</summary>
	public string icon;

	/// <summary>DNA cost.</summary>
	public int cost;

	/// <summary>Game turns a placed gem lasts.</summary>
	public int lifeTime;

	/// <summary>Game turns a moved gem is inactive before it works in its new country.</summary>
	public int pauseTime;

	// Changes to the country's local infectivity, lethality and severity: added, or multiplied
	// when the matching flag is set. Only positive values count.
	public double infectivityModifer;
	public double lethalityModifer;
	public double severityModifer;
	public bool isInfectityAMultiplyer;
	public bool isLethalityAMultiplyer;
	public bool isSeverityAMultiplyer;

	/// <summary>Range of the local condition multiplier while the gem works.</summary>
	public double localConditionMultiplierMin;
	public double localConditionMultiplierMax;

	/// <summary>The gem destroys the other gems in its country.</summary>
	public bool smashGems;
}
