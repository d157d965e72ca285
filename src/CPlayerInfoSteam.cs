/*
 * Wraps one Steam user as the game's player info. Stat reads use the signed-in user's own stats
 * when steamID is theirs, otherwise the stats Steam holds for that user; a stat Steam does not
 * report reads as 0. Every write and achievement call acts on the signed-in user and is followed
 * by StoreStats.
 */
using System;
using Steamworks;
using UnityEngine;

/// <summary>
/// A player on Steam. The local player's named stats and achievements are Steam user stats;
/// a connected player's come from the stats Steam sends for that user.
/// </summary>
[Serializable]
public class CPlayerInfoSteam : IPlayerInfo
{
	public CSteamID steamID;

	public string countryCode;

	public bool isOnline;

	public bool isInGame;

	public string playerStatus;

	public override string PlayerID
	{
		get { return steamID.ToString(); }
	}

	/// <summary>
	/// Decides whether the reads below use the signed-in user's stat calls or the per-user calls
	/// for steamID.
	/// </summary>
	private bool IsLocal
	{
		get { return steamID == SteamUser.GetSteamID(); }
	}

	protected override bool TryGetIntStat(string statName, out int value)
	{
		return IsLocal ? SteamUserStats.GetStat(statName, out value) : SteamUserStats.GetUserStat(steamID, statName, out value);
	}

	public override int GetIntStat(string statName)
	{
		return GetIntStat(statName, 0);
	}

	public override void SetIntStat(string statName, int value)
	{
		// This sets the signed-in user's stat whatever steamID holds, and StoreStats then sends it
		// to Steam.
		SteamUserStats.SetStat(statName, value);
		SteamUserStats.StoreStats();
	}

	public override float GetFloatStat(string statName)
	{
		float value;
		bool found = IsLocal ? SteamUserStats.GetStat(statName, out value) : SteamUserStats.GetUserStat(steamID, statName, out value);
		return found ? value : 0f;
	}

	public override void SetFloatStat(string statName, float value)
	{
		SteamUserStats.SetStat(statName, value);
		SteamUserStats.StoreStats();
	}

	public override bool GetAchievement(EAchievement achievement)
	{
		bool achieved;
		return SteamUserStats.GetAchievement(achievement.ToString(), out achieved) && achieved;
	}

	public override void SetAchievement(EAchievement achievement)
	{
		SteamUserStats.SetAchievement(achievement.ToString());
		SteamUserStats.StoreStats();
	}

	public override int GetGlobalIntStat(string statName)
	{
		long value;
		return SteamUserStats.GetGlobalStat(statName, out value) ? (int)value : 0;
	}

	public override float GetGlobalFloatStat(string statName)
	{
		double value;
		return SteamUserStats.GetGlobalStat(statName, out value) ? (float)value : 0f;
	}

	public override void RequestGlobalStats()
	{
		// The argument 0 asks for no days of history, only the totals.
		SteamUserStats.RequestGlobalStats(0);
	}

	/// <summary>Clears the local user's stats and achievements.</summary>
	public static void ClearAllSteamStats()
	{
		SteamUserStats.ResetAllStats(true);
		SteamUserStats.StoreStats();
	}

	/// <summary>Moves a multiplayer rating after a game (Elo, factor 32).</summary>
	public static void CalculateResult(bool won, ref int rating, int opponentRating)
	{
		// Example: a rating of 1500 against 1700 gives an expected score of 1/(1+10^0.5) ≈ 0.24,
		// so a win adds round(32 × 0.76) = 24 and a loss subtracts 8.
		float expected = 1f / (1f + Mathf.Pow(10f, (opponentRating - rating) / 400f));
		rating += Mathf.RoundToInt(32f * ((won ? 1f : 0f) - expected));
	}
}
