using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// World for two-player versus: MPDisease and MPCountry, the shared evolution history for the end
/// screen, the nexus finds, and the versus end of game. The diseases take turns updating first.
/// </summary>
public class MPWorld : World
{
	/// <summary>Every evolution, devolution and ability use of both diseases, in order (MultiplayerEndScreen).</summary>
	[NonSerialized]
	public List<History> allHistory = new List<History>();

	/// <summary>Nexus finds since the game last showed them: the disease that found the other's start country, and where.</summary>
	[NonSerialized]
	public Dictionary<Disease, Country> updatedNexuses = new Dictionary<Disease, Country>();

	/// <summary>Countries each disease has found the other's nexus in, so each find gives one bubble.</summary>
	private readonly Dictionary<Disease, HashSet<Country>> nexusFinds = new Dictionary<Disease, HashSet<Country>>();

	/// <summary>The world's population as a float, so the shares computed from it are not whole-number divisions.</summary>
	public new float totalPopulation
	{
		get { return base.totalPopulation; }
	}

	public override Disease CreateDisease()
	{
		return new MPDisease();
	}

	public override Country CreateCountry()
	{
		return new MPCountry();
	}

	/// <summary>
	/// The disease infected a country that is the other disease's start country: it gets a nexus
	/// bubble there to smash (once per country), and the find is kept for the interface.
	/// </summary>
	public void UpdateNexus(Disease disease, Country country)
	{
		HashSet<Country> found;
		if (!nexusFinds.TryGetValue(disease, out found))
		{
			found = new HashSet<Country>();
			nexusFinds[disease] = found;
		}
		if (!found.Add(country))
		{
			return;
		}
		updatedNexuses[disease] = country;
		BonusIcon bubble = new BonusIcon(disease, country, BonusIcon.EBonusIconType.NEXUS_FOUND);
		bubble.disableAutoHide = true;
		AddBonusIcon(bubble);
	}

	/// <summary>
	/// Picks the cure countries and hands the records to the versus library (PlagueExternalMP):
	/// the diseases by id, the countries by number and the local diseases disease-major (disease
	/// id * country count + country number), as CoopWorld does. The traits chosen before the
	/// records were registered (MPDisease.EvolveTech's preload) are evolved now, free.
	/// </summary>
	public override void StartSimulation()
	{
		base.StartSimulation();
		MPDiseaseData[] diseasesData = new MPDiseaseData[diseases.Count];
		MPCountryData[] countriesData = new MPCountryData[countries.Count];
		MPLocalDiseaseData[] localDiseaseData = new MPLocalDiseaseData[diseases.Count * countries.Count];
		for (int i = 0; i < diseases.Count; i++)
		{
			MPDisease d = (MPDisease)diseases[i];
			diseasesData[i] = d.mData;
			for (int j = 0; j < countries.Count; j++)
			{
				countriesData[j] = ((MPCountry)countries[j]).mData;
				localDiseaseData[i * countries.Count + j] = ((MPLocalDisease)d.GetLocalDisease(countries[j])).mData;
			}
		}
		MPDiseaseExternal.SetDiseases(diseasesData);
		MPDiseaseExternal.SetCountries(countriesData);
		MPDiseaseExternal.SetLocalDiseases(localDiseaseData);
		for (int i = 0; i < diseases.Count; i++)
		{
			List<Technology> preload = diseases[i].preload;
			diseases[i].preload = new List<Technology>();
			for (int j = 0; j < preload.Count; j++)
			{
				diseases[i].ApplyEvolveTech(preload[j], true);
			}
		}
	}

	/// <summary>
	/// One versus turn: after the end check, both diseases update (the first one alternating by
	/// turn), then every country with its government actions.
	/// </summary>
	public override void DoGameUpdate(int turn)
	{
		DiseaseTurn = turn;
		if (CheckWinner())
		{
			return;
		}
		for (int i = 0; i < diseases.Count; i++)
		{
			Disease disease = diseases[(i + DiseaseTurn) % diseases.Count];
			disease.turnNumber = DiseaseTurn;
			disease.recentEventCounter++;
			disease.GameUpdate();
		}
		for (int i = 0; i < countries.Count; i++)
		{
			countries[i].GameUpdate();
			CheckGovernmentActions(countries[i]);
		}
	}

	/// <summary>
	/// Judged after turn 10. A disease with nobody infected left is out (cured when its cure was
	/// found). The game ends when one is out, the other winning; when both are out, a draw; or when
	/// nobody healthy is left, won by the disease that infected and killed more people (equal:
	/// a draw). A draw has no winner.
	/// </summary>
	public bool CheckWinner()
	{
		if (DiseaseTurn <= 10 || diseases.Count < 2)
		{
			return false;
		}
		Disease first = diseases[0];
		Disease second = diseases[1];
		bool firstOut = first.totalInfected < 1;
		bool secondOut = second.totalInfected < 1;
		bool over = false;
		Disease newWinner = null;
		if (firstOut || secondOut)
		{
			over = true;
			if (firstOut != secondOut)
			{
				newWinner = firstOut ? second : first;
			}
			bool cured = (firstOut && first.cureFlag) || (secondOut && second.cureFlag);
			gameEndResult = cured ? IGame.EndGameResult.Cured : IGame.EndGameResult.Dead;
		}
		else if (GetTotalHealthy() < 1)
		{
			over = true;
			long firstScore = first.totalInfected + first.totalKilled;
			long secondScore = second.totalInfected + second.totalKilled;
			if (firstScore != secondScore)
			{
				newWinner = (firstScore > secondScore) ? first : second;
			}
			gameEndResult = IGame.EndGameResult.Dead;
		}
		if (!over)
		{
			return false;
		}
		winner = newWinner;
		gameWon = newWinner != null;
		if (gameEnded && turnsUntilGameEnd > 0)
		{
			turnsUntilGameEnd--;
		}
		gameEnded = true;
		return true;
	}

	public override void Clear()
	{
		base.Clear();
		MPDiseaseExternal.Cleanup();
		allHistory.Clear();
		updatedNexuses.Clear();
		nexusFinds.Clear();
	}
}
