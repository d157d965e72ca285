using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The player's genes, scenario ratings and stars, and multiplayer unlocks, ratings and game
/// records. Unlocks and ratings are named int stats like the rest of IPlayerInfo; game counts and
/// ratings are the PlayerStats fields the platform stores with the player's stats.
/// </summary>
public abstract partial class IPlayerInfo
{
	/// <summary>Stars a scenario gives: one per objective, earned by the rating (1 to 3) of a win.</summary>
	public const int ScenarioStarCount = 3;

	/// <summary>Difficulties a scenario is rated on (0 casual to 3 mega brutal).</summary>
	public const int ScenarioDifficultyCount = 4;

	/// <summary>Co-op best scores start at this value: no win yet.</summary>
	public const int NoCoopBestScore = 999999;

	/// <summary>The disease of the versus or co-op game counted by the last Register call, until the game is settled.</summary>
	private Disease.EDiseaseType? registeredGameDisease;

	private bool registeredGameIsCoop;

	#region Genes
	public virtual bool GetGeneUnlocked(Gene gene)
	{
		return GetIntStat("GENE_" + gene.id) > 0;
	}

	public virtual void SetGeneUnlocked(Gene gene)
	{
		SetIntStat("GENE_" + gene.id, 1);
	}

	public virtual bool GetMP_Coop_GeneUnlocked(Gene gene)
	{
		return GetIntStat("GENE_Coop_" + gene.id) > 0;
	}

	public virtual void SetMP_Coop_GeneUnlocked(Gene gene)
	{
		SetIntStat("GENE_Coop_" + gene.id, 1);
	}
	#endregion

