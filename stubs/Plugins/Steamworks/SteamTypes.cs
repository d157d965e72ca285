// Stand-in for the Steamworks SDK value types: ids, handles, callback structs and enums (the members the game uses).
namespace Steamworks
{
	public partial struct CSteamID : System.IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();

		/// <summary>Bits 0-31 account id, 32-51 instance, 52-55 account type, 56-63 universe.</summary>
		public ulong m_SteamID;

		public CSteamID(ulong ulSteamID)
		{
			m_SteamID = ulSteamID;
		}

		private uint AccountType { get { return (uint)((m_SteamID >> 52) & 0xF); } }
		private uint Universe { get { return (uint)(m_SteamID >> 56); } }

		public bool IsValid()
		{
			// This stub checks only for a nonzero id, an account type of 1 to 10 and a universe of
			// 1 to 4. The SDK's CSteamID.IsValid also rejects some ids by account type, for
			// example a zero account id or an out-of-range instance.
			return m_SteamID != 0 && AccountType >= 1 && AccountType <= 10 && Universe >= 1 && Universe <= 4;
		}

		/// <summary>Lobbies are chat-type ids.</summary>
		public bool IsLobby()
		{
			// In this stub any chat-type id counts as a lobby, unlike the SDK, whose IsLobby also
			// requires the lobby flag in the id's instance bits.
			return AccountType == 8;
		}

		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
		public static explicit operator ulong(CSteamID id) { return id.m_SteamID; }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public override bool Equals(object other) { return other is CSteamID && Equals((CSteamID)other); }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public override string ToString() { return m_SteamID.ToString(); }
	}

	public partial struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value) { m_AppId = value; }

		public override string ToString() { return m_AppId.ToString(); }
	}

	public partial struct CGameID
	{
		public ulong m_GameID;
	}

	public partial struct InputHandle_t
	{
		public ulong m_InputHandle;
	}

	public partial struct InputActionSetHandle_t
	{
		public ulong m_InputActionSetHandle;
	}

	public partial struct InputDigitalActionHandle_t
	{
		public ulong m_InputDigitalActionHandle;
	}

	public partial struct InputAnalogActionHandle_t
	{
		public ulong m_InputAnalogActionHandle;
	}

	public partial struct InputDigitalActionData_t
	{
		public byte bState;
		public byte bActive;
	}

	public partial struct InputAnalogActionData_t
	{
		public float x;
		public float y;
		public byte bActive;
	}

	public partial struct FriendGameInfo_t
	{
		public CGameID m_gameID;
	}

	// Callback and call-result data.

	public partial struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
		public CSteamID m_steamIDUser;
	}

	public partial struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public partial struct GlobalStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public partial struct LobbyCreated_t
	{
		public EResult m_eResult;
		public ulong m_ulSteamIDLobby;
	}

	public partial struct LobbyEnter_t
	{
		public ulong m_ulSteamIDLobby;
		public uint m_rgfChatPermissions;
		public bool m_bLocked;
		public uint m_EChatRoomEnterResponse;
	}

	public partial struct LobbyMatchList_t
	{
		public uint m_nLobbiesMatching;
	}

	public partial struct LobbyDataUpdate_t
	{
		public ulong m_ulSteamIDLobby;
		public ulong m_ulSteamIDMember;
		public byte m_bSuccess;
	}

	public partial struct LobbyChatUpdate_t
	{
		public ulong m_ulSteamIDLobby;
		public ulong m_ulSteamIDUserChanged;
		public uint m_rgfChatMemberStateChange;
	}

	public partial struct LobbyInvite_t
	{
		public ulong m_ulSteamIDUser;
		public ulong m_ulSteamIDLobby;
	}

	public partial struct P2PSessionRequest_t
	{
		public CSteamID m_steamIDRemote;
	}

	public partial struct P2PSessionConnectFail_t
	{
		public CSteamID m_steamIDRemote;
		public byte m_eP2PSessionError;
	}

	public partial struct GamepadTextInputDismissed_t
	{
		public bool m_bSubmitted;
	}

	// Enums.

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
	}

	public enum EChatRoomEnterResponse
	{
		k_EChatRoomEnterResponseSuccess = 1,
		k_EChatRoomEnterResponseDoesntExist = 2,
		k_EChatRoomEnterResponseFull = 4,
	}

	[System.Flags]
	public enum EChatMemberStateChange
	{
		k_EChatMemberStateChangeEntered = 0x1,
		k_EChatMemberStateChangeLeft = 0x2,
		k_EChatMemberStateChangeDisconnected = 0x4,
		k_EChatMemberStateChangeKicked = 0x8,
		k_EChatMemberStateChangeBanned = 0x10,
	}

	public enum ELobbyType
	{
		k_ELobbyTypePrivate = 0,
		k_ELobbyTypePublic = 2,
	}

	public enum ELobbyComparison
	{
		k_ELobbyComparisonEqualToOrLessThan = -2,
		k_ELobbyComparisonEqual = 0,
		k_ELobbyComparisonEqualToOrGreaterThan = 2,
		k_ELobbyComparisonNotEqual = 3,
	}

	public enum ELobbyDistanceFilter
	{
		k_ELobbyDistanceFilterDefault = 1,
		k_ELobbyDistanceFilterFar,
		k_ELobbyDistanceFilterWorldwide,
	}

	public enum EFriendFlags
	{
		k_EFriendFlagAll = 0xFFFF,
	}

	public enum EPersonaState
	{
		k_EPersonaStateOffline = 0,
		k_EPersonaStateOnline = 1,
		k_EPersonaStateBusy = 2,
		k_EPersonaStateAway = 3,
	}

	public enum EOverlayToStoreFlag
	{
		k_EOverlayToStoreFlag_None = 0,
	}

	public enum EP2PSend
	{
		k_EP2PSendReliable = 2,
		k_EP2PSendReliableWithBuffering = 3,
	}

	public enum EP2PSessionError
	{
		k_EP2PSessionErrorTimeout = 4,
	}

	public enum EGamepadTextInputMode
	{
		k_EGamepadTextInputModeNormal = 0,
	}

	public enum EGamepadTextInputLineMode
	{
		k_EGamepadTextInputLineModeMultipleLines = 1,
	}

	// Workshop query enums, passed through the game's own UGC handler.

	public enum EUGCQuery
	{
		k_EUGCQuery_RankedByVote = 0,
	}

	public enum EUserUGCList
	{
		k_EUserUGCList_Published = 0,
	}

	public enum EUserUGCListSortOrder
	{
		k_EUserUGCListSortOrder_SubscriptionDateDesc = 6,
	}

	public enum EInputActionOrigin
	{
		k_EInputActionOrigin_None,
		k_EInputActionOrigin_SteamController_A,
		k_EInputActionOrigin_SteamController_B,
		k_EInputActionOrigin_SteamController_X,
		k_EInputActionOrigin_SteamController_Y,
		k_EInputActionOrigin_SteamController_LeftBumper,
		k_EInputActionOrigin_SteamController_RightBumper,
		k_EInputActionOrigin_SteamController_LeftGrip,
		k_EInputActionOrigin_SteamController_RightGrip,
		k_EInputActionOrigin_SteamController_Start,
		k_EInputActionOrigin_SteamController_Back,
		k_EInputActionOrigin_SteamController_LeftPad_Touch,
		k_EInputActionOrigin_SteamController_LeftPad_Swipe,
		k_EInputActionOrigin_SteamController_LeftPad_Click,
		k_EInputActionOrigin_SteamController_LeftPad_DPadNorth,
		k_EInputActionOrigin_SteamController_LeftPad_DPadSouth,
		k_EInputActionOrigin_SteamController_LeftPad_DPadWest,
		k_EInputActionOrigin_SteamController_LeftPad_DPadEast,
		k_EInputActionOrigin_SteamController_RightPad_Touch,
		k_EInputActionOrigin_SteamController_RightPad_Swipe,
		k_EInputActionOrigin_SteamController_RightPad_Click,
		k_EInputActionOrigin_SteamController_RightPad_DPadNorth,
		k_EInputActionOrigin_SteamController_RightPad_DPadSouth,
		k_EInputActionOrigin_SteamController_RightPad_DPadWest,
		k_EInputActionOrigin_SteamController_RightPad_DPadEast,
		k_EInputActionOrigin_SteamController_LeftTrigger_Pull,
		k_EInputActionOrigin_SteamController_LeftTrigger_Click,
		k_EInputActionOrigin_SteamController_RightTrigger_Pull,
		k_EInputActionOrigin_SteamController_RightTrigger_Click,
		k_EInputActionOrigin_SteamController_LeftStick_Move,
		k_EInputActionOrigin_SteamController_LeftStick_Click,
		k_EInputActionOrigin_SteamController_LeftStick_DPadNorth,
		k_EInputActionOrigin_SteamController_LeftStick_DPadSouth,
		k_EInputActionOrigin_SteamController_LeftStick_DPadWest,
		k_EInputActionOrigin_SteamController_LeftStick_DPadEast,
		k_EInputActionOrigin_SteamController_Gyro_Move,
		k_EInputActionOrigin_SteamController_Gyro_Pitch,
		k_EInputActionOrigin_SteamController_Gyro_Yaw,
		k_EInputActionOrigin_SteamController_Gyro_Roll,
		/// <summary>
		/// Here Count comes right after the Steam Controller origins, so it is far smaller than in
		/// the SDK, whose enum lists other controllers' origins before Count.
		/// </summary>
		k_EInputActionOrigin_Count
	}
}
