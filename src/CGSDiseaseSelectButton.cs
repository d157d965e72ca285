/*
 * Shows one disease type as an entry in a scrollable list: name, description, icon, lock state and
 * completion ratings, using cure text tables when isCure is set. SetDisease has to run first;
 * after that, OnEnable refreshes the text each time the object is re-enabled. Update rescales the
 * entry by its vertical offset from the scroll panel's parent, shrinking it outside a central
 * band. SetButtonText swaps the description for a locked message while the entry is hovered.
 */
using System;
using UnityEngine;

public class CGSDiseaseSelectButton : MonoBehaviour
{
    //Name for the containing character
    [Header( "Text" )]
    public UILabel diseaseName;
    //Name for the selected screen
    [Header( "Text" )]
    public UILabel diseaseOverlayName;
    public UILabel diseaseDescription;

    [Header( "Sprites" )]
    public UISprite diseaseSprite;
    public UISprite selectedSprite;
    public UISprite lockSprite;
    public UISprite completionSprite;

    public UIImageButton uiButton;

    public UIDraggablePanel scrollPanel;

    public Disease.EDiseaseType diseaseType;


    public CControllerCursorAnchor cursorAnchor;
    /// <summary>
    /// Stays false until SetDisease runs, so OnEnable leaves the labels alone before a disease has
    /// been assigned.
    /// </summary>
    private bool hasInitialised;

    public bool isCure;

    public GameObject scenarioRatingsContainer;
    public UISprite[] scenarioRatingSprites;
    public GameObject normalRatingContainer;

    /// <summary>
    /// Picks up the current localised text on each enable.
    /// </summary>
    void OnEnable()
    {
        if( hasInitialised )
        {
            diseaseName.text = CLocalisationManager.GetText( CGameManager.GetDiseaseName( diseaseType ), CLocalisationManager.ETextType.EAllText );
            diseaseOverlayName.text = CLocalisationManager.GetText( CGameManager.GetDiseaseName( diseaseType ), CLocalisationManager.ETextType.EAllText );
            if( isCure )
            {
                diseaseDescription.text = CLocalisationManager.GetText( CGameManager.CureDiseaseDescriptions[diseaseType], CLocalisationManager.ETextType.EAllText );
            }
            else
            {
                diseaseDescription.text = CLocalisationManager.GetText( CGameManager.DiseaseDescriptions[diseaseType], CLocalisationManager.ETextType.EAllText );
            }
        }
    }

    public void SetDisease( Disease.EDiseaseType type )
    {
        hasInitialised = true;

        diseaseType = type;
        diseaseName.text = CLocalisationManager.GetText( CGameManager.GetDiseaseName( diseaseType ), CLocalisationManager.ETextType.EAllText );
        diseaseOverlayName.text = CLocalisationManager.GetText( CGameManager.GetDiseaseName( diseaseType ), CLocalisationManager.ETextType.EAllText );
        if( isCure )
        {
            diseaseDescription.text = CLocalisationManager.GetText( CGameManager.CureDiseaseDescriptions[diseaseType], CLocalisationManager.ETextType.EAllText );
        }
        else
        {
            diseaseDescription.text = CLocalisationManager.GetText( CGameManager.DiseaseDescriptions[diseaseType], CLocalisationManager.ETextType.EAllText );
        }

        // Disease icon
        string diseaseStr = type.ToString();
        // The icon name is the enum name with only its first letter capitalised, as ABC becomes
        // "Abc". DISEASEX is special-cased because this rule would give "Diseasex".
        diseaseStr = diseaseStr.Substring( 0, 1 ).ToUpper() + diseaseStr.Substring( 1 ).ToLower();

        if( type == Disease.EDiseaseType.DISEASEX )
        {
            diseaseStr = "DiseaseX";
        }

        diseaseSprite.spriteName = diseaseStr;
    }

    /// <summary>
    /// Swaps the single rating for per-scenario sprites. Only pairs up to the shorter array are
    /// filled, and extra sprites keep their previous names.
    /// </summary>
    public void SetScenarioCompletion( int[] scenStarValue)
    {
        scenarioRatingsContainer.SetActive( true );
        normalRatingContainer.SetActive( false );

        int starCount = 0;
        for( int i = 0; i < scenarioRatingSprites.Length && i < scenStarValue.Length; i++ )
        {
            starCount += scenStarValue[i] + 1;
            scenarioRatingSprites[i].spriteName = CGameManager.GetDifficultyIcon( scenStarValue[i] );
        }
    }

