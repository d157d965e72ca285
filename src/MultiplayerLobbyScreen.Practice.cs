using UnityEngine;

/// <summary>
/// The lobby's practice game: the practice match button readies a game of the lobby's mode with
/// no other player (its start button shown, the invite one hidden), and the start button plays
/// it against a computer disease, with the local player's plague from the plague editor, the
/// difficulty toggled in the lobby and a random name for the computer's disease, of a type drawn
/// from those the editor offers.
/// </summary>
public partial class MultiplayerLobbyScreen
{
	/// <summary>Whether the practice match was chosen.</summary>
	public bool isPractice { get; private set; }

	private void InitialisePractice()
	{
		if (statusUI == null)
		{
			return;
		}
		if (statusUI.practiceMatchButton != null)
		{
			EventDelegate.Add(statusUI.practiceMatchButton.onClick, OnPracticeMatchClicked);
		}
		if (statusUI.startPracticeGameButton != null)
		{
			EventDelegate.Add(statusUI.startPracticeGameButton.onClick, OnStartPracticeGameClicked);
		}
	}

	private void OnPracticeMatchClicked()
	{
		isPractice = true;
		CreateGame();
		if (statusUI.startPracticeGameButton != null)
		{
			statusUI.startPracticeGameButton.gameObject.SetActive(true);
		}
		if (statusUI.sendInviteButton != null)
		{
			statusUI.sendInviteButton.gameObject.SetActive(false);
		}
	}

	private void OnStartPracticeGameClicked()
	{
		if (!isPractice || CGameManager.game == null || CGameManager.gameType != gameType)
		{
			OnPracticeMatchClicked();
		}
		isPractice = false;
		Disease.EDiseaseType type = Disease.EDiseaseType.BACTERIA;
		Gene[] genes = new Gene[0];
		Disease.EDiseaseType[] aiTypes = { Disease.EDiseaseType.BACTERIA, Disease.EDiseaseType.VIRUS, Disease.EDiseaseType.FUNGUS };
		// The editor holds picks once the lobby has initialised it.
		if (plagueEditorUI != null && plagueEditorUI.insertedGenes != null)
		{
			type = plagueEditorUI.insertedDiseaseType;
			genes = plagueEditorUI.GetConvertedGenes();
		}
		string name = CGameManager.localPlayerInfo != null ? CGameManager.localPlayerInfo.name : "Player";
		string aiName = RandomNameGenerator.instance != null ? RandomNameGenerator.instance.GenerateName() : "Partner";
		Disease.EDiseaseType aiType = aiTypes[Random.Range(0, aiTypes.Length)];
		LobbyDebug("Practice game: " + name + " (" + type + ") with " + aiName + " (" + aiType + ")");
		CooperativeGame coop = CGameManager.game as CooperativeGame;
		MultiplayerGame versus = CGameManager.game as MultiplayerGame;
		if (coop != null)
		{
			coop.CreatePracticeGame(name, type, genes, ChosenDifficulty(), aiName, aiType, new Gene[0]);
		}
		else if (versus != null)
		{
			versus.CreatePracticeGame(name, type, genes, ChosenDifficulty(), aiName, aiType);
		}
	}

	/// <summary>The difficulty toggled in the lobby; normal (1) when none is.</summary>
	private int ChosenDifficulty()
	{
		if (statusUI.difficultyToggles != null)
		{
			foreach (LobbyDifficultyToggle toggle in statusUI.difficultyToggles)
			{
				if (toggle != null && toggle.mainToggle != null && toggle.mainToggle.value)
				{
					return toggle.difficulty;
				}
			}
		}
		return 1;
	}
}
