using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

/// <summary>
/// The co-op simulation's rules, through the library (native/PlagueExternalCoop) and its C#
/// binding (CoopDiseaseExternal, CoopLocalDiseaseExternal, CoopCountryExternal), on two diseases
/// and one country registered here; the people the library moves are recorded by the test's
/// transfer callback, which moves them as the game's does for one disease. The records' layout on
/// both sides.
/// </summary>
public class CoopSimulationTests : IDisposable
{
	[DllImport("PlagueExternalCoop")]
	private static extern int RecordSize(int record);

	[DllImport("PlagueExternalCoop")]
	private static extern int RecordFieldOffset(int record, string name);

	private readonly CoopDiseaseData[] diseases = { new CoopDiseaseData(), new CoopDiseaseData() };
	private readonly CoopCountryData country = new CoopCountryData();
	private readonly CoopLocalDiseaseData[] locals = { new CoopLocalDiseaseData(), new CoopLocalDiseaseData() };
	/// <summary>What the library asked for: "FROM>TO disease" or "attack disease", and the number.</summary>
	private readonly List<KeyValuePair<string, double>> calls = new List<KeyValuePair<string, double>>();
	private readonly CoopPluginManager.ExternalTransferPopulationProvider transfer;
	private readonly CoopPluginManager.ExternalLethalAttackProvider lethalAttack;

	public CoopSimulationTests()
	{
		UnityEngine.Random.InitState(20240601);
		CoopPluginManager.InitialisePluginCallbacks();
		transfer = Transfer;
		lethalAttack = (int countryNumber, double number, int diseaseID) => calls.Add(new KeyValuePair<string, double>("attack " + diseaseID, number));
		CoopPluginManager.SetTransferPopulationFunction(Marshal.GetFunctionPointerForDelegate(transfer));
		CoopPluginManager.SetLethalAttackFunction(Marshal.GetFunctionPointerForDelegate(lethalAttack));
		country.originalPopulation = 1000000L;
		country.healthyPopulation = 1000000L;
		country.medicalBudget = 20.0;
		country.publicOrder = 1.0;
		country.govActionsAllowed = true;
		country.airportStatus = true;
		country.borderStatus = true;
		for (int i = 0; i < 2; i++)
		{
			diseases[i].id = i;
			locals[i].diseaseID = i;
			CoopDiseaseExternal.DiseaseInitialise(diseases[i]);
		}
		CoopDiseaseExternal.SetDiseases(diseases);
		CoopDiseaseExternal.SetCountries(new CoopCountryData[] { country });
		CoopDiseaseExternal.SetLocalDiseases(locals);
	}

	public void Dispose()
	{
		CoopDiseaseExternal.Cleanup();
		CoopPluginManager.InitialisePluginCallbacks();
	}

	/// <summary>
	/// Moves whole people of one disease as asked, and records the call (from the infected: the
	/// share of the disease's infected asked for).
	/// </summary>
	private double Transfer(int countryNumber, double number, Country.EPopulationType from, int diseaseID, Country.EPopulationType to)
	{
		long people = (long)number;
		CoopLocalDiseaseData ld = locals[diseaseID];
		calls.Add(new KeyValuePair<string, double>(from + ">" + to + " " + diseaseID, from == Country.EPopulationType.INFECTED ? number / (ld._controlledInfected + ld.uncontrolledInfected) : number));
		if (from == Country.EPopulationType.HEALTHY)
		{
			country.healthyPopulation -= people;
		}
		else
		{
			ld._controlledInfected -= people;
		}
		if (to == Country.EPopulationType.DEAD)
		{
			country.deadPopulation += people;
			ld.killedPopulation += people;
		}
		else if (to == Country.EPopulationType.HEALTHY)
		{
			country.healthyPopulation += people;
		}
		else
		{
			ld._controlledInfected += people;
		}
		return 0.0;
	}

	private void Infect(int disease, long people)
	{
		locals[disease]._controlledInfected += people;
		locals[disease].prevInfected += people;
		country.healthyPopulation -= people;
	}

