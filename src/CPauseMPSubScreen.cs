using UnityEngine;

/// <summary>
/// Pause menu for a multiplayer match: Quit asks for confirmation, then leaves the match and
/// returns to the main menu.
/// </summary>
public class CPauseMPSubScreen : CMainSubScreen
{
	public UIButton buttonQuit;
    public IGameSubScreen optionsSubscreen;
    public override void Initialise()
    {
        base.Initialise();

        EventDelegate.Add(this.buttonQuit.onClick, this.Quit);
        EventDelegate.Add(this.buttonBack.onClick, this.Back);		
	}
	
	public override void SetActive(bool active)
	{		
		base.SetActive(active);
    }

    private void Quit()
    {
        CUIManager.instance.redConfirmOverlay.ShowLocalised(
            "MP_Confirm_Quit_Title",
            "MP_Confirm_Quit_Body",
            "No",
            "Yes",
            null,
            ConfirmQuit);
    }

    private void ConfirmQuit()
    {
        CUIManager.instance.popupOverlay.Close();

		// Need to know the type of game to return to
		string returnToScreen = CGameManager.IsMultiplayerGame ? "Main_Sub_Multi" : "Main_Sub_NewGame";
		// returnToScreen is read from IsMultiplayerGame before ClearGame runs, so it reflects the
		// game being left.
		if(CGameManager.IsMultiplayerGame)
		{
			// Tell the network we're leaving the game completely
			CNetworkManager.network.TerminateAndReinitialise();
		}

	    // Tell the game manager to end things
        CGameManager.ClearGame();

        // Kill all overlays / buttons / effects on the CUIManager.
        CUIManager.instance.SetupScreens();

        // Fade out the music back to the menu theme.
        DynamicMusic.instance.FadeOut();

        IGameScreen screen = CUIManager.instance.GetScreen("MainMenuScreen");
        // Force the main menu.
        // Clear main menu history. (Fixes back crumbs taking you to quiting while in a new game or load game from the menu.)

        CUIManager.instance.ClearHistory();
        // History is wiped and Main_Sub_Main is saved as the only crumb, so Back from the returned
        // screen leads to the main menu.
        System.Collections.Generic.List<IGameSubScreen> backCrumbSubScreen = new System.Collections.Generic.List<IGameSubScreen>();

        // Add the main screen
        backCrumbSubScreen.Add(screen.GetSubScreen("Main_Sub_Main"));
        CUIManager.instance.SaveBreadcrumb(screen, backCrumbSubScreen);
        // The list is then reused for the sub-screen to open.
        backCrumbSubScreen.Clear();

        backCrumbSubScreen.Add(screen.GetSubScreen(returnToScreen));
		CUIManager.instance.SetActiveScreen(screen, 0.0f, 0.0f, backCrumbSubScreen);

        // Reset our tutorial system so it won't pop-up again.
        BravoVel.TutorialSystem.Instance.ResetAndRewind();

    }
}
