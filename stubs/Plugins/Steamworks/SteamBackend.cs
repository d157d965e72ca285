// Stand-in for the Steam back end that player processes meet through: a folder on this machine that they share.
// Setting GAME_STEAM_USER ("ACCOUNT-ID:NAME") names the signed-in user (default: account 1, the machine's user
// name); setting GAME_STEAM_FOLDER names the shared folder (default: "platform" in the player's data folder).
// The folder holds users/ (who is signed in, by process), stats/ (each user's stored stats), lobbies/ (one JSON
// file a lobby), inbox/<account>/ (invites and P2P packets, one file a message) and workshop/ (SteamUGC's items).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using UnityEngine;

namespace Steamworks
{
	internal static class SteamBackend
	{
		internal sealed class UserRecord
		{
			public ulong Id { get; set; }
			public string Name { get; set; }
			public int Pid { get; set; }
		}

		internal sealed class LobbyRecord
		{
			public ulong Id { get; set; }
			public ELobbyType Type { get; set; }
			public int MaxMembers { get; set; }
			public long Created { get; set; }
			public List<ulong> Members { get; set; } = new List<ulong>();
			public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();

			public ulong Owner { get { return Members.Count > 0 ? Members[0] : 0; } }
		}

		private const ulong UserIdBase = 0x0110000100000000UL, LobbyIdBase = 0x0180000000000000UL;

		private static string s_folder;
		private static CSteamID s_user;
		private static string s_userName;
		private static long s_messageCount;
		private static readonly Stopwatch s_sinceCheck = Stopwatch.StartNew();

		/// <summary>Lobbies as last read (joined, listed or requested), by id.</summary>
		internal static readonly Dictionary<ulong, LobbyRecord> Known = new Dictionary<ulong, LobbyRecord>();
		/// <summary>Lobbies the local user is in.</summary>
		private static readonly HashSet<ulong> s_joined = new HashSet<ulong>();

		internal static CSteamID User
		{
			get { if (s_userName == null) ReadUserSetting(); return s_user; }
		}

		internal static string UserName
		{
			get { if (s_userName == null) ReadUserSetting(); return s_userName; }
		}

		private static void ReadUserSetting()
		{
			string setting = Environment.GetEnvironmentVariable("GAME_STEAM_USER") ?? "";
			int colon = setting.IndexOf(':');
			uint account;
			if (colon > 0 && uint.TryParse(setting.Substring(0, colon), out account) && account > 0)
			{
				s_user = new CSteamID(UserIdBase | account);
				s_userName = setting.Substring(colon + 1);
			}
			else
			{
				s_user = new CSteamID(UserIdBase | 1);
				s_userName = Environment.UserName;
			}
		}

		private static string PathOf(params string[] parts)
		{
			return Path.Combine(new[] { s_folder }.Concat(parts).ToArray());
		}

		private static string Account(ulong id)
		{
			return ((uint)id).ToString();
		}

		/// <summary>Reads the settings, marks the user as signed in by this process and publishes its stored stats.</summary>
		internal static void SignIn()
		{
			ReadUserSetting();
			string folder = Environment.GetEnvironmentVariable("GAME_STEAM_FOLDER");
			s_folder = string.IsNullOrEmpty(folder) ? Path.Combine(Application.persistentDataPath, "platform") : folder;
			foreach (string sub in new[] { "users", "stats", "lobbies", Path.Combine("inbox", Account(s_user.m_SteamID)) })
			{
				Directory.CreateDirectory(PathOf(sub));
			}
			WriteJson(PathOf("users", Account(s_user.m_SteamID) + ".json"), new UserRecord { Id = s_user.m_SteamID, Name = s_userName, Pid = Environment.ProcessId });
			PublishStats(SteamUserStats.FilePath);
		}

