/// <summary>
/// A disease's figures in one country on one day, for the country graph (percentages 0-100).
/// Saved with the game (public fields by name).
/// </summary>
public class LocalGameStats
{
	public int turn;

	/// <summary>The share of the country's people infected.</summary>
	public float infectionRate;

	/// <summary>The estimated share of the infected who die.</summary>
	public float mortalityRate;

	/// <summary>The share of people who don't follow the measures.</summary>
	public float nonCompliance;

	public LocalGameStats()
	{
	}

	public LocalGameStats(LocalDisease local)
	{
		turn = World.instance != null ? World.instance.DiseaseTurn : 0;
		long population = local.country != null ? local.country.originalPopulation : 0;
		infectionRate = population > 0 ? 100f * local.infectedPopulation / population : 0f;
		mortalityRate = local.localEstimatedDeathRate * 100f;
		nonCompliance = (1f - local.compliance) * 100f;
	}
}
