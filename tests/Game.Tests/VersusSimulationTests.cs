using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The versus simulation's rules through the library's entry points (native/PlagueExternalMP.c),
/// on the records of a versus world the game set up (two diseases, the world's countries), with
/// the game's callbacks moving people; and the records' layout on both sides.
/// </summary>
public class VersusSimulationTests : MenuSession
{
	[DllImport("PlagueExternalMP")]
	private static extern int RecordSize(int record);

	[DllImport("PlagueExternalMP")]
	private static extern int RecordFieldOffset(int record, string name);

	private readonly MPDisease first;
	private readonly MPDisease second;

	/// <summary>A versus world as the game makes it, its simulation started (the records registered).</summary>
	public VersusSimulationTests()
	{
		CGameManager.InitialiseGame(IGame.GameType.VersusMP);
		CGameManager.game.CreateGame(null, Disease.EDiseaseType.BACTERIA);
		first = (MPDisease)CGameManager.game.AddDisease("First", Disease.EDiseaseType.BACTERIA, null, 0);
		second = (MPDisease)CGameManager.game.AddDisease("Second", Disease.EDiseaseType.BACTERIA, null, 0);
		World.instance.StartSimulation();
		UnityEngine.Random.InitState(20261214);
	}

	private static MPCountry CountryOf(string id)
	{
		return (MPCountry)World.instance.GetCountry(id);
	}

	private static MPLocalDisease Local(Disease d, global::Country c)
	{
		return (MPLocalDisease)d.GetLocalDisease(c);
	}

	/// <summary>Both passes of a disease in the country, as MPLocalDisease.GameUpdate makes them.</summary>
	private static void CountryDay(MPDisease d, MPCountry c)
	{
		MPLocalDiseaseExternal.LocalDiseaseUpdate(Local(d, c).mData, c.mData, d.mData);
		MPLocalDiseaseExternal.LocalDiseaseUpdateSecond(Local(d, c).mData, c.mData, d.mData);
	}

	[Fact]
	public void RecordsHaveTheSameLayoutInCAndCSharp()
	{
		Type[] records = { typeof(MPDiseaseData), typeof(MPLocalDiseaseData), typeof(MPCountryData) };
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
	public void TwoDiseasesCompeteForACountryAndTheStrongerTakesOverThePeopleBothCarry()
	{
		MPCountry usa = CountryOf("usa");
		long original = usa.originalPopulation;
		usa.TransferPopulation(100000000, global::Country.EPopulationType.HEALTHY, first, global::Country.EPopulationType.INFECTED);
		usa.TransferPopulation(100000000, global::Country.EPopulationType.HEALTHY, second, global::Country.EPopulationType.INFECTED);
		first.globalInfectiousness = 10f;
		first.globalSeverity = 5f;

		CountryDay(first, usa);
		CountryDay(second, usa);

		// The more infectious disease takes more of the healthy, and more of the other's people.
		Assert.True(Local(first, usa).mData.H2I > 2 * Local(second, usa).mData.H2I, Local(first, usa).mData.H2I + " vs " + Local(second, usa).mData.H2I);
		Assert.True(Local(first, usa).uncontrolledInfected > Local(second, usa).uncontrolledInfected, Local(first, usa).uncontrolledInfected + " vs " + Local(second, usa).uncontrolledInfected);
		for (int day = 0; day < 10; day++)
		{
			CountryDay(first, usa);
			CountryDay(second, usa);
		}
		// It takes over the people both carry: the other's own infected fall below where they began.
		Assert.True(Local(second, usa).controlledInfected < 100000000, Local(second, usa).controlledInfected + " vs " + Local(first, usa).controlledInfected);
		Assert.True(Local(second, usa).uncontrolledInfected > 0);
		Assert.True(Local(second, usa).uncontrolledInfected <= Local(first, usa).controlledInfected);
		Assert.Equal(Local(first, usa).controlledInfected + Local(second, usa).controlledInfected, usa.totalInfected);
		Assert.Equal(original, usa.healthyPopulation + usa.totalInfected + usa.deadPopulation);
	}

	[Fact]
	public void TheDiseaseCrossesALandBorderFromAnInfectedNeighbourUnlessItIsClosed()
	{
		MPCountry usa = CountryOf("usa");
		MPCountry canada = CountryOf("canada");
		MPCountry mexico = CountryOf("mexico");
		usa.TransferPopulation(usa.originalPopulation * 0.6, global::Country.EPopulationType.HEALTHY, first, global::Country.EPopulationType.INFECTED);
		first.landTransmission = 1f;

		// The neighbour's infected share (0.6) times 1 + land transmission: certain.
		Assert.True(MPLocalDiseaseExternal.LandTransfer(first.mData, Local(first, canada).mData, canada.mData, Local(first, usa).mData, usa.mData, 1.0));
		Assert.False(MPLocalDiseaseExternal.LandTransfer(first.mData, Local(first, canada).mData, canada.mData, Local(first, mexico).mData, mexico.mData, 1.0));
		Assert.False(MPLocalDiseaseExternal.LandTransfer(second.mData, Local(second, canada).mData, canada.mData, Local(second, usa).mData, usa.mData, 1.0));
		canada.borderStatus = false;
		Assert.False(MPLocalDiseaseExternal.LandTransfer(first.mData, Local(first, canada).mData, canada.mData, Local(first, usa).mData, usa.mData, 1.0));
	}

	[Fact]
	public void ResearchFindsEachDiseasesOwnCureWhichThenCuresOnlyItsInfected()
	{
		MPCountry usa = CountryOf("usa");
		usa.TransferPopulation(1000000, global::Country.EPopulationType.HEALTHY, first, global::Country.EPopulationType.INFECTED);
		usa.TransferPopulation(1000000, global::Country.EPopulationType.HEALTHY, second, global::Country.EPopulationType.INFECTED);
		first.diseaseNoticed = true;
		first.cureRequirementBase = 200000f;
		long total = (long)((MPWorld)World.instance).totalPopulation;

		int days = 0;
		while (!first.cureFlag && days++ < 20)
		{
			MPDiseaseExternal.DiseaseUpdate(first.mData, total);
			foreach (global::Country c in World.instance.countries)
			{
				MPLocalDiseaseExternal.LocalDiseaseUpdate(Local(first, c).mData, ((MPCountry)c).mData, first.mData);
			}
			MPDiseaseExternal.DiseasePostLocalUpdate(first.mData, total, usa.totalInfected);
		}
		// The world's countries research a quarter of their medical budgets (165 points) * 1000 a
		// day: 41250 of 200000.
		Assert.True(first.cureFlag, "cure at " + first.cureCompletePercent);
		Assert.Equal(5, days);
		Assert.False(second.cureFlag);

		long secondBefore = Local(second, usa).controlledInfected;
		for (int day = 0; day < 40; day++)
		{
			CountryDay(first, usa);
		}
		Assert.True(Local(first, usa).controlledInfected < 1000000 / 2, "still " + Local(first, usa).controlledInfected);
		Assert.Equal(secondBefore, Local(second, usa).controlledInfected);
	}
}
