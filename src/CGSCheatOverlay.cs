/*
 * Presents a panel of cheat toggles, keeps a list of chosen cheat types in step with them, and
 * writes that list back to a game setup screen when accepted. Initialise wires each toggle's
 * change event, the accept button and the continue input action, and picks the normal or cure
 * setup screen; it has to run before Setup, which reads that screen's stored cheats and preselects
 * the matching toggles. SetActive locks or unlocks each toggle from the local player's unlock data
 * and shows its completion rating. Each toggle change updates the selection, the warning object
 * and the optional cheatSelected callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoVel;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

//  This script handles the cheat select overlay screen
public class CGSCheatOverlay : CGameOverlay
{
    /// <summary>
    /// Listeners get the whole current selection, not just the cheat that changed, after every
    /// toggle change.
    /// </summary>
    public delegate void CheatSelected( Disease.ECheatType[] cheats );
    /// <summary>
    /// Assigned in Awake, so it holds whichever overlay woke last; other screens reach SaveSettings
    /// through it.
    /// </summary>
    public static CGSCheatOverlay instance;
    public GameObject cheatActiveWarning;
    public CheatSelected cheatSelected;

    /// <summary>
    /// Chosen cheats, rebuilt in Setup and kept free of duplicates by OnToggleChange.
    /// </summary>
    private List<Disease.ECheatType> selectedCheats = new List<Disease.ECheatType>();
    /// <summary>
    /// Pairs one cheat type with its toggle and the objects shown while it is locked or unlocked.
    /// </summary>
    [System.Serializable]
    public class CheatButtonLink
    {
        public Disease.ECheatType cheatType;
        public UIToggle toggle;
        public GameObject[] locked;
        public GameObject[] unlocked;
        public UISprite completionSprite;
        internal bool isLocked;

        /// <summary>
        /// Ratings 0 to 3 map to copper, silver, gold and mega; any other value, such as -1, shows
        /// the empty sprite.
        /// </summary>
        public void SetCompletion( int level )
        {
            switch( level )
            {
                case 0:
                    completionSprite.spriteName = "Rating_Copper";
                    break;
                case 1:
                    completionSprite.spriteName = "Rating_Silver";
                    break;
                case 2:
                    completionSprite.spriteName = "Rating_Gold";
                    break;
                case 3:
                    completionSprite.spriteName = "Rating_Mega";
                    break;
                default:
                    completionSprite.spriteName = "Rating_Empty";
                    break;
            }
        }

        /// <summary>
        /// Exactly one of the two object groups is visible; locking also forces the toggle off so a
        /// locked cheat cannot stay ticked.
        /// </summary>
        public void Lock( bool b )
        {
            isLocked = b;
            for( int i = 0; i < locked.Length; i++ )
            {
                locked[i].SetActive( isLocked );
            }

            for( int i = 0; i < unlocked.Length; i++ )
            {
                unlocked[i].SetActive( !isLocked );
            }

            if( isLocked )
            {
                toggle.value = false;
            }
        }
    }

    public List<CheatButtonLink> toggles;

    public UIImageButton acceptButton;

    private CGSScreen cgsScreen;
    public bool isCureScreen;

    public void Awake()
    {
        instance = this;
    }

    public override void Initialise()
    {
        base.Initialise();
        
        for( int i = 0; i < toggles.Count; i++ )
        {
            // Copied into a local so each closure captures its own link; the shared loop variable
            // i would hold toggles.Count by the time any event fires.
            CheatButtonLink link = toggles[i];
            EventDelegate.Add( toggles[i].toggle.onChange, delegate ()
            {
                OnToggleChange( link );
            } );
        }

        EventDelegate.Add( acceptButton.onClick, new EventDelegate.Callback( SaveSettings ) );
        CActionManager.instance.AddListener( "INPUT_CONTINUE", PressContinue, gameObject );

        // Decides which setup screen receives the cheats when SaveSettings runs.
        if( isCureScreen )
        {
            cgsScreen = CUIManager.instance.GetScreen( "GameSetupScreen_Cure" ) as CGSScreen;
        }
        else
        {
            cgsScreen = CUIManager.instance.GetScreen( "GameSetupScreen" ) as CGSScreen;
        }
    }

    public override void Setup()
    {
        base.Setup();
        // The selection is rebuilt from the setup screen, so toggles changed but never saved last
        // time are discarded.
        selectedCheats.Clear();
        Disease.ECheatType[] cheats = cgsScreen.GetCheats();
        for( int i = 0; i < toggles.Count; i++ )
        {
            bool b = false;
            for( int j = 0; j < cheats.Length; j++ )
            {
                if( toggles[i].cheatType == cheats[j] )
                {
                    b = true;
                    break;
                }
            }

            toggles[i].toggle.value = b;
            if( b )
            {
                selectedCheats.Add( toggles[i].cheatType );
            }
        }

        // Hidden here and re-evaluated in SetActive and on each toggle change.
        cheatActiveWarning.SetActive( false );
    }

    /// <summary>
    /// UIToggle.current is the toggle raising the event. Switching on a NONE or locked entry is
    /// undone at once. Switching off removes the type, and Remove does nothing if it was absent.
    /// </summary>
    void OnToggleChange( CheatButtonLink link )
    {
        if( UIToggle.current.value )
        {
            if(link.cheatType == Disease.ECheatType.NONE)
            {
                UIToggle.current.value = false;
            }
            else if( !link.isLocked )
            {
                if( !selectedCheats.Contains( link.cheatType ) )
                {
                    selectedCheats.Add( link.cheatType );
                }
            }
            else
            {
                UIToggle.current.value = false;
            }
        }
        else
        {
            selectedCheats.Remove( link.cheatType );
        }

        // Visible whenever at least one cheat is selected.
        cheatActiveWarning.SetActive( selectedCheats != null && selectedCheats.Count > 0 );

        if( cheatSelected != null )
        {
            // ToArray hands listeners a new array, so they cannot alter selectedCheats.
            cheatSelected( selectedCheats.ToArray() );
        }
    }

    /// <summary>
    /// Unlock state and ratings are re-read from player info each time the overlay opens. NONE
    /// entries are always locked.
    /// </summary>
    public override void SetActive( bool b )
    {
        base.SetActive( b );
        if( b )
        {
            cheatActiveWarning.SetActive( selectedCheats != null && selectedCheats.Count > 0 );
            for( int i = 0; i < toggles.Count; i++ )
            {
                if(toggles[i].cheatType == Disease.ECheatType.NONE)
                {
                    toggles[i].Lock( true );
                }
                else
                {
                    toggles[i].Lock( !CGameManager.localPlayerInfo.GetCheatUnlocked( toggles[i].cheatType ) );
                }
                
                toggles[i].SetCompletion( CGameManager.localPlayerInfo.GetCheatCompletion( toggles[i].cheatType ) );
            }
        }
    }

    private void PressContinue( CActionManager.ActionType type )
    {
        Debug.Log( "CONTINUE: " + type );
        // Other action types are only logged.
        if( type == CActionManager.ActionType.NAV_SELECT )
        {
            SaveSettings();
        }
    }

    /// <summary>
    /// Commits the selection and closes. Closing any other way leaves the setup screen's cheats as
    /// they were.
    /// </summary>
    public void SaveSettings()
    {
        cgsScreen.SetCheats( selectedCheats.ToArray() );
        CUIManager.instance.HideOverlay( this );
    }
}
