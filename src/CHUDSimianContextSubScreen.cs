using UnityEngine;
using Audio;
using System.Collections;

/// <summary>
/// HUD context panel that adds ape infection figures beside the human ones once apes have escaped,
/// with a toggle between the two views.
/// </summary>
public class CHUDSimianContextSubScreen : CHUDContextSubScreen
{
    [Header("Percentage Bars")]
    public HudBarObject secondBar;

    public HudBarObject apeBar;
    /// <summary>
    /// Only reassigned in Setup, so SetBar always feeds the ape population into apeBar.
    /// </summary>
    private HudBarObject currentApeBar = null;

    [Header("Text")]
    public HudTextObject secondText;

    public HudTextObject apeText;

    [Header("Pre/Post Intelligent Apes Anchors")]
    public GameObject firstParent;

    public GameObject secondParent;

    [Header("Toggles")]
    public GameObject togglesParent;
    public GameObject apeToggleParent;
    public GameObject humanToggleParent;
    public UIImageButton apeToggle;
    public UIImageButton humanToggle;
    public UILabel apeToggleKey;

    [Header("Tweens")]
    public TweenAlpha apeFlashTween;
    public TweenAlpha humanFlashTween;

    private HudTextObject currentApeText;
    /// <summary>
    /// Last ape escape state seen by Update; a change triggers a Refresh so the HUD follows the
    /// disease.
    /// </summary>
    private int apeEscapeFlag;

    // Initialise: called after the UI Screen is initialised
    public override void Initialise()
    {
        base.Initialise();
        EventDelegate.Add(apeToggle.onClick, ApeToggle);
        EventDelegate.Add(humanToggle.onClick, HumanToggle);

        // The keyboard or controller toggle works only once apes are established; see
        // SetHumanApeToggle.
        CActionManager.instance.AddListener("INPUT_APE_TOGGLE", SetHumanApeToggle, gameObject, 0);
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        if (active)
        {
            CheckAbilities();
        }
        else
        {
            // Stops any pending StopFlash so it can't act on a tween after the panel is hidden,
            // then hides both flashes and rewinds them.
            StopAllCoroutines();
            apeFlashTween.gameObject.SetActive(false);
            apeFlashTween.Reset(true);
            humanFlashTween.gameObject.SetActive(false);
            humanFlashTween.Reset(true);
        }
    }

    public override void Setup()
    {
        base.Setup();

        currentApeBar = apeBar;
        currentApeText = apeText;
        // Zero makes the next Update see any nonzero disease flag as a change and refresh.
        apeEscapeFlag = 0;

        //disable all the ape UI elements: inside the function it sets the proper first and second parents, depending by this being setup for a human disease or for a simian disease.
        SetApeUIVisible(false, true);
        UpdateApeState();

        // Runs after SetApeUIVisible, so Setup always leaves the first layout showing; the second
        // layout appears only once CheckAbilities or Refresh sees escaped apes.
        firstParent.SetActive(true);
        secondParent.SetActive(false);
    }

    public override void Refresh()
    {
        // Check ape escape update
        if (mpDisease != null)
        {
            // Passing false without force does nothing, so a refresh never hides the ape UI once
            // it is shown.
            SetApeUIVisible(mpDisease.apeEscapeFlag > 0);
        }

        // Refresh the ape toggle button text
        apeToggleKey.text = CActionManager.FriendlyName(CActionManager.instance.ActionGetKey("INPUT_APE_TOGGLE", false));

        base.Refresh();
    }

    // Toggles between human and ape hud modes
    void ApeToggle()
    {
        CInterfaceManager.instance.TabMode = EHudTabMode.APES;

        // Map highlights change only in the normal HUD mode; other modes keep their own
        // highlighting.
        if (hudScreen.HudInterfaceMode == EHudMode.Normal)
        {
            CInterfaceManager.instance.SetHighlightMode(Disease.EDiseaseType.SIMIAN_FLU);
            CInterfaceManager.instance.SetCountryHighlights();
        }

        UpdateApeState();
        Refresh();
    }

    void HumanToggle()
    {
        CInterfaceManager.instance.TabMode = EHudTabMode.NORMAL;

        if (hudScreen.HudInterfaceMode == EHudMode.Normal)
        {
            CInterfaceManager.instance.SetHighlightMode();
            CInterfaceManager.instance.SetCountryHighlights();
        }

        UpdateApeState();
        Refresh();
    }

    void SetHumanApeToggle(CActionManager.ActionType type)
    {
        // Only a press while apes are established toggles; other action types and earlier ape
        // states do nothing.
        if (type == CActionManager.ActionType.Pressed &&  apeEscapeFlag == (int)Disease.ESimianFluApes.ESTABLISHED)
        {
            if (CInterfaceManager.instance.TabMode == EHudTabMode.APES)
            {
                HumanToggle();
            }
            else
            {
                ApeToggle();
            }
        }
    }

