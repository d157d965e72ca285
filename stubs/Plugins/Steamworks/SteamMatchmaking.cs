// Stand-in for the Steamworks SDK matchmaking (lobbies) and P2P networking interfaces: there is no game server, so requests fail or come back empty.
namespace Steamworks
{
	public static partial class SteamMatchmaking
	{
		// List filters apply to the next RequestLobbyList only; with no server they filter nothing.
		public static void AddRequestLobbyListStringFilter(string pchKeyToMatch, string pchValueToMatch, ELobbyComparison eComparisonType) { }
		public static void AddRequestLobbyListNumericalFilter(string pchKeyToMatch, int nValueToMatch, ELobbyComparison eComparisonType) { }
		public static void AddRequestLobbyListNearValueFilter(string pchKeyToMatch, int nValueToBeCloseTo) { }
		public static void AddRequestLobbyListDistanceFilter(ELobbyDistanceFilter eLobbyDistanceFilter) { }
		public static void AddRequestLobbyListResultCountFilter(int cMaxResults) { }

		/// <summary>Completes on the next RunCallbacks with zero lobbies.</summary>
		public static SteamAPICall_t RequestLobbyList()
		{
			return SteamAPI.QueueCallResult(new LobbyMatchList_t { m_nLobbiesMatching = 0 });
		}

		public static CSteamID GetLobbyByIndex(int iLobby)
		{
			return CSteamID.Nil;
		}

		/// <summary>Completes on the next RunCallbacks with a failure and no lobby id.</summary>
		public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
		{
			return SteamAPI.QueueCallResult(new LobbyCreated_t { m_eResult = EResult.k_EResultFail, m_ulSteamIDLobby = 0 });
		}

		/// <summary>Completes on the next RunCallbacks: the lobby does not exist.</summary>
		public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
		{
			return SteamAPI.QueueCallResult(new LobbyEnter_t
			{
				m_ulSteamIDLobby = steamIDLobby.m_SteamID,
				m_EChatRoomEnterResponse = (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist
			});
		}

		public static void LeaveLobby(CSteamID steamIDLobby) { }

		public static bool InviteUserToLobby(CSteamID steamIDLobby, CSteamID steamIDInvitee)
		{
			return false;
		}

		/// <summary>No lobby can be reached, so no data update follows.</summary>
		public static bool RequestLobbyData(CSteamID steamIDLobby)
		{
			return false;
		}

		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
		{
			return "";
		}

		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
		{
			return false;
		}

		public static bool SetLobbyType(CSteamID steamIDLobby, ELobbyType eLobbyType)
		{
			return false;
		}

		public static CSteamID GetLobbyOwner(CSteamID steamIDLobby)
		{
			return CSteamID.Nil;
		}

		public static int GetNumLobbyMembers(CSteamID steamIDLobby)
		{
			return 0;
		}

		public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
		{
			return CSteamID.Nil;
		}
	}

	public static partial class SteamNetworking
	{
		public static bool SendP2PPacket(CSteamID steamIDRemote, byte[] pubData, uint cubData, EP2PSend eP2PSendType, int nChannel = 0)
		{
			return false;
		}

		public static bool IsP2PPacketAvailable(out uint pcubMsgSize, int nChannel = 0)
		{
			pcubMsgSize = 0;
			return false;
		}

		public static bool ReadP2PPacket(byte[] pubDest, uint cubDest, out uint pcubMsgSize, out CSteamID psteamIDRemote, int nChannel = 0)
		{
			pcubMsgSize = 0;
			psteamIDRemote = CSteamID.Nil;
			return false;
		}

		public static bool AcceptP2PSessionWithUser(CSteamID steamIDRemote)
		{
			return false;
		}

		public static bool CloseP2PSessionWithUser(CSteamID steamIDRemote)
		{
			return false;
		}
	}
}
