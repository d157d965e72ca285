/*
 * Shows leaderboards for single-player and multiplayer modes, chosen through dropdowns for mode,
 * disease, scenario, ranking type and coop difficulty. Initialise fills each dropdown from the
 * game manager's lists and wires the handlers; a selection updates one field and then either loads
 * a named board through CGameManager.scores or, for versus and coop, a ranking page through
 * MultiplayerRankings. Both paths end in SetScores, which falls back to the global board when a
 * result is empty, and RelistScores then reuses or creates rows in either the cure table or the
 * standard table, hiding surplus rows. Multiplayer keeps one page index for versus and one per
 * coop difficulty, and GoToMyRank turns the player's rank into a page and a scroll position that
 * is applied after that page loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CMainScoresSubScreen : CMainSubScreen
{
	/// <summary>
	/// Set to this screen in Initialise; null until then.
	/// </summary>
	public static CMainScoresSubScreen instance;
	public GameObject background;
	public GameObject backgroundCure;

	public UIDropdownPopupList modeList;
	public UIDropdownPopupList plagueList;

	/// <summary>
	/// Disease dropdown for the cure mode, filled from the cure disease list; both disease
	/// dropdowns share SelectDisease and the one plagueType field.
	/// </summary>
	public UIDropdownPopupList curePlagueList;

	public UIDropdownPopupList scenarioList;
	public UIDropdownPopupList rankList;
	public UIDropdownPopupList difficultyList;
	public GameObject rankingParent;
	public GameObject plagueParent;

	public GameObject curePlagueParent;

	public GameObject scenarioParent;
	public GameObject difficultyParent;
	public GameObject refreshing;

	public GameObject refreshingCure;
	public UITable scoreParent;
	public ScoreObject scoreTemplate;

	public UITable cureScoreParent;
	public ScoreObject cureScoreTemplate;

	[Header("Multiplayer")]
	public UITexture mpAvatarTexture;
	public UIButton mpRefreshButton;
	public GameObject mpPagesObject;
	public UILabel mpCurrentPageLabel;
	public UILabel mpTotalPagesLabel;
	public UIButton mpPrevPageButton;
	public UIButton mpNextPageButton;
	public GameObject mpViewerRankObject;
	public UILabel mpRankLabel;
	public UISprite mpBadgeSprite;
	public UIButton mpGoToRankButton;
	/// <summary>
	/// Page index per coop difficulty, keyed by the values from CGameManager.GetCoopDifficulties;
	/// Initialise creates every key at 0, and a difficulty outside that list would throw on lookup.
	/// </summary>
	private Dictionary<int, int> mpCoopCurrentPageIndex;

	/// <summary>
	/// Versus page index; starts at -1 and SelectMode lifts it to 0 when versus is selected.
	/// </summary>
	private int mpVersusCurrentPageIndex = -1;
	/// <summary>
	/// Any value above -1 is a pending scroll target set by GoToMyRank; RelistScores uses it once
	/// and resets it to -1.
	/// </summary>
	private float jumpToScrollOnLoaded = -1;

    /// <summary>
    /// Set when the screen opens in a multiplayer mode, so the next SelectMode jumps to the
    /// player's rank instead of loading the current page; SelectMode clears it.
    /// </summary>
    private bool isFromStartup = false;

	/// <summary>
	/// Pools of row objects for the standard and cure tables; rows are added when a load needs more
	/// and surplus ones are hidden, so the lists only grow.
	/// </summary>
	private List<ScoreObject> scores = new List<ScoreObject>();

	private List<ScoreObject> cureScores = new List<ScoreObject>();
	private ERank rankType = ERank.Friends;
	private string scenarioType = "black_death";
	private int difficulty = 1;
	/// <summary>
	/// Scratch lists used by Initialise to fill each dropdown; they are cleared between lists.
	/// </summary>
	private List<string> names = new List<string>();
	private List<string> vals = new List<string>();
	/// <summary>
	/// The scores RelistScores draws from; replaced by each SetScores or SetGlobalScores call.
	/// </summary>
	private List<IScores.Score> highScores = new List<IScores.Score>();

	/// <summary>
	/// Localisation tags for the ranking dropdown; GetRankList offers only Friends and User, so the
	/// null entry for Global is never shown.
	/// </summary>
	public static Dictionary<ERank, string> RankNames = new Dictionary<ERank, string>()
	{
		{ ERank.Global, null },
		{ ERank.Friends, "FE_Ranking_Friends" },
		{ ERank.User, "FE_Ranking_Global" }
	};

	/// <summary>
	/// Mode shown when the screen opens; PreselectMode can change it before then.
	/// </summary>
	private IGame.GameType modeType = IGame.GameType.Classic;
	/// <summary>
	/// Holds the enum's zero value until a disease is selected.
	/// </summary>
	private Disease.EDiseaseType plagueType;
	public UIScrollBar scrollBar;
	public UIScrollBar cureScrollBar;

	public override void Initialise()
	{
		base.Initialise();

		instance = this;

        // Each dropdown gets a display names list and a parallel values list whose strings the
        // handlers parse back, then is set to the current field's value; names and vals are
        // cleared after each so entries do not carry into the next list.
        GetModeList( names, vals );
        modeList.AddListElements( null, names, vals );
        modeList.SetByValue( modeType.ToString() );

        names.Clear();
		vals.Clear();

		GetDiseaseList( names, vals, false );
		plagueList.AddListElements( null, names, vals );
		plagueList.SetByValue( plagueType.ToString() );

		names.Clear();
		vals.Clear();

		GetDiseaseList( names, vals, true );
		curePlagueList.AddListElements( null, names, vals );
		curePlagueList.SetByValue( plagueType.ToString() );

		names.Clear();
		vals.Clear();

		GetRankList( names, vals );
		rankList.AddListElements( null, names, vals );
		rankList.SetByValue( rankType.ToString() );

		names.Clear();
		vals.Clear();

		GetScenarioList( names, vals );
		scenarioList.AddListElements( null, names, vals );
		scenarioList.SetByValue( scenarioType );

		names.Clear();
		vals.Clear();

		GetDifficultyList( names, vals );
		difficultyList.AddListElements( null, names, vals );
		difficultyList.SetByValue( difficulty.ToString() );

		// Both disease dropdowns use SelectDisease, which reads UIDropdownPopupList.current, so
		// whichever list fired supplies the value.
		EventDelegate.Set( modeList.onSelect, SelectMode );
		EventDelegate.Set( plagueList.onSelect, SelectDisease );
		EventDelegate.Set( curePlagueList.onSelect, SelectDisease );
		EventDelegate.Set( scenarioList.onSelect, SelectScenario );
		EventDelegate.Set( rankList.onSelect, SelectRank );
		EventDelegate.Set( difficultyList.onSelect, SelectDifficulty );
		EventDelegate.Set( mpRefreshButton.onClick, RefreshMultiplayer );
		EventDelegate.Set( mpPrevPageButton.onClick, DoPreviousPage );
		EventDelegate.Set( mpNextPageButton.onClick, DoNextPage );
		// The lambda calls GoToMyRank with its default argument, since a method with an optional
		// parameter does not convert to a parameterless callback.
		EventDelegate.Set( mpGoToRankButton.onClick, () => { GoToMyRank(); } );

		// Every coop difficulty starts on page 0.
		mpCoopCurrentPageIndex = new Dictionary<int, int>();
		for (int i = 0; i < CGameManager.GetCoopDifficulties().Count; i++)
		{
			mpCoopCurrentPageIndex.Add( CGameManager.GetCoopDifficulties()[i], 0 );
		}
	}

	/// <summary>
	/// On show, a multiplayer mode sets isFromStartup and sets the mode dropdown to the current
	/// mode instead of loading directly; other modes load at once. SetDropdownsAndUI runs after
	/// either.
	/// </summary>
	public override void SetActive( bool b )
	{
		base.SetActive( b );

        if ( b )
        {
            if ( IsMultiplayer() )
            {
                isFromStartup = true;
                modeList.SetByValue( modeType.ToString() );
            }
            else
            {
                RefreshScores();
            }
            SetDropdownsAndUI();
        }

	}

	/// <summary>
	/// Values are the coop difficulty numbers as strings and names come from
	/// CGameManager.Difficulties indexed by the same number, so the two lists stay in step.
	/// </summary>
	private void GetDifficultyList( List<string> names, IList<string> vals)
	{
		List<int> diffs = CGameManager.GetCoopDifficulties();
		for (int i = 0; i < diffs.Count; i++)
		{
			vals.Add(diffs[i].ToString());
			names.Add(CGameManager.Difficulties[diffs[i]]);
		}
	}

	/// <summary>
	/// Values are enum member names that SelectMode parses back with Enum.Parse, so both lists must
	/// keep the same order.
	/// </summary>
	public void GetModeList(List<string> names, IList<string> vals)
	{
		vals.Add(IGame.GameType.Classic.ToString());
		vals.Add(IGame.GameType.SpeedRun.ToString());
		vals.Add(IGame.GameType.Official.ToString());
		vals.Add(IGame.GameType.Cure.ToString());
        vals.Add(IGame.GameType.VersusMP.ToString());
        vals.Add(IGame.GameType.CoopMP.ToString());

        names.Add(CGameManager.GameTypeNames[IGame.GameType.Classic]);
		names.Add(CGameManager.GameTypeNames[IGame.GameType.SpeedRun]);
		names.Add(CGameManager.GameTypeNames[IGame.GameType.Official]);
		names.Add(CGameManager.GameTypeNames[IGame.GameType.Cure]);
        names.Add(CGameManager.GameTypeNames[IGame.GameType.VersusMP]);
        names.Add(CGameManager.GameTypeNames[IGame.GameType.CoopMP]);
    }

	public void GetDiseaseList( IList<string> names, IList<string> vals, bool cure )
	{
		// Cure mode uses its own disease set, copied into a new list before iterating.
		List<Disease.EDiseaseType> diseases = new List<Disease.EDiseaseType>( cure ? CGameManager.ActiveDiseases_Cure : CGameManager.ActiveDiseases );

		for ( int i = 0; i < diseases.Count; ++i )
		{
			names.Add(CGameManager.GetDiseaseName(diseases[i]));
			vals.Add(diseases[i].ToString());
		}
	}

	public void GetRankList( List<string> names, List<string> vals )
	{
		vals.Add(ERank.Friends.ToString());
		vals.Add(ERank.User.ToString());

		names.Add(RankNames[ERank.Friends]);
		names.Add(RankNames[ERank.User]);
	}

	public void GetScenarioList( List<string> names, List<string> vals )
	{
		foreach ( ScenarioInformation info in CGameManager.OfficialScenarios )
		{
			// Scenarios whose id is "cure" or starts with "cure_", in any case, are left out; a
			// null id is kept and added as a null value.
			if ( info.id != null && ( info.id.ToLowerInvariant() == "cure" || info.id.ToLowerInvariant().StartsWith( "cure_" ) ) )
			{
				continue;
			}

			vals.Add( info.id );
			names.Add( info.scenTitle );
		}
	}

	private bool IsMultiplayer()
	{
		return modeType == IGame.GameType.VersusMP || modeType == IGame.GameType.CoopMP;
	}

	/// <summary>
	/// The page controls start hidden here, and RefreshScores shows them once a multiplayer page
	/// arrives.
	/// </summary>
	public void SetDropdownsAndUI()
	{
        mpRefreshButton.gameObject.SetActive( IsMultiplayer() );
		mpPagesObject.gameObject.SetActive( false );
        mpViewerRankObject.gameObject.SetActive( IsMultiplayer() );

        if ( IsMultiplayer() )
        {

            rankingParent.SetActive( false );
            plagueParent.SetActive( false );
            scenarioParent.SetActive( false );
            curePlagueParent.SetActive( false );
            // The difficulty dropdown appears only for coop, the one mode whose rankings are split
            // by difficulty.
            difficultyParent.SetActive( (modeType == IGame.GameType.CoopMP) );

            mpAvatarTexture.mainTexture = CNetworkManager.network.LocalPlayerInfo.largeAvatar;
            RefreshMyRank();
            mpBadgeSprite.spriteName = CNetworkManager.network.LocalPlayerInfo.GetHighestMultiplayerBadge( modeType, difficulty );
        }
        else
        {
            rankingParent.gameObject.SetActive( true );
            bool isOfficial = modeType == IGame.GameType.Official;
			bool isCure = modeType == IGame.GameType.Cure;
			// Other standard modes show the disease list, cure shows its own disease list, and
			// official shows the scenario list instead.
			plagueParent.SetActive( !isCure && !isOfficial );
			curePlagueParent.SetActive( isCure );
			scenarioParent.SetActive(isOfficial);
			difficultyParent.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the board name from the mode in lower case, an underscore and either the scenario id
	/// or the disease name in upper case; for example Official with scenario "black_death" gives
	/// "official_BLACK_DEATH".
	/// </summary>
	public string GetLeaderboardName()
	{
		string leaderboard = null;

		if ( modeType == IGame.GameType.Official )
		{
			leaderboard = modeType.ToString().ToLower() + "_" + scenarioType.ToUpper();
		}
		else
		{
			leaderboard = modeType.ToString().ToLower() + "_" + plagueType.ToString().ToUpper();
		}

		return leaderboard;
	}

    /// <summary>
    /// Non-multiplayer modes always read 0 and SetCurrentPageIndex ignores them, so the paging
    /// helpers can be called in any mode.
    /// </summary>
    private int GetCurrentPageIndex()
    {
		if (modeType == IGame.GameType.VersusMP)
			return mpVersusCurrentPageIndex;
        
        if (modeType == IGame.GameType.CoopMP)
			return mpCoopCurrentPageIndex[difficulty];

		return 0;
    }

	private void SetCurrentPageIndex(int val)
	{
		if (modeType == IGame.GameType.VersusMP)
			mpVersusCurrentPageIndex = val;
		else if (modeType == IGame.GameType.CoopMP)
			mpCoopCurrentPageIndex[difficulty] = val;
    }

	private void SelectMode()
	{
		// The dropdown value is an enum member name from GetModeList; Enum.Parse throws on any
		// other string.
		IGame.GameType newMode = (IGame.GameType)Enum.Parse(typeof(IGame.GameType), UIDropdownPopupList.current.value);

        modeType = newMode;
		background.SetActive( modeType != IGame.GameType.Cure );
		backgroundCure.SetActive( modeType == IGame.GameType.Cure );

        if (IsMultiplayer())
        {
            
            // Versus starts at -1, so first entry into a multiplayer mode lifts its page to 0
            // before the page buttons are drawn.
            if (GetCurrentPageIndex() < 0)
                SetCurrentPageIndex(0);

            RefreshPageButtons();
        }
        else
        {
            SetCurrentPageIndex(-1);
        }

		SetDropdownsAndUI();

        // A jump triggered by opening the screen loads the player's page, or page 0 if unranked,
        // instead of the current one.
        if (isFromStartup && IsMultiplayer())
        {
            GoToMyRank(true);
            isFromStartup = false;
        }
        else
        {
            RefreshScores();
        }
	}

	private void RefreshScores()
	{
        // Page buttons and the loading state are set first; rows stay hidden until a result
        // reaches SetScores.
        RefreshPageButtons();
        SetRefreshing();

        if ( IsMultiplayer() )
        {
			int page = (modeType == IGame.GameType.CoopMP) ? mpCoopCurrentPageIndex[difficulty] : mpVersusCurrentPageIndex;
            // For coop the difficulty selects the ranking; versus always asks for difficulty 0.
            MultiplayerRankings.instance.LoadMultiplayerRankings( modeType, (modeType == IGame.GameType.CoopMP) ? difficulty : 0, CNetworkManager.network.LocalPlayerInfo.PlayerID, page, ( MultiplayerRankingsPage currentPage, MultiplayerRankingsEntry entry ) =>
            {
                RefreshMyRank();

                // create score data
                var scores = new List<IScores.Score>();
                // Rebuilds score records from the page entries, marking as the user the row whose
                // rank matches the player's own ranking entry.
                for ( int i = 0; i < currentPage.entries.Count; ++i )
                {
                    MultiplayerRankingsEntry pageEntry = currentPage.entries[i];

                    var score = new IScores.Score()
                    {
                        game = IGame.GameType.VersusMP,
                        rank = pageEntry.rank,
                        name = pageEntry.name,
                        score = pageEntry.rating,
                        isUser = pageEntry.rank == MultiplayerRankings.instance.GetMyRankingEntry( modeType, difficulty ).rank
                    };

                    scores.Add( score );
                }

                // update the scores
                SetScores( scores );
                // Page controls appear only once a page has loaded.
                mpPagesObject.gameObject.SetActive( true );
            } );
        }
        else
        {
			// Non-multiplayer boards are loaded by name and ranking type, with SetScores as the
			// callback.
			CGameManager.scores.LoadLeaderboardData( GetLeaderboardName(), rankType, SetScores );
		}
	}

	/// <summary>
	/// Only sets the field; the loaded scores and visible controls follow it when SetActive next
	/// runs.
	/// </summary>
	public void PreselectMode(IGame.GameType gameMode)
	{
		modeType = gameMode;
	}

	/// <summary>
	/// Hides the standard rows only; cure rows stay visible until RelistScores replaces them, while
	/// both loading indicators are turned on.
	/// </summary>
	private void SetRefreshing()
	{
		for( int i = 0; i < scores.Count; i++ )
		{
			scores[i].gameObject.SetActive( false );
		}
        refreshing.SetActive( true );
		refreshingCure.SetActive( true );
    }

	private void SelectDisease()
	{
		// The value is an enum member name from GetDiseaseList, from either disease dropdown.
		plagueType = (Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), UIDropdownPopupList.current.value);

		CGameManager.scores.LoadLeaderboardData( GetLeaderboardName(), rankType, SetScores );

		SetRefreshing();
	}

	private void SelectScenario()
	{
		scenarioType = UIDropdownPopupList.current.value;

		CGameManager.scores.LoadLeaderboardData(GetLeaderboardName(), rankType, SetScores);

		SetRefreshing();
	}

	private void SelectRank()
	{
		// The value is Friends or User from GetRankList.
		rankType = (ERank)Enum.Parse(typeof(ERank), UIDropdownPopupList.current.value);

		CGameManager.scores.LoadLeaderboardData(GetLeaderboardName(), rankType, SetScores);

		SetRefreshing();
	}

	private void SelectDifficulty()
	{
		// the coop scores will be per-difficulty
		difficulty = int.Parse( UIDropdownPopupList.current.value );
		// Changing difficulty reloads from the page stored for the new difficulty.
		RefreshMultiplayer();
	}

	private void RefreshMultiplayer()
	{
		MultiplayerRankings.instance.ClearAllPages();
		RefreshPageButtons();
		RefreshScores();
	}

	private void RefreshMyRank()
	{
		// Shows the stored best score for the chosen coop difficulty or the highest versus rating;
		// a coop difficulty other than 0, 1 or 2 shows 0. The jump button appears only when the
		// entry's rank is above -1.
		MultiplayerRankingsEntry entry = MultiplayerRankings.instance.GetMyRankingEntry(modeType, difficulty);
		IPlayerInfo user = CNetworkManager.network.LocalPlayerInfo;
		int highestRating = 0;
		if (modeType == IGame.GameType.CoopMP)
		{
			switch (difficulty)
			{
				case 0:
					highestRating = user.playerStats.MP_Coop_BestScore_v4_0;
					break;
				case 1:
					highestRating = user.playerStats.MP_Coop_BestScore_v4_1;
					break;
				case 2:
					highestRating = user.playerStats.MP_Coop_BestScore_v4_2;
					break;
			}
		}
		else
		{
			highestRating = user.playerStats.MP_HighestRating;
		}
		mpRankLabel.text = CLocalisationManager.GetText("FE_Top_Score") + ": " + highestRating;
		mpGoToRankButton.gameObject.SetActive( entry.rank > -1 );
	}

	private void DoPreviousPage()
	{
		ChangePageIndex( -1 );
	}

	private void DoNextPage()
	{
		ChangePageIndex( 1 );
	}

	/// <summary>
	/// Sets an absolute page, then goes through ChangePageIndex with 0 so the same clamping and
	/// reload apply.
	/// </summary>
	private void SetPageIndex( int pageIndex )
	{
        SetCurrentPageIndex( pageIndex );
		ChangePageIndex( 0 );
	}

	/// <summary>
	/// Moves by change pages and clamps into 0 to total minus 1; for example at page 4 of 5, a
	/// change of +1 gives 5, clamped back to 4. A change of 0 just clamps and reloads the current
	/// page.
	/// </summary>
	private void ChangePageIndex( int change )
	{
        SetCurrentPageIndex(GetCurrentPageIndex() + change);

        // With zero total pages (none loaded yet) this sets the index to -1, which the clamp to 0
        // below then lifts.
        if ( GetCurrentPageIndex() >= MultiplayerRankings.instance.GetTotalPages( modeType, difficulty ) )
            SetCurrentPageIndex(MultiplayerRankings.instance.GetTotalPages( modeType, difficulty ) - 1);

        if ( GetCurrentPageIndex() < 0 )
            SetCurrentPageIndex(0);

		RefreshPageButtons();
		RefreshScores();
    }

	/// <summary>
	/// Previous shows above page 0 and next below the last page, and the label counts from 1; with
	/// 3 total pages and index 2, previous shows, next hides and the label reads 3.
	/// </summary>
	private void RefreshPageButtons()
	{
        mpPrevPageButton.gameObject.SetActive( GetCurrentPageIndex() > 0 );
		mpNextPageButton.gameObject.SetActive( GetCurrentPageIndex() < ( MultiplayerRankings.instance.GetTotalPages( modeType, difficulty ) - 1 ) );

		// If a current page label even exists
		if (mpCurrentPageLabel != null)
            mpCurrentPageLabel.text = (GetCurrentPageIndex() + 1).ToString();

        if (mpTotalPagesLabel != null)
		    mpTotalPagesLabel.text = ( MultiplayerRankings.instance.GetTotalPages( modeType, difficulty ) ).ToString();
	}

    /// <summary>
    /// With isForce, a load happens even when the player's page is already current, and an unranked
    /// player is sent to page 0; without it, an unranked player causes no change.
    /// </summary>
    private void GoToMyRank( bool isForce = false )
    {
		if ( MultiplayerRankings.instance.GetMyRankingEntry( modeType, difficulty ).rank > -1 )
		{
			// Ranks count from 1 and pages from 0, so the rank's place from 0 divided by page size
			// gives the page and, in its fractional part, how far down the page the player sits.
			// For example, rank 130 with 50 per page gives 2.58, which is page 2 at 0.58 down the
			// page, and rank 100 with 100 per page gives 0.99, the last row of page 0.
			float exactPageIndex = (float)( MultiplayerRankings.instance.GetMyRankingEntry( modeType, difficulty ).rank - 1 ) / (float)MultiplayerRankings.instance.entriesPerPage;

			// Testing
			if ( MultiplayerRankings.IS_TEST_DATA )
			{
				exactPageIndex = (float)( 240 - 1 ) / MultiplayerRankings.instance.entriesPerPage;
            }

			int pageIndex = Mathf.FloorToInt( exactPageIndex );
            // Subtracting 0.01 keeps the target just above the row, and the first rank of a page
            // gives a slightly negative value.
            float exactJumpScrollAmount = (exactPageIndex % 1) - 0.01f;

            // A different page is loaded and the scroll target is left for RelistScores; on the
            // current page the scroll bar moves at once.
            if ( pageIndex != GetCurrentPageIndex() || isForce)
            {
				SetPageIndex( pageIndex );
				jumpToScrollOnLoaded = exactJumpScrollAmount;
            }
			else
            {
				scrollBar.value = exactJumpScrollAmount;
            }
        }
        else if (isForce)
        {
            SetPageIndex(0);
        }
	}

	/// <summary>
	/// A null or empty result starts a second load of the same board with the global ranking,
	/// leaving the loading indicators on until SetGlobalScores answers.
	/// </summary>
	public void SetScores( List<IScores.Score> scores )
	{
		highScores.Clear();

		if ( scores == null || scores.Count < 1 )
		{
			Debug.Log(string.Format("Zero scores found, defaulting to global"));

			CGameManager.scores.LoadLeaderboardData( GetLeaderboardName(), ERank.Global, SetGlobalScores );
			return;
		}

		refreshing.SetActive( false );
		refreshingCure.SetActive( false );
		highScores = scores;

        RelistScores();
    }

	/// <summary>
	/// Unlike SetScores it never falls back again, so an empty global board ends in an empty table
	/// rather than another request; null becomes an empty list.
	/// </summary>
	public void SetGlobalScores( List<IScores.Score> scores )
	{
		highScores.Clear();

		refreshing.SetActive( false );
		refreshingCure.SetActive( false );

		if ( scores == null || scores.Count < 1 )
		{
			Debug.Log(string.Format("Zero scores found"));
			highScores = scores ?? new List<IScores.Score>();

			RelistScores();

			return;
		}

		Debug.Log(string.Format("FOUND: {0} scores", scores.Count));
		highScores = scores;

		RelistScores();
	}

	/// <summary>
	/// Both branches follow the same steps on separate pools: reuse or create one row per score,
	/// reposition the table, reset the scroll bar to 0, hide rows past the score count, then apply
	/// any pending scroll target.
	/// </summary>
	private void RelistScores()
	{
		if ( modeType == IGame.GameType.Cure )
		{
			ScoreObject change = null;

			int i = 0;
			for ( ; i < highScores.Count; ++i )
			{
				if ( i < cureScores.Count )
				{
					change = cureScores[i];
					change.gameObject.SetActive( true );
				}
				else
				{
					// New rows are made from the template as children of the table and kept in the
					// pool for later loads.
					change = NGUITools.AddChild( cureScoreParent.gameObject, cureScoreTemplate.gameObject ).GetComponent<ScoreObject>();
					cureScores.Add( change );
				}

				IScores.Score score = highScores[i];

				change.SetData( score );
			}

			cureScoreParent.Reposition();
			cureScrollBar.value = 0;

			for (; i < cureScores.Count; i++)
			{
				cureScores[i].gameObject.SetActive( false );
			}

			// Targets of 0.15 or less are dropped, leaving the scroll at 0; larger ones are
			// applied after a frame.
			if ( jumpToScrollOnLoaded > -1)
            {
				if ( jumpToScrollOnLoaded > 0.15f )
				{
					StartCoroutine( DoDelayedScrollbar( jumpToScrollOnLoaded, true ) );
				}

				jumpToScrollOnLoaded = -1;
            }
		}
		else
		{
			ScoreObject change = null;

			int i = 0;
			for( ; i < highScores.Count; ++i)
			{
			    if ( i < scores.Count)
			    {
			        change = scores[i];
                    change.gameObject.SetActive(true);
			    }
			    else
			    {
                    change = NGUITools.AddChild(scoreParent.gameObject, scoreTemplate.gameObject).GetComponent<ScoreObject>();
			        scores.Add(change);
			    }

			    IScores.Score score = highScores[i];

			    change.SetData(score);
			}

			scoreParent.Reposition();
			scrollBar.value = 0;

			for (; i < scores.Count; i++)
			    scores[i].gameObject.SetActive( false );

			if ( jumpToScrollOnLoaded > -1)
			{
				if ( jumpToScrollOnLoaded > 0.15f )
				{
					StartCoroutine( DoDelayedScrollbar( jumpToScrollOnLoaded, false ) );
				}

				jumpToScrollOnLoaded = -1;
			}
		}
	}

	/// <summary>
	/// Yielding null waits one frame, so the scroll is set after the table reposition and the reset
	/// to 0 in RelistScores.
	/// </summary>
	private IEnumerator DoDelayedScrollbar( float amount, bool cure )
    {
		yield return null;

		if ( cure )
		{
			cureScrollBar.value = amount;
		}
		else
        {
			scrollBar.value = amount;
        }
    }
}
