using System.Collections.Generic;

/// <summary>
/// The population of a country, of the world or of one recorded turn, split into the groups a
/// population bar, pie chart or graph shows. The Type picks the groups: the human groups (Healthy,
/// Infected, Zombie, Dead), plus Shared in versus games and NoIntel in cure games, where Zombie
/// holds the recovered; the apes (ApeWild, ApeIntelligent, ApeDead); or the lockdown split
/// (Lockdown, NoLockdown). Groups outside the type are present with 0.
/// </summary>
public class Population
{
	public enum Type
	{
		Standard,
		Singleplayer,
		Necroa,
		Simian,
		Cure,
		Lockdown,
		Multiplayer
	}

	public enum Demographic
	{
		Healthy,
		Infected,
		Zombie,
		Dead,
		Shared,
		NoIntel,
		Lockdown,
		NoLockdown,
		ApeWild,
		ApeIntelligent,
		ApeDead
	}

	/// <summary>
	/// Smallest share Fudged gives a group that is not empty, so it stays visible.
	/// </summary>
	public const float DefaultMinimumShare = 0.01f;

	public Type Type_;

	/// <summary>
	/// People in each group.
	/// </summary>
	public Dictionary<Demographic, long> Totals = new Dictionary<Demographic, long>();

	/// <summary>
	/// Each group's share of the type's total in percent (0 to 100), with non-empty groups raised
	/// to at least 1 percent; the shares still add up to 100.
	/// </summary>
	public Dictionary<Demographic, float> Fudged;

	/// <summary>
	/// Each group's count in short form, e.g. "12.3M".
	/// </summary>
	public Dictionary<Demographic, string> Abbreviated = new Dictionary<Demographic, string>();

	private List<Demographic> groups;

	public Population(Country country, Type type)
	{
		Type_ = type;
		Dictionary<Demographic, double> counts = NewCounts();
		AddCountry(country, counts);
		Finish(counts);
	}

	public Population(World world, Type type)
	{
		Type_ = type;
		Dictionary<Demographic, double> counts = NewCounts();
		for (int i = 0; i < world.countries.Count; i++)
		{
			AddCountry(world.countries[i], counts);
		}
		if (world.diseases.Count > 0)
		{
			// The people under lockdown are known for the world only, from the first (the single
			// player's) disease, as the stats take them.
			counts[Demographic.Lockdown] = world.diseases[0].totalLockdownPopulation;
			counts[Demographic.NoLockdown] -= counts[Demographic.Lockdown];
		}
		Finish(counts);
	}

	/// <summary>
	/// The population of one recorded turn, from the world totals the stats keep. In cure games only
	/// the infected and dead the intel knows of are shown as such; the rest are NoIntel.
	/// </summary>
	public Population(GameStats stats, Type type)
	{
		Type_ = type;
		Dictionary<Demographic, double> counts = NewCounts();
		double healthy = stats.totalHealthy;
		double infected = stats.totalInfected;
		double dead = stats.totalDead;
		double zombie = stats.totalZombie;
		double alive = healthy + infected + zombie;
		if (type == Type.Cure)
		{
			counts[Demographic.Healthy] = System.Math.Max(0.0, healthy - stats.totalHealthyRecovered);
			counts[Demographic.Zombie] = stats.totalHealthyRecovered;
			counts[Demographic.Infected] = stats.totalInfectedIntel;
			counts[Demographic.Dead] = stats.totalDeadIntel;
			counts[Demographic.NoIntel] = System.Math.Max(0.0, infected - stats.totalInfectedIntel) + System.Math.Max(0.0, dead - stats.totalDeadIntel);
		}
		else
		{
			counts[Demographic.Healthy] = healthy;
			counts[Demographic.Zombie] = zombie;
			counts[Demographic.Infected] = infected;
			counts[Demographic.Dead] = dead;
		}
		counts[Demographic.Lockdown] = stats.totalLockdownPopulation;
		counts[Demographic.NoLockdown] = System.Math.Max(0.0, alive - stats.totalLockdownPopulation);
		counts[Demographic.ApeWild] = System.Math.Max(0L, stats.apeTotalPopulation - stats.apeInfected - stats.apeDead);
		counts[Demographic.ApeIntelligent] = stats.apeInfected;
		counts[Demographic.ApeDead] = stats.apeDead;
		Finish(counts);
	}

