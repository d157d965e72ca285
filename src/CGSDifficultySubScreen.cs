/*
 * Drives the difficulty step of game setup: a row of difficulty buttons, a description with bullet
 * lines, an icon, and a button that opens the cheat overlay. ChooseDifficulty is the central path.
 * It marks one button selected, writes its difficulty to the setup screen, stores it in
 * PlayerPrefs under "CGSDifficulty-last", and fills the labels from the normal or cure text
 * tables. CheckScreenLocked applies setup parameters that pin or restrict difficulties. The
 * tutorial callbacks detach the click handlers while modules 32A/33A run and reattach them when
 * 32B/33B complete or tutorial mode exits. CheatSelected is handed to the overlay so the cheats
 * label follows whether any cheat is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoVel;
using UnityEngine;

public class CGSDifficultySubScreen : IGameSetupSubScreen, ITutorial
{
    public UILabel cheatsLabel;
    public UILabel difficultySelectedLabel;
    public UILabel difficultyDescriptionLabel;
    public UILabel[] difficultyBullets;

    public DifficultySelectButton[] buttons;
    public UISprite difficultyIcon;
    public string[] difficultySprites;

    public UIImageButton cheatButton;

    private CGSScreen cgsScreen;
    /// <summary>
    /// The one button currently shown as chosen; ChooseDifficulty deselects it before selecting
    /// another.
    /// </summary>
    private DifficultySelectButton selected;

    public bool isCureUI;

    public override void Initialise()
    {
        base.Initialise();
        cgsScreen = gameScreen as CGSScreen;
        for( int i = 0; i < buttons.Length; i++ )
        {
            buttons[i].subScreen = this;
            buttons[i].SetSelected( false );

            // Set replaces existing handlers, so running Initialise again does not stack clicks.
            EventDelegate.Set( buttons[i].button.onClick, buttons[i].OnButtonClick );
        }

        // The stored value is a difficulty number used here as a button index, so buttons must be
        // in difficulty order. Clamping keeps it in range: for example, 5 with four buttons
        // becomes 3.
        int button = PlayerPrefs.GetInt( "CGSDifficulty-last", 1);
        button = Mathf.Clamp( button, 0, buttons.Length - 1 );
        ChooseDifficulty( buttons[button] );

        EventDelegate.Set( cheatButton.onClick, new EventDelegate.Callback( ShowCheats ) );

        TutorialSystem.RegisterInterface( this );
    }

    /// <summary>
    /// Under controller navigation, hovering a difficulty button chooses it at once, and every
    /// selected highlight is then cleared, leaving only the hover look. When nothing is hovered, or
    /// navigation is off, the chosen button's highlight is restored below.
    /// </summary>
    void Update()
    {
        bool found = false;
        if( CSteamControllerManager.instance.controllerNavActive )
        {
            if( CUIManager.instance.IsHovering() )
            {
                DifficultySelectButton d = CUIManager.instance.GetHover().GetComponent<DifficultySelectButton>();
                if( d != null )
                {
                    if( selected == null || selected != d )
                    {
                        ChooseDifficulty( d );
                    }

                    found = true;
                }
            }

            for( int i = 0; i < buttons.Length; i++ )
            {
                buttons[i].SetSelected( false );
            }
        }

        if( !found && selected != null && !selected.isSelected )
        {
            selected.SetSelected( true );
        }
    }

    public override void SetActive( bool isActive )
    {
        base.SetActive( isActive );

        if( isActive )
        {
            // Difficulty Tutorial
            PIETutorialSystem tutSys = (PIETutorialSystem)TutorialSystem.Instance;
            // Runs once after the first tutorial game: module 32A after a win, 33A after a loss.
            // Both flags are set afterwards so it does not repeat.
            if( tutSys != null && tutSys.JustPlayedTutorial && !tutSys.CompletedDifficultyTutorial )
            {
                if( tutSys.DidWinTutorial )
                {
                    TutorialSystem.CheckModule( () => true, "32A", true );
                }
                else
                {
                    TutorialSystem.CheckModule( () => true, "33A", true );
                }
                tutSys.CompletedDifficultyTutorial = true;
                tutSys.JustPlayedTutorial = false;
            }

            // Each time the screen opens, it reapplies the remembered difficulty and refreshes the
            // cheats label from the stored cheats.
            int button = Mathf.Clamp( PlayerPrefs.GetInt( "CGSDifficulty-last", 0 ), 0, buttons.Length - 1 );
            ChooseDifficulty( buttons[button] );
            CheatSelected( cgsScreen.GetCheats() );

            // Setup parameters can disable the cheat button entirely.
            cheatButton.isEnabled = !CGameManager.game.SetupParameters.lockAllCheats;
        }

        if( !isActive )
        {
            // Leaving the sub-screen also closes its cheat overlay.
            CUIManager.instance.HideOverlay( CheatOverlayName );
        }
    }

    /// <summary>
    /// The first back press only closes an open cheat overlay and returns false, so the screen
    /// stays; otherwise it returns true.
    /// </summary>
    public override bool CheckClickPrevious()
    {
        if( CUIManager.instance.IsActiveOverlay( CheatOverlayName ) )
        {
            CUIManager.instance.HideOverlay( CheatOverlayName );
            return false;
        }
        return true;
    }


    /// <summary>
    /// Confirming while the overlay is open saves the cheats instead of advancing.
    /// </summary>
    public override bool ChooseOption()
    {
        if( CUIManager.instance.IsActiveOverlay( CheatOverlayName ) )
        {
            CGSCheatOverlay.instance.SaveSettings();
            return false;
        }
        return base.ChooseOption();
    }

    public override bool CheckScreenLocked()
    {

        if( CGameManager.game.SetupParameters.lockDifficulty )
        {
            // The difficulty parameter is a comma-separated list of difficulty names with spaces
            // stripped, so "A, B" becomes ["A","B"].
            string[] restricted = CGameManager.game.SetupParameters.difficulty.Replace(" ", "").Split(',');

            // A single name pins the difficulty and returns true. An unknown name gives IndexOf
            // -1, which Max lifts to 0.
            if (restricted.Length == 1)
            {
                uint dif = (uint)Mathf.Max(CGameManager.Difficulties.IndexOf(restricted[0]), 0);
                cgsScreen.Difficulty = dif;
                difficultySelectedLabel.text = CLocalisationManager.GetText(CGameManager.DifficultyNames[dif], CLocalisationManager.ETextType.EAllText);
                difficultyIcon.spriteName = difficultySprites[dif];
                difficultyIcon.MakePixelPerfect();

                return true;
            }
            else
            {
                // With several names, each button is enabled only if the name at its index in
                // Difficulties is listed, and false is returned so the player still chooses.
                HashSet<string> dlc = new HashSet<string>();
                for (int i = 0; i < restricted.Length; i++)
                {
                    dlc.Add(restricted[i]);
                }

                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].SetEnabled(dlc.Contains(CGameManager.Difficulties[i]));
                }
            }
        }
        else
        {
            // With no restriction, every button is enabled.
            for( int i = 0; i < buttons.Length; i++ )
            {
                buttons[i].SetEnabled( true );
            }
        }

        return false;
    }

    /// <summary>
    /// When nextScreen is true, the setup screen also advances after the choice is applied.
    /// </summary>
    public void ChooseDifficulty( DifficultySelectButton button, bool nextScreen = false )
    {
        if( selected != null )
        {
            selected.SetSelected( false );
        }

        button.SetSelected( true );
        selected = button;

        cgsScreen.Difficulty = (uint)button.difficulty;
        PlayerPrefs.SetInt( "CGSDifficulty-last", button.difficulty );
        difficultySelectedLabel.text = CLocalisationManager.GetText( CGameManager.DifficultyNames[(uint)button.difficulty], CLocalisationManager.ETextType.EAllText );

        // Cure branch: the description and bullets come from cure tables. Empty entries leave that
        // bullet's old text, and bullets past the option count are cleared.
        if( isCureUI )
        {
            difficultyDescriptionLabel.text = CLocalisationManager.GetText( CGameManager.CureDifficultyLabel[button.difficulty], CLocalisationManager.ETextType.EAllText );

            string[] options = CGameManager.CureDifficultyBullets[button.difficulty];
            int i = 0;
            for( ; i < options.Length; i++ )
            {
                if( !string.IsNullOrEmpty( options[i] ) )
                {
                    difficultyBullets[i].text = CLocalisationManager.GetText( options[i], CLocalisationManager.ETextType.EAllText );
                }
            }
            for( ; i < difficultyBullets.Length; i++ )
            {
                difficultyBullets[i].text = "";
            }

            // Only the cure branch updates the authority icon, and only the normal branch sets the
            // difficulty icon.
            CInterfaceManager.instance.authorityIconControllerRef.UpdateSelectedDifficulty( button.difficulty );
        }
        else
        {
            string[] options = CLocalisationManager.GetText( CGameManager.DifficultyDescriptions[(uint)button.difficulty], CLocalisationManager.ETextType.EAllText ).Split( new string[] { "\n" }, StringSplitOptions.None );
            difficultyDescriptionLabel.text = options[0];

            int i = 1;
            for( ; i < options.Length && i <= difficultyBullets.Length; i++ )
            {
                difficultyBullets[i - 1].text = options[i];
            }
            for( ; i <= difficultyBullets.Length; i++ )
            {
                difficultyBullets[i - 1].text = string.Empty;
            }

            difficultyIcon.spriteName = difficultySprites[button.difficulty];
            difficultyIcon.MakePixelPerfect();
        }

        if( nextScreen )
        {
            cgsScreen.OnClickNext();
        }
    }

    /// <summary>
    /// Each overlay is looked up by this name.
    /// </summary>
    public string CheatOverlayName
    {
        get
        {
            if( !isCureUI )
            {
                return "Cheat_Overlay";
            }
            else
            {
                return "Cheat_Overlay_Cure";
            }
        }
    }

    public void ShowCheats()
    {
        // Points the overlay's callback at this screen before showing it, replacing any earlier
        // listener.
        CUIManager.instance.GetOverlay( CheatOverlayName ).GetComponent<CGSCheatOverlay>().cheatSelected = CheatSelected;
        CUIManager.instance.ShowOverlay( CheatOverlayName );
    }

    /// <summary>
    /// Shows the cheats label only when at least one cheat is chosen.
    /// </summary>
    public void CheatSelected( Disease.ECheatType[] cheats )
    {
        cheatsLabel.gameObject.SetActive( (cheats.Length > 0) );
    }

    #region ITutorial
    /// <summary>
    /// While modules 32A/33A run, difficulty and cheat clicks do nothing.
    /// </summary>
    public void OnTutorialBegin( BravoVel.Tutorial.Module withModule )
    {
        string m = withModule.Name;
        if( m == "32A" || m == "33A" )
        {
            for( int i = 0; i < buttons.Length; i++ )
            {
                EventDelegate.Remove( buttons[i].button.onClick, buttons[i].OnButtonClick );
            }
            EventDelegate.Remove( cheatButton.onClick, ShowCheats );
        }
    }

    /// <summary>
    /// Handlers come back when the follow-up modules 32B/33B complete.
    /// </summary>
    public void OnTutorialComplete( BravoVel.Tutorial.Module completedModule )
    {
        string m = completedModule.Name;
        if( m == "32B" || m == "33B" )
        {
            for( int i = 0; i < buttons.Length; i++ )
            {
                EventDelegate.Set( buttons[i].button.onClick, buttons[i].OnButtonClick );
            }
            EventDelegate.Set( cheatButton.onClick, ShowCheats );
        }
    }

    public void OnTutorialSkip( BravoVel.Tutorial.Module skippedModule )
    {
    }

    /// <summary>
    /// Leaving tutorial mode restores the handlers regardless of module; Set prevents duplicates if
    /// they were still attached.
    /// </summary>
    public void OnTutorialModeExit( BravoVel.Tutorial.Module currentModule )
    {
        for( int i = 0; i < buttons.Length; i++ )
        {
            EventDelegate.Set( buttons[i].button.onClick, buttons[i].OnButtonClick );
        }
        EventDelegate.Set( cheatButton.onClick, ShowCheats );
    }

    public void OnTutorialSuspend( BravoVel.Tutorial.Module currentModule )
    {
    }

    public void OnTutorialResume( BravoVel.Tutorial.Module currentModule )
    {
    }
    #endregion //ITutorial
}
