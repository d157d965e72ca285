/*
 * Builds the Disease X setup page. SetupDiseaseXScreen wires the navigation, reset and tab
 * controls and rebuilds one unlocked button per cure-game disease, skipping Disease X itself. A
 * button click shows that type's name and description, swaps the background model through the
 * disease selection subscreen's TransitionGeometry, and points the game's disease simulator at
 * that type. Tab 0 shows the type list; the other tabs hide it and spawn sliders for a fixed slice
 * of the simulator's stats. Most actions are gated on CGameManager.usingDiseaseX, and
 * SetupDiseaseXScreen has to run before SetActive because gameSetupScreen and the buttons come
 * from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CGSDiseaseXSubScreen : IGameSetupSubScreen {
    //Control buttons
    public UIImageButton previousButton;
    public UIImageButton nextButton;
    public UIImageButton resetButton;

    //Disease select
    public CGSDiseaseSelectButton diseaseSelectButtonPrefab;

    //Stat sliders
    public DiseaseXSlider statSlider;
    /// <summary>
    /// Rebuilt on each SetupDiseaseXScreen call. buttons[0] is ClickDisease's fallback, so the list
    /// must not be empty when a click or reset arrives.
    /// </summary>
    private List<CGSDiseaseSelectButton> buttons = new List<CGSDiseaseSelectButton>();
    /// <summary>
    /// Sliders for the open stat tab. They are destroyed and replaced on every tab load or reset.
    /// </summary>
    private List<DiseaseXSlider> sliders = new List<DiseaseXSlider>();

    //Containers
    public UITable diseaseTable;
    public UITable statsTable;
    public GameObject diseaseSpacer;
    public UILabel diseaseTypeText;
    public UILabel diseaseDescriptionText;

    //Main Disease Select control panel, tab selection panel, and stations setting panel
    public GameObject diseaseXTypeSelection;
    public GameObject diseaseXStatSelection;
    public GameObject detailDecoration;
    /// <summary>
    /// Index 0 is the type-selection tab. Indexes 1 to 3 select the stat slices in
    /// LoadDiseaseXTabStats.
    /// </summary>
    public UIToggle[] diseaseXToggles;
    private UIToggle currentDiseaseXToggle;

    private CGSScreen gameSetupScreen;

    /// <summary>
    /// Always the cure list, whatever the game type.
    /// </summary>
    public Disease.EDiseaseType[] allDiseases {
        get {
            return CGameManager.ActiveDiseases_Cure;
        }
    }

    /// <summary>
    /// A locked disease type locks this screen and leaves the Disease X flag as it is. Otherwise
    /// the flag is cleared.
    /// </summary>
    public override bool CheckScreenLocked() {
        if (CGameManager.game.SetupParameters.lockDiseaseType) {
            return true;
        }

        CGameManager.usingDiseaseX = false;
        return false;
    }

    public void SetupDiseaseXScreen(CGSScreen gameSetup) {

        gameSetupScreen = gameSetup;

        //Swap screen FWD/BACK for reset
        EventDelegate.Set(previousButton.onClick, gameSetupScreen.OnClickPrevious);
        EventDelegate.Set(nextButton.onClick, gameSetupScreen.OnClickNext);
        EventDelegate.Set(resetButton.onClick, ResetOverlay);

        //Set Tab click listeners
        for (int i = 0; i < diseaseXToggles.Length; i++) {
            EventDelegate.Set(diseaseXToggles[i].onChange, SetActiveToggleSection);
        }

        //Clear all buttons for rebuild
        for (int i = 0; i < buttons.Count; i++) {
            NGUITools.Destroy(buttons[i].gameObject);
        }
        buttons = new List<CGSDiseaseSelectButton>();

        // Numbering starts at 000000 because this table has no top spacer.
        int index = 0;
        for (int i = 0; i < allDiseases.Length; i++) {
            if (allDiseases[i] == Disease.EDiseaseType.DISEASEX) {
                continue;
            }

            CGSDiseaseSelectButton prefab = diseaseSelectButtonPrefab;

            GameObject obj = NGUITools.AddChild(diseaseTable.gameObject, prefab.gameObject); obj.name = (index++).ToString("D6") + ".Disease Select button - " + allDiseases[i];
            CGSDiseaseSelectButton selectButton = obj.GetComponent<CGSDiseaseSelectButton>();
            selectButton.SetDisease(allDiseases[i]);
            selectButton.SetLocked(false);

            if (allDiseases[i] == Disease.EDiseaseType.BACTERIA) {
                selectButton.cursorAnchor.priority = 2;
            }

            buttons.Add(selectButton);
            EventDelegate.Add(selectButton.uiButton.onClick, ClickDisease);
        }

        //Reposition buttons to fit within scroll area
        diseaseTable.GetComponent<UITable>().Reposition();

    }

    /// <summary>
    /// When Disease X is off, activation returns before the reset, so the previous type and stats
    /// stay as they were.
    /// </summary>
    public override void SetActive(bool b) {
        base.SetActive(b);

        if (b) {
            if (!CGameManager.usingDiseaseX) {
                Debug.Log("DiseaseX is disabled");
                return;
            }

            ResetTypeAndStats();
        }
    }

    private void ClickDisease() {

        //Ignore click because we're not using DiseaseX, treat it like test layout
        if (!CGameManager.usingDiseaseX) {
            return;
        }

        // UIButton.current can fail upon returning to the game with alt tab,
        // so fall back to using buttons[0]
        CGSDiseaseSelectButton button = null;
        // ResetTypeAndStats also calls this outside any click. When no current button is
        // available, the first button is used.
        if (UIButton.current == null || !UIButton.current.GetComponent<CGSDiseaseSelectButton>()) {
            button = buttons[0].GetComponent<CGSDiseaseSelectButton>();
        }
        else {
            button = UIButton.current.GetComponent<CGSDiseaseSelectButton>();
        }

        Disease.EDiseaseType geoType = button.diseaseType;
        SetDiseaseXTypeGeometry(geoType);

        //--Layout Button press logic
        //Clear button selections and label
        for (int i = 0; i < buttons.Count; i++) {
            buttons[i].SetSelected(false);
        }

        //Select chosen new layout
        button.SetSelected(true);

        string diseaseName = CGameManager.GetDiseaseName(button.diseaseType);
        // Descriptions are looked up by disease type in the cure description table.
        string diseaseDescription = CGameManager.CureDiseaseDescriptions[geoType];
        diseaseDescriptionText.text = CLocalisationManager.GetText(diseaseName, CLocalisationManager.ETextType.EAllText) + " : " + CLocalisationManager.GetText(diseaseDescription, CLocalisationManager.ETextType.EAllText);
        diseaseTypeText.text = CLocalisationManager.GetText(diseaseName, CLocalisationManager.ETextType.EAllText);

        //Now set serves type after buttons
        CGameManager.game.diseaseSimulator.SetSimulatorDiseaseType(geoType);
        CGameManager.game.diseaseSimulator.SetSimulatorValuesFromDisease();

    }

    /// <summary>
    /// The transition coroutine runs on this component, so StopAllCoroutines here cancels an
    /// earlier one before the next starts.
    /// </summary>
    public void SetDiseaseXTypeGeometry(Disease.EDiseaseType modeltype) {
        StopAllCoroutines();
        CGSDiseaseSubScreen screen = (CGSDiseaseSubScreen)gameSetupScreen.GetSubScreen("DiseaseSelection");
        StartCoroutine(screen.TransitionGeometry(modeltype));
    }

    public void SetActiveToggleSection() {

        //Select target tab section if the button is checked
        if (UIToggle.current == null || !UIToggle.current.value) {
            currentDiseaseXToggle = diseaseXToggles[0];
        }
        else {
            currentDiseaseXToggle = UIToggle.current;
        }

        //Chekc if we're resetting the whole screen to initial state and reset to Default tab/panel
        if (currentDiseaseXToggle == diseaseXToggles[0]) {
            SwitchElementsActive(true);
            return;
        }

        SwitchElementsActive(false);

        // Loads the stats of the first toggle, from index 1 up, that matches the current one.
        for (int i = 1; i < diseaseXToggles.Length; i++) {
            if (currentDiseaseXToggle == diseaseXToggles[i]) {
                LoadDiseaseXTabStats(i);
            }
        }



    }

    private void SwitchElementsActive(bool b) {

        diseaseXTypeSelection.SetActive(b);
        diseaseXStatSelection.SetActive(!b);
    }

    /// <summary>
    /// Each tab maps to a slice of StatValues: tab 1 is stats 0 to 2, tab 2 is 3 to 5, and tab 3 is
    /// 6 to the end. Any other index logs an error after clearing, so that tab stays empty.
    /// </summary>
    private void LoadDiseaseXTabStats(int index) {

        //Clear up previous setup right before newly loading the tab
        ClearDiseaseXTabStats();

        DiseaseSimulator sim = CGameManager.game.diseaseSimulator;

        int nextIndex = 0;
        int startStat = -1;
        int finalStat = -1;
        switch (index) {
            case 1:
                //Increment
                startStat = 0;
                finalStat = 3;
                break;
            case 2:
                //Incidence
                startStat = 3;
                finalStat = 6;
                break;
            case 3:
                //CoreParamers
                startStat = 6;
                finalStat = sim.StatValues.Length;
                break;
            default:
                break;
        }

        if (startStat == -1 || finalStat == -1) {
            Debug.LogError("Stat Indexes didn't get set, tabs will not update.");
            return;
        }

        for (int i = startStat; i < finalStat; i++) {
            DiseaseXSlider prefab = statSlider;
            GameObject obj = NGUITools.AddChild(statsTable.gameObject, prefab.gameObject);
            string statString = sim.statStrings[i];
            string statToolTip = sim.statToolTips[i];
            obj.name = (nextIndex++).ToString("D6") + ".Stats - " + statString;
            DiseaseXSlider slider = obj.GetComponent<DiseaseXSlider>();
            // Each slider gets the absolute stat index i, not its position within the tab.
            slider.SetupSlider(statString, statToolTip, sim.StatValues[i], i);
            sliders.Add(slider);
        }

        //Reposition sliders to fit within their containers
        statsTable.Reposition();

    }

    private void ClearDiseaseXTabStats() {

        for (int i = 0; i < sliders.Count; i++) {
            NGUITools.Destroy(sliders[i].gameObject);
        }
        sliders = new List<DiseaseXSlider>();

    }

    /// <summary>
    /// Clears the sliders, reloads the simulator, switches back to tab 0 and reselects a type
    /// through ClickDisease. It then reapplies the tab layout so the type list is shown.
    /// </summary>
    public void ResetTypeAndStats() {
        ClearDiseaseXTabStats();

        CGameManager.game.LoadDiseaseSimulator(true, false);

        currentDiseaseXToggle = diseaseXToggles[0];
        currentDiseaseXToggle.value = true;
        ClickDisease();

        SetActiveToggleSection();
    }

    /// <summary>
    /// Asks for confirmation first. Yes runs ResetTypeAndStats; the No callback is null, so No
    /// changes nothing.
    /// </summary>
    public void ResetOverlay() {
        CConfirmOverlay cgsConfirm = CUIManager.instance.cureConfirmOverlay;
        CUIManager.instance.LocalisedConfirmOverlay(cgsConfirm, "Reset", "Do you want to reset Disease X?", "Yes", "No", ResetTypeAndStats, null);
    }

}