		/// <summary>Leaves the lobbies and marks the user as signed out.</summary>
		internal static void SignOut()
		{
			if (s_folder == null)
			{
				return;
			}
			foreach (ulong lobby in s_joined.ToArray())
			{
				Leave(lobby);
			}
			WriteJson(PathOf("users", Account(s_user.m_SteamID) + ".json"), new UserRecord { Id = s_user.m_SteamID, Name = s_userName, Pid = 0 });
			Known.Clear();
			SteamNetworking.Clear();
			s_folder = null;
		}

		/// <summary>The workshop's items: a JSON file and a content folder an item (SteamUGC).</summary>
		internal static string WorkshopFolder
		{
			get { return s_folder == null ? null : Directory.CreateDirectory(PathOf("workshop")).FullName; }
		}

		internal static bool SignedIn
		{
			get { return s_folder != null; }
		}

		// Files: whole-file writes through a rename, so a reader never sees half a file; lobby changes under one lock.

		internal static void WriteJson<T>(string path, T value)
		{
			WriteBytes(path, JsonSerializer.SerializeToUtf8Bytes(value));
		}

		private static void WriteBytes(string path, byte[] bytes)
		{
			string temp = path + "." + Environment.ProcessId + ".tmp";
			File.WriteAllBytes(temp, bytes);
			File.Move(temp, path, true);
		}

		internal static T ReadJson<T>(string path) where T : class
		{
			try
			{
				return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllBytes(path)) : null;
			}
			catch (IOException)
			{
				return null;
			}
			catch (JsonException)
			{
				return null;
			}
		}

