// Stand-in for the Steamworks SDK matchmaking (lobbies) and P2P networking interfaces, through the folder the player processes share (SteamBackend).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public static partial class SteamMatchmaking
	{
		private static readonly List<Func<SteamBackend.LobbyRecord, bool>> s_filters = new List<Func<SteamBackend.LobbyRecord, bool>>();
		private static readonly List<KeyValuePair<string, int>> s_nearValues = new List<KeyValuePair<string, int>>();
		private static int s_maxResults = 50;
		private static List<CSteamID> s_lobbyList = new List<CSteamID>();

		private static string DataOf(SteamBackend.LobbyRecord lobby, string key)
		{
			string value;
			return lobby.Data.TryGetValue(key, out value) ? value : "";
		}

		/// <summary>The lobby's value against the filter's: -2 at most, -1 less, 0 equal, 1 greater, 2 at least, 3 not equal.</summary>
		private static bool Compares(int order, ELobbyComparison comparison)
		{
			switch (comparison)
			{
				case ELobbyComparison.k_ELobbyComparisonEqualToOrLessThan: return order <= 0;
				case ELobbyComparison.k_ELobbyComparisonEqualToOrGreaterThan: return order >= 0;
				case ELobbyComparison.k_ELobbyComparisonNotEqual: return order != 0;
				default: return order == 0;
			}
		}

		// List filters apply to the next RequestLobbyList only.
		public static void AddRequestLobbyListStringFilter(string pchKeyToMatch, string pchValueToMatch, ELobbyComparison eComparisonType)
		{
			s_filters.Add(lobby => Compares(string.CompareOrdinal(DataOf(lobby, pchKeyToMatch), pchValueToMatch ?? ""), eComparisonType));
		}

		/// <summary>A lobby without the key, or with a value that is no number, does not pass.</summary>
		public static void AddRequestLobbyListNumericalFilter(string pchKeyToMatch, int nValueToMatch, ELobbyComparison eComparisonType)
		{
			s_filters.Add(lobby =>
			{
				int value;
				return int.TryParse(DataOf(lobby, pchKeyToMatch), out value) && Compares(value.CompareTo(nValueToMatch), eComparisonType);
			});
		}

		/// <summary>Sorts the results: closest value first (filters added earlier weigh more).</summary>
		public static void AddRequestLobbyListNearValueFilter(string pchKeyToMatch, int nValueToBeCloseTo)
		{
			s_nearValues.Add(new KeyValuePair<string, int>(pchKeyToMatch, nValueToBeCloseTo));
		}

		/// <summary>Every lobby here is on this machine: distance filters nothing.</summary>
		public static void AddRequestLobbyListDistanceFilter(ELobbyDistanceFilter eLobbyDistanceFilter) { }

		public static void AddRequestLobbyListResultCountFilter(int cMaxResults)
		{
			s_maxResults = cMaxResults;
		}

		/// <summary>Public lobbies with room that pass the filters; completes on the next RunCallbacks.</summary>
		public static SteamAPICall_t RequestLobbyList()
		{
			IEnumerable<SteamBackend.LobbyRecord> found = SteamBackend.AllLobbies()
				.Where(lobby => lobby.Type == ELobbyType.k_ELobbyTypePublic && lobby.Members.Count < lobby.MaxMembers)
				.Where(lobby => s_filters.All(filter => filter(lobby)));
			IOrderedEnumerable<SteamBackend.LobbyRecord> sorted = found.OrderBy(lobby => 0);
			foreach (KeyValuePair<string, int> near in s_nearValues)
			{
				sorted = sorted.ThenBy(lobby =>
				{
					int value;
					return int.TryParse(DataOf(lobby, near.Key), out value) ? Math.Abs((long)value - near.Value) : long.MaxValue;
				});
			}
			s_lobbyList = sorted.Take(Math.Max(0, s_maxResults)).Select(lobby => new CSteamID(lobby.Id)).ToList();
			s_filters.Clear();
			s_nearValues.Clear();
			s_maxResults = 50;
			return SteamAPI.QueueCallResult(new LobbyMatchList_t { m_nLobbiesMatching = (uint)s_lobbyList.Count });
		}

		public static CSteamID GetLobbyByIndex(int iLobby)
		{
			return iLobby >= 0 && iLobby < s_lobbyList.Count ? s_lobbyList[iLobby] : CSteamID.Nil;
		}

		/// <summary>The creator enters the new lobby; completes on the next RunCallbacks.</summary>
		public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
		{
			if (!SteamBackend.SignedIn)
			{
				return SteamAPI.QueueCallResult(new LobbyCreated_t { m_eResult = EResult.k_EResultFail });
			}
			SteamBackend.LobbyRecord lobby = SteamBackend.Create(eLobbyType, cMaxMembers);
			SteamAPI.QueueCallback(new LobbyEnter_t { m_ulSteamIDLobby = lobby.Id, m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess });
			return SteamAPI.QueueCallResult(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = lobby.Id });
		}

		/// <summary>Completes on the next RunCallbacks: entered (the lobby's data follows as LobbyDataUpdate_t), or the lobby does not exist or is full.</summary>
		public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
		{
			EChatRoomEnterResponse response = SteamBackend.SignedIn ? SteamBackend.Join(steamIDLobby.m_SteamID) : EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
			SteamAPICall_t call = SteamAPI.QueueCallResult(new LobbyEnter_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_EChatRoomEnterResponse = (uint)response });
			if (response == EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
			{
				SteamAPI.QueueCallback(new LobbyDataUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_ulSteamIDMember = steamIDLobby.m_SteamID, m_bSuccess = 1 });
			}
			return call;
		}

		public static void LeaveLobby(CSteamID steamIDLobby)
		{
			SteamBackend.Leave(steamIDLobby.m_SteamID);
		}

		/// <summary>The invitee gets LobbyInvite_t if it has signed in through the shared folder.</summary>
		public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
		{
			return SteamBackend.Send(steamIDInvitee, "invite", BitConverter.GetBytes(steamIDLobby.m_SteamID));
		}

		/// <summary>Reads the lobby's data; LobbyDataUpdate_t follows on the next RunCallbacks.</summary>
		public static bool RequestLobbyData(CSteamID steamIDLobby)
		{
			if (!SteamBackend.SignedIn)
			{
				return false;
			}
			bool found = SteamBackend.ReadLobby(steamIDLobby.m_SteamID) != null;
			SteamAPI.QueueCallback(new LobbyDataUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_ulSteamIDMember = steamIDLobby.m_SteamID, m_bSuccess = (byte)(found ? 1 : 0) });
			return true;
		}

		private static SteamBackend.LobbyRecord Known(CSteamID steamIDLobby)
		{
			SteamBackend.LobbyRecord lobby;
			return SteamBackend.Known.TryGetValue(steamIDLobby.m_SteamID, out lobby) ? lobby : null;
		}

		/// <summary>The data as last read ("" for a lobby not joined, listed or requested, or a key it lacks).</summary>
		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
		{
			SteamBackend.LobbyRecord lobby = Known(steamIDLobby);
			return lobby == null ? "" : DataOf(lobby, pchKey);
		}

		/// <summary>Only the owner sets data; members get LobbyDataUpdate_t.</summary>
		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
		{
			bool set = SteamBackend.ChangeOwned(steamIDLobby.m_SteamID, lobby => lobby.Data[pchKey] = pchValue ?? "");
			if (set)
			{
				SteamAPI.QueueCallback(new LobbyDataUpdate_t { m_ulSteamIDLobby = steamIDLobby.m_SteamID, m_ulSteamIDMember = steamIDLobby.m_SteamID, m_bSuccess = 1 });
			}
			return set;
		}

		public static bool SetLobbyType(CSteamID steamIDLobby, ELobbyType eLobbyType)
		{
			return SteamBackend.ChangeOwned(steamIDLobby.m_SteamID, lobby => lobby.Type = eLobbyType);
		}

		public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
		{
			SteamBackend.LobbyRecord lobby = Known(steamIDLobby);
			return lobby == null ? CSteamID.Nil : new CSteamID(lobby.Owner);
		}

		public static int GetNumLobbyMembers(CSteamID steamIDLobby)
		{
			SteamBackend.LobbyRecord lobby = Known(steamIDLobby);
			return lobby == null ? 0 : lobby.Members.Count;
		}

		public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
		{
			SteamBackend.LobbyRecord lobby = Known(steamIDLobby);
			return lobby == null || iMember < 0 || iMember >= lobby.Members.Count ? CSteamID.Nil : new CSteamID(lobby.Members[iMember]);
		}
	}

	/// <summary>
	/// Packets go to the receiver's inbox in the shared folder. A packet from a user with no session yet is held
	/// and raises P2PSessionRequest_t; accepting (or sending to the user) opens the session. A session's peer whose
	/// process ends raises P2PSessionConnectFail_t.
	/// </summary>
	public static partial class SteamNetworking
	{
		private struct Packet
		{
			public CSteamID from;
			public byte[] data;
		}

		private static readonly HashSet<CSteamID> s_sessions = new HashSet<CSteamID>();
		private static readonly HashSet<CSteamID> s_requested = new HashSet<CSteamID>();
		private static readonly Dictionary<int, List<Packet>> s_channels = new Dictionary<int, List<Packet>>();

		internal static void Clear()
		{
			s_sessions.Clear();
			s_requested.Clear();
			s_channels.Clear();
		}

		private static List<Packet> Channel(int channel)
		{
			List<Packet> packets;
			if (!s_channels.TryGetValue(channel, out packets))
			{
				packets = s_channels[channel] = new List<Packet>();
			}
			return packets;
		}

		internal static void Receive(CSteamID from, int channel, byte[] data)
		{
			if (!s_sessions.Contains(from) && s_requested.Add(from))
			{
				SteamAPI.QueueCallback(new P2PSessionRequest_t { m_steamIDRemote = from });
			}
			Channel(channel).Add(new Packet { from = from, data = data });
		}

		/// <summary>Ends the sessions whose peer's process has ended.</summary>
		internal static void CheckPeers()
		{
			foreach (CSteamID peer in s_sessions.Where(peer => !SteamBackend.IsOnline(peer)).ToList())
			{
				CloseP2PSessionWithUser(peer);
				SteamAPI.QueueCallback(new P2PSessionConnectFail_t { m_steamIDRemote = peer, m_eP2PSessionError = (byte)EP2PSessionError.k_EP2PSessionErrorTimeout });
			}
		}

		/// <summary>Sending opens the session with the user; false if the user never signed in through the folder.</summary>
		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0)
		{
			byte[] data = new byte[Math.Min(cubData, (uint)pubData.Length)];
			Array.Copy(pubData, data, data.Length);
			if (!SteamBackend.Send(steamIDRemote, "c" + nChannel, data))
			{
				return false;
			}
			AcceptP2PSessionWithUser(steamIDRemote);
			return true;
		}

		private static int NextIndex(int nChannel)
		{
			return Channel(nChannel).FindIndex(packet => s_sessions.Contains(packet.from));
		}

		/// <summary>Packets of users whose session is not accepted yet wait.</summary>
		public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0)
		{
			int index = NextIndex(nChannel);
			pcubMsgSize = index < 0 ? 0 : (uint)Channel(nChannel)[index].data.Length;
			return index >= 0;
		}

		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0)
		{
			int index = NextIndex(nChannel);
			pcubMsgSize = 0;
			psteamIDRemote = CSteamID.Nil;
			if (index < 0)
			{
				return false;
			}
			Packet packet = Channel(nChannel)[index];
			Channel(nChannel).RemoveAt(index);
			pcubMsgSize = (uint)Math.Min(packet.data.Length, Math.Min(cubDest, (uint)pubDest.Length));
			Array.Copy(packet.data, pubDest, pcubMsgSize);
			psteamIDRemote = packet.from;
			return true;
		}

		public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote)
		{
			s_requested.Remove(steamIDRemote);
			s_sessions.Add(steamIDRemote);
			return true;
		}

		/// <summary>Drops the session and the packets from the user that are still unread.</summary>
		public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote)
		{
			s_requested.Remove(steamIDRemote);
			foreach (List<Packet> packets in s_channels.Values)
			{
				packets.RemoveAll(packet => packet.from == steamIDRemote);
			}
			return s_sessions.Remove(steamIDRemote);
		}
	}
}
