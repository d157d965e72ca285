using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The single player simulation's rules, through the library (native/) and its C# binding
/// (SPDiseaseExternal), on records filled here; and the records' layout on both sides.
/// </summary>
public class SimulationTests
{
	[DllImport("PlagueExternal")]
	private static extern int RecordSize(int record);

	[DllImport("PlagueExternal")]
	private static extern int RecordFieldOffset(int record, string name);

	public SimulationTests()
	{
		UnityEngine.Random.InitState(20240601);
		SPPluginManager.InitialisePluginCallbacks();
	}

	private static SPCountryData NewCountry(long population)
	{
		SPCountryData c = new SPCountryData();
		c.originalPopulation = population;
		c.currentPopulation = population;
		c.healthyPopulation = population;
		c.healthyPopulationSusceptible = population;
		c.medicalBudget = 20f;
		return c;
	}

	/// <summary>The disease's record in the country, with that many of its people infected.</summary>
	private static SPLocalDiseaseData Infected(SPCountryData c, long infected)
	{
		SPLocalDiseaseData ld = new SPLocalDiseaseData();
		ld._controlledInfected = infected;
		ld.prevInfected = infected;
		ld.originalPopulation = c.originalPopulation;
		c.healthyPopulation -= infected;
		c.totalInfected += infected;
		return ld;
	}

	private static void Day(SPDiseaseData d, SPCountryData c, SPLocalDiseaseData ld)
	{
		SPDiseaseExternal.DiseaseUpdate(d);
		SPDiseaseExternal.DiseasePrepareTotals(d);
		SPDiseaseExternal.DiseaseCountryUpdate(d, c, ld);
		SPDiseaseExternal.DiseasePostCountryUpdate(d, 1, c.originalPopulation);
		SPDiseaseExternal.DiseasePostLocalUpdate(d, c.originalPopulation);
	}

	[Fact]
	public void RecordsHaveTheSameLayoutInCAndCSharp()
	{
		Type[] records = { typeof(SPDiseaseData), typeof(SPLocalDiseaseData), typeof(SPCountryData) };
		for (int record = 0; record < records.Length; record++)
		{
			Assert.Equal(Marshal.SizeOf(records[record]), RecordSize(record));
			foreach (FieldInfo field in records[record].GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Assert.True((int)Marshal.OffsetOf(records[record], field.Name) == RecordFieldOffset(record, field.Name), records[record].Name + "." + field.Name);
			}
		}
	}

	[Fact]
	public void InfectionSpreadsWithinACountryWithInfectiousnessAndClimate()
	{
		// 1000 infected of a million at infectiousness 5 infect 1000 * (0.1 + 0.02 * 5) * 999000 /
		// 1000000 = 199.8 people; a hot country the disease is suited to (+1) twice that.
		SPDiseaseData d = new SPDiseaseData();
		d.globalInfectiousness = 5f;
		d.hot = 1f;
		SPCountryData temperate = NewCountry(1000000L);
		SPLocalDiseaseData inTemperate = Infected(temperate, 1000L);
		SPCountryData hot = NewCountry(1000000L);
		hot.hot = true;
		SPLocalDiseaseData inHot = Infected(hot, 1000L);

		SPDiseaseExternal.DiseasePrepareTotals(d);
		SPDiseaseExternal.DiseaseCountryUpdate(d, temperate, inTemperate);
		SPDiseaseExternal.DiseaseCountryUpdate(d, hot, inHot);

		Assert.InRange(inTemperate.controlledInfected, 1199L, 1200L);
		Assert.InRange(inHot.controlledInfected, 1399L, 1400L);
		Assert.Equal(1000000L, temperate.healthyPopulation + temperate.totalInfected);
		Assert.Equal(temperate.totalInfected, inTemperate.controlledInfected);
		Assert.Equal(inTemperate.controlledInfected + inHot.controlledInfected, d.totalInfected);
		Assert.Equal(d.totalInfected - 2000L, d.infectedThisTurn);
	}