	private void Day(int disease)
	{
		CoopDiseaseExternal.DiseaseUpdate(diseases[disease], country.originalPopulation);
		CoopLocalDiseaseExternal.LocalDiseaseUpdate(locals[disease], country, diseases[disease]);
		CoopLocalDiseaseExternal.LocalDiseaseUpdateSecond(locals[disease], country, diseases[disease]);
		CoopDiseaseExternal.DiseasePostLocalUpdate(diseases[disease], country.originalPopulation, locals[0].controlledInfected + locals[1].controlledInfected, country.deadPopulation);
	}

	[Fact]
	public void RecordsHaveTheSameLayoutInCAndCSharp()
	{
		Type[] records = { typeof(CoopDiseaseData), typeof(CoopLocalDiseaseData), typeof(CoopCountryData) };
		for (int record = 0; record < records.Length; record++)
		{
			Assert.Equal(Marshal.SizeOf(records[record]), RecordSize(record));
			foreach (FieldInfo field in records[record].GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Assert.True((int)Marshal.OffsetOf(records[record], field.Name) == RecordFieldOffset(record, field.Name), records[record].Name + "." + field.Name);
			}
		}
		// The defeat flags reach the library as the ints behind them.
		diseases[0].isDefeated = true;
		Assert.Equal(1, diseases[0]._isDefeated);
	}

	[Fact]
	public void ADiseaseSpreadsIntoThePartnersInfectedButNotIntoItsOwn()
	{
		// 1000 infected at infectiousness 0 infect 1000 * 0.1 of the living they have not
		// infected: the partner's 500000 infected count among them.
		Infect(0, 1000L);
		Infect(1, 500000L);
		Day(0);
		Assert.Equal("HEALTHY>INFECTED 0", calls[0].Key);
		Assert.Equal(1000 * 0.1 * 999000 / 1000000, calls[0].Value, 6);

		// Once the disease has everyone alive, it spreads no further.
		calls.Clear();
		Infect(0, country.healthyPopulation);
		locals[0]._controlledInfected += locals[1]._controlledInfected;
		locals[1]._controlledInfected = 0L;
		Day(0);
		Assert.DoesNotContain(calls, c => c.Key == "HEALTHY>INFECTED 0");
	}

	[Fact]
	public void TheInfectedDieOfLethalityAndTheSharedOnesOfTheLethalAttack()
	{
		// Lethality 5 kills 1% of the infected a day.
		diseases[0].globalLethality = 5.0;
		Infect(0, 10000L);
		Day(0);
		Assert.Equal(0.01, calls.Find(c => c.Key == "INFECTED>DEAD 0").Value, 6);
		Assert.DoesNotContain(calls, c => c.Key == "attack 0");

		// People the partner controls and this disease also carries die of both.
		calls.Clear();
		locals[0].uncontrolledInfected = 2000L;
		Day(0);
		Assert.Contains(calls, c => c.Key == "attack 0" && c.Value > 0.0);
	}

	[Fact]
	public void TheCureGoesToTheDiseaseTheResearchFocusesOnAndThenCuresItsInfected()
	{
		// Both noticed; the countries' research against the first disease is all of it, against
		// the second half of it.
		for (int i = 0; i < 2; i++)
		{
			diseases[i].diseaseNoticed = true;
			Infect(i, 1000L);
		}
		diseases[0].researchFocusMod = 1.0;
		diseases[1].researchFocusMod = 0.0;
		Day(0);
		Day(1);
		Assert.True(diseases[0].globalCureResearchThisTurn > 0.0);
		Assert.Equal(diseases[0].globalCureResearchThisTurn / 2.0, diseases[1].globalCureResearchThisTurn, 6);

		// The cure is out once research meets the requirement; then it cures the infected.
		diseases[0].cureRequirements = diseases[0].globalCureResearch + 1.0;
		Day(0);
		Assert.True(diseases[0].cureFlag);
		Assert.False(diseases[1].cureFlag);
		calls.Clear();
		Day(0);
		Assert.Contains(calls, c => c.Key == "INFECTED>HEALTHY 0" && c.Value > 0.0);
	}