    // Enables human/ape widgets depending on state - NB always refreshes
    void UpdateApeState()
    {
        bool showApes = (CInterfaceManager.instance.TabMode == EHudTabMode.APES);

        // The flash tweens and Refresh are skipped when the object itself is disabled.
        if (gameObject.activeSelf)
        {
            // Reset animations
            StopAllCoroutines();
            humanFlashTween.Reset(reverse: false);
            apeFlashTween.Reset(reverse: false);

            // Play animations
            if (showApes)
            {
                humanFlashTween.gameObject.SetActive(false);
                apeFlashTween.gameObject.SetActive(true);
                apeFlashTween.PlayForward();
                // StartCoroutine fails on an inactive hierarchy, so the timed hide is started only
                // when the panel is really visible.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(StopFlash(apeFlashTween));
                }
            }
            else
            {
                apeFlashTween.gameObject.SetActive(false);
                humanFlashTween.gameObject.SetActive(true);
                humanFlashTween.PlayForward();
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(StopFlash(humanFlashTween));
                }
            }

            // Refresh widgets
            Refresh();
        }

        apeToggleParent.SetActive(!showApes);
        humanToggleParent.SetActive(showApes);

        currentApeText.gameObject.SetActive(showApes);
        currentHumanText.gameObject.SetActive(!showApes);
    }

    IEnumerator StopFlash(TweenAlpha tween)
    {
        // The flash stays up for one second and is then hidden instead of being left on its last
        // frame.
        yield return new WaitForSeconds(1.0f);
        tween.gameObject.SetActive(false);
    }

    void Update()
    {
        // Polls every frame because the ape escape state can change outside this screen's own
        // refresh calls.
        if (this.mpDisease != null && this.mpDisease.apeEscapeFlag != this.apeEscapeFlag)
        {
            this.apeEscapeFlag = this.mpDisease.apeEscapeFlag;
            this.Refresh();
        }
    }

    public override void CheckAbilities()
    {
        // Nothing is checked until apes have escaped, so the ape abilities stay hidden before
        // then.
        if ((Disease.ESimianFluApes)mpDisease.apeEscapeFlag > 0)
        {
            // If they are not unlocked yet we need to make sure we write the "when the virus gets here" then adds the evolution capabilities on top. This is a one time thing
            SetApeUIVisible(true, true);
            base.CheckAbilities();
        }
    }

    protected override void RefreshContextCountry()
    {
        // Will set the bars to the country context (primary)
        base.RefreshContextCountry();

        if (CInterfaceManager.instance.TabMode == EHudTabMode.APES)
        {
            // Set ape numbers
            long infected = mpLocalDisease.apeInfectedPopulation;
            long dead = mpLocalDisease.apeDeadPopulation;

            currentApeText.SetInfectedNumber(infected.ToString());
            currentApeText.SetDeadNumber(dead.ToString());
        }
    }

    protected override void RefreshContextWorld()
    {
        // Will set the bars to the world context (primary)
        base.RefreshContextWorld();

        if (CInterfaceManager.instance.TabMode == EHudTabMode.APES)
        {
            // Set infected numbers for current disease
            long infected = mpDisease.GetCurrentTotalInfectedApes();
            long dead = mpDisease.GetCurrentTotalDeadApes();

            currentApeText.SetInfectedNumber(infected.ToString());
            currentApeText.SetDeadNumber(dead.ToString());
        }
    }

    /// <summary>
    /// With active false and force false this does nothing; force lets a caller reset to the first
    /// layout without apes.
    /// </summary>
    public void SetApeUIVisible(bool active, bool force = false)
    {
        if (active || force)
        {
            if (!active)
            {
                // Reset to first screen
                apeToggleParent.SetActive(true);
                humanToggleParent.SetActive(false);

                // Populations are built only for a game in progress, not during loading or after
                // it ends.
                if (CGameManager.game && CGameManager.game.CurrentGameState == IGame.GameState.InProgress)
                {
                    SetBar();
                }
            }
            else
            {
                // We have unlocked apes, so switch to second screen
                this.currentHumanBar = this.secondBar;
                this.currentHumanText = this.secondText;

                this.firstParent.SetActive(false);
                this.secondParent.SetActive(true);

                // Forced calls skip the refresh; CheckAbilities calls its base directly
                // afterwards.
                if (!force)
                {
                    base.Refresh();
                }
            }

            togglesParent.SetActive(active);
        }
    }

    // Sets up populations
    protected override void SetBar()
    {
        // Called on new HUD and enable/disable
        currentHumanBar.Population = CreatePopulation(Population.Type.Standard);
        currentApeBar.Population = CreatePopulation(Population.Type.Simian);
    }
}