		internal static T Locked<T>(Func<T> change)
		{
			for (int attempt = 0; ; attempt++)
			{
				FileStream lockFile;
				try
				{
					lockFile = new FileStream(PathOf("lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				}
				catch (IOException) when (attempt < 2000)
				{
					Thread.Sleep(1);
					continue;
				}
				using (lockFile)
				{
					return change();
				}
			}
		}

		// Users.

		internal static UserRecord ReadUser(CSteamID id)
		{
			return s_folder == null ? null : ReadJson<UserRecord>(PathOf("users", Account(id.m_SteamID) + ".json"));
		}

		/// <summary>Signed in by a process that still runs.</summary>
		internal static bool IsOnline(CSteamID id)
		{
			if (id == s_user)
			{
				return true;
			}
			UserRecord user = ReadUser(id);
			if (user == null || user.Pid == 0)
			{
				return false;
			}
			try
			{
				using (Process process = Process.GetProcessById(user.Pid))
				{
					return !process.HasExited;
				}
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		/// <summary>The other users who have signed in through the folder, by account.</summary>
		internal static List<UserRecord> OtherUsers()
		{
			if (s_folder == null)
			{
				return new List<UserRecord>();
			}
			return Directory.GetFiles(PathOf("users"), "*.json")
				.Select(ReadJson<UserRecord>)
				.Where(u => u != null && u.Id != s_user.m_SteamID)
				.OrderBy(u => (uint)u.Id)
				.ToList();
		}

		internal static void PublishStats(string statsFile)
		{
			if (s_folder != null && File.Exists(statsFile))
			{
				WriteBytes(PathOf("stats", Account(s_user.m_SteamID) + ".json"), File.ReadAllBytes(statsFile));
			}
		}

		/// <summary>The stats file another user published, or null.</summary>
		internal static string PublishedStats(CSteamID id)
		{
			string path = s_folder == null ? null : PathOf("stats", Account(id.m_SteamID) + ".json");
			return path != null && File.Exists(path) ? path : null;
		}

		// Lobbies.

		private static string LobbyPath(ulong id)
		{
			return PathOf("lobbies", id.ToString("X16") + ".json");
		}

		internal static LobbyRecord ReadLobby(ulong id)
		{
			LobbyRecord lobby = s_folder == null ? null : ReadJson<LobbyRecord>(LobbyPath(id));
			if (lobby != null)
			{
				Known[id] = lobby;
			}
			return lobby;
		}

		internal static LobbyRecord Create(ELobbyType type, int maxMembers)
		{
			return Locked(() =>
			{
				ulong id;
				do
				{
					id = LobbyIdBase | (uint)System.Random.Shared.Next(1, int.MaxValue);
				}
				while (File.Exists(LobbyPath(id)));
				LobbyRecord lobby = new LobbyRecord { Id = id, Type = type, MaxMembers = maxMembers, Created = DateTime.UtcNow.Ticks };
				lobby.Members.Add(s_user.m_SteamID);
				WriteJson(LobbyPath(id), lobby);
				Known[id] = lobby;
				s_joined.Add(id);
				return lobby;
			});
		}

		/// <summary>Enters the lobby if it exists and has room.</summary>
		internal static EChatRoomEnterResponse Join(ulong id)
		{
			return Locked(() =>
			{
				LobbyRecord lobby = ReadJson<LobbyRecord>(LobbyPath(id));
				if (lobby == null || lobby.Members.Count == 0)
				{
					return EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
				}
				if (!lobby.Members.Contains(s_user.m_SteamID))
				{
					if (lobby.Members.Count >= lobby.MaxMembers)
					{
						return EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
					}
					lobby.Members.Add(s_user.m_SteamID);
					WriteJson(LobbyPath(id), lobby);
				}
				Known[id] = lobby;
				s_joined.Add(id);
				return EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
			});
		}

		internal static void Leave(ulong id)
		{
			if (!s_joined.Remove(id))
			{
				return;
			}
			Known.Remove(id);
			Locked(() => RemoveMembers(id, new[] { s_user.m_SteamID }));
		}

		/// <summary>Takes members out of a lobby (the next member becomes owner); an empty lobby is deleted.</summary>
		private static bool RemoveMembers(ulong id, IEnumerable<ulong> members)
		{
			LobbyRecord lobby = ReadJson<LobbyRecord>(LobbyPath(id));
			if (lobby == null)
			{
				return false;
			}
			lobby.Members.RemoveAll(members.Contains);
			if (lobby.Members.Count == 0)
			{
				File.Delete(LobbyPath(id));
			}
			else
			{
				WriteJson(LobbyPath(id), lobby);
			}
			return true;
		}

		/// <summary>Changes a lobby the local user owns.</summary>
		internal static bool ChangeOwned(ulong id, Action<LobbyRecord> change)
		{
			if (!s_joined.Contains(id))
			{
				return false;
			}
			return Locked(() =>
			{
				LobbyRecord lobby = ReadJson<LobbyRecord>(LobbyPath(id));
				if (lobby == null || lobby.Owner != s_user.m_SteamID)
				{
					return false;
				}
				change(lobby);
				WriteJson(LobbyPath(id), lobby);
				Known[id] = lobby;
				return true;
			});
		}

		/// <summary>Every lobby in the folder; members whose process has ended are taken out first.</summary>
		internal static List<LobbyRecord> AllLobbies()
		{
			List<LobbyRecord> lobbies = new List<LobbyRecord>();
			if (s_folder == null)
			{
				return lobbies;
			}
			foreach (string file in Directory.GetFiles(PathOf("lobbies"), "*.json"))
			{
				LobbyRecord lobby = ReadJson<LobbyRecord>(file);
				if (lobby == null)
				{
					continue;
				}
				List<ulong> gone = lobby.Members.Where(m => !IsOnline(new CSteamID(m))).ToList();
				if (gone.Count > 0)
				{
					Locked(() => RemoveMembers(lobby.Id, gone));
					lobby.Members.RemoveAll(gone.Contains);
				}
				if (lobby.Members.Count > 0)
				{
					Known[lobby.Id] = lobby;
					lobbies.Add(lobby);
				}
			}
			return lobbies.OrderBy(l => l.Created).ToList();
		}

		// Messages: a file each in the receiver's inbox, named so that they sort in the order sent.

		internal static bool Send(CSteamID to, string kind, byte[] body)
		{
			if (s_folder == null || ReadUser(to) == null)
			{
				return false;
			}
			string name = DateTime.UtcNow.Ticks.ToString("D19") + "-" + Account(s_user.m_SteamID) + "-" + Interlocked.Increment(ref s_messageCount).ToString("D9") + "." + kind;
			WriteBytes(PathOf("inbox", Account(to.m_SteamID), name), body);
			return true;
		}

		// Polling, on each RunCallbacks.

		/// <summary>Reads the inbox and the joined lobbies, and queues the callbacks of what changed.</summary>
		internal static void Poll()
		{
			if (s_folder == null)
			{
				return;
			}
			string inbox = PathOf("inbox", Account(s_user.m_SteamID));
			foreach (string file in Directory.GetFiles(inbox).Where(f => !f.EndsWith(".tmp")).OrderBy(f => f, StringComparer.Ordinal))
			{
				byte[] body;
				try
				{
					body = File.ReadAllBytes(file);
					File.Delete(file);
				}
				catch (IOException)
				{
					continue;
				}
				string[] name = Path.GetFileName(file).Split('-', '.');
				CSteamID from = new CSteamID(UserIdBase | uint.Parse(name[1]));
				if (name[3] == "invite")
				{
					SteamAPI.QueueCallback(new LobbyInvite_t { m_ulSteamIDUser = from.m_SteamID, m_ulSteamIDLobby = BitConverter.ToUInt64(body, 0) });
				}
				else
				{
					SteamNetworking.Receive(from, int.Parse(name[3].Substring(1)), body);
				}
			}
			// Who has gone is checked a few times a second, not every frame.
			bool checkOnline = s_sinceCheck.ElapsedMilliseconds > 200;
			if (checkOnline)
			{
				s_sinceCheck.Restart();
				SteamNetworking.CheckPeers();
			}
			foreach (ulong id in s_joined.ToArray())
			{
				PollLobby(id, checkOnline);
			}
		}

		private static void PollLobby(ulong id, bool checkOnline)
		{
			LobbyRecord before;
			Known.TryGetValue(id, out before);
			LobbyRecord now = ReadJson<LobbyRecord>(LobbyPath(id));
			if (now == null)
			{
				return;
			}
			if (checkOnline)
			{
				List<ulong> gone = now.Members.Where(m => !IsOnline(new CSteamID(m))).ToList();
				if (gone.Count > 0)
				{
					Locked(() => RemoveMembers(id, gone));
					now.Members.RemoveAll(gone.Contains);
				}
			}
			Known[id] = now;
			if (before == null)
			{
				return;
			}
			foreach (ulong member in now.Members.Except(before.Members))
			{
				SteamAPI.QueueCallback(new LobbyChatUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDUserChanged = member, m_rgfChatMemberStateChange = (uint)EChatMemberStateChange.k_EChatMemberStateChangeEntered });
			}
			foreach (ulong member in before.Members.Except(now.Members))
			{
				EChatMemberStateChange change = IsOnline(new CSteamID(member)) ? EChatMemberStateChange.k_EChatMemberStateChangeLeft : EChatMemberStateChange.k_EChatMemberStateChangeDisconnected;
				SteamAPI.QueueCallback(new LobbyChatUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDUserChanged = member, m_rgfChatMemberStateChange = (uint)change });
			}
			bool dataChanged = now.Type != before.Type || now.Data.Count != before.Data.Count
				|| now.Data.Any(pair => { string old; return !before.Data.TryGetValue(pair.Key, out old) || old != pair.Value; });
			if (dataChanged)
			{
				SteamAPI.QueueCallback(new LobbyDataUpdate_t { m_ulSteamIDLobby = id, m_ulSteamIDMember = id, m_bSuccess = 1 });
			}
		}
	}
}