	[Fact]
	public void InfectionCrossesALandBorderFromAnInfectedNeighbour()
	{
		// Chance: the neighbour's infected share (0.6) times 1 + land transmission (2): certain.
		SPDiseaseData d = new SPDiseaseData();
		d.landTransmission = 1f;
		SPCountryData target = NewCountry(1000000L);
		SPLocalDiseaseData inTarget = new SPLocalDiseaseData();
		SPCountryData neighbour = NewCountry(1000000L);
		SPLocalDiseaseData inNeighbour = Infected(neighbour, 600000L);
		SPCountryData clean = NewCountry(1000000L);
		SPLocalDiseaseData inClean = new SPLocalDiseaseData();

		Assert.True(SPDiseaseExternal.LandTransfer(d, inTarget, target, inNeighbour, neighbour, 1.0));
		Assert.False(SPDiseaseExternal.LandTransfer(d, inTarget, target, inClean, clean, 1.0));
		target.borderStatus = false;
		Assert.False(SPDiseaseExternal.LandTransfer(d, inTarget, target, inNeighbour, neighbour, 1.0));
	}

	[Fact]
	public void LethalityKillsItsShareOfTheInfected()
	{
		// Lethality 10 kills 10 * 0.002 of the 100000 infected a day: 2000.
		SPDiseaseData d = new SPDiseaseData();
		d.globalLethality = 10f;
		SPCountryData c = NewCountry(10000000L);
		SPLocalDiseaseData ld = Infected(c, 100000L);

		Day(d, c, ld);

		Assert.Equal(2000L, ld.killedPopulation);
		Assert.Equal(2000L, c.deadPopulation);
		Assert.Equal(2000L, d.totalKilled);
		Assert.Equal(2000L, d.deadThisTurn);
		Assert.Equal(10000000L - 2000L, c.currentPopulation);

		d.globalLethality = 0f;
		Day(d, c, ld);
		Assert.Equal(2000L, ld.killedPopulation);

		// On mega brutal, at full priority with a full medical budget, the government takes half
		// of a lethality of 3 off: 1.5 * 0.002 of the infected still die a day.
		d.difficulty = 3;
		SPDiseaseExternal.DiseaseInitialise(d);
		d.diseaseNoticed = true;
		d.globalLethality = 3f;
		ld.localBonusPriority = 100f;
		Day(d, c, ld);
		long infected = ld.controlledInfected, killed = ld.killedPopulation;
		Day(d, c, ld);
		Assert.InRange(ld.killedPopulation - killed, infected * 3L / 1000L, infected * 3L / 1000L + 1L);
	}

	[Fact]
	public void CureResearchCompletesTheCureWhichThenCuresTheInfected()
	{
		// Once noticed, a country with a full medical budget (20) researches a quarter of it at
		// no priority: 5 points a day against a requirement of 100, so the cure is out on day 20.
		SPDiseaseData d = new SPDiseaseData();
		d.diseaseNoticed = true;
		d.cureRequirements = 100f;
		SPCountryData c = NewCountry(1000000L);
		SPLocalDiseaseData ld = Infected(c, 1000L);

		for (int day = 1; day <= 19; day++)
		{
			Day(d, c, ld);
			Assert.Equal(day * 5f / 100f, d.cureCompletePercent, 4);
			Assert.False(d.cureFlag);
		}
		Day(d, c, ld);
		Assert.True(d.cureFlag);
		Assert.Equal(1f, d.cureCompletePercent);

		long infectedAtCure = ld.controlledInfected;
		for (int day = 0; day < 90; day++)
		{
			Day(d, c, ld);
		}
		Assert.Equal(1f, ld.cureRollout);
		Assert.True(ld.controlledInfected < infectedAtCure / 10, ld.controlledInfected + " of " + infectedAtCure + " still infected");
		Assert.True(c.healthyRecoveredPopulation > 0L);
	}

	[Fact]
	public void OnceTheTruthIsOutFakeNewsBelieversAreInformedAtTheirTypesRate()
	{
		// With the cure fully rolled out, half the believers a day instead of a disease's tenth.
		SPDiseaseData d = new SPDiseaseData();
		d.isFakeNews = true;
		d.fakeNewsInformDropPercent = 0.5f;
		d.cureFlag = true;
		SPCountryData c = NewCountry(1000000L);
		c.medicalBudget = 0f;
		SPLocalDiseaseData ld = Infected(c, 100000L);
		ld.cureRollout = 1f;
		Day(d, c, ld);
		Assert.InRange(ld.controlledInfected, 45000L, 55000L);
	}
}
