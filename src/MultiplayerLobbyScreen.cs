using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The multiplayer lobby ("MultiplayerLobby", a subscreen of the main menu): the mode being
/// played (versus or co-op), the other player's plague, readiness and chosen difficulty as they
/// arrive, and a log of the matchmaking steps. Joining a lobby creates the game that the
/// match's messages then reach.
/// </summary>
public partial class MultiplayerLobbyScreen : IGameSubScreen
{
	public static MultiplayerLobbyScreen instance;

	public LobbyGameModeStatusUI statusUI;

	public LobbyPlayerOpponentSlotUI opponentSlot;

	/// <summary>Where the local player edits the plague; other screens check whether it is open.</summary>
	public LobbyPlagueEditorUI plagueEditorUI;

	/// <summary>Lines of matchmaking log kept on the debug label.</summary>
	public int debugLines = 12;

	/// <summary>The mode of the lobby: VersusMP or CoopMP.</summary>
	public IGame.GameType gameType = IGame.GameType.VersusMP;

	/// <summary>Whether the other player has marked ready.</summary>
	public bool isOtherReady { get; private set; }

	/// <summary>The difficulty the other player chose, or -1.</summary>
	public int otherDifficulty { get; private set; }

	private readonly List<string> debugLog = new List<string>();

	private void Awake()
	{
		instance = this;
		otherDifficulty = -1;
	}

	public override void Initialise()
	{
		instance = this;
		base.Initialise();
		InitialisePractice();
	}

	/// <summary>
	/// A new visit starts with no other player.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		isOtherReady = false;
		otherDifficulty = -1;
		ShowOpponentState();
		ShowOtherDifficulty();
	}

	public void SetGameType(IGame.GameType type)
	{
		gameType = type;
		if (statusUI != null)
		{
			if (statusUI.VSLabel != null)
			{
				statusUI.VSLabel.gameObject.SetActive(type != IGame.GameType.CoopMP);
			}
			if (statusUI.COOPLabel != null)
			{
				statusUI.COOPLabel.gameObject.SetActive(type == IGame.GameType.CoopMP);
			}
		}
	}

	/// <summary>
	/// Creates the game of the lobby's mode, so the match's messages reach it while the players
	/// get ready.
	/// </summary>
	public void CreateGame()
	{
		CGameManager.gameType = gameType;
		CGameManager.InitialiseGame(gameType);
		isOtherReady = false;
		otherDifficulty = -1;
		ShowOpponentState();
		ShowOtherDifficulty();
	}

	/// <summary>
	/// Logs a matchmaking step, and keeps the latest ones on the debug label.
	/// </summary>
	public void LobbyDebug(string message)
	{
		Debug.Log("[Lobby] " + message);
		debugLog.Add(message);
		while (debugLog.Count > Mathf.Max(1, debugLines))
		{
			debugLog.RemoveAt(0);
		}
		if (statusUI != null && statusUI.debugLabel != null)
		{
			statusUI.debugLabel.text = string.Join("\n", debugLog.ToArray());
		}
	}

	/// <summary>
	/// The other player marked ready or not, with the plague they will play: its name, type and
	/// gene ids.
	/// </summary>
	public void HandleOtherToggleReady(bool ready, string diseaseName, int diseaseType, string[] geneIDs)
	{
		isOtherReady = ready;
		if (opponentSlot != null)
		{
			if (opponentSlot.diseaseNameInput != null)
			{
				opponentSlot.diseaseNameInput.value = diseaseName ?? string.Empty;
			}
			if (opponentSlot.plagueDetailsUI != null)
			{
				opponentSlot.plagueDetailsUI.UpdatePlague((Disease.EDiseaseType)diseaseType, diseaseName ?? string.Empty, FindGenes(geneIDs), 1);
			}
		}
		ShowOpponentState();
	}

	/// <summary>
	/// The other player chose a difficulty; its toggle shows their marker.
	/// </summary>
	public void HandleOtherDifficulty(int difficulty)
	{
		otherDifficulty = difficulty;
		ShowOtherDifficulty();
	}

	/// <summary>
	/// The genes of the game with these ids, in order; unknown ids are left out.
	/// </summary>
	private Gene[] FindGenes(string[] geneIDs)
	{
		List<Gene> genes = new List<Gene>();
		if (geneIDs == null || CGameManager.game == null || CGameManager.game.availableGenes == null)
		{
			return genes.ToArray();
		}
		foreach (string id in geneIDs)
		{
			Gene gene = CGameManager.game.availableGenes.Find(g => g.id == id);
			if (gene != null)
			{
				genes.Add(gene);
			}
		}
		return genes.ToArray();
	}

	private void ShowOpponentState()
	{
		if (opponentSlot == null)
		{
			return;
		}
		if (opponentSlot.readyInfo != null)
		{
			opponentSlot.readyInfo.SetActive(isOtherReady);
		}
		if (opponentSlot.editingInfo != null)
		{
			opponentSlot.editingInfo.SetActive(!isOtherReady);
		}
	}

	private void ShowOtherDifficulty()
	{
		if (statusUI == null || statusUI.difficultyToggles == null)
		{
			return;
		}
		foreach (LobbyDifficultyToggle toggle in statusUI.difficultyToggles)
		{
			if (toggle != null && toggle.p2Indicator != null)
			{
				toggle.p2Indicator.SetActive(toggle.difficulty == otherDifficulty);
			}
		}
	}
}