    /// <summary>
    /// Levels 0 to 3 pick a rating sprite. Any other value hides the sprite through alpha 0 and
    /// keeps its old name.
    /// </summary>
    public void SetCompletion( int level )
    {
        scenarioRatingsContainer.SetActive( false );
        normalRatingContainer.SetActive( true );

        switch( level )
        {
            case 0:
                completionSprite.alpha = 1f;
                completionSprite.spriteName = "Rating_Copper";
                break;
            case 1:
                completionSprite.alpha = 1f;
                completionSprite.spriteName = "Rating_Silver";
                break;
            case 2:
                completionSprite.alpha = 1f;
                completionSprite.spriteName = "Rating_Gold";
                break;
            case 3:
                completionSprite.alpha = 1f;
                completionSprite.spriteName = "Rating_Mega";
                break;
            default:
                completionSprite.alpha = 0f;
                break;
        }
    }

    /// <summary>
    /// Last measured offset; the scale is recomputed only when this changes or is forced.
    /// </summary>
    float lastPosition = 0f;

    void Update()
    {
        UpdateScale();
    }

    /// <summary>
    /// Restores full size. UpdateScale recomputes next only if the offset differs from 0 or force
    /// is set.
    /// </summary>
    public void ClearScale()
    {
        transform.localScale = Vector3.one;
        lastPosition = 0f;
    }

    public void UpdateScale( bool force = false )
    {
        if( scrollPanel )
        {
            float y = transform.position.y - scrollPanel.transform.parent.position.y;

            if( lastPosition != y || force )
            {
                lastPosition = y;

                // The scale stays 1 within 0.25 of the panel parent, then falls linearly to 0.9
                // over the next 0.05. For example, an offset of 0.275 gives 1 - 0.1 × 0.5 = 0.95,
                // and 0.3 or beyond gives 0.9.
                float s = 1f;
                if( Mathf.Abs( lastPosition ) >= 0.25f )
                {
                    s = 1f - 0.1f * Mathf.Clamp01( ( ( Mathf.Abs( lastPosition ) - 0.25f ) / 0.05f ) );
                }

                transform.localScale = new Vector3( s, s, s );
            }
        }
    }

    /// <summary>
    /// Toggles the highlight sprite and the button's selected colour state together.
    /// </summary>
    public void SetSelected( bool b )
    {
        NGUITools.SetActive( selectedSprite.gameObject, b );
        UIButtonColor.SetSelected( uiButton, b );
    }

    public bool locked;

    /// <summary>
    /// Sets the lock sprite and the flag that SetButtonText reads.
    /// </summary>
    public void SetLocked( bool b )
    {
        locked = b;
        NGUITools.SetActive( lockSprite.gameObject, b );
    }

    /// <summary>
    /// A hovered, locked entry shows a locked description; in Official games, that is a message
    /// with %s replaced by the localised disease name, written directly with an early return.
    /// Otherwise the normal description key is localised below.
    /// </summary>
    public void SetButtonText(bool hover)
    {
        string text;
        if( hover && locked && CGameManager.gameType != IGame.GameType.Official )
        {
            if( isCure )
            {
                text = CGameManager.CureDiseaseDescriptionLocked[diseaseType];
            }
            else
            {
                text = CGameManager.DiseaseDescriptionLocked[diseaseType];
            }
        }
        else if( hover && locked && CGameManager.gameType == IGame.GameType.Official )
        {
            text = "FE_Speedrun_Locked_Message";
            string locText = CLocalisationManager.GetText( text, CLocalisationManager.ETextType.EAllText );
            locText = locText.Replace( "%s", CGameManager.GetDiseaseNameLoc( diseaseType ) );
            diseaseDescription.text = locText;

            return;
        }
        else
        {
            if( isCure )
            {
                text = CGameManager.CureDiseaseDescriptions[diseaseType];
            }
            else
            {
                text = CGameManager.DiseaseDescriptions[diseaseType];
            }
        }
        diseaseDescription.text = CLocalisationManager.GetText( text, CLocalisationManager.ETextType.EAllText );
    }
}
