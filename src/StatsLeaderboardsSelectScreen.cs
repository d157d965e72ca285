/*
 * Menu sub-screen for choosing between leaderboards, stats and achievements. It shows a title, a
 * description and an icon for the chosen mode, and opens the matching sub-screen on Show. All
 * three toggles route through OnModeChanged, which updates the info panel with SetInfoPanel and,
 * under controller navigation, opens the target at once. Update lets controller hover preview a
 * mode. currentSelection is the shared state: SetInfoPanel writes it and OnShowClicked reads it.
 */
using UnityEngine;
using UnityEngine.Video;

public class StatsLeaderboardsSelectScreen : IGameSubScreen
{

	[Header("Toggles")]
    public UIToggle leaderboards;
    public UIToggle stats;
    public UIToggle achievements;

    [Header("Buttons")]
    public UIButton back; 
    public UIButton show;

    [Header("Labels")]
    public UILabel gameModeTitle; 
    public UILabel gameModeText;

    [Header("Icon")]
    public UISprite icon;
    public UISprite iconGlow;


    private enum EStatsLeaderboardsSelection
	{
		Stats,
		Leaderboards,
        Achievements
	}

	/// <summary>
	/// Starts as Leaderboards, which matches the toggle set and the forced call in Initialise.
	/// </summary>
	private EStatsLeaderboardsSelection currentSelection = EStatsLeaderboardsSelection.Leaderboards;


	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Add(leaderboards.onChange, () => { OnModeChanged( EStatsLeaderboardsSelection.Leaderboards); });
        EventDelegate.Add(stats.onChange, () => { OnModeChanged( EStatsLeaderboardsSelection.Stats); });
        EventDelegate.Add(achievements.onChange, () => { OnModeChanged(EStatsLeaderboardsSelection.Achievements); });

        EventDelegate.Add(back.onClick, OnBackClicked);
		EventDelegate.Add(show.onClick, OnShowClicked);

		// Hidden at start; Update's hover check also recognises only the leaderboards and stats
		// toggles.
		achievements.gameObject.SetActive(false);
        
		leaderboards.value = true;
		// force skips the UIToggle.current check, because no toggle event is in progress during
		// Initialise.
		OnModeChanged(EStatsLeaderboardsSelection.Leaderboards, true);
	}
    
	void Update()
	{
		// Check if we are using the controller
		if (CSteamControllerManager.instance.controllerNavActive)
		{
			// Only manager hover if we are hovering over the radio buttons
			if (CUIManager.instance.IsHovering())
			{
                // Check what toggle we are hovering over
                UIToggle toggle = CUIManager.instance.GetHover().GetComponent<UIToggle>();

                // Defaults to the current selection, so hovering a non-toggle object or any other
                // toggle leaves the panel unchanged.
                EStatsLeaderboardsSelection hoverMode = currentSelection;
                if (toggle == this.leaderboards)
                {
                    hoverMode = EStatsLeaderboardsSelection.Leaderboards;
                }
                else if (toggle == this.stats)
                {
                    hoverMode = EStatsLeaderboardsSelection.Stats;
                }

                // We are now hovering over a game mode different from our current selection.
                // Update the info panel.
                if (currentSelection != hoverMode)
                {
                    // SetInfoPanel also writes currentSelection, so the hovered mode becomes the
                    // one Show opens.
                    SetInfoPanel(hoverMode);
                }

			}

			// Both toggles are cleared every frame while controller navigation is active, so
			// neither stays checked while a controller drives the screen.
			leaderboards.value = false;
			stats.value = false;
		}
	}

	private void OnModeChanged(EStatsLeaderboardsSelection selection, bool force = false)
	{
		// onChange fires on both check and uncheck; returning when the sending toggle is now off
		// stops the previous toggle's uncheck from changing the panel.
		if(!force && !UIToggle.current.value)
		{
			return;
		}
		
		SetInfoPanel(selection);

		// With a controller, choosing a mode opens it at once without waiting for the Show button.
		if(CSteamControllerManager.instance.controllerNavActive)
		{
			OnShowClicked();
		}


	}

	private void SetInfoPanel(EStatsLeaderboardsSelection selection)
	{
		currentSelection = selection;

		if (currentSelection == EStatsLeaderboardsSelection.Leaderboards)
		{
			this.gameModeTitle.text = CLocalisationManager.GetText("FE_Leaderboards");
			this.gameModeText.text = CLocalisationManager.GetText("FE_Leaderboards_Text");
			this.icon.spriteName = "Icon_Game_Leaderboards_A";
			this.iconGlow.spriteName = "Icon_Game_Leaderboards_B";
		}
		else if (currentSelection == EStatsLeaderboardsSelection.Stats)
		{
			this.gameModeTitle.text = CLocalisationManager.GetText("FE_Stats");
			this.gameModeText.text = CLocalisationManager.GetText("FE_Stats_Text");
			this.icon.spriteName = "Icon_Game_Stats_A";
			this.iconGlow.spriteName = "Icon_Game_Stats_B";
        }
        else if (currentSelection == EStatsLeaderboardsSelection.Achievements)
        {
            this.gameModeTitle.text = CLocalisationManager.GetText("Achievements");
            this.gameModeText.text = CLocalisationManager.GetText("FE_Achievements_Text");
            // Achievements reuse the stats icons.
            this.icon.spriteName = "Icon_Game_Stats_A";
            this.iconGlow.spriteName = "Icon_Game_Stats_B";
        }

        // Resizes both sprites to the native size of their new artwork.
        this.icon.MakePixelPerfect();
		this.iconGlow.MakePixelPerfect();

	}

	private void OnBackClicked()
	{
		CUIManager.instance.GoBack();
	}

	private void OnShowClicked()
	{
		if(currentSelection == EStatsLeaderboardsSelection.Leaderboards)
		{
			// Records the current screen in the breadcrumb trail before switching to the target
			// sub-screen.
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Main_Sub_Highscore"));
		}
		else if(currentSelection == EStatsLeaderboardsSelection.Stats)
		{
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Main_Sub_Statistics"));
        }
        else if (currentSelection == EStatsLeaderboardsSelection.Achievements)
        {
            CUIManager.instance.SaveBreadcrumbCurrent();
            CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Main_Sub_Achievements"));
        }

        // Hides this sub-screen after every Show, even if no branch matched.
        this.gameObject.SetActive(false);
	}

	public override void SetActive(bool b)
	{
		// HACK TO FIX EXCEPTIONS WHEN CAUGHT UP WITH TUTORIAL
		if(!this.gameObject.activeSelf)
		{
			// OnShowClicked deactivates this GameObject, so it is reactivated here before
			// base.SetActive applies b.
			this.gameObject.SetActive(true);
		}
		base.SetActive(b);
	}
}
