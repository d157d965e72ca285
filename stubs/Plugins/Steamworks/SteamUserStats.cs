// Stand-in for the Steamworks SDK user stats interface: the local user's stats, achievements and leaderboards, kept in a JSON file in persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Steamworks
{
	/// <summary>
	/// Stats and achievements change in memory and reach the file on StoreStats(), as they reach the
	/// server in the SDK. Global stats are the stored stats (this user is the only player). Leaderboard
	/// uploads are written at once. Every stat name is accepted, with 0 as its default.
	/// </summary>
	public static partial class SteamUserStats
	{
		public const string FileName = "SteamUserStats.json";

		private static StatsFile s_file;
		private static StatBlock s_current;
		private static string s_loadedPath;
		private static readonly List<string> s_leaderboardNames = new List<string>();
		private static readonly Dictionary<ulong, List<DownloadedEntry>> s_downloads = new Dictionary<ulong, List<DownloadedEntry>>();
		private static ulong s_lastDownload;
		private static readonly Dictionary<ulong, StatBlock> s_remote = new Dictionary<ulong, StatBlock>();

		internal sealed class StatBlock
		{
			public Dictionary<string, int> IntStats { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> FloatStats { get; set; } = new Dictionary<string, float>();
			public List<string> Achievements { get; set; } = new List<string>();

			public StatBlock Clone()
			{
				return new StatBlock
				{
					IntStats = new Dictionary<string, int>(IntStats),
					FloatStats = new Dictionary<string, float>(FloatStats),
					Achievements = new List<string>(Achievements)
				};
			}
		}

		internal sealed class LeaderboardData
		{
			public ELeaderboardSortMethod SortMethod { get; set; }
			public ELeaderboardDisplayType DisplayType { get; set; }
			public List<EntryData> Entries { get; set; } = new List<EntryData>();
		}

		internal sealed class EntryData
		{
			public ulong SteamID { get; set; }
			public int Score { get; set; }
			public int[] Details { get; set; } = new int[0];
		}

		internal sealed class StatsFile
		{
			public StatBlock Stats { get; set; } = new StatBlock();
			public Dictionary<string, LeaderboardData> Leaderboards { get; set; } = new Dictionary<string, LeaderboardData>();
		}

		private struct DownloadedEntry
		{
			public LeaderboardEntry_t entry;
			public int[] details;
		}

		public static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, FileName); }
		}

		private static StatsFile Data
		{
			get { EnsureLoaded(); return s_file; }
		}

		private static StatBlock Current
		{
			get { EnsureLoaded(); return s_current; }
		}

		private static void EnsureLoaded()
		{
			// Another data folder (Application.persistentDataPath moved) holds another user's file.
			if (s_file == null || s_loadedPath != FilePath)
			{
				s_loadedPath = FilePath;
				s_file = Load();
				s_current = s_file.Stats.Clone();
			}
		}

		/// <summary>Forgets the loaded file and the leaderboard handles (SteamAPI.Shutdown); the next use reads the file again.</summary>
		internal static void Unload()
		{
			s_file = null;
			s_current = null;
			s_leaderboardNames.Clear();
			s_downloads.Clear();
			s_remote.Clear();
		}

		private static StatsFile Load()
		{
			try
			{
				if (File.Exists(FilePath))
				{
					StatsFile loaded = JsonSerializer.Deserialize<StatsFile>(File.ReadAllText(FilePath));
					if (loaded != null)
					{
						loaded.Stats = loaded.Stats ?? new StatBlock();
						loaded.Leaderboards = loaded.Leaderboards ?? new Dictionary<string, LeaderboardData>();
						return loaded;
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not read " + FilePath + ": " + e.Message);
			}
			return new StatsFile();
		}

		private static bool Save()
		{
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
				return true;
			}
			catch (Exception e)
			{
				Debug.LogWarning("Could not write " + FilePath + ": " + e.Message);
				return false;
			}
		}

		private static bool IsLocal(CSteamID steamIDUser)
		{
			return steamIDUser == SteamUser.LocalSteamID;
		}

		// Stats and achievements.

		/// <summary>Queues UserStatsReceived_t (success) for the next RunCallbacks.</summary>
		public static bool RequestCurrentStats()
		{
			EnsureLoaded();
			SteamAPI.QueueCallback(new UserStatsReceived_t { m_nGameID = SteamUtils.StandInAppId, m_eResult = EResult.k_EResultOK, m_steamIDUser = SteamUser.LocalSteamID });
			return true;
		}

		/// <summary>Another user's stats are those it stored last, as published in the shared folder (none stored: all 0); the request fails for a user that never signed in.</summary>
		public static SteamAPICall_t RequestUserStats(CSteamID steamIDUser)
		{
			EResult result = EResult.k_EResultOK;
			if (!IsLocal(steamIDUser))
			{
				string published = SteamBackend.PublishedStats(steamIDUser);
				StatsFile stats = null;
				try
				{
					stats = published == null ? null : JsonSerializer.Deserialize<StatsFile>(File.ReadAllText(published));
				}
				catch (Exception e) when (e is IOException || e is JsonException)
				{
					Debug.LogWarning("Could not read " + published + ": " + e.Message);
				}
				if (stats != null && stats.Stats != null)
				{
					s_remote[steamIDUser.m_SteamID] = stats.Stats;
				}
				else if (published == null && SteamBackend.ReadUser(steamIDUser) != null)
				{
					s_remote[steamIDUser.m_SteamID] = new StatBlock();
				}
				else
				{
					result = EResult.k_EResultFail;
				}
			}
			return SteamAPI.QueueCallResult(new UserStatsReceived_t { m_nGameID = SteamUtils.StandInAppId, m_eResult = result, m_steamIDUser = steamIDUser });
		}

		public static bool GetStat(string pchName, out int pData)
		{
			// Steamworks checks names and types against the app's stat definitions. Here a name's
			// type is set by whichever SetStat overload first stored it, and reading it through
			// the other overload gives false and 0.
			pData = 0;
			if (Current.FloatStats.ContainsKey(pchName))
			{
				return false;
			}
			Current.IntStats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool GetStat(string pchName, out float pData)
		{
			pData = 0f;
			if (Current.IntStats.ContainsKey(pchName))
			{
				return false;
			}
			Current.FloatStats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (Current.FloatStats.ContainsKey(pchName))
			{
				return false;
			}
			Current.IntStats[pchName] = nData;
			return true;
		}

		public static bool SetStat(string pchName, float fData)
		{
			if (Current.IntStats.ContainsKey(pchName))
			{
				return false;
			}
			Current.FloatStats[pchName] = fData;
			return true;
		}

		/// <summary>Another user's stats are known once RequestUserStats has received them.</summary>
		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out int pData)
		{
			pData = 0;
			StatBlock remote;
			if (IsLocal(steamIDUser))
			{
				return GetStat(pchName, out pData);
			}
			if (!s_remote.TryGetValue(steamIDUser.m_SteamID, out remote) || remote.FloatStats.ContainsKey(pchName))
			{
				return false;
			}
			remote.IntStats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool GetUserStat(CSteamID steamIDUser, string pchName, out float pData)
		{
			pData = 0f;
			StatBlock remote;
			if (IsLocal(steamIDUser))
			{
				return GetStat(pchName, out pData);
			}
			if (!s_remote.TryGetValue(steamIDUser.m_SteamID, out remote) || remote.IntStats.ContainsKey(pchName))
			{
				return false;
			}
			remote.FloatStats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			// This always returns true, even for a name the app never defined, where Steamworks
			// returns false for an unknown achievement. SetAchievement and ClearAchievement behave
			// the same way.
			pbAchieved = Current.Achievements.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (!Current.Achievements.Contains(pchName))
			{
				Current.Achievements.Add(pchName);
			}
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			Current.Achievements.Remove(pchName);
			return true;
		}

		/// <summary>Writes the stats and achievements to the file and queues UserStatsStored_t.</summary>
		public static bool StoreStats()
		{
			StatBlock previous = Data.Stats;
			Data.Stats = Current.Clone();
			bool saved = Save();
			if (!saved)
			{
				Data.Stats = previous;
			}
			SteamBackend.PublishStats(FilePath);
			SteamAPI.QueueCallback(new UserStatsStored_t { m_nGameID = SteamUtils.StandInAppId, m_eResult = saved ? EResult.k_EResultOK : EResult.k_EResultFail });
			return saved;
		}

		/// <summary>Resets the stats (and achievements if asked) to their defaults, in memory and in the file, at once.</summary>
		public static bool ResetAllStats(bool bAchievementsToo)
		{
			List<string> achievements = Current.Achievements;
			s_current = new StatBlock();
			if (!bAchievementsToo)
			{
				s_current.Achievements = achievements;
			}
			Data.Stats = s_current.Clone();
			return Save();
		}

		public static SteamAPICall_t RequestGlobalStats(int nHistoryDays)
		{
			// nHistoryDays is ignored. Through the long overload of GetGlobalStat, a stored float
			// stat of 2.7 comes back as 2.
			return SteamAPI.QueueCallResult(new GlobalStatsReceived_t { m_nGameID = SteamUtils.StandInAppId, m_eResult = EResult.k_EResultOK });
		}

		public static bool GetGlobalStat(string pchStatName, out long pData)
		{
			int intValue;
			float floatValue;
			pData = 0;
			if (Data.Stats.IntStats.TryGetValue(pchStatName, out intValue))
			{
				pData = intValue;
				return true;
			}
			if (Data.Stats.FloatStats.TryGetValue(pchStatName, out floatValue))
			{
				pData = (long)floatValue;
				return true;
			}
			return false;
		}

		public static bool GetGlobalStat(string pchStatName, out double pData)
		{
			long longValue;
			float floatValue;
			pData = 0;
			if (Data.Stats.FloatStats.TryGetValue(pchStatName, out floatValue))
			{
				pData = floatValue;
				return true;
			}
			if (GetGlobalStat(pchStatName, out longValue))
			{
				pData = longValue;
				return true;
			}
			return false;
		}

		// Leaderboards.

		private static SteamLeaderboard_t HandleOf(string name)
		{
			int index = s_leaderboardNames.IndexOf(name);
			if (index < 0)
			{
				s_leaderboardNames.Add(name);
				index = s_leaderboardNames.Count - 1;
			}
			// Steam's handles come from its servers. Here a handle is the name's position in this
			// session's list plus one, so the first board looked up gets 1, and Unload clears the
			// list.
			return new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)index + 1 };
		}

		private static LeaderboardData Board(SteamLeaderboard_t hSteamLeaderboard)
		{
			LeaderboardData board;
			string name = GetLeaderboardName(hSteamLeaderboard);
			return name.Length > 0 && Data.Leaderboards.TryGetValue(name, out board) ? board : null;
		}

		/// <summary>Best first: lowest scores for Ascending, highest for Descending; equal scores keep upload order.</summary>
		private static List<EntryData> Ranked(LeaderboardData board)
		{
			if (board.SortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending)
			{
				return board.Entries.OrderBy(e => e.Score).ToList();
			}
			return board.Entries.OrderByDescending(e => e.Score).ToList();
		}

		private static int RankOf(LeaderboardData board, ulong steamID)
		{
			return Ranked(board).FindIndex(e => e.SteamID == steamID) + 1;
		}

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			bool found = Data.Leaderboards.ContainsKey(pchLeaderboardName);
			return SteamAPI.QueueCallResult(new LeaderboardFindResult_t
			{
				m_hSteamLeaderboard = found ? HandleOf(pchLeaderboardName) : new SteamLeaderboard_t(),
				m_bLeaderboardFound = (byte)(found ? 1 : 0)
			});
		}

		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			if (!Data.Leaderboards.ContainsKey(pchLeaderboardName))
			{
				Data.Leaderboards[pchLeaderboardName] = new LeaderboardData { SortMethod = eLeaderboardSortMethod, DisplayType = eLeaderboardDisplayType };
				Save();
			}
			return SteamAPI.QueueCallResult(new LeaderboardFindResult_t { m_hSteamLeaderboard = HandleOf(pchLeaderboardName), m_bLeaderboardFound = 1 });
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
		{
			ulong index = hSteamLeaderboard.m_SteamLeaderboard;
			return index >= 1 && index <= (ulong)s_leaderboardNames.Count ? s_leaderboardNames[(int)index - 1] : "";
		}

		public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
		{
			LeaderboardData board = Board(hSteamLeaderboard);
			return board != null ? board.Entries.Count : 0;
		}

		public static ELeaderboardSortMethod GetLeaderboardSortMethod(SteamLeaderboard_t hSteamLeaderboard)
		{
			LeaderboardData board = Board(hSteamLeaderboard);
			return board != null ? board.SortMethod : ELeaderboardSortMethod.k_ELeaderboardSortMethodNone;
		}

		public static ELeaderboardDisplayType GetLeaderboardDisplayType(SteamLeaderboard_t hSteamLeaderboard)
		{
			LeaderboardData board = Board(hSteamLeaderboard);
			return board != null ? board.DisplayType : ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNone;
		}

		/// <summary>KeepBest replaces the user's entry only with a better score; ForceUpdate always replaces it.</summary>
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
			LeaderboardData board = Board(hSteamLeaderboard);
			if (board != null)
			{
				ulong user = SteamUser.LocalSteamID.m_SteamID;
				EntryData entry = board.Entries.Find(e => e.SteamID == user);
				result.m_nGlobalRankPrevious = RankOf(board, user);
				bool better = entry == null
					|| eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate
					|| (board.SortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? nScore < entry.Score : nScore > entry.Score);
				if (better)
				{
					board.Entries.Remove(entry);
					// Details are cut only to the given count and array length; Steamworks caps
					// them at k_cLeaderboardDetailsMax (64).
					int count = pScoreDetails == null ? 0 : Math.Max(0, Math.Min(cScoreDetailsCount, pScoreDetails.Length));
					board.Entries.Add(new EntryData { SteamID = user, Score = nScore, Details = (pScoreDetails ?? new int[0]).Take(count).ToArray() });
				}
				result.m_bScoreChanged = (byte)(better && (entry == null || entry.Score != nScore) ? 1 : 0);
				result.m_nGlobalRankNew = RankOf(board, user);
				result.m_bSuccess = (byte)(Save() ? 1 : 0);
			}
			return SteamAPI.QueueCallResult(result);
		}

		/// <summary>
		/// Global: ranks nRangeStart..nRangeEnd (from 1). GlobalAroundUser: ranks relative to the user's
		/// own (e.g. -2..2). Friends and Users: the user's own entry (there are no friends).
		/// </summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			List<DownloadedEntry> entries = new List<DownloadedEntry>();
			LeaderboardData board = Board(hSteamLeaderboard);
			if (board != null)
			{
				List<EntryData> ranked = Ranked(board);
				int userRank = RankOf(board, SteamUser.LocalSteamID.m_SteamID);
				int first = 1, last = ranked.Count;
				switch (eLeaderboardDataRequest)
				{
					case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
						first = nRangeStart;
						last = nRangeEnd;
						break;
					case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
						first = userRank > 0 ? userRank + nRangeStart : 1;
						last = userRank > 0 ? userRank + nRangeEnd : 0;
						break;
					default:
						// This case covers Friends and Users. When the user has no entry, the rank
						// is 0 and the loop adds nothing. In Steamworks, Friends gives the
						// friends' entries.
						first = last = userRank;
						break;
				}
				for (int rank = Math.Max(1, first); rank <= Math.Min(last, ranked.Count); rank++)
				{
					EntryData data = ranked[rank - 1];
					entries.Add(new DownloadedEntry
					{
						entry = new LeaderboardEntry_t { m_steamIDUser = new CSteamID(data.SteamID), m_nGlobalRank = rank, m_nScore = data.Score, m_cDetails = data.Details.Length },
						details = data.Details
					});
				}
			}
			SteamLeaderboardEntries_t handle = new SteamLeaderboardEntries_t { m_SteamLeaderboardEntries = ++s_lastDownload };
			s_downloads[handle.m_SteamLeaderboardEntries] = entries;
			return SteamAPI.QueueCallResult(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = handle, m_cEntryCount = entries.Count });
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			List<DownloadedEntry> entries;
			pLeaderboardEntry = new LeaderboardEntry_t();
			if (!s_downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out entries) || index < 0 || index >= entries.Count)
			{
				return false;
			}
			pLeaderboardEntry = entries[index].entry;
			if (pDetails != null)
			{
				Array.Copy(entries[index].details, pDetails, Math.Min(entries[index].details.Length, Math.Min(cDetailsMax, pDetails.Length)));
			}
			return true;
		}
	}

	public partial struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
	}

	public partial struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
	}

	public partial struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
		public int m_cDetails;
	}

	public partial struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public partial struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}

	public partial struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodNone,
		k_ELeaderboardSortMethodAscending,
		k_ELeaderboardSortMethodDescending,
	}

	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNone,
		k_ELeaderboardDisplayTypeNumeric,
		k_ELeaderboardDisplayTypeTimeSeconds,
		k_ELeaderboardDisplayTypeTimeMilliSeconds,
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodNone,
		k_ELeaderboardUploadScoreMethodKeepBest,
		k_ELeaderboardUploadScoreMethodForceUpdate,
	}

	public enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal,
		k_ELeaderboardDataRequestGlobalAroundUser,
		k_ELeaderboardDataRequestFriends,
		k_ELeaderboardDataRequestUsers,
	}
}
