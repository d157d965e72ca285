using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>The multiplayer records of a player: games started, left and finished, and ratings.</summary>
public abstract partial class IPlayerInfo
{
	/// <summary>Counts a co-op game as started: games played and games with the disease type.</summary>
	public virtual void RegisterCooperativeGameStart(CoopDisease myDisease, int opponentRating)
	{
		playerStats.MP_Coop_GamesPlayed++;
		AddToStat("MP_Coop_Disease_" + myDisease.diseaseType.ToString(), 1);
		registeredGameDisease = myDisease.diseaseType;
		registeredGameIsCoop = true;
	}

	/// <summary>Counts a versus game as started: games played and games with the disease type.</summary>
	public virtual void RegisterMultiplayerGameStart(MPDisease myDisease, int opponentRating, bool isRatingGame)
	{
		playerStats.MP_GamesPlayed++;
		AddToStat("MP_Disease_" + myDisease.diseaseType.ToString(), 1);
		registeredGameDisease = myDisease.diseaseType;
		registeredGameIsCoop = false;
	}

	/// <summary>
	/// The started game ended without a valid result (desync, early disconnect): the counts its
	/// Register call made are taken back, and a rating game changes no rating.
	/// </summary>
	public virtual void ProcessInvalidGame(bool isRatingGame)
	{
		if (registeredGameDisease == null)
		{
			return;
		}
		if (registeredGameIsCoop)
		{
			playerStats.MP_Coop_GamesPlayed = Mathf.Max(0, playerStats.MP_Coop_GamesPlayed - 1);
			AddToStat("MP_Coop_Disease_" + registeredGameDisease.Value.ToString(), -1);
		}
		else
		{
			playerStats.MP_GamesPlayed = Mathf.Max(0, playerStats.MP_GamesPlayed - 1);
			AddToStat("MP_Disease_" + registeredGameDisease.Value.ToString(), -1);
		}
		registeredGameDisease = null;
	}

	/// <summary>
	/// Records the result of a versus game: completed, won (with the disease, or unranked) or drawn.
	/// A rating game moves the rating against the opponent's (Elo, factor 32: a draw scores half).
	/// </summary>
	public virtual void ProcessMultiplayerGameResult(Disease disease, MultiplayerGame.ResultType resultType, int opponentRating, bool isRatingGame)
	{
		registeredGameDisease = null;
		playerStats.MP_GamesCompleted++;
		float score;
		switch (resultType)
		{
			case MultiplayerGame.ResultType.WIN:
				score = 1f;
				playerStats.MP_GamesWon++;
				if (!isRatingGame)
				{
					playerStats.MP_UnrankedGamesWon++;
				}
				if (disease != null)
				{
					AddToStat("MP_Wins_Disease_" + disease.diseaseType.ToString(), 1);
				}
				break;
			case MultiplayerGame.ResultType.DRAW:
				score = 0.5f;
				playerStats.MP_GamesDrawn++;
				break;
			default:
				score = 0f;
				break;
		}
		if (isRatingGame)
		{
			int rating = (playerStats.MP_Rating > 0) ? playerStats.MP_Rating : PlayerStatsDefault.DEFAULT_MP_RATING;
			float expected = 1f / (1f + Mathf.Pow(10f, (((opponentRating > 0) ? opponentRating : PlayerStatsDefault.DEFAULT_MP_RATING) - rating) / 400f));
			UpdateMultiplayerRating(rating + Mathf.RoundToInt(32f * (score - expected)));
		}
	}

	/// <summary>Sets the versus rating; the highest rating follows it up.</summary>
	protected virtual void UpdateMultiplayerRating(int newRating)
	{
		playerStats.MP_Rating = newRating;
		if (newRating > playerStats.MP_HighestRating)
		{
			playerStats.MP_HighestRating = newRating;
		}
	}

	private int GetCoopBestScore(int difficulty)
	{
		FieldInfo field = typeof(PlayerStats).GetField("MP_Coop_BestScore_v4_" + difficulty.ToString());
		return (field != null && field.FieldType == typeof(int)) ? (int)field.GetValue(playerStats) : 0;
	}

	/// <summary>Adds to an int PlayerStats field by name (per-disease counts exist for some types only), never below 0.</summary>
	private void AddToStat(string fieldName, int change)
	{
		FieldInfo field = typeof(PlayerStats).GetField(fieldName);
		if (field != null && field.FieldType == typeof(int))
		{
			field.SetValue(playerStats, Mathf.Max(0, (int)field.GetValue(playerStats) + change));
		}
	}
}