	#region Multiplayer diseases
	/// <summary>Bacteria is always open in co-op; the others are unlocked by "UNLOCK_MP_Coop_&lt;type&gt;" (set by wins).</summary>
	public virtual bool GetMP_Coop_DiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		if (diseaseType == Disease.EDiseaseType.BACTERIA)
		{
			return true;
		}
		return GetIntStat("UNLOCK_MP_Coop_" + diseaseType.ToString()) != 0;
	}

	/// <summary>Bacteria is always open in versus; the others are unlocked by "UNLOCK_MP_&lt;type&gt;".</summary>
	public virtual bool GetMP_VS_DiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		if (diseaseType == Disease.EDiseaseType.BACTERIA)
		{
			return true;
		}
		return GetIntStat("UNLOCK_MP_" + diseaseType.ToString()) != 0;
	}
	#endregion

	#region Scenarios
	/// <summary>The highest difficulty any disease won the scenario on, -1 if none.</summary>
	public virtual int GetScenarioDiseaseCompletion(ScenarioInformation scenarioInformation, Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("ScenarioDiseaseCompletion_" + scenarioInformation.scenTitle + "_" + diseaseType.ToString(), -1);
	}

	/// <summary>The best rating (stars) the disease type got in the scenario on that difficulty, 0 if none.</summary>
	public virtual int GetScenarioDiseaseRating(ScenarioInformation scenarioInformation, int difficulty, Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("ScenarioDiseaseRating_" + scenarioInformation.scenTitle + "_" + difficulty.ToString() + "_" + diseaseType.ToString());
	}

	/// <summary>The best rating (stars) of any disease in the scenario on that difficulty, 0 if none.</summary>
	public virtual int GetScenarioRating(ScenarioInformation scenarioInformation, int difficulty)
	{
		return GetIntStat("ScenarioRating_" + scenarioInformation.scenTitle + "_" + difficulty.ToString());
	}

	/// <summary>Records a scenario win: ratings only rise, and the disease's completion keeps the highest difficulty.</summary>
	public virtual void SetScenarioRating(ScenarioInformation scenarioInformation, int difficulty, Disease.EDiseaseType diseaseType, int rating)
	{
		string key = "ScenarioRating_" + scenarioInformation.scenTitle + "_" + difficulty.ToString();
		if (rating > GetIntStat(key))
		{
			SetIntStat(key, rating);
		}
		key = "ScenarioDiseaseRating_" + scenarioInformation.scenTitle + "_" + difficulty.ToString() + "_" + diseaseType.ToString();
		if (rating > GetIntStat(key))
		{
			SetIntStat(key, rating);
		}
		key = "ScenarioDiseaseCompletion_" + scenarioInformation.scenTitle + "_" + diseaseType.ToString();
		if (difficulty > GetIntStat(key, -1))
		{
			SetIntStat(key, difficulty);
		}
	}

	/// <summary>
	/// The scenario's stars, whatever the disease: for each star (objective), the highest difficulty
	/// it was earned on, or -1. E.g. a 2-star win on normal and a 1-star win on brutal give 2, 1, -1.
	/// </summary>
	public List<int> GetScenarioStars(ScenarioInformation scenarioInformation)
	{
		int[] ratings = new int[ScenarioDifficultyCount];
		for (int difficulty = 0; difficulty < ScenarioDifficultyCount; difficulty++)
		{
			ratings[difficulty] = GetScenarioRating(scenarioInformation, difficulty);
		}
		return new List<int>(StarsFromRatings(ratings));
	}

	/// <summary>The scenario's stars for one disease type, as GetScenarioStars(scenario).</summary>
	public int[] GetScenarioStars(ScenarioInformation scenarioInformation, Disease.EDiseaseType diseaseType)
	{
		int[] ratings = new int[ScenarioDifficultyCount];
		for (int difficulty = 0; difficulty < ScenarioDifficultyCount; difficulty++)
		{
			ratings[difficulty] = GetScenarioDiseaseRating(scenarioInformation, difficulty, diseaseType);
		}
		return StarsFromRatings(ratings);
	}

	private static int[] StarsFromRatings(int[] ratingByDifficulty)
	{
		int[] stars = new int[ScenarioStarCount];
		for (int star = 0; star < ScenarioStarCount; star++)
		{
			stars[star] = -1;
			for (int difficulty = 0; difficulty < ratingByDifficulty.Length; difficulty++)
			{
				if (ratingByDifficulty[difficulty] > star)
				{
					stars[star] = difficulty;
				}
			}
		}
		return stars;
	}

	/// <summary>
	/// Cheat and scenario completion are named stats, read from the platform with the other stats;
	/// a platform that keeps them elsewhere reads them here.
	/// </summary>
	public virtual void LoadMyCheatCompletion()
	{
	}

	/// <summary>See LoadMyCheatCompletion.</summary>
	public virtual void LoadMyScenarioCompletion()
	{
	}

	/// <summary>Cheat completion is stored with each SetIntStat; a platform that batches stores here.</summary>
	public virtual void SaveMyCheatCompletion()
	{
	}

	/// <summary>See SaveMyCheatCompletion.</summary>
	public virtual void SaveMyScenarioCompletion()
	{
	}
	#endregion

	#region Multiplayer ratings and records
	/// <summary>
	/// The best result in the mode: the highest versus rating, or the fewest turns a co-op game on
	/// that difficulty was won in (0 when none was).
	/// </summary>
	public virtual int GetHighestMultiplayerRating(IGame.GameType gameType, int difficulty)
	{
		if (gameType == IGame.GameType.CoopMP)
		{
			int best = GetCoopBestScore(difficulty);
			return (best > 0 && best < NoCoopBestScore) ? best : 0;
		}
		return playerStats.MP_HighestRating;
	}

	/// <summary>
	/// The medal sprite of the best result in the mode, or "" when there is none. Versus: copper
	/// from any rating, silver from 1200, gold from 1400, mega from 1600. Co-op: a win on the
	/// difficulty gives its medal (casual copper, normal silver, brutal gold, mega brutal mega).
	/// </summary>
	public virtual string GetHighestMultiplayerBadge(IGame.GameType gameType, int difficulty)
	{
		int tier;
		if (gameType == IGame.GameType.CoopMP)
		{
			tier = (GetHighestMultiplayerRating(gameType, difficulty) > 0) ? Mathf.Clamp(difficulty, 0, 3) : -1;
		}
		else
		{
			int rating = GetHighestMultiplayerRating(gameType, difficulty);
			if (rating <= 0)
			{
				tier = -1;
			}
			else if (rating >= 1600)
			{
				tier = 3;
			}
			else if (rating >= 1400)
			{
				tier = 2;
			}
			else if (rating >= 1200)
			{
				tier = 1;
			}
			else
			{
				tier = 0;
			}
		}
		switch (tier)
		{
			case 0:
				return "Rating_Copper";
			case 1:
				return "Rating_Silver";
			case 2:
				return "Rating_Gold";
			case 3:
				return "Rating_Mega";
			default:
				return string.Empty;
		}
	}

	#endregion
}
