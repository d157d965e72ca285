using UnityEngine;

/// <summary>
/// The running game: one component per game, created by CGameManager.InitialiseGame.
/// Single player is StandardGame; the cooperative and versus games derive from it too.
/// </summary>
public abstract partial class IGame : MonoBehaviour
{
	public enum GameType { Invalid, Classic, SpeedRun, Official, Custom, Tutorial, Cure, CureTutorial, VersusMP, CoopMP }

	public enum GameState { NotStarted, ChoosingCountry, InProgress, EndGame }

	public enum EndGameReason { COMPLETE, DESYNC, OPPONENT_LEFT, LOST_CONNECTION }

	public enum EndGameResult { Dead, Cured, Disconnected, Resigned }

	/// <summary>Game speeds: ActualSpeed is an int, 0 when paused.</summary>
	public static class ESpeedIndex
	{
		public const int eSpeedIndex_0 = 0;
	}
}
