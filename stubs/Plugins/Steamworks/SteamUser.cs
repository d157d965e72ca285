// Stand-in for the Steamworks SDK user, friends, utils and apps interfaces: one local user, signed in, no friends, nothing bought.
using System;
using UnityEngine;

namespace Steamworks
{
	public static partial class SteamUser
	{
		/// <summary>The one local user: universe 1 (public), individual account, desktop instance, account id 1.</summary>
		internal static readonly CSteamID LocalSteamID = new CSteamID(0x0110000100000001UL);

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
		public static string GetPersonaName()
		{
			return Environment.UserName;
		}

		/// <summary>Only the local user is known; anyone else has no name.</summary>
		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			return steamIDFriend == SteamUser.LocalSteamID ? GetPersonaName() : "";
		}

		public static EPersonaState GetFriendPersonaState(CSteamID steamIDFriend)
		{
			return steamIDFriend == SteamUser.LocalSteamID ? EPersonaState.k_EPersonaStateOnline : EPersonaState.k_EPersonaStateOffline;
		}

		public static int GetFriendCount(EFriendFlags iFriendFlags)
		{
			return 0;
		}

		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
		{
			return CSteamID.Nil;
		}

		public static bool GetFriendGamePlayed(CSteamID steamIDFriend, out FriendGameInfo_t pFriendGameInfo)
		{
			pFriendGameInfo = new FriendGameInfo_t();
			return false;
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

		/// <summary>The gamepad text box needs the Steam overlay, which is not available: it does not open.</summary>
		public static bool ShowGamepadTextInput(EGamepadTextInputMode eInputMode, EGamepadTextInputLineMode eLineInputMode, string pchDescription, uint unCharMax, string pchExistingText)
		{
			return false;
		}

		public static bool GetEnteredGamepadTextInput(out string pchText, uint cchText)
		{
			pchText = "";
			return false;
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
