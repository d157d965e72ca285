/*
 * Drives a two-sided bar that compares the local player's disease with the opponent's. Refresh
 * first updates the buff icons through SetBuffs, then SetUI splits the bar by infected counts,
 * keeps each side above a minimum share, fires alert triggers, shows trend arrows and writes the
 * score, cure and death texts. SetStats fills the stats popup rows and sets the flag that the
 * InitialiseHandlers coroutine, started from OnEnable, waits for before wiring a click toggle and
 * hiding the popup after five seconds. SetBuffs compares each disease value with a cached copy and
 * touches icons and grids only on change; ResetBuffs puts those caches and icons back to their
 * starting state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GeneticDominanceBar : MonoBehaviour
{
    public float Size;
    public UISlider left;
    public UISlider right;
    public GameObject upArrowLeft;
    public GameObject upArrowRight;
    public GameObject downArrowLeft;
    public GameObject downArrowRight;
    public GameObject leftMarker;
    public GameObject rightMarker;
    public UISprite leftArrow;
    public UISprite rightArrow;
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
    /// Fed straight into the animator's "popupIsOut" parameter each time it changes, and kept
    /// across disable and enable so OnEnable can restore the popup.
    /// </summary>
    private bool m_StatsHidden;
    /// <summary>
    /// Set only by SetStats; until then OnEnable starts InitialiseHandlers instead of restoring the
    /// saved popup state.
    /// </summary>
    private bool m_statsInit;
    /// <summary>
    /// Kept so that a second OnEnable before stats arrive stops the earlier waiting coroutine
    /// rather than running two.
    /// </summary>
    private Coroutine m_initRoutine;

    /// <summary>
    /// A value of zero or more replaces the computed share for that side in SetUI; -1 leaves the
    /// computed share in place. OnEnable resets both to -1.
    /// </summary>
    [Header("Debug")]
    public float leftValDebug = -1f;

	public float rightValDebug = -1f;

    [Header("Victory Bar")]
    public Animator victoryBarHighlight;

    public int pointCapacity = 1000;
    /// <summary>
    /// Scale for the minimum share each side keeps; SetUI multiplies it by a per-disease factor
    /// between 0 and 1.
    /// </summary>
    private static float BASE_THRESHOLD = 0.2f;
    /// <summary>
    /// Lowest minimum share a side can have while the game is not yet won.
    /// </summary>
    private static float MIN_THRESHOLD = 0.02f;

    /// <summary>
    /// Keeps the inspector debug overrides within the -1 to 1 range that SetUI expects.
    /// </summary>
    private void OnValidate()
	{
        leftValDebug = Mathf.Clamp(leftValDebug, -1f, 1f);
		rightValDebug = Mathf.Clamp(rightValDebug, -1f, 1f);
	}

	private void OnEnable()
	{
        // Debug Stuff
        leftValDebug = -1f;
		rightValDebug = -1f;

		// Before the first SetStats both bars start empty and the popup setup is left to the
		// coroutine.
		if(!m_statsInit)
		{
			left.value = 0;
			right.value = 0;

			if(m_initRoutine != null)
				StopCoroutine(m_initRoutine);

			m_initRoutine = StartCoroutine(InitialiseHandlers());
		}
		else
		{
			// Stats already loaded: put the popup back into its saved hidden or shown state,
			// choosing the "init" trigger when hidden and "initinstant" when shown.
			StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
			if (m_StatsHidden)
				StatsPopupTransition.SetTrigger("init");
			else
				StatsPopupTransition.SetTrigger("initinstant");
		}

		// Refresh runs in both branches, so the bar shows current values as soon as it is enabled.
		Refresh();
	}

	/// <summary>
	/// Yields once per frame until SetStats sets m_statsInit, then shows the popup, adds a click
	/// handler on this object's UIButton that flips the hidden state, and hides the popup after
	/// five seconds. The handler calls StopAllCoroutines, which stops this coroutine too, so a
	/// click during the five seconds keeps the player's choice instead of being overridden by the
	/// automatic hide.
	/// </summary>
	IEnumerator InitialiseHandlers()
	{
		while (!m_statsInit)
			yield return false;

		m_StatsHidden = false;

		StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
		StatsPopupTransition.SetTrigger("init");
		GetComponent<UIButton>().onClick.Add(new EventDelegate(() => 
		{
			StopAllCoroutines();
			m_StatsHidden = !m_StatsHidden;
			Debug.Log("hidden: " + m_StatsHidden);
			StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
		}));

		yield return new WaitForSeconds(5.0f);
		m_StatsHidden = true;
		StatsPopupTransition.SetBool("popupIsOut", m_StatsHidden);
	}

    public void Refresh()
	{
		SetBuffs();

        // Buffs are updated before this check, so they refresh even when there is no local player
        // info yet.
        if (CGameManager.localPlayerInfo == null)
		{
			return;
		}
			
		IGame game = CGameManager.game;
		Disease player = CGameManager.localPlayerInfo.disease;
		// The opponent is whichever of the first two world diseases is not the local player's.
		Disease enemy = (World.instance.diseases[0] == player) ? World.instance.diseases[1] : World.instance.diseases[0];

		SetUI(player, enemy);
	}

	public void SetNames(string leftName, string rightName)
	{
		leftDiseaseName.text = leftName;
		rightDiseaseName.text = rightName;
	}
 
    /// <summary>
    /// Returns without changes until the HUD screen exists. Each call compares against values saved
    /// by the previous call (bar shares, infected counts, cure percentages), so the arrows and
    /// alerts describe change between consecutive refreshes.
    /// </summary>
    public void SetUI(Disease player, Disease enemy)
	{
		if (CHUDScreen.instance == null)
			return;

		IGame game = CGameManager.game;

		// Fraction of the world population still healthy, from 0 to 1; a mostly infected world
		// lowers both minimum shares.
		float stalemteDefence = 1.0f * World.instance.GetTotalHealthy() / World.instance.totalPopulation;

		// Adding 1 to each count keeps both above zero, so the total below is never zero and the
		// first call's up arrows show even with no infections.
		long localInfected = MPPlayerData.GetPlayerSingleInfected(player, PlayerDataContext.World) + 1;
		long enemyInfected = MPPlayerData.GetPlayerSingleInfected(enemy, PlayerDataContext.World) + 1;
		long localNewInfected = player.infectedThisTurn;
		long enemyNewInfected = enemy.infectedThisTurn;

		// S = threshold * min(H, 1 - c, (1 + I) / (1 + k))

		// end pieces of math formula with the two diseases respectively
		float left_end = BASE_THRESHOLD * Mathf.Min(stalemteDefence, 1.0f - player.cureCompletePercent, (1 + player.totalInfected) / (1 + player.totalKilled));
		float right_end = BASE_THRESHOLD * Mathf.Min(stalemteDefence, 1.0f - enemy.cureCompletePercent, (1 + enemy.totalInfected) / (1 + enemy.totalKilled));

		// After the game is won the floor is dropped, so a side's share can fall toward zero.
		if (!World.instance.gameWon)
		{
			left_end = Mathf.Max(MIN_THRESHOLD, left_end);
			right_end = Mathf.Max(MIN_THRESHOLD, right_end);
		}

		float v1 = localInfected;
		float v2 = enemyInfected;
		float total = v1 + v2;

		// Example: 301 local and 99 enemy (both counts already +1) give a total of 400 and a left
		// share of 0.7525.
		float leftVal = v1 / total;

		// check minimum bounds
		if (leftVal < left_end)
		{
			leftVal = left_end;
		}

		float rightVal = 1.0f - leftVal;

		// check minimum bounds (could use else, but if one end piece is too far along,
		// the other end will bounce back down to a lower (but predetermined	) value)
		if (rightVal < right_end)
		{
			// Example: a left share of 0.95 gives a right share of 0.05; with a right end of 0.1
			// the right is raised to 0.1 and the left drops to 0.9.
			rightVal = right_end;

			// maintain "sum to 1" property
			leftVal = 1.0f - rightVal;
		}

		// state to trigger animators
		float lowAlertThreshold = 0.9f;
		float medAlertThreshold = 0.95f;
		float maxAlertThreshold = 0.98f;

		// The Max trigger fires on every call while the share stays at or above 0.98; the Low
		// trigger fires only on the call where the share first rises past 0.9 or past 0.95, judged
		// against the previous call's share.
		if (leftVal >= maxAlertThreshold)
			victoryBarHighlight.SetTrigger("Victory_Player_1_Max");
		else if ((leftVal >= lowAlertThreshold && lastLeftVal < lowAlertThreshold) || (leftVal >= medAlertThreshold && lastLeftVal < medAlertThreshold))
			victoryBarHighlight.SetTrigger("Victory_Player_1_Low");
		if (rightVal >= maxAlertThreshold)
			victoryBarHighlight.SetTrigger("Victory_Player_2_Max");
		else if ((rightVal >= lowAlertThreshold && lastRightVal < lowAlertThreshold) || (rightVal >= medAlertThreshold && lastRightVal < medAlertThreshold))
			victoryBarHighlight.SetTrigger("Victory_Player_2_Low");

		// The debug overrides apply after the alert checks, so they move the bars without firing
		// triggers, but they are still saved as the previous shares below.
		if (leftValDebug >= 0.0f) { leftVal = leftValDebug; }
		
		if (rightValDebug >= 0.0f) { rightVal = rightValDebug; }

		left.value = leftVal;

		right.value = rightVal;

		lastLeftVal = leftVal;
		lastRightVal = rightVal;

		// arrow stuff
		if (localInfected < lastLeftScore)
		{
			upArrowLeft.SetActive(false);
			downArrowLeft.SetActive(true);
		}
		else
		{
			upArrowLeft.SetActive(true);
			downArrowLeft.SetActive(false);
		}

		if (enemyInfected < lastRightScore)
		{
			upArrowRight.SetActive(false);
			downArrowRight.SetActive(true);
		}
		else
		{
			upArrowRight.SetActive(true);
			downArrowRight.SetActive(false);
		}

		// The arrow marks whichever side infected more this turn; a tie hides both.
		if (localNewInfected > enemyNewInfected)
		{
			leftArrow.gameObject.SetActive(true);
			rightArrow.gameObject.SetActive(false);
		}
		else if (localNewInfected < enemyNewInfected)
		{
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(true);
		}
		else
		{
			leftArrow.gameObject.SetActive(false);
			rightArrow.gameObject.SetActive(false);
		}
		// END of arrow stuff

		// round values
		leftMarker.transform.localPosition = new Vector2(Mathf.Round(leftMarker.transform.localPosition.x), Mathf.Round(leftMarker.transform.localPosition.y));
		rightMarker.transform.localPosition = new Vector2(Mathf.Round(rightMarker.transform.localPosition.x), Mathf.Round(rightMarker.transform.localPosition.y));

		// if left is too near the extreme left, put arrow to the right
		float offsetLeft;
		// Example: a bar 400 units wide at a share of 0.05 fills 20 units; with an arrow height of
		// 32 the arrow is moved by -32.
		if (left.fullSize.x * leftVal < leftArrow.height)
			offsetLeft = -leftArrow.height;
		else
			offsetLeft = 0;
			
		leftArrow.transform.localPosition = new Vector2(offsetLeft, leftArrow.transform.localPosition.y);
			
		float offsetRight;
		if (right.fullSize.x * rightVal < rightArrow.height)
			offsetRight = -rightArrow.height;
		else
			offsetRight = 0;
		
		rightArrow.transform.localPosition = new Vector2(offsetRight, rightArrow.transform.localPosition.y);

		// Text UI stuff
		leftScoreText.text = MPPlayerData.GetPlayerTotalInfected(player, PlayerDataContext.World).ToString("N0");
		rightScoreText.text = MPPlayerData.GetPlayerTotalInfected(enemy, PlayerDataContext.World).ToString("N0");

		// The flash fires only when the floored percentage changes; the stored value starts at -1,
		// so any non-negative first reading flashes and sets the percent.
		int leftPerc = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(player, PlayerDataContext.World));

		if (leftPerc != prevPlayerCurePercentage)
		{
			leftCureFlash.Flash();
			leftCureFlash.SetPercent(leftPerc);

			prevPlayerCurePercentage = leftPerc;
		}

		int rightPerc = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(enemy, PlayerDataContext.World));

		if (rightPerc != prevEnemyCurePercentage)
		{
			rightCureFlash.Flash();
			rightCureFlash.SetPercent(rightPerc);

			prevEnemyCurePercentage = rightPerc;
		}

		leftDeadText.text = Mathf.FloorToInt(MPPlayerData.GetPlayerDeadPercentage(player, PlayerDataContext.World)) + "%";
		rightDeadText.text = Mathf.FloorToInt(MPPlayerData.GetPlayerDeadPercentage(enemy, PlayerDataContext.World)) + "%";

		// prev values for comparisons
		lastLeftScore = localInfected;
		lastRightScore = enemyInfected;
	}
    /// <summary>
    /// Shows one row per title up to the number of LeftScores rows; rows past the title count are
    /// hidden and titles past the row count are ignored. Both sides use the count from leftTitles,
    /// so the right-side arrays need at least as many rows as LeftScores. Setting m_statsInit
    /// releases the wait in InitialiseHandlers.
    /// </summary>
    public void SetStats(string[] leftTitles, string[] leftValues, string[] rightTitles, string[] rightValues)
	{
		int nlabels = LeftScores.Length;
		int nstats = leftTitles.Length;
		for(int i = 0; i < nlabels; ++i)
		{
			bool enable = (i < nstats);
			LeftScores[i].gameObject.SetActive(enable);
			if(enable)
			{
				LeftLabelsA[i].SetText(leftTitles[i]);
				LeftLabelsB[i].SetText(leftValues[i]);
			}
			RightScores[i].gameObject.SetActive(enable);
			if(enable)
			{
				RightLabelsA[i].SetText(rightTitles[i]);
				RightLabelsB[i].SetText(rightValues[i]);
			}
		}
		m_statsInit = true;
	}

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

	/// <summary>
	/// Bar shares from the previous SetUI call, used to detect an upward crossing of the alert
	/// thresholds.
	/// </summary>
	float lastLeftVal;
	float lastRightVal;

	/// <summary>
	/// Infected counts (with the +1) from the previous SetUI call, used to pick the up or down
	/// arrows.
	/// </summary>
	long lastLeftScore;
	long lastRightScore;

	/// <summary>
	/// Values last shown on the local player's buff icons; SetBuffs updates an icon only when the
	/// live disease value differs from its cached copy.
	/// </summary>
	float currentControlInfection;
	float currentControlLethality;
	/// <summary>
	/// Because this starts at 1, a live multiplier of 1 on the first SetBuffs counts as unchanged
	/// and its icon is not updated.
	/// </summary>
	float currentInefficiencyMultiplier = 1f;    // NOTE: INITIALISED TO THIS, NOT TO 0
	float currentNexusSmahshed;
	float currentCorpseTransmission;
	float currentParasiteCorpseDNA;
	int currentParasiteSeverityIncrease;
	bool currentFungusBuffState;
	float currentResearchFocusMod;

	/// <summary>
	/// Same caches for the opponent's icons.
	/// </summary>
	float enemyControlInfection;
	float enemyControlLethality;
	float enemyInefficiencyMultiplier = 1f;      // NOTE: INITIALISED TO THIS, NOT TO 0
	float enemyNexusSmahshed;
	float enemyCorpseTransmission;
	float enemyParasiteCorpseDNA;
	int enemyParasiteSeverityIncrease;
	bool enemyFungusBuffState;
	float enemyResearchFocusMod;

	/// <summary>
	/// Cure percentages last passed to the cure flashes; -1 makes the first real value count as a
	/// change.
	/// </summary>
	int prevPlayerCurePercentage = -1;
	int prevEnemyCurePercentage = -1;

	/// <summary>
	/// Range of research focus values that maps onto the icon's 0 to 1 scale; values below the
	/// minimum give -1.
	/// </summary>
	float researchFocusModPositiveMin = 0.2f;
	float researchFocusModPositiveMax = 0.95f;

	/// <summary>
	/// Runs only in versus multiplayer. Each block compares one live value with its cache, and on
	/// change stores it, sends it to the icon and marks that side's grid, so each grid repositions
	/// at most once per call and only if something on it changed.
	/// </summary>
	public void SetBuffs()
	{
		if (CGameManager.gameType != IGame.GameType.VersusMP)
			return;

		MultiplayerGame game = (MultiplayerGame)CGameManager.game;
		MPDisease localDisease = (MPDisease)game.GetMyDisease();
		MPDisease enemyDisease = (MPDisease)game.GetTheirDisease();

		bool controlGridChanged = false;
		bool enemyGridChanged = false;

		// Control

		if (localDisease.relativeInfection != currentControlInfection)
		{
			controlGridChanged = true;

			currentControlInfection = localDisease.relativeInfection;
			// The text is the absolute value as a rounded-up percentage while the sign stays in
			// the first argument: 0.123 shows "13" and -0.05 shows "5".
			controlInfectivityBuff.SetFromValue(currentControlInfection, Mathf.Ceil(Mathf.Abs(currentControlInfection) * 100).ToString(), true);
		}
		if (enemyDisease.relativeInfection != enemyControlInfection)
		{
			enemyGridChanged = true;

			enemyControlInfection = enemyDisease.relativeInfection;
			enemyInfectivityBuff.SetFromValue(enemyControlInfection, Mathf.Ceil(Mathf.Abs(enemyControlInfection) * 100).ToString(), true);
		}

		if (localDisease.relativeLethality != currentControlLethality)
		{
			controlGridChanged = true;

			currentControlLethality = localDisease.relativeLethality;
			controlLethalityBuff.SetFromValue(currentControlLethality, Mathf.Ceil(Mathf.Abs(currentControlLethality) * 100).ToString(), true);
		}
		if (enemyDisease.relativeLethality != enemyControlLethality)
		{
			enemyGridChanged = true;

			enemyControlLethality = enemyDisease.relativeLethality;
			enemyLethalityBuff.SetFromValue(enemyControlLethality, Mathf.Ceil(Mathf.Abs(enemyControlLethality) * 100).ToString(), true);
		}

		if (localDisease.researchInefficiencyMultiplier != currentInefficiencyMultiplier)
		{
			controlGridChanged = true;

			currentInefficiencyMultiplier = localDisease.researchInefficiencyMultiplier;
			controlCureBuff.SetFromValue(currentInefficiencyMultiplier, Mathf.Ceil(Mathf.Abs(currentInefficiencyMultiplier) * 100).ToString(), true);
		}
		if (enemyDisease.researchInefficiencyMultiplier != enemyInefficiencyMultiplier)
		{
			enemyGridChanged = true;

			enemyInefficiencyMultiplier = enemyDisease.researchInefficiencyMultiplier;
			enemyCureBuff.SetFromValue(enemyInefficiencyMultiplier, Mathf.Ceil(Mathf.Abs(enemyInefficiencyMultiplier) * 100).ToString(), true);
		}

		if (localDisease.NexusSmashedFlag != currentNexusSmahshed)
		{
			controlGridChanged = true;

			currentNexusSmahshed = localDisease.NexusSmashedFlag;
			controlNexusBuff.SetFromValue(currentNexusSmahshed, (string)null, true);
		}
		if (enemyDisease.NexusSmashedFlag != enemyNexusSmahshed)
		{
			enemyGridChanged = true;

			enemyNexusSmahshed = enemyDisease.NexusSmashedFlag;
			enemyNexusBuff.SetFromValue(enemyNexusSmahshed, (string)null, true);
		}

		// The corpse icon is updated only while this turn's corpse DNA is positive; with an
		// unchanged multiplier ForceValue still refreshes the DNA text each call without
		// repositioning the grid.
		if (localDisease.corpseIncomeTurnDNA > 0)
		{
			if (localDisease.corpseIncomeMultiplier != currentCorpseTransmission)
			{
				controlGridChanged = true;

				currentCorpseTransmission = localDisease.corpseIncomeMultiplier;
				controlCorpseBuff.SetFromValue(currentCorpseTransmission, localDisease.corpseIncomeTurnDNA.ToString("0.00"), true);
			}
			else
			{
				controlCorpseBuff.ForceValue(currentCorpseTransmission, localDisease.corpseIncomeTurnDNA.ToString("0.00"));
			}
		}
		if (enemyDisease.corpseIncomeTurnDNA > 0)
		{
			if (enemyDisease.corpseIncomeMultiplier != enemyCorpseTransmission)
			{
				enemyGridChanged = true;

				enemyCorpseTransmission = enemyDisease.corpseIncomeMultiplier;
				enemyCorpseBuff.SetFromValue(enemyCorpseTransmission, enemyDisease.corpseIncomeTurnDNA.ToString("0.00"), true);
			}
			else
			{
				enemyCorpseBuff.ForceValue(enemyCorpseTransmission, enemyDisease.corpseIncomeTurnDNA.ToString("0.00"));
			}
		}

		// Updated when either the DNA or the severity count changes; the icon value is always 0.5
		// and the text pair is the DNA to two decimals and the severity count.
		if (currentParasiteCorpseDNA != localDisease.parasiteCorpseIncomeTurnDNA || currentParasiteSeverityIncrease != localDisease.parasiteTotalSeverityFromOther)
		{
			controlGridChanged = true;

			currentParasiteCorpseDNA = localDisease.parasiteCorpseIncomeTurnDNA;
			currentParasiteSeverityIncrease = localDisease.parasiteTotalSeverityFromOther;
			controlParasiteCorpseBuff.SetFromValue(0.5f, new string[] { currentParasiteCorpseDNA.ToString("0.00"),
                                                           currentParasiteSeverityIncrease.ToString() }, false);
		}
		if (enemyParasiteCorpseDNA != enemyDisease.parasiteCorpseIncomeTurnDNA || enemyParasiteSeverityIncrease != enemyDisease.parasiteTotalSeverityFromOther)
		{
			enemyGridChanged = true;

			enemyParasiteCorpseDNA = enemyDisease.parasiteCorpseIncomeTurnDNA;
			enemyParasiteSeverityIncrease = enemyDisease.parasiteTotalSeverityFromOther;
			enemyParasiteCorpseBuff.SetFromValue(0.5f, new string[] { enemyParasiteCorpseDNA.ToString("0.00"),
                                                          enemyParasiteSeverityIncrease.ToString() }, false);
		}

		// only show the fungus spore release buff if the spore has been released AND
		//		if NOT the 8th turn since release
		bool fungusBuff = (localDisease.turnsSinceFungusSporeReleased < 8);
		if (currentFungusBuffState != fungusBuff)
		{
			controlGridChanged = true;

			currentFungusBuffState = fungusBuff;
			// The on or off state is passed as the icon value 0 or 1.
			controlFungusBuff.SetFromValue(System.Convert.ToInt32(currentFungusBuffState), (string)null, true);
		}

		bool fungusEnableBuff = (enemyDisease.turnsSinceFungusSporeReleased < 8);
		if (enemyFungusBuffState != fungusEnableBuff)
		{
			enemyGridChanged = true;

			enemyFungusBuffState = fungusEnableBuff;
			enemyFungusBuff.SetFromValue(System.Convert.ToInt32(enemyFungusBuffState), (string)null, true);
		}

		if (localDisease.researchFocusMod != currentResearchFocusMod)
		{
			controlGridChanged = true;

			currentResearchFocusMod = localDisease.researchFocusMod;
			// Example: a mod of 0.5 gives an icon value of (0.5 - 0.2) / 0.75 = 0.4 and the text
			// "50".
			controlResearchFocusBuff.SetFromValue(CalculateResearchFocusBuffIconValue(currentResearchFocusMod), Mathf.RoundToInt(currentResearchFocusMod * 100f).ToString(), true);
		}
		if (enemyDisease.researchFocusMod != enemyResearchFocusMod)
		{
			enemyGridChanged = true;

			enemyResearchFocusMod = enemyDisease.researchFocusMod;
			enemyResearchFocusBuff.SetFromValue(CalculateResearchFocusBuffIconValue(enemyResearchFocusMod), Mathf.RoundToInt(enemyResearchFocusMod * 100f).ToString(), true);
		}

		if (controlGridChanged)
			controlBuffGrid.Reposition();
		if (enemyGridChanged)
			enemyBuffGrid.Reposition();
	}

	/// <summary>
	/// Below 0.2 returns -1; otherwise maps 0.2 to 0.95 linearly onto 0 to 1, treating anything
	/// above 0.95 as 1 and lifting exactly 0.2 to 0.001 so a value at the minimum never gives 0.
	/// Example: 0.575 gives 0.5.
	/// </summary>
	private float CalculateResearchFocusBuffIconValue(float researchFocusMod)
	{
		if (researchFocusMod < researchFocusModPositiveMin)
		{
			return -1.0f;
		}
		else
		{
			return Mathf.Max(0.001f, (Mathf.Min(researchFocusMod, researchFocusModPositiveMax) - researchFocusModPositiveMin) * (1.0f / (researchFocusModPositiveMax - researchFocusModPositiveMin)));
		}
	}

	/// <summary>
	/// Puts every cache back to its initial value, forces the icons to match without change
	/// detection, uses the current cure percentages as the new baseline so the next SetUI flashes
	/// only on a later change, then repositions both grids. It casts the game to MultiplayerGame
	/// without checking the game type, so it needs a multiplayer game to be running.
	/// </summary>
	public void ResetBuffs()
	{
		MultiplayerGame game = (MultiplayerGame)CGameManager.game;
		MPDisease localDisease = (MPDisease)game.GetMyDisease();
		MPDisease enemyDisease = (MPDisease)game.GetTheirDisease();

		currentControlInfection = 0;
		currentControlLethality = 0;
		currentInefficiencyMultiplier = 1;
		currentNexusSmahshed = 0;
		currentCorpseTransmission = 0;
		currentParasiteCorpseDNA = 0;
		currentParasiteSeverityIncrease = 0;
		currentFungusBuffState = false;
		currentResearchFocusMod = 0;

		enemyControlInfection = 0;
		enemyControlLethality = 0;
		enemyInefficiencyMultiplier = 1;
		enemyNexusSmahshed = 0;
		enemyCorpseTransmission = 0;
		enemyParasiteCorpseDNA = 0;
		enemyParasiteSeverityIncrease = 0;
		enemyFungusBuffState = false;
		enemyResearchFocusMod = 0;

		prevPlayerCurePercentage = -1;
		prevEnemyCurePercentage = -1;

		controlInfectivityBuff.ForceValue(currentControlInfection, Mathf.Ceil(Mathf.Abs(currentControlInfection) * 100).ToString());
		enemyInfectivityBuff.ForceValue(enemyControlInfection, Mathf.Ceil(Mathf.Abs(enemyControlInfection) * 100).ToString());

		controlLethalityBuff.ForceValue(currentControlLethality, Mathf.Ceil(Mathf.Abs(currentControlLethality) * 100).ToString());
		enemyLethalityBuff.ForceValue(enemyControlLethality, Mathf.Ceil(Mathf.Abs(enemyControlLethality) * 100).ToString());

		controlCureBuff.ForceValue(currentInefficiencyMultiplier, Mathf.Ceil(Mathf.Abs(currentInefficiencyMultiplier) * 100).ToString());
		enemyCureBuff.ForceValue(enemyInefficiencyMultiplier, Mathf.Ceil(Mathf.Abs(enemyInefficiencyMultiplier) * 100).ToString());

		controlNexusBuff.ForceValue(currentNexusSmahshed, null);
		enemyNexusBuff.ForceValue(enemyNexusSmahshed, null);

		controlCorpseBuff.ForceValue(currentCorpseTransmission, localDisease.corpseIncomeTurnDNA.ToString());
		enemyCorpseBuff.ForceValue(enemyCorpseTransmission, enemyDisease.corpseIncomeTurnDNA.ToString());

		controlParasiteCorpseBuff.ForceValue(0, null);
		enemyParasiteCorpseBuff.ForceValue(0, null);

		controlFungusBuff.SetFromValue(0, (string)null, true);
		enemyFungusBuff.SetFromValue(0, (string)null, true);

		controlResearchFocusBuff.ForceValue(CalculateResearchFocusBuffIconValue(currentResearchFocusMod), Mathf.RoundToInt(currentResearchFocusMod * 100f).ToString());
		enemyResearchFocusBuff.ForceValue(CalculateResearchFocusBuffIconValue(enemyResearchFocusMod), Mathf.RoundToInt(enemyResearchFocusMod * 100f).ToString());

		// Storing the live percentage here stops the next SetUI from flashing for a value that has
		// not changed.
		prevPlayerCurePercentage = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(localDisease, PlayerDataContext.World));
		leftCureFlash.SetPercent(prevPlayerCurePercentage);

		prevEnemyCurePercentage = Mathf.FloorToInt(MPPlayerData.GetPlayerCurePercentage(enemyDisease, PlayerDataContext.World));
		rightCureFlash.SetPercent(prevEnemyCurePercentage);

		controlBuffGrid.Reposition();
		enemyBuffGrid.Reposition();
	}
}
