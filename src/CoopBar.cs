/*
 * Drives a two-sided multiplayer HUD bar: stacked population bars per player, score, cure and dead
 * labels, buff icons and a stats popup. Refresh is the per-update entry point. It first updates
 * the buff icons through SetBuffs, then pairs the local player's disease with the other of the
 * world's first two diseases and hands both to SetUI. SetStats fills the popup rows and sets
 * m_statsInit, which releases the InitialiseHandlers coroutine started from OnEnable. Buff state
 * is cached in paired current/enemy fields so icons and grids are touched only when a value
 * changes, and ResetBuffs puts those caches back to their starting values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// With ExecuteInEditMode, OnEnable and OnValidate also run in the editor, so the bar layout and
/// debug shares can be previewed without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class CoopBar : MonoBehaviour
{
	/// <summary>
	/// Keeps the inspector debug overrides within -1..1. SetUI treats any negative value as "no
	/// override", so -1 is the off position.
	/// </summary>
	void OnValidate()
	{
		this.leftValDebug = Mathf.Clamp(this.leftValDebug, -1f, 1f);
		this.rightValDebug = Mathf.Clamp(this.rightValDebug, -1f, 1f);
	}

	private void OnEnable()
	{
		// Enabling always switches both debug overrides off, so values left over from the editor
		// do not force the bar shares.
		this.leftValDebug = -1f;
		this.rightValDebug = -1f;
		// Before SetStats has run, all six segment bars collapse to zero width and the popup setup
		// waits in a coroutine. After that, only the animator is restored to the remembered hidden
		// state.
		if (!m_statsInit)
		{
			this.p1DeadBar.width = 0;
			this.p1SingleInfectedBar.width = 0;
			this.p1JointInfectedBar.width = 0;
			this.p2JointInfectedBar.width = 0;
			this.p2SingleInfectedBar.width = 0;
			this.p2DeadBar.width = 0;

			// Any earlier waiting coroutine is stopped first, so repeated enable cycles leave only
			// one InitialiseHandlers running.
			if (m_initRoutine != null)
			{
				StopCoroutine(m_initRoutine);
			}
			m_initRoutine = StartCoroutine(InitialiseHandlers());
		}
		else
		{
			// Restores the animator from m_StatsHidden after a re-enable. The hidden state uses
			// the "init" trigger and the shown state uses "initinstant".
			StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
			if (m_StatsHidden)
			{
				StatsPopupTransition.SetTrigger("init");
			}
			else
			{
				StatsPopupTransition.SetTrigger("initinstant");
			}
		}

		this.Refresh();
	}

	/// <summary>
	/// Polls once per frame until SetStats sets m_statsInit. It then shows the popup, attaches the
	/// click toggle to the sibling UIButton, and hides the popup again after five seconds unless
	/// the button was clicked first.
	/// </summary>
	private IEnumerator InitialiseHandlers()
	{
		while(!m_statsInit)
        {
			yield return false;
        }

		m_StatsHidden = false;
		StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
		StatsPopupTransition.SetTrigger("init");
		GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
		{
			// StopAllCoroutines cancels the pending five-second auto-hide in this same coroutine,
			// so a click is not overridden later by the timed hide.
			StopAllCoroutines();
			m_StatsHidden = !m_StatsHidden;
			Debug.Log("hidden: " + m_StatsHidden);
			StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
		}));

		yield return new WaitForSeconds(5.0f);

		m_StatsHidden = true;
		StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
	}

	/// <summary>
	/// Buffs are refreshed even when no local player exists yet. Only the bar and labels need both
	/// diseases.
	/// </summary>
	public void Refresh()
	{
		this.SetBuffs();
		if (CGameManager.localPlayerInfo == null)
		{
			return;
		}
		Disease player = CGameManager.localPlayerInfo.disease;
		// The enemy is whichever of the first two world diseases is not the player's. If the
		// player's disease is index 1, index 0 is chosen; otherwise index 1.
		Disease enemy = ((World.instance.diseases[0] != player) ? World.instance.diseases[0] : World.instance.diseases[1]);
		this.SetUI(player, enemy);
	}

	public void SetNames(string leftName, string rightName)
	{
		this.leftDiseaseName.text = leftName;
		this.rightDiseaseName.text = rightName;
	}

	/// <summary>
	/// Computes the two sides' shares of the bar (stored in lastLeftVal/lastRightVal), lays out the
	/// six cumulative segment widths, and updates arrows, score, cure and dead labels.
	/// lastLeftScore, lastRightScore and the prev cure percentages carry state between calls, so
	/// the arrows and flashes react to change since the last call.
	/// </summary>
	public void SetUI(Disease player, Disease enemy)
	{
		if (CHUDScreen.instance == null)
		{
			return;
		}
		World world = World.instance;
		// Fraction of the world still healthy. The 1f factor forces float division; for example,
		// 600 healthy of 1000 gives 0.6.
		float healthyShare = 1f * (float)World.instance.GetTotalHealthy() / (float)World.instance.totalPopulation;
		long playerSingleInfected = MPPlayerData.GetPlayerSingleInfected(player, PlayerDataContext.World);
		long enemySingleInfected = MPPlayerData.GetPlayerSingleInfected(enemy, PlayerDataContext.World);
		// Both single-infected counts are bumped by one, so singleInfectedTotal below is at least 2 and never
		// zero. With both sides at 0 the split comes out 1/2 = 0.5 each.
		playerSingleInfected += 1L;
		enemySingleInfected += 1L;
		// Each side's minimum share is 0.2 times the smallest of three limits. Example: with
		// healthyShare 0.6 and cureCompletePercent 0.3 (limit 0.7), the minimum is at most 0.2 ×
		// 0.6 = 0.12.
		float playerThreshold = BASE_THRESHOLD * Mathf.Min(new float[]
		{
			healthyShare,
			1f - player.cureCompletePercent,
			(1L + player.totalInfected) / (1L + player.totalKilled)
		});
		float enemyThreshold = BASE_THRESHOLD * Mathf.Min(new float[]
		{
			healthyShare,
			1f - enemy.cureCompletePercent,
			(1L + enemy.totalInfected) / (1L + enemy.totalKilled)
		});
		// Until the game is won, neither minimum drops below 0.02, so both sides always keep a
		// sliver of the bar. Once the game is won, a minimum can fall to zero.
		if (!World.instance.gameWon)
        {
			playerThreshold = Mathf.Max(MIN_THRESHOLD, playerThreshold);
			enemyThreshold = Mathf.Max(MIN_THRESHOLD, enemyThreshold);
		}
		float singleInfectedTotal = (float)(playerSingleInfected + enemySingleInfected);
		// Example: 99 and 299 single-infected become 100 and 300 after the bump, giving leftShare
		// 0.25. A player minimum of 0.3 would raise it to 0.3, leaving 0.7 for the right.
		float leftShare = (float)playerSingleInfected / singleInfectedTotal;
		// The left floor is applied first and the right floor second. When both cannot be met, the
		// right side wins, because leftShare is rewritten as 1 - rightShare.
		if (leftShare < playerThreshold)
		{
			leftShare = playerThreshold;
		}
		float rightShare = 1f - leftShare;
		if (rightShare < enemyThreshold)
		{
			rightShare = enemyThreshold;
			leftShare = 1f - rightShare;
		}
		// Debug overrides replace each share on their own, so with only one override set the two
		// shares need not add up to 1.
		if (this.leftValDebug >= 0f)
		{
			leftShare = this.leftValDebug;
		}
		if (this.rightValDebug >= 0f)
		{
			rightShare = this.rightValDebug;
		}
		double totalPopulation = (double)world.totalPopulation;
		ulong playerKilled = (ulong)player.GetCurrentTotalKilled();
		ulong enemyKilled = (ulong)enemy.GetCurrentTotalKilled();
		long playerControlledInfected = player.GetCurrentTotalControlledInfected();
		ulong enemyControlledInfected = (ulong)enemy.GetCurrentTotalControlledInfected();
		ulong playerUncontrolledInfected = (ulong)player.GetCurrentTotalUncontrolledInfected();
		ulong enemyUncontrolledInfected = (ulong)enemy.GetCurrentTotalUncontrolledInfected();
		// Unsigned subtraction. If the enemy's uncontrolled infected exceed the player's
		// controlled infected, this wraps to a huge value instead of going negative. enemySingleSegment below
		// behaves the same way.
		ulong playerSingleSegment = (ulong)playerControlledInfected - enemyUncontrolledInfected;
		ulong enemySingleSegment = enemyControlledInfected - playerUncontrolledInfected;
		// Width, in sprite units, that a segment would take if its value equalled the whole world
		// population.
		float fullWidth = 430f;
		int runningWidth = 0;
		// The order must match segmentBars index for index: dead, single infected, then joint infected
		// for player 1, and the same for player 2. The two lists pair value and sprite by
		// position. Note that playerSingleSegment (player 1's single bar) is built from the enemy's uncontrolled
		// count, while enemyUncontrolledInfected fills player 1's joint bar.
		List<ulong> segmentValues = new List<ulong>
		{
			playerKilled,
			playerSingleSegment,
			enemyUncontrolledInfected,
			enemyKilled,
			enemySingleSegment,
			playerUncontrolledInfected
		};
		List<UISprite> segmentBars = new List<UISprite>
		{
			this.p1DeadBar,
			this.p1SingleInfectedBar,
			this.p1JointInfectedBar,
			this.p2DeadBar,
			this.p2SingleInfectedBar,
			this.p2JointInfectedBar
		};
		for (int i = 0; i < segmentValues.Count; i++)
		{
			// runningWidth resets at indices 0 and 3, so each player's three bars are drawn as
			// cumulative widths from that player's own start. Example: with a population of 1000,
			// killed 100 gives width 43, and single 200 adds 86, so the second bar is set to 129.
			if (i % 3 == 0)
			{
				runningWidth = 0;
			}
			if (segmentValues[i] > 0UL)
			{
				int segmentWidth = Mathf.RoundToInt((float)segmentValues[i] / (float)totalPopulation * fullWidth);
				// Any non-zero segment is at least 4 units wide and stays visible. For example, 1
				// of 1000 rounds to 0 and is raised to 4. A zero value hides its bar instead.
				if (segmentWidth < 4)
				{
					segmentWidth = 4;
				}
				runningWidth += segmentWidth;
				segmentBars[i].width = runningWidth;
				segmentBars[i].gameObject.SetActive(true);
			}
			else
			{
				segmentBars[i].gameObject.SetActive(false);
			}
		}
		this.lastLeftVal = leftShare;
		this.lastRightVal = rightShare;
		// Compares against the previous call's bumped count, which is stored the same way at the
		// end of this method. The arrow points down only on a strict drop; equal or higher counts
		// show the up arrow. With lastLeftScore starting at 0, the first call always shows up.
		if (playerSingleInfected < this.lastLeftScore)
		{
			this.upArrowLeft.SetActive(false);
			this.downArrowLeft.SetActive(true);
		}
		else
		{
			this.upArrowLeft.SetActive(true);
			this.downArrowLeft.SetActive(false);
		}
		if (enemySingleInfected < this.lastRightScore)
		{
			this.upArrowRight.SetActive(false);
			this.downArrowRight.SetActive(true);
		}
		else
		{
			this.upArrowRight.SetActive(true);
			this.downArrowRight.SetActive(false);
		}
		// The score text shows total infected rather than the single-infected counts used for the
		// shares. "N0" formats it with group separators and no decimals.
		this.leftScoreText.text = MPPlayerData.GetPlayerTotalInfected(player, PlayerDataContext.World).ToString("N0");
		this.rightScoreText.text = MPPlayerData.GetPlayerTotalInfected(enemy, PlayerDataContext.World).ToString("N0");
		int playerCurePercent = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(player, PlayerDataContext.World));
		// The flash fires only when the whole-number cure percentage changes. Example: 12.9 to
		// 13.1 floors to 12 then 13 and flashes, while 12.1 to 12.9 does not.
		if(playerCurePercent != this.prevPlayerCurePercentage)
        {
			this.leftCureFlash.Flash();
			this.leftCureFlash.SetPercent(playerCurePercent);
			this.prevPlayerCurePercentage = playerCurePercent;
		}
		int enemyCurePercent = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(enemy, PlayerDataContext.World));
		if (enemyCurePercent != this.prevEnemyCurePercentage)
		{
			this.rightCureFlash.Flash();
			this.rightCureFlash.SetPercent(enemyCurePercent);
			this.prevEnemyCurePercentage = enemyCurePercent;
		}
		this.leftDeadText.text = Mathf.FloorToInt(MPPlayerData.GetPlayerDeadPercentage(player, PlayerDataContext.World)).ToString() + "%";
		this.rightDeadText.text = Mathf.FloorToInt(MPPlayerData.GetPlayerDeadPercentage(enemy, PlayerDataContext.World)).ToString() + "%";        
		// These are saved last, after both arrow comparisons, so the next call compares against
		// this call's values.
		this.lastLeftScore = playerSingleInfected;
		this.lastRightScore = enemySingleInfected;
	}

	/// <summary>
	/// Row visibility on both sides depends only on how many left titles there are. The right
	/// arrays and both value arrays must hold at least that many entries, and every label array
	/// must be at least as long as LeftScores. Rows past the titles are hidden.
	/// </summary>
	public void SetStats(string[] leftTitles, string[] leftValues, string[] rightTitles, string[] rightValues)
	{
		int rowCount = this.LeftScores.Length;
		int titleCount = leftTitles.Length;
		for (int i = 0; i < rowCount; i++)
		{
			bool rowShown = i < titleCount;
			this.LeftScores[i].gameObject.SetActive(rowShown);
			if (rowShown)
			{
				this.LeftLabelsA[i].SetText(leftTitles[i]);
				this.LeftLabelsB[i].SetText(leftValues[i]);
			}
			this.RightScores[i].gameObject.SetActive(rowShown);
			if (rowShown)
			{
				this.RightLabelsA[i].SetText(rightTitles[i]);
				this.RightLabelsB[i].SetText(rightValues[i]);
			}
		}

		// Setting this flag ends the wait loop in InitialiseHandlers, and later OnEnable calls
		// take the animator-restore branch instead.
		m_statsInit = true;
	}

    /// <summary>
    /// The cache of what the local side's buff icons currently show. Each value is compared against
    /// the live disease in SetBuffs, and the starting values match what ResetBuffs restores.
    /// </summary>
    private float currentControlInfection;
    private float currentControlLethality;
    private float currentInefficiencyMultiplier = 1f;
    private float currentCorpseTransmission;
    private float currentParasiteCorpseDNA;
    private int currentParasiteSeverityIncrease;
    private bool currentFungusBuffState = false;
    private float currentResearchFocusMod = 0f;
    /// <summary>
    /// Range of research focus values mapped onto the icon's 0..1 scale by
    /// CalculateResearchFocusBuffIconValue.
    /// </summary>
    private float researchFocusModPositiveMin = 0.2f;
    private float researchFocusModPositiveMax = 0.95f;

    /// <summary>
    /// The mirror cache for the other side's buff icons.
    /// </summary>
    private float enemyControlInfection;
    private float enemyControlLethality;
    private float enemyInefficiencyMultiplier = 1f;
    private float enemyCorpseTransmission;
    private float enemyParasiteCorpseDNA;
    private int enemyParasiteSeverityIncrease;
    private bool enemyFungusBuffState = false;
    private float enemyResearchFocusMod = 0f;
    /// <summary>
    /// Updates each buff icon by comparing the disease's live value with its cached copy. On a
    /// change it writes the cache, sets the icon and marks that side's grid for repositioning, so
    /// each grid is repositioned at most once per call and only when something changed.
    /// </summary>
    public void SetBuffs()
    {
        // Co-op only for now
        if (CGameManager.IsVersusMPGame) return;

        // The game is cast to CooperativeGame and both diseases to CoopDisease, so this runs only
        // when the versus check above has passed.
        CooperativeGame game = (CooperativeGame)CGameManager.game;
        if (game == null) return;

        CoopDisease myDisease = (CoopDisease)game.GetMyDisease();
        CoopDisease theirDisease = (CoopDisease)game.GetTheirDisease();

        // Buff grid repositioning is needed
        bool repositionControlGrid = false;
        bool repositionEnemyGrid = false;

        // INFECTIVITY & LETHALITY --------------------------------------------
        if (myDisease.relativeInfection != currentControlInfection)
        {
            repositionControlGrid = true;
            currentControlInfection = myDisease.relativeInfection;
            // The label is the magnitude as a percent, rounded up; for example, -0.123 shows "13".
            // The sign goes in as the first argument.
            controlInfectivityBuff.SetFromValue(currentControlInfection,
                Mathf.Ceil(Mathf.Abs(currentControlInfection) * 100f).ToString(), true);
        }
        if(theirDisease.relativeInfection != enemyControlInfection)
        {
            repositionEnemyGrid = true;
            enemyControlInfection = theirDisease.relativeInfection;
            enemyInfectivityBuff.SetFromValue(enemyControlInfection,
                Mathf.Ceil(Mathf.Abs(enemyControlInfection) * 100f).ToString(), true);
        }

        if (myDisease.relativeLethality != currentControlLethality)
        {
            repositionControlGrid = true;
            currentControlLethality = myDisease.relativeLethality;
            controlLethalityBuff.SetFromValue(currentControlLethality,
                Mathf.Ceil(Mathf.Abs(currentControlLethality) * 100f).ToString(), true);
        }
        if(theirDisease.relativeLethality != enemyControlLethality)
        {
            repositionEnemyGrid = true;
            enemyControlLethality = theirDisease.relativeLethality;
            enemyLethalityBuff.SetFromValue(enemyControlLethality,
                Mathf.Ceil(Mathf.Abs(enemyControlLethality) * 100f).ToString(), true);
        }
        // --------------------------------------------------------------------

        // RESEARCH INEFFICIENCY MOD ------------------------------------------

        if (myDisease.researchInefficiencyMultiplier != currentInefficiencyMultiplier)
        {
            repositionControlGrid = true;
            currentInefficiencyMultiplier = myDisease.researchInefficiencyMultiplier;
            controlCureBuff.SetFromValue(currentInefficiencyMultiplier,
                Mathf.Ceil(Mathf.Abs(currentInefficiencyMultiplier) * 100f).ToString(), true);
            
        }

        if (theirDisease.researchInefficiencyMultiplier != enemyInefficiencyMultiplier)
        {
            repositionEnemyGrid = true;
            enemyInefficiencyMultiplier = theirDisease.researchInefficiencyMultiplier;
            enemyCureBuff.SetFromValue(enemyInefficiencyMultiplier, Mathf.Ceil(Mathf.Abs(enemyInefficiencyMultiplier) * 100f).ToString(), true);
        }

        // CORPSES ------------------------------------------------------------
        if (myDisease.corpseIncomeTurnDNA > 0f)
        {
            if(myDisease.corpseIncomeMultiplier != this.currentCorpseTransmission)
            {
                repositionControlGrid = true;
                this.currentCorpseTransmission = myDisease.corpseIncomeMultiplier;
                this.controlCorpseBuff.SetFromValue(currentCorpseTransmission, myDisease.corpseIncomeTurnDNA.ToString("0.00"), true);
            }
            else
            {
                this.controlCorpseBuff.ForceValue(currentCorpseTransmission, myDisease.corpseIncomeTurnDNA.ToString("0.00"));
            }
        }
        if (theirDisease.corpseIncomeTurnDNA > 0f)
        {
            if(theirDisease.corpseIncomeMultiplier != enemyCorpseTransmission)
            {
                repositionEnemyGrid = true;
                this.enemyCorpseTransmission = theirDisease.corpseIncomeMultiplier;
                this.enemyCorpseBuff.SetFromValue(enemyCorpseTransmission, theirDisease.corpseIncomeTurnDNA.ToString("0.00"), true);
            }
            else
            {
                this.enemyCorpseBuff.ForceValue(enemyCorpseTransmission, theirDisease.corpseIncomeTurnDNA.ToString("0.00"));
            }
        }

        // PARASITE CORPSES ---------------------------------------------------

        if (this.currentParasiteCorpseDNA != myDisease.parasiteCorpseIncomeTurnDNA
            || this.currentParasiteSeverityIncrease != myDisease.parasiteTotalSeverityFromOther)
        {
            repositionControlGrid = true;
            this.currentParasiteCorpseDNA = myDisease.parasiteCorpseIncomeTurnDNA;
            this.currentParasiteSeverityIncrease = myDisease.parasiteTotalSeverityFromOther;

            controlParasiteCorpseBuff.SetFromValue(0.5f, new string[] { currentParasiteCorpseDNA.ToString("0.00"),
                currentParasiteSeverityIncrease.ToString() }, false);
        }
        if(this.enemyParasiteCorpseDNA != theirDisease.parasiteCorpseIncomeTurnDNA
            || this.enemyParasiteSeverityIncrease != theirDisease.parasiteTotalSeverityFromOther)
        {
            repositionEnemyGrid = true;
            this.enemyParasiteCorpseDNA = theirDisease.parasiteCorpseIncomeTurnDNA;
            this.enemyParasiteSeverityIncrease = theirDisease.parasiteTotalSeverityFromOther;

            enemyParasiteCorpseBuff.SetFromValue(0.5f, new string[] { enemyParasiteCorpseDNA.ToString("0.00"),
                enemyParasiteSeverityIncrease.ToString() }, false);
        }

        // FUNGUS -------------------------------------------------------------

        bool controlFungus = myDisease.turnsSinceFungusSporeReleased < 8;
        if (this.currentFungusBuffState != controlFungus)
        {
            repositionControlGrid = true;
            this.currentFungusBuffState = controlFungus;

            controlFungusBuff.SetFromValue((this.currentFungusBuffState ? 1 : 0), (string)null, true);
        }

        bool enemyFungus = theirDisease.turnsSinceFungusSporeReleased < 8;
        if (this.enemyFungusBuffState != enemyFungus)
        {
            repositionEnemyGrid = true;
            this.enemyFungusBuffState = enemyFungus;

            enemyFungusBuff.SetFromValue((this.enemyFungusBuffState ? 1 : 0), (string)null, true);
        }

        // RESEARCH FOCUS MOD -------------------------------------------------
        if (myDisease.researchFocusMod != this.currentResearchFocusMod)
        {
            repositionControlGrid = true;
            this.currentResearchFocusMod = myDisease.researchFocusMod;

            // The icon value goes through CalculateResearchFocusBuffIconValue, while the label is
            // the raw modifier as a rounded percent; for example, 0.575 shows "58".
            controlResearchFocusBuff.SetFromValue(CalculateResearchFocusBuffIconValue(currentResearchFocusMod), 
                Mathf.RoundToInt(currentResearchFocusMod * 100.0f).ToString(), true);
        }

        string locText = "";
        // The tooltip key is chosen on every call, whether or not the modifier changed. Both the
        // positive and negative keys are set to the same text, so the sign of the icon value does
        // not change the tooltip. Only the defeated case passes the percentage and the other
        // disease's name through SetTooltip.
        if (myDisease.diseaseNoticed && theirDisease.isDefeated)
        {
            locText = "MP_Tooltip_ResearchFocus_Dead";
            controlResearchFocusBuff.positiveLocalisationText = controlResearchFocusBuff.negativeLocalisationText
                = locText;

            controlResearchFocusBuff.SetTooltip(locText, new Dictionary<string, string>()
            {
                { controlResearchFocusBuff.tooltipReplacement, Mathf.RoundToInt(currentResearchFocusMod * 100.0f).ToString() },
                { "name", theirDisease.name }
            });
        }
        else if(myDisease.diseaseNoticed && !theirDisease.diseaseNoticed)
        {
            locText = "MP_Tooltip_ResearchFocus_Noticed_Positive";
            controlResearchFocusBuff.positiveLocalisationText = controlResearchFocusBuff.negativeLocalisationText
                = locText;

            controlResearchFocusBuff.RefreshTooltip();
        }
        else
        {
            locText = "MP_Tooltip_ResearchFocus_Positive";
            controlResearchFocusBuff.positiveLocalisationText = controlResearchFocusBuff.negativeLocalisationText
                = locText;

            controlResearchFocusBuff.RefreshTooltip();
        }

        // Mirrors the local-side research focus logic with the roles of the two diseases swapped.
        if (theirDisease.researchFocusMod != this.enemyResearchFocusMod)
        {
            repositionEnemyGrid = true;
            this.enemyResearchFocusMod = theirDisease.researchFocusMod;

            enemyResearchFocusBuff.SetFromValue(CalculateResearchFocusBuffIconValue(enemyResearchFocusMod),
                Mathf.RoundToInt(enemyResearchFocusMod * 100.0f).ToString(), true);
        }

        locText = "";
        if (theirDisease.diseaseNoticed && myDisease.isDefeated)
        {
            locText = "MP_Tooltip_ResearchFocus_Dead";
            enemyResearchFocusBuff.positiveLocalisationText = enemyResearchFocusBuff.negativeLocalisationText
                = locText;

            enemyResearchFocusBuff.SetTooltip(locText, new Dictionary<string, string>()
            {
                { enemyResearchFocusBuff.tooltipReplacement, Mathf.RoundToInt(enemyResearchFocusMod * 100.0f).ToString() },
                { "name", myDisease.name }
            });
        }
        else if (theirDisease.diseaseNoticed && !myDisease.diseaseNoticed)
        {
            locText = "MP_Tooltip_ResearchFocus_Noticed_Positive";
            enemyResearchFocusBuff.positiveLocalisationText = enemyResearchFocusBuff.negativeLocalisationText
                = locText;

            enemyResearchFocusBuff.RefreshTooltip();
        }
        else
        {
            locText = "MP_Tooltip_ResearchFocus_Positive";
            enemyResearchFocusBuff.positiveLocalisationText = enemyResearchFocusBuff.negativeLocalisationText
                = locText;

            enemyResearchFocusBuff.RefreshTooltip();
        }

        // --------------------------------------------------------------------

        if (repositionControlGrid)
        {
            this.controlBuffGrid.Reposition();
        }
        if (repositionEnemyGrid)
        {
            this.enemyBuffGrid.Reposition();
        }
    }

    /// <summary>
    /// Maps the modifier onto the icon scale. Values below 0.2 give -1. Values from 0.2 up are
    /// capped at 0.95 and scaled linearly over the 0.75 span: 0.575 gives 0.5, and anything from
    /// 0.95 up gives 1. The 0.001 floor makes exactly 0.2 come out as a small positive value rather
    /// than 0.
    /// </summary>
    private float CalculateResearchFocusBuffIconValue(float researchFocusMod)
    {
        if(researchFocusMod < researchFocusModPositiveMin)
        {
            return -1f;
        }

        return Mathf.Max(0.001f, (Mathf.Min(researchFocusMod, researchFocusModPositiveMax) - researchFocusModPositiveMin)
            * (1.0f / (researchFocusModPositiveMax - researchFocusModPositiveMin)));
    }

    /// <summary>
    /// Puts every cache back to the same starting values as the field initialisers and forces each
    /// icon to match, including the nexus icons, which SetBuffs never updates. Unlike SetBuffs, it
    /// does not check for a versus game or a null game before casting.
    /// </summary>
    public void ResetBuffs()
    {
        CooperativeGame game = (CooperativeGame)CGameManager.game;
        CoopDisease myDisease = (CoopDisease)game.GetMyDisease();
        CoopDisease theirDisease = (CoopDisease)game.GetTheirDisease();

        // INFECTIVITY & LETHALITY --------------------------------------------
        currentControlInfection = 0f;
        currentControlLethality = 0f;
        currentInefficiencyMultiplier = 1f;
        currentCorpseTransmission = 0f;
        currentParasiteCorpseDNA = 0f;
        currentParasiteSeverityIncrease = 0;
        currentFungusBuffState = false;
        currentResearchFocusMod = 0f;

        enemyControlInfection = 0f;
        enemyControlLethality = 0f;
        enemyInefficiencyMultiplier = 1f;
        enemyCorpseTransmission = 0f;
        enemyParasiteCorpseDNA = 0f;
        enemyParasiteSeverityIncrease = 0;
        enemyFungusBuffState = false;
        enemyResearchFocusMod = 0f;

        // The -1 values are replaced further down by the current floored cure percentages, so the
        // next SetUI flashes only on a real change.
        prevPlayerCurePercentage = -1;
        prevEnemyCurePercentage = -1;

        controlInfectivityBuff.ForceValue(currentControlInfection,
                Mathf.Ceil(Mathf.Abs(currentControlInfection) * 100f).ToString());
        enemyInfectivityBuff.ForceValue(enemyControlInfection,
                Mathf.Ceil(Mathf.Abs(enemyControlInfection) * 100f).ToString());

        controlLethalityBuff.ForceValue(currentControlLethality,
                Mathf.Ceil(Mathf.Abs(currentControlLethality) * 100f).ToString());
        enemyLethalityBuff.ForceValue(enemyControlLethality,
                Mathf.Ceil(Mathf.Abs(enemyControlLethality) * 100f).ToString());

        float controlInefficiencyValue = currentInefficiencyMultiplier;
        controlCureBuff.ForceValue(controlInefficiencyValue, 
            Mathf.Ceil(Mathf.Abs(controlInefficiencyValue) * 100f).ToString());

        float enemyInefficiencyValue = enemyInefficiencyMultiplier;
        enemyCureBuff.ForceValue(enemyInefficiencyValue,
            Mathf.Ceil(Mathf.Abs(enemyInefficiencyValue) * 100f).ToString());

        controlNexusBuff.ForceValue(1f, null);
        enemyNexusBuff.ForceValue(1f, null);

        controlCorpseBuff.ForceValue(currentCorpseTransmission, myDisease.corpseIncomeTurnDNA.ToString());
        enemyCorpseBuff.ForceValue(enemyCorpseTransmission, theirDisease.corpseIncomeTurnDNA.ToString());

        controlParasiteCorpseBuff.ForceValue(0f, null);
        enemyParasiteCorpseBuff.ForceValue(0f, null);

        // Fungus icons are reset through SetFromValue with a 0 value rather than ForceValue.
        controlFungusBuff.SetFromValue(0f, (string)null, true);
        enemyFungusBuff.SetFromValue(0f, (string)null, true);

        controlResearchFocusBuff.ForceValue(CalculateResearchFocusBuffIconValue(currentResearchFocusMod),
            Mathf.RoundToInt(currentResearchFocusMod * 100.0f).ToString());

        enemyResearchFocusBuff.ForceValue(CalculateResearchFocusBuffIconValue(enemyResearchFocusMod),
            Mathf.RoundToInt(enemyResearchFocusMod * 100.0f).ToString());

        prevPlayerCurePercentage = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(myDisease, PlayerDataContext.World));
        leftCureFlash.SetPercent(prevPlayerCurePercentage);
        prevEnemyCurePercentage = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(theirDisease, PlayerDataContext.World));
        rightCureFlash.SetPercent(prevEnemyCurePercentage);

        // Both grids are repositioned unconditionally here, because every icon was forced above.
        controlBuffGrid.Reposition();
        enemyBuffGrid.Reposition();
    }

    public int pointCapacity = 1000;
	/// <summary>
	/// Inspector override for the left share. Negative means off; 0..1 replaces the computed share
	/// in SetUI.
	/// </summary>
	public float leftValDebug = -1f;
	public float rightValDebug = -1f;
	public float Size;
	public UISprite p1DeadBar;
	public UISprite p1SingleInfectedBar;
	public UISprite p1JointInfectedBar;
	public UISprite p2JointInfectedBar;
	public UISprite p2SingleInfectedBar;
	public UISprite p2DeadBar;
	public GameObject upArrowLeft;
	public GameObject upArrowRight;
	public GameObject downArrowLeft;
	public GameObject downArrowRight;
	public UILabel leftScoreText;
	public UILabel rightScoreText;
    public CureFlash leftCureFlash;
    public CureFlash rightCureFlash;
	public UILabel leftDeadText;
	public UILabel rightDeadText;
	public UILabel leftDiseaseName;
	public UILabel rightDiseaseName;
	public Transform[] LeftScores;
	public Transform[] RightScores;
	public UILabel[] LeftLabelsA;
	public UILabel[] LeftLabelsB;
	public UILabel[] RightLabelsA;
	public UILabel[] RightLabelsB;
	public Animator StatsPopupTransition;
	/// <summary>
	/// The scale applied to the smallest limit when computing each side's minimum share.
	/// </summary>
	static float BASE_THRESHOLD = 0.2f;
	/// <summary>
	/// The lowest minimum share allowed while the game is not yet won.
	/// </summary>
	static float MIN_THRESHOLD = 0.02f;
	/// <summary>
	/// Mirrors the animator's "popupIsOut" bool and is flipped by the popup button.
	/// </summary>
	private bool m_StatsHidden;
	/// <summary>
	/// Set only by SetStats. Until then, OnEnable keeps the bars at zero width and the button
	/// unwired.
	/// </summary>
	private bool m_statsInit;
	private Coroutine m_initRoutine;

	[Header("Victory Bar")]
	public Animator victoryBarHighlight;

	[Header("Buffs")]
	public UIGrid controlBuffGrid;
	public MPBuffIcon controlInfectivityBuff;
	public MPBuffIcon controlLethalityBuff;
	public MPBuffIcon controlCureBuff;
	public MPBuffIcon controlNexusBuff;
	public MPBuffIcon controlCorpseBuff;
	public MPBuffIcon controlParasiteCorpseBuff;
	public MPBuffIcon controlFungusBuff;
	public MPBuffIcon controlResearchFocusBuff;

	public UIGrid enemyBuffGrid;
	public MPBuffIcon enemyInfectivityBuff;
	public MPBuffIcon enemyLethalityBuff;
	public MPBuffIcon enemyCureBuff;
	public MPBuffIcon enemyNexusBuff;
	public MPBuffIcon enemyCorpseBuff;
	public MPBuffIcon enemyParasiteCorpseBuff;
	public MPBuffIcon enemyFungusBuff;
	public MPBuffIcon enemyResearchFocusBuff;

	[Header("Debug")]
	public GameObject tempNextLabP1;
	public GameObject tempNextLabP2;
	public GameObject tempNextLabRnd;

	private float lastLeftVal;
	private float lastRightVal;
	/// <summary>
	/// The previous SetUI call's single-infected counts, including the +1 bump, used to choose up
	/// or down arrows.
	/// </summary>
	private long lastLeftScore;
	private long lastRightScore;
    /// <summary>
    /// The last whole-number cure percentages shown, used to detect when a flash is needed. They
    /// start at 0 until ResetBuffs sets them.
    /// </summary>
    private int prevPlayerCurePercentage;
    private int prevEnemyCurePercentage;
}
