// Stand-in for the Steamworks SDK user, friends, utils and apps interfaces: the user signed in by the setting (SteamBackend), the other users of the shared folder as friends, nothing bought.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public static partial class SteamUser
	{
		/// <summary>The signed-in user: universe 1 (public), individual account, desktop instance, the setting's account id (1 by default).</summary>
		internal static CSteamID LocalSteamID
		{
			get { return SteamBackend.User; }
		}

		public static CSteamID GetSteamID()
		{
			return LocalSteamID;
		}

		public static bool BLoggedOn()
		{
			return true;
		}
	}

	public static partial class SteamFriends
	{
		private static List<SteamBackend.UserRecord> s_friends = new List<SteamBackend.UserRecord>();

		public static string GetPersonaName()
		{
			return SteamBackend.UserName;
		}

		/// <summary>The name a user of the shared folder signed in with; "" for anyone unknown.</summary>
		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			if (steamIDFriend == SteamUser.LocalSteamID)
			{
				return GetPersonaName();
			}
			SteamBackend.UserRecord user = SteamBackend.ReadUser(steamIDFriend);
			return user == null ? "" : user.Name;
		}

		public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend)
		{
			return SteamBackend.IsOnline(steamIDFriend) ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
		}

		/// <summary>The friends are the other users who signed in through the shared folder; counting reads them anew.</summary>
		public static int GetFriendCount(EFriendFlags iFriendFlags)
		{
			s_friends = SteamBackend.OtherUsers();
			return s_friends.Count;
		}

		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
		{
			return iFriend >= 0 && iFriend < s_friends.Count ? new CSteamID(s_friends[iFriend].Id) : CSteamID.Nil;
		}

		/// <summary>A friend whose process runs plays this game.</summary>
		public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
		{
			bool playing = steamIDFriend != SteamUser.LocalSteamID && SteamBackend.IsOnline(steamIDFriend);
			pFriendGameInfo = new FriendGameInfo_t { m_gameID = new CGameID { m_GameID = playing ? SteamUtils.StandInAppId : 0 } };
			return playing;
		}

		/// <summary>0 means the user has no avatar image (-1 would mean "still loading").</summary>
		public static int GetLargeFriendAvatar(CSteamID steamIDFriend)
		{
			return 0;
		}

		public static int GetSmallFriendAvatar(CSteamID steamIDFriend)
		{
			return 0;
		}

		/// <summary>There is no overlay here, so the store page does not open.</summary>
		public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
		{
			Debug.Log("Steam overlay not available: store page for app " + nAppID + " not opened");
		}
	}

	public static partial class SteamUtils
	{
		/// <summary>Fixed app id of this local stand-in; callback data carry it as their game id.</summary>
		internal const uint StandInAppId = 100000u;

		public static AppId_t GetAppID()
		{
			return new AppId_t(StandInAppId);
		}

		/// <summary>Two-letter country code of the machine's region settings ("" without any).</summary>
		public static string GetIPCountry()
		{
			if (System.Globalization.CultureInfo.CurrentCulture.Name.Length == 0)
			{
				return "";
			}
			try
			{
				return System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
			}
			catch (ArgumentException)
			{
				return "";
			}
		}

		public static bool IsOverlayEnabled()
		{
			return false;
		}

		/// <summary>No image handle is valid (avatars are all 0).</summary>
		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			pnWidth = 0;
			pnHeight = 0;
			return false;
		}

		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize)
		{
			return false;
		}

		private static string s_textInputDescription, s_enteredText = "";
		private static uint s_textInputCharMax;

		/// <summary>Opens the on-screen keyboard, which a host fills (StandInSubmitGamepadText; the player's `type keyboard TEXT`).</summary>
		public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode, string pchDescription, uint unCharMax, string pchExistingText)
		{
			s_textInputDescription = pchDescription ?? "";
			s_textInputCharMax = unCharMax;
			s_enteredText = pchExistingText ?? "";
			return true;
		}

		public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
		{
			pchText = s_enteredText.Length > cchText ? s_enteredText.Substring(0, (int)cchText) : s_enteredText;
			return true;
		}

		/// <summary>The open on-screen keyboard's description, or null when it is closed.</summary>
		public static string StandInGamepadTextInput
		{
			get { return s_textInputDescription; }
		}

		/// <summary>Types the text (up to the keyboard's limit) into the open on-screen keyboard and submits it: GamepadTextInputDismissed_t follows.</summary>
		public static void StandInSubmitGamepadText(string text)
		{
			s_enteredText = text.Length > s_textInputCharMax ? text.Substring(0, (int)s_textInputCharMax) : text;
			s_textInputDescription = null;
			SteamAPI.QueueCallback(new GamepadTextInputDismissed_t { m_bSubmitted = true });
		}
	}

	/// <summary>Ownership checks: nothing is owned here.</summary>
	public static partial class SteamApps
	{
		public static bool BIsSubscribedApp(AppId_t appID)
		{
			return false;
		}

		public static bool BIsDlcInstalled(AppId_t appID)
		{
			return false;
		}
	}
}
