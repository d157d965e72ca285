using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single-player end screen ("EndScreen", after the result screen): the disease, how the game
/// ended and after how many days; a speed run's days and stars. It tells the player what the game
/// unlocked (CInterfaceManager.EndGameUnlock) and exits to the menu the game was started from.
/// </summary>
public class EndScreen : IGameScreen
{
	public UILabel resultTitle;

	public UILabel diseaseName;

	public UILabel diseaseType;

	/// <summary>The days the game lasted.</summary>
	public UILabel days;

	/// <summary>The game's score (Disease.GetScore; a scenario scores by its own rule).</summary>
	public UILabel score;

	/// <summary>Shown for a won speed run: its stars (CGameManager.GetSpeedrunScore).</summary>
	public GameObject speedRun;

	public UILabel speedRunStars;

	public UIButton exitButton;

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(exitButton.onClick, OnClickExit);
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		IGame game = CGameManager.game;
		if (!b || game == null || game.world == null)
		{
			return;
		}
		World world = game.world;
		Disease disease = game.GetMyDisease() ?? world.winner;
		bool won = world.gameWon && (world.winner == null || world.winner == disease);
		resultTitle.text = CLocalisationManager.GetText(won ? "FE_EndGame_Title_Victory" : "FE_EndGame_Title_Defeat", CLocalisationManager.ETextType.EAllText);
		diseaseName.text = disease != null ? disease.name : string.Empty;
		diseaseType.text = disease != null ? CGameManager.GetDiseaseNameLoc(disease.diseaseType) : string.Empty;
		days.text = world.DiseaseTurn.ToString();
		score.text = disease != null ? disease.GetScore(won, game.CurrentLoadedScenario != null).ToString() : "0";
		bool speedRunWon = won && disease != null && CGameManager.gameType == IGame.GameType.SpeedRun;
		speedRun.SetActive(speedRunWon);
		speedRunStars.text = speedRunWon ? CGameManager.GetSpeedrunScore(disease.diseaseType, world.DiseaseTurn).ToString() : string.Empty;

		CUIManager.Unlock unlock = CInterfaceManager.instance != null ? CInterfaceManager.instance.EndGameUnlock : null;
		if (unlock != null && (unlock.disease.HasValue || unlock.gene != null))
		{
			CUIManager.instance.ShowUnlockPopup(unlock);
			// Announced here, so the setup screens don't announce it again.
			if (unlock.disease.HasValue)
			{
				PlayerPrefs.SetInt((CGameManager.IsCureGame ? "CureUnlockPopupShown-" : "UnlockPopupShown-") + unlock.disease.Value, 1);
			}
			if (unlock.gene != null)
			{
				PlayerPrefs.SetInt("UnlockPopupGeneShown-" + unlock.gene.id, 1);
			}
		}
	}

	/// <summary>
	/// Ends the game and goes back to the menu it came from: a scenario's or the speed run's list
	/// (Back leads to New Game, then the main menu), else the main menu.
	/// </summary>
	public void OnClickExit()
	{
		IGameScreen mainMenu = CUIManager.instance.GetScreen("MainMenuScreen");
		string subScreen = null;
		if (CGameManager.gameType == IGame.GameType.SpeedRun)
		{
			subScreen = "Menu_Sub_Speedrun";
		}
		else if (CGameManager.game != null && CGameManager.game.CurrentLoadedScenario != null && CGameManager.gameType == IGame.GameType.Official)
		{
			subScreen = "Menu_Sub_Official";
		}

		CGameManager.ClearGame();
		if (DynamicMusic.instance != null)
		{
			DynamicMusic.instance.FadeOut();
		}
		CUIManager.instance.SetupScreens();
		CUIManager.instance.ClearHistory();
		if (mainMenu == null)
		{
			return;
		}
		List<IGameSubScreen> subScreens = new List<IGameSubScreen> { mainMenu.GetSubScreen("Main_Sub_Main") };
		if (subScreen == null || mainMenu.GetSubScreen(subScreen) == null)
		{
			CUIManager.instance.SetActiveScreen(mainMenu, 0f, 0f, subScreens);
			return;
		}
		CUIManager.instance.SaveBreadcrumb(mainMenu, subScreens);
		subScreens = new List<IGameSubScreen> { mainMenu.GetSubScreen("Main_Sub_NewGame") };
		CUIManager.instance.SaveBreadcrumb(mainMenu, subScreens);
		subScreens.Add(mainMenu.GetSubScreen(subScreen));
		CUIManager.instance.SetActiveScreen(mainMenu, 0f, 0f, subScreens);
	}
}
