/*
 * Lets the player pick a multiplayer mode from three toggles (versus, co-op or how to play), shows
 * the matching localised title, text and icons, and moves on to the lobby or the how-to-play
 * screen. Initialise wires the toggles and buttons and forces versus as the first choice.
 * OnModeChanged feeds SetInfoPanel, which records currentGameType and shows either Play or Next.
 * With controller navigation on, Update previews the hovered toggle and keeps every toggle
 * unchecked, and choosing a toggle proceeds at once. Both forward paths save a breadcrumb first,
 * so going back returns here.
 */
using UnityEngine;

public class MultiplayerGameModeScreen : IGameSubScreen
{
    [Header("Toggles")]
    public UIToggle quickMatch;
    public UIToggle coop;
    public UIToggle howToPlay;

    [Header("Icons")]
    public UISprite gameTypeIcon_A;
    public UISprite gameTypeIcon_B;

    [Header("Buttons")]
    public UIButton back;
    public UIButton play;
    public UIButton next;

    [Header("Labels")]
    public UILabel gameModeTitle;
    public UILabel gameModeText;

    IGame.GameType currentGameType = IGame.GameType.VersusMP;
    /// <summary>
    /// Game type the hover preview last showed; null until a toggle is first hovered, so the first
    /// hover always refreshes the panel.
    /// </summary>
    IGame.GameType? currentInfoPanelGameType = null;

    public override void Initialise()
    {
        base.Initialise();

        // Add event delegates to toggles and buttons
        EventDelegate.Add(quickMatch.onChange, delegate
        {
            OnModeChanged(IGame.GameType.VersusMP);
        });
        EventDelegate.Add(coop.onChange, delegate
        {
            OnModeChanged(IGame.GameType.CoopMP);
        });
        EventDelegate.Add(howToPlay.onChange, delegate
        {
            // The how-to-play toggle is carried as GameType.Invalid, which SetInfoPanel and
            // OnNextClicked treat as the help page.
            OnModeChanged(IGame.GameType.Invalid);
        });

        EventDelegate.Add(back.onClick, OnBackClicked);
        EventDelegate.Add(play.onClick, OnPlayClicked);
        EventDelegate.Add(next.onClick, OnNextClicked);

        // Set quickmatch as default selection
        quickMatch.value = true;
        // Forced because no onChange event is running here, so UIToggle.current cannot be used to
        // check the toggle's state.
        OnModeChanged(IGame.GameType.VersusMP, true);
    }

    void Update()
    {
        // When controller is used...
        if (CSteamControllerManager.instance.controllerNavActive)
        {
            bool somethingIsHovered = CUIManager.instance.IsHovering();
            // And something in the UI is hovered...
            if (somethingIsHovered)
            {
                UIToggle hoveredToggle = CUIManager.instance.GetHover().GetComponent<UIToggle>();

                IGame.GameType? hoveredGameType = null;

                if (hoveredToggle == quickMatch)
                    hoveredGameType = IGame.GameType.VersusMP;
                else if (hoveredToggle == coop)
                    hoveredGameType = IGame.GameType.CoopMP;
                else if (hoveredToggle == howToPlay)
                    hoveredGameType = IGame.GameType.Invalid;

                if (hoveredGameType != null)
                {
                    // The panel is only rebuilt when the hover moves to a different toggle.
                    // SetInfoPanel also sets currentGameType, so hovering alone changes what Play
                    // will use.
                    if (currentInfoPanelGameType != hoveredGameType)
                    {
                        SetInfoPanel((IGame.GameType)hoveredGameType);
                        currentInfoPanelGameType = hoveredGameType;
                    }
                }
            }

            // Toggles should never be highlighted
            quickMatch.value = false;
            coop.value = false;
            howToPlay.value = false;
        }
    }

    /// <summary>
    /// onChange fires when a toggle turns on and when it turns off; only the toggle turning on
    /// passes unless force is set. A forced call never auto-advances, so the default selection in
    /// Initialise does not leave the screen.
    /// </summary>
    void OnModeChanged(IGame.GameType gameType, bool force = false)
    {
        if (force || UIToggle.current.value)
        {
            SetInfoPanel(gameType);

            if (!force && CSteamControllerManager.instance.controllerNavActive)
            {
                if (gameType == IGame.GameType.Invalid)
                    OnNextClicked();
                else
                    OnPlayClicked();
            }
        }
    }

    void SetInfoPanel(IGame.GameType gameType)
    {
        currentGameType = gameType;

        switch (currentGameType)
        {
            case IGame.GameType.VersusMP:
                gameModeTitle.text = CLocalisationManager.GetText("MP_Mode_Screen_Vs_Game_Mode_Title", CLocalisationManager.ETextType.EAllText);
                gameModeText.text = CLocalisationManager.GetText("MP_Mode_Screen_Vs_Game_Mode_Text", CLocalisationManager.ETextType.EAllText);
                gameTypeIcon_A.spriteName = "Icon_Lobby_Versus_A";
                gameTypeIcon_B.spriteName = "Icon_Lobby_Versus_B";
                break;

            case IGame.GameType.CoopMP:
                gameModeTitle.text = CLocalisationManager.GetText("MP_Mode_Screen_Co_Op_Game_Mode_Title", CLocalisationManager.ETextType.EAllText);
                gameModeText.text = CLocalisationManager.GetText("MP_Mode_Screen_Co_Op_Game_Mode_Text", CLocalisationManager.ETextType.EAllText);
                gameTypeIcon_A.spriteName = "Icon_Lobby_Coop_A";
                gameTypeIcon_B.spriteName = "Icon_Lobby_Coop_B";
                break;

            case IGame.GameType.Invalid:
                gameModeTitle.text = CLocalisationManager.GetText("FE_Help_Guide_Title_MP", CLocalisationManager.ETextType.EAllText);
                gameModeText.text = CLocalisationManager.GetText("MP_Mode_Screen_How_To_Play_Text", CLocalisationManager.ETextType.EAllText);
                gameTypeIcon_A.spriteName = "Tutorial_Mode_A";
                gameTypeIcon_B.spriteName = "Tutorial_Mode_B";
                break;
        }

        // Play is shown for the two game modes, and Next only for the how-to-play page.
        play.gameObject.SetActive(currentGameType != IGame.GameType.Invalid);
        next.gameObject.SetActive(currentGameType == IGame.GameType.Invalid);
    }

    void OnBackClicked()
    {
        CUIManager.instance.GoBack();
    }
    void OnPlayClicked()
    {
        // Any type other than CoopMP, including Invalid from the help page, is sent to the lobby
        // as VersusMP.
        if (currentGameType != IGame.GameType.CoopMP)
        {
            currentGameType = IGame.GameType.VersusMP;
        }

        // The breadcrumb is saved before the sub screen changes, so GoBack can return to this
        // screen.
        CUIManager.instance.SaveBreadcrumbCurrent();
        MultiplayerLobbyScreen mainMpLobbyMenu = gameScreen.GetSubScreen("MultiplayerLobby") as MultiplayerLobbyScreen;
        mainMpLobbyMenu.SetGameType(currentGameType);
        CUIManager.instance.SetSubScreen(mainMpLobbyMenu);
    }
    void OnNextClicked()
    {
        IGameSubScreen multiplayerHowToPlayScreen = gameScreen.GetSubScreen("Main_Sub_HowToPlay_MP");
        CUIManager.instance.SaveBreadcrumbCurrent();
        CUIManager.instance.SetSubScreen(multiplayerHowToPlayScreen);
    }
}