	[Fact]
	public void DnaIsPaidInWholePointsForTheDaysInfectionsAndCorpses()
	{
		// A tenth of the world infected pays 6 points, a tenth killed 3 more.
		Infect(0, 100000L);
		locals[0].prevInfected = 0L;
		CoopDiseaseExternal.SetEvoPoints(diseases[0], 10);
		CoopDiseaseExternal.DiseasePostLocalUpdate(diseases[0], country.originalPopulation, 100000L, 0L);
		Assert.Equal(16, diseases[0].evoPoints);
		locals[0]._controlledInfected -= 100000L;
		locals[0].killedPopulation += 100000L;
		CoopDiseaseExternal.DiseasePostLocalUpdate(diseases[0], country.originalPopulation, 0L, 100000L);
		Assert.Equal(19, diseases[0].evoPoints);
		Assert.Equal(1.0, diseases[0].corpseIncome);
		Assert.True(CoopDiseaseExternal.CheckEvo(diseases[0]));

		// Points or turns written past the library are caught.
		diseases[0]._evoPoints += 100;
		Assert.False(CoopDiseaseExternal.CheckEvo(diseases[0]));
		CoopDiseaseExternal.SetTurn(diseases[0], 5);
		Assert.True(CoopDiseaseExternal.CheckTurn(diseases[0]));
		diseases[0]._turnNumber = 6;
		Assert.False(CoopDiseaseExternal.CheckTurn(diseases[0]));
	}

	[Fact]
	public void PublicOrderFallsWithTheUnrestAndTheGovernmentClosesAirportsAndBorders()
	{
		// A quarter of the country dead: unrest 0.5, order moves a fifth of the way there.
		locals[0].deadPercent = 0.25;
		double effect = CoopCountryExternal.GetPublicOrderEffect(locals[0]);
		Assert.Equal(0.5, effect, 6);
		CoopCountryExternal.UpdatePublicOrder(country, effect, 1.0);
		Assert.Equal(0.9, country.publicOrder, 6);

		// A local priority past 50 closes the airport, past 70 the border; land spread then stops.
		locals[1].localPriority = 80.0;
		CoopCountryExternal.UpdatePublicOrder(country, 0.0, 1.0);
		Assert.False(country.airportStatus);
		Assert.False(country.borderStatus);
		Assert.True(country.govLocalInfectiousness < 0.0);
		CoopCountryData neighbour = new CoopCountryData();
		neighbour.countryNumber = 1;
		neighbour.totalInfected = 1000L;
		neighbour.borderStatus = true;
		CoopLocalDiseaseData infectedAll = new CoopLocalDiseaseData();
		infectedAll._controlledInfected = 1000L;
		Assert.False(LandTransfer(neighbour, infectedAll, 1.0));
		diseases[0].closedBordersSpreadEnhance = true;
		Assert.True(LandTransfer(neighbour, infectedAll, 100.0));
	}

	/// <summary>Whether the first disease crosses into the country from a neighbour all infected.</summary>
	private bool LandTransfer(CoopCountryData neighbour, CoopLocalDiseaseData neighbourLd, double landRoutesMult)
	{
		GCHandle c = GCHandle.Alloc(neighbour, GCHandleType.Pinned);
		GCHandle ld = GCHandle.Alloc(neighbourLd, GCHandleType.Pinned);
		try
		{
			return CoopLocalDiseaseExternal.LandTransfer(CoopDiseaseExternal.diseasePointers[0], CoopDiseaseExternal.localDiseasePointers[0], CoopDiseaseExternal.countryPointers[0], ld.AddrOfPinnedObject(), c.AddrOfPinnedObject(), landRoutesMult) > 0;
		}
		finally
		{
			c.Free();
			ld.Free();
		}
	}
}