	/// <summary>
	/// Each group's share of the type's total as a fraction (0 to 1). A group that is not empty
	/// gets at least the given minimum and the other groups give up the difference in proportion,
	/// so the shares still add up to 1. All shares are 0 when nobody is counted.
	/// </summary>
	public Dictionary<Demographic, float> FudgedPercentages(float minimum)
	{
		Dictionary<Demographic, float> shares = new Dictionary<Demographic, float>();
		foreach (Demographic demographic in System.Enum.GetValues(typeof(Demographic)))
		{
			shares[demographic] = 0f;
		}
		double total = 0.0;
		foreach (Demographic demographic in groups)
		{
			total += Totals[demographic];
		}
		if (total <= 0.0)
		{
			return shares;
		}
		// Small groups are raised to the minimum; the rest share what is left in proportion.
		double raised = 0.0;
		double rest = 0.0;
		foreach (Demographic demographic in groups)
		{
			double share = Totals[demographic] / total;
			if (share > 0.0 && share < minimum)
			{
				raised += minimum;
			}
			else
			{
				rest += share;
			}
		}
		double scale = (rest > 0.0) ? System.Math.Max(0.0, 1.0 - raised) / rest : 0.0;
		foreach (Demographic demographic in groups)
		{
			double share = Totals[demographic] / total;
			shares[demographic] = (float)((share > 0.0 && share < minimum) ? minimum : share * scale);
		}
		return shares;
	}

	private static Dictionary<Demographic, double> NewCounts()
	{
		Dictionary<Demographic, double> counts = new Dictionary<Demographic, double>();
		foreach (Demographic demographic in System.Enum.GetValues(typeof(Demographic)))
		{
			counts[demographic] = 0.0;
		}
		return counts;
	}

	/// <summary>
	/// Adds one country's people. Apes and intel come from the first local disease (the single
	/// player's); Shared counts everyone infected but not controlled. In cure games a country
	/// without intel counts only as NoIntel.
	/// </summary>
	private void AddCountry(Country country, Dictionary<Demographic, double> counts)
	{
		LocalDisease first = (country.localDiseases.Count > 0) ? country.localDiseases[0] : null;
		long shared = 0L;
		for (int i = 0; i < country.localDiseases.Count; i++)
		{
			shared += country.localDiseases[i].uncontrolledInfected;
		}
		long alive = country.healthyPopulation + country.totalInfected + country.totalZombie;
		counts[Demographic.NoLockdown] += alive;
		if (first != null)
		{
			counts[Demographic.ApeWild] += first.apeHealthyPopulation;
			counts[Demographic.ApeIntelligent] += first.apeInfectedPopulation;
			counts[Demographic.ApeDead] += first.apeDeadPopulation;
		}
		if (first != null && !first.hasIntel)
		{
			// Without intel nothing about the people here is known.
			counts[Demographic.NoIntel] += alive + country.deadPopulation;
			if (Type_ == Type.Cure)
			{
				return;
			}
		}
		if (Type_ == Type.Cure)
		{
			counts[Demographic.Healthy] += System.Math.Max(0L, country.healthyPopulation - country.healthyRecoveredPopulation);
			counts[Demographic.Zombie] += country.healthyRecoveredPopulation;
		}
		else
		{
			counts[Demographic.Healthy] += country.healthyPopulation;
			counts[Demographic.Zombie] += country.totalZombie;
		}
		counts[Demographic.Infected] += country.totalInfected;
		counts[Demographic.Dead] += country.deadPopulation;
		counts[Demographic.Shared] += shared;
	}

	private void Finish(Dictionary<Demographic, double> counts)
	{
		groups = GroupsOf(Type_);
		foreach (KeyValuePair<Demographic, double> pair in counts)
		{
			long count = (long)System.Math.Max(0.0, pair.Value);
			Totals[pair.Key] = count;
			Abbreviated[pair.Key] = Abbreviate(count);
		}
		Fudged = FudgedPercentages(DefaultMinimumShare);
		List<Demographic> keys = new List<Demographic>(Fudged.Keys);
		foreach (Demographic demographic in keys)
		{
			Fudged[demographic] *= 100f;
		}
	}

	private static List<Demographic> GroupsOf(Type type)
	{
		switch (type)
		{
		case Type.Simian:
			return new List<Demographic> { Demographic.ApeWild, Demographic.ApeIntelligent, Demographic.ApeDead };
		case Type.Lockdown:
			return new List<Demographic> { Demographic.Lockdown, Demographic.NoLockdown };
		case Type.Cure:
			return new List<Demographic> { Demographic.Healthy, Demographic.Infected, Demographic.Zombie, Demographic.Dead, Demographic.NoIntel };
		case Type.Multiplayer:
			return new List<Demographic> { Demographic.Healthy, Demographic.Infected, Demographic.Shared, Demographic.Zombie, Demographic.Dead };
		default:
			return new List<Demographic> { Demographic.Healthy, Demographic.Infected, Demographic.Zombie, Demographic.Dead };
		}
	}

	/// <summary>
	/// 950 stays "950", 12345 becomes "12.3K", 4560000 "4.6M", 7100000000 "7.1B".
	/// </summary>
	private static string Abbreviate(long count)
	{
		if (count < 1000L)
		{
			return count.ToString();
		}
		if (count < 1000000L)
		{
			return (count / 1000.0).ToString("0.#") + "K";
		}
		if (count < 1000000000L)
		{
			return (count / 1000000.0).ToString("0.#") + "M";
		}
		return (count / 1000000000.0).ToString("0.#") + "B";
	}
}
