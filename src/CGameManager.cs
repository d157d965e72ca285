using UnityEngine;

/// <summary>
/// The game's global state: the running game and its type, the local player, the saves, and the
/// settings the servers send.
/// </summary>
public static partial class CGameManager
{
	public static IGame game;

	public static IGame.GameType gameType = IGame.GameType.Classic;

	public static ISaves saves = new ISaves();

	/// <summary>The server's popup for the main menu (JSON), empty when there is none.</summary>
	public static string dynamicPopupText = string.Empty;

	public static int multiplayerVersionRequired;

	public static int betaMultiplayerVersionRequired;

	public static int multiplayerIgnoreRatingOnVersion;

	public static float multiplayerIgnoreRankWaitTime = 30f;

	public static float multiplayerIgnoreLastPlayerWaitTime = 60f;

	public static float multiplayerLobbyDistanceWait1 = 10f;

	public static float multiplayerLobbyDistanceWait2 = 20f;

	public static bool usingDiseaseX;

	/// <summary>Set while an in-game popup holds the game paused.</summary>
	public static bool pausePopup;

	public static IPlayerInfo localPlayerInfo
	{
		get { return CNetworkManager.network ? CNetworkManager.network.LocalPlayerInfo : null; }
	}

	public static bool IsCureGame
	{
		get { return gameType == IGame.GameType.Cure || gameType == IGame.GameType.CureTutorial; }
	}

	public static bool IsTutorialGame
	{
		get { return gameType == IGame.GameType.Tutorial || gameType == IGame.GameType.CureTutorial; }
	}

	public static bool IsVersusMPGame
	{
		get { return gameType == IGame.GameType.VersusMP; }
	}

	public static bool IsCoopMPGame
	{
		get { return gameType == IGame.GameType.CoopMP; }
	}

	public static bool IsMultiplayerGame
	{
		get { return IsVersusMPGame || IsCoopMPGame; }
	}
}
