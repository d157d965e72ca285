using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single-player pause menu ("Pause_Sub_Main"): resume, save, load, options and quit to the
/// main menu. Showing it pauses the game; Resume goes back to the game and lets it run again.
/// </summary>
public class CPauseMainSubScreen : CMainSubScreen
{
	public UIButton buttonResume;

	public UIButton buttonSave;

	public UIButton buttonLoad;

	public UIButton buttonOptions;

	public UIButton buttonQuit;

	public string saveSubScreenName = "Pause_Sub_Save";

	public string loadSubScreenName = "Pause_Sub_Load";

	public string optionsSubScreenName = "Pause_Sub_Options";

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(buttonResume.onClick, Resume);
		EventDelegate.Set(buttonSave.onClick, OpenSave);
		EventDelegate.Set(buttonLoad.onClick, OpenLoad);
		EventDelegate.Set(buttonOptions.onClick, OpenOptions);
		EventDelegate.Set(buttonQuit.onClick, Quit);
	}

	/// <summary>
	/// Saving is offered outside tutorials; loading when a save exists and the screen has a load
	/// subscreen.
	/// </summary>
	public override void SetActive(bool enable)
	{
		base.SetActive(enable);
		if (!enable)
		{
			return;
		}
		if (CGameManager.game != null && !CGameManager.IsMultiplayerGame)
		{
			CGameManager.SetPaused(true, false);
		}
		SetSaveEnabled(!CGameManager.IsTutorialGame && gameScreen.GetSubScreen(saveSubScreenName) != null);
		SetLoadEnabled(!CGameManager.IsTutorialGame && gameScreen.GetSubScreen(loadSubScreenName) != null && CGameManager.saves != null && CGameManager.saves.GetSavedGames().Count > 0);
	}

	public void SetSaveEnabled(bool enabled)
	{
		buttonSave.isEnabled = enabled;
	}

	public void SetLoadEnabled(bool enabled)
	{
		buttonLoad.isEnabled = enabled;
	}

	/// <summary>
	/// Back from the pause menu resumes the game.
	/// </summary>
	protected override void Back()
	{
		Resume();
	}

	/// <summary>
	/// Returns to the running game, or to the start country choice when no country is chosen yet.
	/// </summary>
	private void Resume()
	{
		IGame game = CGameManager.game;
		if (game == null)
		{
			CUIManager.instance.GoBack();
			return;
		}
		bool choosing = game.CurrentGameState == IGame.GameState.NotStarted || game.CurrentGameState == IGame.GameState.ChoosingCountry;
		CUIManager.instance.SetActiveScreen(choosing ? "StartCountryScreen" : "HUDScreen");
		CGameManager.SetPaused(false, false);
	}

	private void OpenSave()
	{
		IGameSubScreen save = gameScreen.GetSubScreen(saveSubScreenName);
		if (save != null && buttonSave.isEnabled)
		{
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(save);
		}
	}

	private void OpenLoad()
	{
		IGameSubScreen load = gameScreen.GetSubScreen(loadSubScreenName);
		if (load != null && buttonLoad.isEnabled)
		{
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(load);
		}
	}

	private void OpenOptions()
	{
		IGameSubScreen options = gameScreen.GetSubScreen(optionsSubScreenName);
		if (options != null)
		{
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(options);
		}
	}

	/// <summary>
	/// Asks first, as progress since the last save is lost.
	/// </summary>
	private void Quit()
	{
		CConfirmOverlay confirm = CGameManager.IsCureGame ? CUIManager.instance.redConfirmOverlayCure : CUIManager.instance.redConfirmOverlay;
		confirm.ShowLocalised("IG_Quit_Title", "IG_Quit_Text", "No", "Yes", null, QuitDirectly);
	}

	/// <summary>
	/// Ends the game without asking and returns to the main menu's new game menu, with the main
	/// menu as the only step back.
	/// </summary>
	public void QuitDirectly()
	{
		CGameManager.ClearGame();
		CUIManager.instance.SetupScreens();
		if (DynamicMusic.instance != null)
		{
			DynamicMusic.instance.FadeOut();
		}
		IGameScreen menu = CUIManager.instance.GetScreen("MainMenuScreen");
		CUIManager.instance.ClearHistory();
		if (menu == null)
		{
			return;
		}
		CUIManager.instance.SaveBreadcrumb(menu, new List<IGameSubScreen> { menu.GetSubScreen("Main_Sub_Main") });
		CUIManager.instance.SetActiveScreen(menu, 0f, 0f, new List<IGameSubScreen> { menu.GetSubScreen("Main_Sub_NewGame") });
		BravoVel.TutorialSystem.Instance.ResetAndRewind();
	}
}
