using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// The game's leaderboards, kept as Steam leaderboards named "&lt;game type&gt;_&lt;DISEASE or
/// SCENARIO&gt;" (e.g. "speedrun_VIRUS", "official_BLACK_DEATH"). Speed run boards rank the fewest
/// days first, the others the highest score. Results arrive through the Steam callbacks (run every
/// frame by SteamManager); without Steam the callbacks get an empty list.
/// </summary>
public class IScores
{
	/// <summary>One leaderboard entry.</summary>
	public class Score
	{
		public IGame.GameType game;

		/// <summary>The disease type the board is for; BACTERIA on boards that are not per disease.</summary>
		public Disease.EDiseaseType disease;

		/// <summary>Place on the board, from 1.</summary>
		public int rank;

		public string name;

		public long score;

		/// <summary>The entry is the local player's.</summary>
		public bool isUser;

		/// <summary>Whose entry it is; the name is looked up from it while not known.</summary>
		public CSteamID steamID;

		/// <summary>The player's name; empty while Steam does not know it yet (callers poll).</summary>
		public string GetName()
		{
			if (string.IsNullOrEmpty(name) && steamID.IsValid())
			{
				string persona = SteamFriends.GetFriendPersonaName(steamID);
				if (!string.IsNullOrEmpty(persona))
				{
					name = persona;
				}
			}
			return name;
		}
	}

	/// <summary>Entries a Global request shows (ranks 1 to this).</summary>
	public const int GlobalEntries = 100;

	/// <summary>Entries above and below the player a User request shows.</summary>
	public const int AroundUserEntries = 10;

	/// <summary>The pending Steam calls, kept referenced until their result arrives.</summary>
	private readonly List<object> pendingCalls = new List<object>();

	private static bool SteamReady
	{
		get { return SteamManager.Initialized && SteamUser.BLoggedOn(); }
	}

	/// <summary>The board of a game type and disease type, e.g. "speedrun_VIRUS".</summary>
	public static string GetLeaderboardName(IGame.GameType gameType, Disease.EDiseaseType diseaseType)
	{
		return gameType.ToString().ToLower() + "_" + diseaseType.ToString().ToUpper();
	}

	/// <summary>The board of a game type and scenario id, e.g. "official_BLACK_DEATH".</summary>
	public static string GetLeaderboardName(IGame.GameType gameType, string scenario)
	{
		return gameType.ToString().ToLower() + "_" + scenario.ToUpper();
	}

	/// <summary>
	/// Loads a board: Global gives the top GlobalEntries, User the entries around the player's own,
	/// Friends the player's friends. onLoaded gets the entries, best first (empty when there are none).
	/// </summary>
	public void LoadLeaderboardData(string leaderboardName, ERank rank, Action<List<Score>> onLoaded)
	{
		ELeaderboardDataRequest request;
		int start;
		int end;
		switch (rank)
		{
			case ERank.Global:
				request = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
				start = 1;
				end = GlobalEntries;
				break;
			case ERank.User:
				request = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
				start = -AroundUserEntries;
				end = AroundUserEntries;
				break;
			default:
				request = ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;
				start = 0;
				end = 0;
				break;
		}
		FindLeaderboard(leaderboardName, (SteamLeaderboard_t board) =>
		{
			DownloadEntries(board, leaderboardName, request, start, end, onLoaded);
		}, () =>
		{
			onLoaded(new List<Score>());
		});
	}

	/// <summary>
	/// Loads the player's own entries on the boards of the game type for each disease type (e.g.
	/// the speed run personal bests). onLoaded gets them all at once; a board without an entry of
	/// the player adds none.
	/// </summary>
	public void LoadPersonalData(IGame.GameType gameType, Disease.EDiseaseType[] diseases, Action<List<Score>> onLoaded)
	{
		List<Score> personal = new List<Score>();
		if (diseases == null || diseases.Length == 0 || !SteamReady)
		{
			onLoaded(personal);
			return;
		}
		int remaining = diseases.Length;
		Action boardDone = () =>
		{
			remaining--;
			if (remaining == 0)
			{
				onLoaded(personal);
			}
		};
		for (int i = 0; i < diseases.Length; i++)
		{
			string leaderboardName = GetLeaderboardName(gameType, diseases[i]);
			FindLeaderboard(leaderboardName, (SteamLeaderboard_t board) =>
			{
				DownloadEntries(board, leaderboardName, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0, (List<Score> scores) =>
				{
					personal.AddRange(scores.FindAll((Score s) => s.isUser));
					boardDone();
				});
			}, boardDone);
		}
	}

