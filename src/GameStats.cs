/// <summary>
/// A disease's figures on one day, for the graphs: its traits, the cure, and the world's
/// population by state as the disease sees it. Saved with the game (public fields by name).
/// </summary>
public class GameStats
{
	public int turn;

	public float infectiousness;

	public float severity;

	public float lethality;

	/// <summary>Cure research done so far.</summary>
	public float cureProgress;

	/// <summary>Cure research needed in all.</summary>
	public float cureRequirements;

	/// <summary>In versus, the disease's share of the infected (0-100); 100 alone.</summary>
	public float geneticDomination;

	/// <summary>Cure mode: the authority (0-1).</summary>
	public float authority;

	/// <summary>Cure mode: vaccine research (0-1).</summary>
	public float vaccineResearch;

	/// <summary>Cure mode: vaccine production (0-1).</summary>
	public float vaccineProduction;

	public long totalHealthy;

	public long totalInfected;

	public long totalDead;

	public long totalZombie;

	/// <summary>Cure mode: people recovered.</summary>
	public long totalHealthyRecovered;

	/// <summary>Cure mode: people under lockdown.</summary>
	public long totalLockdownPopulation;

	/// <summary>Cure mode: the infected the intel knows of.</summary>
	public long totalInfectedIntel;

	/// <summary>Cure mode: the dead the intel knows of.</summary>
	public long totalDeadIntel;

	public long apeTotalPopulation;

	public long apeInfected;

	public long apeDead;

	public GameStats()
	{
	}

	public GameStats(Disease disease)
	{
		World world = World.instance;
		turn = world != null ? world.DiseaseTurn : disease.turnNumber;
		infectiousness = disease.globalInfectiousness;
		severity = disease.globalSeverity;
		lethality = disease.globalLethality;
		cureProgress = disease.globalCureResearch;
		cureRequirements = disease.cureRequirements;
		geneticDomination = 100f;
		totalHealthy = disease.totalHealthy;
		totalInfected = disease.totalInfected;
		totalDead = disease.totalDead;
		totalZombie = disease.totalZombie;
		apeTotalPopulation = disease.apeTotalPopulation;
		apeInfected = disease.GetCurrentTotalInfectedApes();
		apeDead = disease.GetCurrentTotalDeadApes();
		if (disease.diseaseType == Disease.EDiseaseType.CURE)
		{
			authority = disease.authority;
			vaccineResearch = disease.vaccineKnowledge;
			vaccineProduction = disease.cureCompletePercent;
			totalHealthyRecovered = disease.totalHealthyRecovered;
			totalLockdownPopulation = disease.totalLockdownPopulation;
			totalInfectedIntel = disease.totalInfectedIntel;
			totalDeadIntel = disease.totalDeadIntel;
		}
	}
}
