/*
 * Builds and runs the official scenario list screen. When shown, it may unlock every scenario for
 * the local player, splits the official scenarios (leaving out cure ids) into unlocked and locked
 * lists, sorts them, creates a button for each inside two NGUI tables and shows a completion
 * percentage. Selecting a button fills in the title, description, icon and more-info link. A
 * second click on the same button within 0.3 seconds, or the continue button, loads that scenario
 * and creates a game. The up and down handlers treat the children of both tables as one flat
 * index, fake an NGUI click on the neighbouring entry and scroll the list to it. mpScenarios and
 * mpCurrentScenario are shared by all these paths and are rebuilt each time the screen is
 * activated.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CMainOfficialSubScreen : CMainSubScreen
{
    public UIPanel listPanel;
    public UILabel textTypeTitle;
    public UILabel textTypeDescription;
    public UISprite spriteTypeImage;
    public UIButton scenarioContinue;
    public UIButton moreInfoButton;
    public UILabel moreInfoButtonText;
    public UISlider progressBar;
    public UILabel progressLabel;
    public GameObject dividerObject;

    public UIScrollBar scenarioScroll;
    public ScenarioButton scenarioTemplate;
    public UITable scenarioParent;
    public UITable scenarioUnlockedTable;
    public UITable scenarioLockedTable;

    /// <summary>
    /// Scenario data split by the local player's unlock state, cleared and refilled on every
    /// activation before the buttons are built.
    /// </summary>
    List<ScenarioInformation> mpScenariosLocked = new List<ScenarioInformation>();
    List<ScenarioInformation> mpScenariosUnlocked = new List<ScenarioInformation>();

    /// <summary>
    /// Buttons in creation order, unlocked first and then locked, so index 0 is the first unlocked
    /// scenario when there is one.
    /// </summary>
    List<ScenarioButton> mpScenarios = new List<ScenarioButton>();

    /// <summary>
    /// Selected button; OnScenarioClick, MoreInfo, RunScenarioStartup and FocusScrollbarOnSelected
    /// all read it.
    /// </summary>
    ScenarioButton mpCurrentScenario = null;

    /// <summary>
    /// Set only from outside through SetCurrentSTWScenario and started by RunScenarioFromSTWMenu,
    /// separate from the list selection.
    /// </summary>
    ScenarioInformation STWScenario = null;

    UIScrollBar m_scrollBarForScenarioList = null;

    static private string SCENARIO_DIRECTORY;

    public CConfirmOverlay mpConfirm;
    public override void Initialise()
    {
        base.Initialise();
        // The scroll bar is looked up once here, by GameObject name and including inactive
        // children; it stays null if no child has that name.
        InitialiseScrollBarForScenarioList();
        EventDelegate.Set(scenarioContinue.onClick, RunScenarioStartup);
        EventDelegate.Set(moreInfoButton.onClick, MoreInfo);
    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);

        if (b == true)
        {
            IPlayerInfo p = CNetworkManager.network.LocalPlayerInfo;
            int rowCount = 0;
            // Overwritten below with scenario count times 12 before the percentage is computed.
            int rowCompletionCount = 1;

            //Check for campaign completion before building scenarios
            bool campaignComplete = false;
            // If any default scenario has a first star entry above zero, the campaign counts as
            // complete and everything is unlocked.
            foreach (string defaultScenario in CGameManager.DefaultScenarios)
            {
                var scenario = CGameManager.GetOfficialScenario(defaultScenario);
                if (scenario != null)
                {
                    if (p.GetScenarioStars(scenario)[0] > 0)
                    {
                        campaignComplete = true;
                        CGameManager.UnlockAllScenariosForPlayer();
                    }
                }
            }
            // Only run loop if campaign isn't complete.
            if (!campaignComplete)
            {
                // If the player already has unlocked some scenarios but not the campaign
                // unlock the rest to be in a safe state
                foreach (var scenarioInformation in CGameManager.OfficialScenarios)
                {
                    // Outside a completed campaign, any non-default scenario that is already
                    // unlocked also triggers a full unlock, after which the loop stops.
                    if (!CGameManager.DefaultScenarios.Contains(scenarioInformation.id)
                        && p.HasUnlockedScenario(scenarioInformation.id) && !CGameManager.DefaultScenarios.Contains(scenarioInformation.id))
                    {
                        CGameManager.UnlockAllScenariosForPlayer();
                        break;
                    }
                }
            }

            // Buttons from an earlier activation are recycled before new ones are built, so they
            // don't pile up across visits.
            if (mpScenarios.Count > 0)
            {
                foreach (ScenarioButton button in mpScenarios)
                {
                    ScenarioButton.Recycle(button, false);
                }
                mpScenarios.Clear();
            }

            int scenariCount = 0;
            foreach (ScenarioInformation si in CGameManager.OfficialScenarios)
            {
                var testString = si.id;
                if (testString != null && !testString.StartsWith("cure_") && testString != "cure")
                {
                    scenariCount++;
                }
            }
            // Example: 10 non-cure scenarios give 10 × 3 × 4 = 120 as the denominator of the
            // progress bar.
            rowCompletionCount = scenariCount * 3 * 4; // 3 objectives * 4 difficulties per scan

            mpScenariosUnlocked.Clear();
            mpScenariosLocked.Clear();
            foreach (ScenarioInformation si in CGameManager.OfficialScenarios)
            {
                var testString = si.id;
                // Ids are cut to five characters so that "cure_" prefixes match, which applies the
                // same exclusion as the counting loop above.
                if (testString.Length > 4)
                {
                    testString = testString.Substring(0, 5);
                }

                if (testString != "cure_" && si.id != "cure")
                {
                    if (p.HasUnlockedScenario(si.id))
                        mpScenariosUnlocked.Add(si);
                    else
                        mpScenariosLocked.Add(si);
                }
            }

            mpScenariosUnlocked.Sort(ScenarioSort);
            mpScenariosLocked.Sort(ScenarioSort);


            // Only the unlocked buttons' SetScenario results add to rowCount, so locked scenarios
            // never raise the percentage.
            int unlockedStructionInceptPosition = CreateButtons(0, mpScenariosUnlocked, null, false);
            rowCount += unlockedStructionInceptPosition;

            // Numbering continues after the unlocked list with an offset of Count + 1, so with 3
            // unlocked scenarios the locked names start at "5.".
            CreateButtons(mpScenariosUnlocked.Count + 1, mpScenariosLocked, dividerObject, true);




            if (mpScenarios.Count > 0)
            {
                // Switching the first toggle on and selecting its scenario means the details pane
                // is never empty after activation.
                mpScenarios[0].GetComponent<UIToggle>().value = true;
                mpCurrentScenario = mpScenarios[0];
                SetCurrentScenario(mpCurrentScenario.scenario);
            }

            // Example: rowCount 30 of 120 gives 0.25, shown as "25%"; the cast to int truncates,
            // so 0.259 shows "25%".
            float progress = (float)rowCount / (float)(rowCompletionCount);
            progressBar.value = progress;
            progressLabel.text = ((int)(progress * 100.0f)).ToString() + "%";

            // Positioning is deferred to a coroutine so the outer table lays out only after the
            // inner tables have repositioned.
            StartCoroutine(SortTable());

            scenarioScroll.value = 0;
        }
        else
        {
            //Destroy / clear the unlocked and locked scenario tables

            //destroy all of the scenario buttons first
            foreach (ScenarioButton button in mpScenarios)
            {
                ScenarioButton.Recycle(button, false);
            }

            mpScenarios.Clear();
        }
    }

    private void OnUpInput(CActionManager.ActionType type)
    {
        // Acts only on the eDown action type, so each press moves one step.
        if (type != CActionManager.ActionType.eDown) return;

        UIButton nextButton;
        UIToggle nextToggle;
        // A step of -1 moves one entry up in the flattened list; nothing is clicked when the move
        // would leave the list.
        if (GetButtonAndToggleForSibling(-1, out nextButton, out nextToggle))
        {
            //mimick how the clicks usually work on the NGUI menus
            FakeClickOn(nextButton);
            FakeClickOn(nextToggle);

            FocusScrollbarOnSelected();
        }

    }

    private void OnDownInput(CActionManager.ActionType type)
    {
        if (type != CActionManager.ActionType.eDown) return;

        //A scenario has to be pre-selected via a manual or code final click
        if (mpCurrentScenario == null)
        {
            var defaultSelectionRadioButton = mpScenarios[0];
        }

        UIButton nextButton;
        UIToggle nextToggle;
        // A step of +1 moves down; at the last entry the helper returns false and nothing changes.
        if (GetButtonAndToggleForSibling(1, out nextButton, out nextToggle))
        {
            //mimick how the clicks usually work on the NGUI menus
            FakeClickOn(nextButton);
            FakeClickOn(nextToggle);

            FocusScrollbarOnSelected();
        }
    }

    private void InitialiseScrollBarForScenarioList()
    {
        bool includeInactive = true;
        UIScrollBar[] bars = GetComponentsInChildren<UIScrollBar>(includeInactive);

        foreach (UIScrollBar bar in bars)
        {
            if (bar.gameObject.name == "ScrollBar_ScenarioList")
            {
                m_scrollBarForScenarioList = bar;
                break;
            }
        }
    }

    /// <summary>
    /// Returns the sum of SetScenario's results, truncated to int, for all buttons made here;
    /// listPosition only affects the GameObject names.
    /// </summary>
    private int CreateButtons(int listPosition, List<ScenarioInformation> info, GameObject divider, bool isLocked)
    {
        int rowCount = 0;

        // Create the rest of the sections and populate with scenarios
        for (int i = 0; i < info.Count; i++)
        {
            int currentIndex = listPosition + i;
            var currentScenario = info[i];

            ScenarioButton new_scenario;

            new_scenario = ScenarioButton.Create(scenarioTemplate, false);
            // The numeric prefix, such as "1.Scenario ...", gives each button a name that reflects
            // its place in the list.
            new_scenario.name = (currentIndex + 1).ToString() + ".Scenario " + currentScenario.scenName;

            var p = CNetworkManager.network.LocalPlayerInfo;

            // The parent table is chosen from the player's unlock state, not from isLocked.
            if (p.HasUnlockedScenario(info[i].id))
                new_scenario.transform.parent = scenarioUnlockedTable.transform;
            else
                new_scenario.transform.parent = scenarioLockedTable.transform;

            // Reparenting can carry over a transform offset, so scale and position are reset to
            // keep the table layout consistent.
            new_scenario.transform.localScale = Vector3.one;
            new_scenario.transform.localPosition = Vector3.zero;
            new_scenario.gameObject.SetActive(true);

            EventDelegate.Set(new_scenario.GetComponent<UIButton>().onClick, OnScenarioClick);

            rowCount += (int)(new_scenario.SetScenario(currentScenario, currentScenario.scenName, isLocked, false));

            //set up scenario button to item button to have it included into the controller menu
            CControllerCursorAnchor buttonBackControllerAnchor = buttonBack.gameObject.GetComponentInChildren<CControllerCursorAnchor>();


            if (new_scenario.cursorAnchor != null)
            {
                new_scenario.cursorAnchor.panel = listPanel;
                new_scenario.cursorAnchor.left = buttonBackControllerAnchor;
            }


            mpScenarios.Add(new_scenario);
        }

        return rowCount;
    }

    IEnumerator SortTable()
    {
        scenarioUnlockedTable.repositionNow = true;
        scenarioLockedTable.repositionNow = true;

        // The wait lets the inner tables finish repositioning this frame, so the parent measures
        // their updated sizes.
        yield return new WaitForEndOfFrame();
        scenarioParent.repositionNow = true;
    }

    /// <summary>
    /// Orders by scenCreatedDate parsed as an integer, largest first, for example 20 before 10,
    /// since 10 - 20 is negative.
    /// </summary>
    int ScenarioSort(ScenarioInformation a, ScenarioInformation b)
    {
        var datea = a.scenCreatedDate;
        var dateb = b.scenCreatedDate;

        int ai, bi;
        if(int.TryParse(datea, out ai) && int.TryParse(dateb, out bi))
        {
            if (ai != bi)
            {
                return bi - ai;
            }
        }


        // Used when either date fails to parse or the dates are equal; it compares the localised
        // titles.
        return CLocalisationManager.GetText(a.scenTitle).CompareTo(CLocalisationManager.GetText(b.scenTitle));
    }

    float clickTime;
    void OnScenarioClick()
    {
        IPlayerInfo p = CNetworkManager.network.LocalPlayerInfo;

        ScenarioButton scenarioButton = UIButton.current.GetComponent<ScenarioButton>();

        // A second click on the same button within 0.3 real-time seconds starts the scenario, and
        // any other click just selects it.
        if (mpCurrentScenario == scenarioButton && Time.realtimeSinceStartup - clickTime < .3f)
        {
            SetCurrentScenario(mpCurrentScenario.scenario);
            RunScenarioStartup();
        }
        else
        {
            clickTime = Time.realtimeSinceStartup;

            mpCurrentScenario = scenarioButton;
            SetCurrentScenario(mpCurrentScenario.scenario);
        }

        // The continue button is shown only for unlocked scenarios, whichever branch ran above.
        if (p.HasUnlockedScenario(mpCurrentScenario.scenario.id) == false)
        {
            scenarioContinue.gameObject.SetActive(false);
        }
        else
        {
            scenarioContinue.gameObject.SetActive(true);
        }
    }

    void SetCurrentScenario(ScenarioInformation scenario)
    {
        textTypeTitle.text = CLocalisationManager.GetText(scenario.scenTitle);

        textTypeDescription.text = CLocalisationManager.GetText(scenario.scenDescription);
        spriteTypeImage.spriteName = scenario.scenIcon;
        scenarioScroll.value = 0f;
        // A link that is empty or "0" means there is nothing to open, so the button is hidden.
        moreInfoButton.gameObject.SetActive(!(string.IsNullOrEmpty(scenario.scenLink) || scenario.scenLink == "0"));

        string title;
        // If the scenario has no localised link title, the generic "FE_More_Information" text is
        // used instead.
        if (!CLocalisationManager.TryGetText(scenario.scenLinkTitle, out title))
        {
            title = CLocalisationManager.GetText("FE_More_Information");
        }
        moreInfoButtonText.text = title;
    }

    public void SetCurrentSTWScenario(ScenarioInformation scenario)
    {
        STWScenario = scenario;
    }

    public void MoreInfo()
    {
        var link = mpCurrentScenario.scenario.scenLink;
        // Applies the same empty-or-"0" rule as SetCurrentScenario before opening the link.
        if (!string.IsNullOrEmpty(link) && link != "0")
        {
            ElvotixAnalytics.OpenURL(link);
        }
    }

    void RunScenarioStartup()
    {
        // Locked or missing selections never start a game, even through a double click.
        if (mpCurrentScenario == null || mpCurrentScenario.IsLocked) return;

        CUIManager.instance.SaveBreadcrumbCurrent();

        StartCoroutine(ScenarioStart(mpCurrentScenario.scenario));
    }

    public void RunScenarioFromSTWMenu()
    {
        CUIManager.instance.SaveBreadcrumbCurrent();
        // Running on the UI manager means the coroutine does not rely on this screen's GameObject
        // staying active.
        CUIManager.instance.StartCoroutine(ScenarioStart(STWScenario));
    }

    IEnumerator ScenarioStart(ScenarioInformation si)
    {
        // Waiting one frame lets the current UI event finish before loading starts.
        yield return null;

        CGameManager.gameType = IGame.GameType.Official;
        Scenario startScenario = Scenario.LoadScenario(si.filePath);
        startScenario.scenarioInformation = si;
        startScenario.isOfficial = true;
        // Official scenarios always start with the BACTERIA disease type here.
        CGameManager.CreateGame(startScenario, Disease.EDiseaseType.BACTERIA);
    }

    private bool GetButtonAndToggleForSibling(int position, out UIButton button, out UIToggle toggle)
    {
        ScenarioButton currentScenario = mpCurrentScenario;

        // With no selection yet, the first button is the starting point for navigation.
        if (currentScenario == null)
        {
            var defaultSelectionRadioButton = mpScenarios[0];
            currentScenario = defaultSelectionRadioButton;
        }

        var currentId = currentScenario.scenario.id;
        var currentButton = TryGetComponentForScenarioNamed<UIButton>(currentId);

        bool inBounds = true;

        // Converts the button to its position across all tables, counting the unlocked table's
        // children first.
        int curchildIndex = TryGetIndexForScenario(currentButton.transform);

        int totalScenarioCount = GetTotalScenarioCount();
        int endIndexForTable = totalScenarioCount - 1;
        int newChildIndex = curchildIndex + position;
        // Out-of-range targets are clamped, and the out values still hold the edge entry. Example:
        // 5 entries, index 4, step +1 gives 5, which is clamped to 4 and returns false.
        if (newChildIndex < 0)
        {
            newChildIndex = 0;
            inBounds = false;
        }
        else if (newChildIndex > endIndexForTable)
        {
            newChildIndex = endIndexForTable;
            inBounds = false;
        }


        var seekTransform = TryGetScenarioForIndex(newChildIndex);
        button = seekTransform.GetComponent<UIButton>();
        toggle = seekTransform.GetComponent<UIToggle>();

        return inBounds;
    }

    /// <summary>
    /// Walks the child tables in order, adding up their sizes. Example: 3 unlocked and 4 locked
    /// children, where index 5 falls in the second table at child 5 - 3 = 2. Returns null if the
    /// index is past the end.
    /// </summary>
    private Transform TryGetScenarioForIndex(int seekIndex)
    {
        Transform seekTransform = null;
        int acc = 0;
        foreach (Transform t in this.scenarioParent.children)
        {
            var table = t.GetComponent<UITable>();
            var subChildren = table.children;

            if (seekIndex >= acc && seekIndex < (acc + subChildren.Count))
            {
                int childIndex = seekIndex - acc;
                seekTransform = subChildren[childIndex];
                break;
            }

            acc += subChildren.Count;
        }
        return seekTransform;
    }

    /// <summary>
    /// The inverse of TryGetScenarioForIndex; returns -1 when no table holds the transform.
    /// </summary>
    private int TryGetIndexForScenario(Transform seekTransform)
    {
        int curchildIndex = -1;
        int acc = 0;
        foreach (Transform t in this.scenarioParent.children)
        {
            var table = t.GetComponent<UITable>();
            var subChildren = table.children;

            if (subChildren.Contains(seekTransform))
            {
                curchildIndex = subChildren.IndexOf(seekTransform) + acc;
                break;
            }

            acc += subChildren.Count;
        }
        return curchildIndex;
    }

    private int GetTotalScenarioCount()
    {
        int acc = 0;

        foreach (Transform t in this.scenarioParent.children)
        {
            var table = t.GetComponent<UITable>();
            var subChildren = table.children;
            acc += subChildren.Count;
        }
        return acc;
    }

    private void FakeClickOn(UIButton toSelectNext)
    {
        // OnScenarioClick reads UIButton.current, so it is set for the duration of the call and
        // cleared afterwards.
        UIButton.current = toSelectNext;
        EventDelegate.Execute(toSelectNext.onClick);
        UIButton.current = null;
    }

    private void FakeClickOn(UIToggle toSelectNext)
    {
        // Set(true) switches the toggle on and updates the radio group as a real click would.
        toSelectNext.Set(true);
    }

    private void FocusScrollbarOnSelected()
    {
        bool includeInactive = true;
        Bounds templateBounds = NGUIMath.CalculateRelativeWidgetBounds(scenarioTemplate.transform, includeInactive);
        Vector3 entryWorldSize = templateBounds.size;

        Bounds listBounds = NGUIMath.CalculateRelativeWidgetBounds(scenarioParent.transform, includeInactive);
        Vector3 listWorldSize = listBounds.size;
        // One entry height is taken off the list height, so the last entry maps to a value of
        // about 1 rather than overshooting.
        float listWorldHeightModified = listWorldSize.y - entryWorldSize.y;

        var currentId = mpCurrentScenario.scenario.id;
        var currentButton = TryGetComponentForScenarioNamed<UIButton>(currentId);
        Vector3 currentButtonLocal = scenarioParent.transform.InverseTransformPoint(currentButton.transform.position);
        // Adding half an entry height measures from the entry's edge instead of its centre.
        float currentButtonYLocal = currentButtonLocal.y + (entryWorldSize.y * 0.5f);

        // Entries lower in the list have more negative local y and so give larger values. Example:
        // list 500 and entry 50 give 450; y = -225 becomes -200, so the value is 200/450 ≈ 0.44.
        float targetPosition = (1.0f / listWorldHeightModified) * (-currentButtonYLocal);

        m_scrollBarForScenarioList.value = targetPosition;
    }

    /// <summary>
    /// Scans every button without stopping early, so the last match wins; returns null when no id
    /// matches.
    /// </summary>
    private T TryGetComponentForScenarioNamed<T>(string name) where T : Component
    {
        T comp = default(T);

        foreach (ScenarioButton button in mpScenarios)
        {
            if (button.scenario.id == name)
            {
                comp = button.gameObject.GetComponent<T>();
            }
        }

        return comp;
    }
}
