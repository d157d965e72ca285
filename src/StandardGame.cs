using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The single-player game (classic, speed run, scenarios, tutorials and cure mode): one SPDisease
/// for the local player in an SPWorld. Popping the start bubble picks the start country and starts
/// the game; with the double strain cheat the second pick starts it.
/// </summary>
public class StandardGame : IGame
{
	public override World CreateWorld()
	{
		return new SPWorld();
	}

	public override bool ChooseCountry(string countryID, bool isTimeout = false)
	{
		Disease disease = GetMyDisease();
		if (world == null || disease == null || gameState == GameState.InProgress)
		{
			return false;
		}
		bool doubleStrain = disease.HasCheat(Disease.ECheatType.DOUBLE_STRAIN);
		if (disease.nexus == null)
		{
			if (!base.ChooseCountry(countryID, isTimeout))
			{
				return false;
			}
			if (doubleStrain && disease.secondNexus == null)
			{
				// The start waits for the second country.
				return true;
			}
		}
		else if (doubleStrain && disease.secondNexus == null)
		{
			Country second = FindStartCountry(countryID);
			if (second == null || second == disease.nexus)
			{
				return false;
			}
			disease.secondNexus = second;
			if (!world.nexusCountries.Contains(second))
			{
				world.nexusCountries.Add(second);
			}
			if (disease.GetLocalDisease(second).allInfected < 1)
			{
				second.TransferPopulation(1.0, Country.EPopulationType.HEALTHY, disease, Country.EPopulationType.INFECTED);
			}
		}
		StartGame();
		return true;
	}

	/// <summary>
	/// The player's lifetime stats, and for a win: the disease's (or cure's, or scenario's) best
	/// difficulty, the cheats' progress, the next disease, a new gene and the cheat sets earned.
	/// </summary>
	protected override void RecordGameResult(Disease disease, CUIManager.Unlock unlock)
	{
		IPlayerInfo player = CGameManager.localPlayerInfo;
		if (player == null || disease == null || CGameManager.IsTutorialGame)
		{
			return;
		}
		PlayerStats stats = player.playerStats;
		stats.SP_Lifetime_Infected += disease.accumulatedInfections;
		stats.SP_Lifetime_Killed += disease.totalKilled;
		stats.SP_Lifetime_Cured += disease.accumulatedCures;
		stats.SP_Lifetime_Zombies += disease.totalZombie;
		stats.SP_Lifetime_Apes += disease.GetCurrentTotalInfectedApes();
		stats.SP_Lifetime_DNA_Spent += disease.evoPointsSpent;
		stats.SP_Lifetime_Bubbles_Popped += disease.bubblesPopped;
		CountGameFor(stats, disease);

		int gameDuration = GetGameTime();
		int difficulty = (int)Difficulty;
		if (!world.gameWon)
		{
			stats.SP_Quickest_Loss = stats.SP_Quickest_Loss > 0 ? Mathf.Min(gameDuration, stats.SP_Quickest_Loss) : gameDuration;
			return;
		}

		stats.SP_Lifetime_Games_Won++;
		stats.SP_Quickest_Win = stats.SP_Quickest_Win > 0 ? Mathf.Min(gameDuration, stats.SP_Quickest_Win) : gameDuration;

		if (CGameManager.IsCureGame)
		{
			if (difficulty > player.GetCureCompletion(disease.cureScenario))
			{
				player.SetCureCompletion(disease.cureScenario, difficulty);
			}
		}
		else if (CurrentLoadedScenario != null && CurrentLoadedScenario.scenarioInformation != null)
		{
			ScenarioInformation info = CurrentLoadedScenario.scenarioInformation;
			if (player.GetScenarioDiseaseRating(info, difficulty, disease.diseaseType) < 1)
			{
				player.SetScenarioRating(info, difficulty, disease.diseaseType, 1);
			}
		}
		else if (difficulty > player.GetDiseaseCompletion(disease.diseaseType))
		{
			player.SetDiseaseCompletion(disease.diseaseType, difficulty);
		}

		foreach (Disease.ECheatType cheat in cheatsUsed)
		{
			player.UpdateCheatProgress(cheat, difficulty, disease.diseaseType);
		}

		// A classic win opens the next disease in the list.
		if (CGameManager.gameType == GameType.Classic)
		{
			foreach (Disease.EDiseaseType type in CGameManager.ActiveDiseases)
			{
				if (!player.GetDiseaseUnlocked(type))
				{
					player.SetDiseaseUnlocked(type);
					unlock.disease = type;
					break;
				}
			}
		}

		// The new gene is one that the won mode's gene slots offer.
		List<Gene.EGeneCategory> offered = new List<Gene.EGeneCategory>(CGSGeneSubScreen.GetCategories(disease.diseaseType));
		List<Gene> lockedGenes = availableGenes.FindAll(g => !player.GetGeneUnlocked(g) && offered.Contains(g.geneCategory));
		if (lockedGenes.Count > 0)
		{
			Gene gene = lockedGenes[Random.Range(0, lockedGenes.Count)];
			player.SetGeneUnlocked(gene);
			unlock.gene = gene;
		}

		// Winning on the harder difficulties opens the cheat sets.
		if (CGameManager.IsCureGame)
		{
			player.SetIntStat("UNLOCK_CURE_CHEATS", 1);
			if (difficulty >= 2)
			{
				player.SetIntStat("UNLOCK_CURE_MEGA_CHEATS", 1);
			}
		}
		else
		{
			if (difficulty >= 2)
			{
				player.SetIntStat("UNLOCK_BRUTAL_CHEATS", 1);
			}
			if (difficulty >= 3)
			{
				player.SetIntStat("UNLOCK_MEGA_CHEATS", 1);
			}
		}
	}

	/// <summary>One more game for the disease type, the start country and each gene (the SP_ stats named after them).</summary>
	private static void CountGameFor(PlayerStats stats, Disease disease)
	{
		List<string> names = new List<string>();
		names.Add("SP_DISEASE_" + disease.diseaseType);
		if (disease.nexus != null)
		{
			names.Add("SP_Start_Country_" + disease.nexus.id);
		}
		if (disease.genes != null)
		{
			foreach (Gene gene in disease.genes)
			{
				if (gene != null)
				{
					names.Add("SP_GENE_" + gene.id);
				}
			}
		}
		foreach (string name in names)
		{
			FieldInfo field = typeof(PlayerStats).GetField(name);
			if (field != null && field.FieldType == typeof(int))
			{
				field.SetValue(stats, (int)field.GetValue(stats) + 1);
			}
		}
	}
}
