/// <summary>
/// A disease's figures on one day in a two-player game: GameStats plus the rival's figures, and
/// the disease's share of all the infected (geneticDomination, 0-100).
/// </summary>
public class MPGameStats : GameStats
{
	public long theirInfected;

	public long theirDead;

	public MPGameStats()
	{
	}

	public MPGameStats(Disease forDisease, Disease byDisease) : base(forDisease)
	{
		if (byDisease != null)
		{
			theirInfected = byDisease.totalInfected;
			theirDead = byDisease.totalKilled;
			// One is added on both sides so two diseases with no infected share evenly.
			geneticDomination = 100f * (forDisease.totalInfected + 1f) / (forDisease.totalInfected + byDisease.totalInfected + 2f);
		}
	}
}