	/// <summary>Puts the player's score on the board; the board keeps the player's best.</summary>
	public void SubmitScore(string leaderboardName, long score)
	{
		FindLeaderboard(leaderboardName, (SteamLeaderboard_t board) =>
		{
			int value = (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, score));
			CallResult<LeaderboardScoreUploaded_t> call = null;
			call = CallResult<LeaderboardScoreUploaded_t>.Create((LeaderboardScoreUploaded_t result, bool ioFailure) =>
			{
				pendingCalls.Remove(call);
				if (ioFailure || result.m_bSuccess == 0)
				{
					Debug.LogWarning("Could not upload score " + value + " to leaderboard " + leaderboardName);
				}
			});
			pendingCalls.Add(call);
			call.Set(SteamUserStats.UploadLeaderboardScore(board, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, value, null, 0));
		}, null);
	}

	/// <summary>Finds (or makes) the board, then calls found with it, or failed when Steam can't.</summary>
	private void FindLeaderboard(string leaderboardName, Action<SteamLeaderboard_t> found, Action failed)
	{
		if (!SteamReady || string.IsNullOrEmpty(leaderboardName))
		{
			if (failed != null)
			{
				failed();
			}
			return;
		}
		bool ascending = leaderboardName.StartsWith(IGame.GameType.SpeedRun.ToString().ToLower() + "_");
		CallResult<LeaderboardFindResult_t> call = null;
		call = CallResult<LeaderboardFindResult_t>.Create((LeaderboardFindResult_t result, bool ioFailure) =>
		{
			pendingCalls.Remove(call);
			if (ioFailure || result.m_bLeaderboardFound == 0)
			{
				Debug.LogWarning("Leaderboard not found: " + leaderboardName);
				if (failed != null)
				{
					failed();
				}
				return;
			}
			found(result.m_hSteamLeaderboard);
		});
		pendingCalls.Add(call);
		call.Set(SteamUserStats.FindOrCreateLeaderboard(leaderboardName,
			ascending ? ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending : ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,
			ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric));
	}

	private void DownloadEntries(SteamLeaderboard_t board, string leaderboardName, ELeaderboardDataRequest request, int start, int end, Action<List<Score>> onLoaded)
	{
		CallResult<LeaderboardScoresDownloaded_t> call = null;
		call = CallResult<LeaderboardScoresDownloaded_t>.Create((LeaderboardScoresDownloaded_t result, bool ioFailure) =>
		{
			pendingCalls.Remove(call);
			List<Score> scores = new List<Score>();
			if (!ioFailure)
			{
				IGame.GameType game;
				Disease.EDiseaseType disease;
				ParseLeaderboardName(leaderboardName, out game, out disease);
				CSteamID me = SteamUser.GetSteamID();
				for (int i = 0; i < result.m_cEntryCount; i++)
				{
					LeaderboardEntry_t entry;
					if (!SteamUserStats.GetDownloadedLeaderboardEntry(result.m_hSteamLeaderboardEntries, i, out entry, null, 0))
					{
						continue;
					}
					Score score = new Score();
					score.game = game;
					score.disease = disease;
					score.rank = entry.m_nGlobalRank;
					score.score = entry.m_nScore;
					score.steamID = entry.m_steamIDUser;
					score.isUser = entry.m_steamIDUser == me;
					score.name = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
					scores.Add(score);
				}
				scores.Sort((Score a, Score b) => a.rank.CompareTo(b.rank));
			}
			onLoaded(scores);
		});
		pendingCalls.Add(call);
		call.Set(SteamUserStats.DownloadLeaderboardEntries(board, request, start, end));
	}

	/// <summary>The game type and disease type a board is for, from its name; BACTERIA when the part after '_' is no disease.</summary>
	private static void ParseLeaderboardName(string leaderboardName, out IGame.GameType game, out Disease.EDiseaseType disease)
	{
		game = IGame.GameType.Invalid;
		disease = Disease.EDiseaseType.BACTERIA;
		int underscore = leaderboardName.IndexOf('_');
		string gamePart = (underscore < 0) ? leaderboardName : leaderboardName.Substring(0, underscore);
		Enum.TryParse(gamePart, true, out game);
		if (underscore >= 0)
		{
			Enum.TryParse(leaderboardName.Substring(underscore + 1), true, out disease);
		}
	}
}
