using UnityEngine;

/// <summary>
/// The model of a bubble on the map (DNA, cure, infection, nuke, a start country choice...): which
/// disease it belongs to, over which country, and where it was drawn. BonusObject draws it; a
/// click goes through IGame.ClickBonusIcon to World.ClickBonusIcon.
/// </summary>
public class BonusIcon
{
	public enum EBonusIconType
	{
		DNA,
		CURE,
		INFECT,
		DOUBLE_INFECTED_DNA,
		NEXUS_DNA,
		NEXUS_FOUND,
		NUKE,
		COUNTRY_SELECT,
		COUNTRY_SELECT_P2_INTENTION,
		COUNTRY_SELECT_P2_SELECTED
	}

	/// <summary>The last id given to a game bubble (ids start at 1). Saved games and co-op start messages carry it.</summary>
	private static int counter;

	public int id;

	public EBonusIconType type;

	public Disease disease;

	public Country country;

	/// <summary>The disease turn the bubble was made on.</summary>
	public int bornTurn;

	/// <summary>Game turns before the bubble shows; callers set 0 to show it at once.</summary>
	public int delay = 1;

	/// <summary>The bubble stays until clicked instead of hiding after a while.</summary>
	public bool disableAutoHide;

	/// <summary>Where the bubble is on the map.</summary>
	public Vector3 position;

	/// <summary>Where the bubble appeared on the map.</summary>
	public Vector3 spawnPosition;

	/// <summary>
	/// A bubble that is not part of the game's bubbles (the start country markers); it takes no
	/// id. Saved bubbles are also rebuilt from this, their id read from the save.
	/// </summary>
	public BonusIcon()
	{
	}

	/// <summary>A game bubble for the disease over the country, with the next id, born this turn.</summary>
	public BonusIcon(Disease disease, Country country, EBonusIconType type)
	{
		this.disease = disease;
		this.country = country;
		this.type = type;
		counter++;
		id = counter;
		if (World.instance != null)
		{
			bornTurn = World.instance.DiseaseTurn;
		}
	}

	/// <summary>The last id given to a game bubble.</summary>
	public static int GetCounter()
	{
		return counter;
	}

	/// <summary>Sets the last id given (a loaded game, or the host's value in co-op).</summary>
	public static void ResetCounter(int value)
	{
		counter = value;
	}
}
