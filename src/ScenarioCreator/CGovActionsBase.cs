/*
 * Editor screen for the government actions of one disease type, chosen by screenActionType. Enter
 * and every language change reload the action list from ScenarioCreatorAPI into actionsList, and
 * the actions field holds the same objects the list elements point to. When an element is
 * selected, Selected calls ActionSelected. That call fills the taken and not-taken dropdowns with
 * the other actions, feeds the action to each active VariableSetter and syncs the news fields.
 * Initialise must run before Enter, because it initialises the list's element storage, sets the
 * list's Panel back-reference and subscribes to its selection event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CGovActionsBase : CSimpleBindingScreen
{
    public override void Initialise()
    {
        base.Initialise();
        // The list must be initialised first, because SetActions later calls Clear and
        // AddExistingAction, which need the element set and pool created here.
        this.actionsList.Initialise();
        this.actionsList.Panel = this;
        this.actionsList.ElementSelected += new GameItemList.Element(this.Selected);
        // These tokens ("%C", "%D", "%E") are what NewsHelperSelected appends to the news text.
        this.newsHelperList.AddElement("Country Name", true, "%C", false, false);
        this.newsHelperList.AddElement("Disease Name", true, "%D", false, false);
        this.newsHelperList.AddElement(CLocalisationManager.GetText("UI_Evolution_Name"), true, "%E", false, false);
    }

    private void Selected(UIDropdownPopupElement element)
    {
        // A null element means deselection, as after Clear or a delete; only the placeholder is
        // toggled in that case.
        if (element != null)
        {
            this.ActionSelected((element as ActionsListElement).Action);
        }
        this.notSelectedObject.SetActive(element == null);
        this.variableTable.gameObject.SetActive(element != null);
    }

    protected override void AddEventDelegates()
    {
        base.AddEventDelegates();
        // Each reset button clears the dropdown setter two levels above it in the hierarchy (see
        // ResetDropDown).
        foreach (UIButton uibutton in this.dropDownResetButtons)
        {
            EventDelegate.Add(uibutton.onClick, new EventDelegate.Callback(this.ResetDropDown));
        }
        foreach (UIButton uibutton2 in this.dropDownIntResetButtons)
        {
            EventDelegate.Add(uibutton2.onClick, new EventDelegate.Callback(this.ResetIntDropDown));
        }
        EventDelegate.Add(this.resetAllButton.onClick, new EventDelegate.Callback(this.ResetActions));
        EventDelegate.Add(this.clearAllButton.onClick, new EventDelegate.Callback(this.ClearActions));
        EventDelegate.Add(this.importActionButton.onClick, new EventDelegate.Callback(this.StartImportAction));
        EventDelegate.Add(this.actionNameInput.onChange, new EventDelegate.Callback(this.RenameSelected));
        EventDelegate.Add(this.newsHelperList.onSelect, new EventDelegate.Callback(this.NewsHelperSelected));
        this.newsToggle.selectionCallback += this.SetNewsObjects;
    }

    protected override void RemoveEventDelegates()
    {
        base.RemoveEventDelegates();
        EventDelegate.Remove(this.resetAllButton.onClick, new EventDelegate.Callback(this.ResetActions));
        EventDelegate.Remove(this.clearAllButton.onClick, new EventDelegate.Callback(this.ClearActions));
        EventDelegate.Remove(this.importActionButton.onClick, new EventDelegate.Callback(this.StartImportAction));
        EventDelegate.Remove(this.actionNameInput.onChange, new EventDelegate.Callback(this.RenameSelected));
        EventDelegate.Remove(this.newsHelperList.onSelect, new EventDelegate.Callback(this.NewsHelperSelected));
        this.newsToggle.selectionCallback -= this.SetNewsObjects;
    }

    protected override void InitialiseUIFromData()
    {
        base.InitialiseUIFromData();
        // The dropdowns and allTechs are emptied before SetUpTechList refills them, so
        // re-initialising does not list any technology twice.
        this.allowGovActions.Clear();
        this.allTechs.Clear();
        this.seaBorders.Clear();
        this.airBorders.Clear();
        this.landBorders.Clear();
        this.techResearched.Clear();
        this.techNotResearched.Clear();
        this.SetUpTechList();
    }

    public override void Enter()
    {
        base.Enter();
        // A language change rebuilds the whole list so that element labels are regenerated, which
        // also deselects the current action.
        CLocalisationManager.languageChangeEvent += this.HandleLanguageChangeEvent;
        this.SetActions();
    }

    private void HandleLanguageChangeEvent(string language, string code)
    {
        this.SetActions();
    }

    public void SetActions()
    {
        // Clear ends with Select(null), so the editor returns to its not-selected state before the
        // new list is loaded.
        this.actionsList.Clear();
        this.actions = ScenarioCreatorAPI.Instance.GetGovActionsList(this.screenActionType);
        foreach (GovernmentAction action in this.actions)
        {
            // select is false so that loading does not run ActionSelected for every entry.
            this.actionsList.AddExistingAction(action, false);
        }
        this.notSelectedObject.SetActive(true);
        this.variableTable.gameObject.SetActive(false);
    }

    public void ResetActions()
    {
        Debug.Log("Reset Actions Called");
        // Reloading happens only in ResetActionCallBack, and only after the player confirms.
        ConfirmationModal.Instance.ForceShow("UI_Confirm_Title", "UI_Confirm_Clear_Actions", new ConfirmationModal.ConfirmationCallback(this.ResetActionCallBack), "UI_Yes", "UI_No");
    }

    private void ResetActionCallBack(bool didConfirm)
    {
        if (!didConfirm)
        {
            return;
        }
        this.actionsList.Clear();
        // The loaded defaults replace actions entirely, and the list is rebuilt from them the same
        // way SetActions does it.
        this.actions = ScenarioCreatorAPI.Instance.LoadDefaultGovActions(this.screenActionType);
        foreach (GovernmentAction action in this.actions)
        {
            this.actionsList.AddExistingAction(action, false);
        }
        this.notSelectedObject.SetActive(true);
        this.variableTable.gameObject.SetActive(false);
    }

    public void ClearActions()
    {
        this.actionsList.ClickedDeleteAll();
        this.actions.Clear();
    }

    public void ActionSelected(GovernmentAction action)
    {
        this.actionTaken.Clear();
        this.actionNotTaken.Clear();
        // An action created, duplicated or imported in the list enters actions here, the first
        // time it is selected.
        if (!this.actions.Exists((GovernmentAction a) => a == action))
        {
            this.actions.Add(action);
        }
        foreach (GovernmentAction governmentAction in this.actions)
        {
            // Compared by id, so only the action being edited is left out. For example, with
            // actions A, B and C, selecting B lists A and C in both dropdowns.
            if (!(action.id == governmentAction.id))
            {
                this.actionTaken.AddElement(CLocalisationManager.GetText(governmentAction.actionName, true, ""), true, governmentAction.id, true, false);
                this.actionNotTaken.AddElement(CLocalisationManager.GetText(governmentAction.actionName, true, ""), true, governmentAction.id, true, false);
            }
        }
        base.RunWithoutEvents(delegate
        {
            this.notSelectedObject.SetActive(false);
            this.variableTable.gameObject.SetActive(true);
            foreach (VariableSetter variableSetter in this.variableSetters)
            {
                // Setters whose GameObject is inactive are skipped and are not given this action.
                if (variableSetter.gameObject.activeSelf)
                {
                    variableSetter.Initialise(action);
                }
            }
            this.actionNameAutotranslate.CaptureInitialText();
        });
        // Stored before SetNewsObjects because that method reads lastActionSelected to fill the
        // news input.
        this.lastActionSelected = action;
        this.SetNewsObjects(action.newsFlag, "");
    }

    public void CopyAction(GovernmentAction action)
    {
        // The list gives the copy a derived name and selects it, which adds it to actions. It gets
        // its own id here.
        action = this.actionsList.DuplicateExistingAction(action);
        action.id = Guid.NewGuid().ToString();
    }

    public void OnOverlayClosed()
    {
        this.moreActionsButton.gameObject.SetActive(true);
    }

    public void StartImportAction()
    {
        CImportActionOverlay cimportActionOverlay = (CImportActionOverlay)CUIManager.instance.GetOverlay("Import_Actions_Overlay");
        // The import overlay calls CopyAction with the chosen action, so the imported action
        // arrives as a renamed copy with a new id.
        cimportActionOverlay.onActionSelected = new CImportActionOverlay.OnActionSelected(this.CopyAction);
        cimportActionOverlay.SetDefaultType(this.screenActionType);
        CUIManager.instance.ShowOverlay(cimportActionOverlay, -1f);
        // OnOverlayClosed shows this button again.
        this.moreActionsButton.gameObject.SetActive(false);
    }

    protected void RenameSelected()
    {
        // UIInput.current is the input that raised onChange, here actionNameInput. The table is
        // repositioned because the label width may change.
        this.actionsList.RenameSelected(UIInput.current.value);
        this.actionTable.Reposition();
        Debug.Log("RENAMED!");
    }

    protected void SetNewsObjects(bool b, string v)
    {
        // Passing false only hides the news objects; newsContentInput keeps its text.
        foreach (GameObject gameObject in this.newsObjects)
        {
            gameObject.SetActive(b);
        }
        if (b && this.lastActionSelected != null)
        {
            // A stored "0" is turned into an empty string on the action itself, so the input shows
            // nothing.
            if (this.lastActionSelected.newsContent == "0")
            {
                this.lastActionSelected.newsContent = "";
            }
            this.newsContentInput.value = this.lastActionSelected.newsContent;
        }
        else if (b)
        {
            this.newsContentInput.value = "";
        }
    }

    protected void SetUpTechList()
    {
        // With a current disease, only that disease's technologies are offered, and allTechs stays
        // empty.
        if (ScenarioCreatorAPI.Instance.CurrentDisease != null)
        {
            foreach (Technology technology in ScenarioCreatorAPI.Instance.CurrentDisease.technologies)
            {
                this.techResearched.AddElement(CLocalisationManager.GetText(technology.name, true, ""), true, technology.id, true, true);
                this.techNotResearched.AddElement(CLocalisationManager.GetText(technology.name, true, ""), true, technology.id, true, true);
            }
            return;
        }
        ScenarioInformation scenarioData = ScenarioCreatorAPI.Instance.ScenarioData;
        // Tracks technology ids across disease types, so a technology shared by two unlocked types
        // is listed once.
        HashSet<string> hashSet = new HashSet<string>();
        this.unlockedDiseaseTypes.Clear();
        if (!string.IsNullOrEmpty(scenarioData.scenPlagueType))
        {
            // Each comma-separated part must be an EDiseaseType name, or Enum.Parse throws.
            // unlockedDiseaseTypes is cleared first, so it holds only the current types without
            // duplicates.
            string[] array = scenarioData.scenPlagueType.Split(new char[]
            {
                ','
            });
            for (int i = 0; i < array.Length; i++)
            {
                this.unlockedDiseaseTypes.Add((Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), array[i]));
            }
        }
        foreach (Disease.EDiseaseType disease_type in this.unlockedDiseaseTypes)
        {
            foreach (Technology technology2 in ScenarioCreatorAPI.Instance.GetDiseaseTechs(disease_type))
            {
                if (!hashSet.Contains(technology2.id))
                {
                    this.allTechs.Add(technology2);
                    hashSet.Add(technology2.id);
                }
            }
        }
        foreach (Technology technology3 in this.allTechs)
        {
            this.techResearched.AddElement(CLocalisationManager.GetText(technology3.name, true, ""), true, technology3.id, true, true);
            this.techNotResearched.AddElement(CLocalisationManager.GetText(technology3.name, true, ""), true, technology3.id, true, true);
        }
    }

    protected void ResetDropDown()
    {
        // The setter is on the button's grandparent, so each reset button must sit two levels
        // below its StringListSetter.
        UIButton.current.transform.parent.parent.GetComponent<StringListSetter>().SetState("");
    }

    protected void ResetIntDropDown()
    {
        // Same layout as ResetDropDown, but resets to -1337.
        UIButton.current.transform.parent.parent.GetComponent<IntListSetter>().SetState(-1337);
    }

    protected void NewsHelperSelected()
    {
        // The token is always appended at the end of the text, not at the caret. For example,
        // "Outbreak in " becomes "Outbreak in %C".
        this.newsContentInput.value = this.newsContentInput.value + UIDropdownPopupList.current.Value;
    }

    public UIInput actionNameInput;

    public UIButton addActionButton;

    public UIButton copyActionButton;

    public UIButton deleteActionButton;

    public UIButton resetAllButton;

    public UIButton clearAllButton;

    public UIButton importActionButton;

    public UIButton moreActionsButton;

    public GameObject notSelectedObject;

    public UITable actionTable;

    public UILabelAutotranslate actionNameAutotranslate;

    public ActionsList actionsList;

    /// <summary>
    /// Shared with actionsList: the elements point at these objects, and ActionsList.ClickedDelete
    /// removes from this list.
    /// </summary>
    public List<GovernmentAction> actions;

    public UIDropdownPopupList actionTaken;

    public UIDropdownPopupList actionNotTaken;

    public UIDropdownPopupList techResearched;

    public UIDropdownPopupList techNotResearched;

    public UIDropdownPopupList airBorders;

    public UIDropdownPopupList seaBorders;

    public UIDropdownPopupList landBorders;

    public UIDropdownPopupList allowGovActions;

    public UIDropdownPopupList newsHelperList;

    public UIInput newsContentInput;

    public ToggleSelector newsToggle;

    /// <summary>
    /// Filled only when there is no current disease: the union of technologies over
    /// unlockedDiseaseTypes, in first-seen order.
    /// </summary>
    protected List<Technology> allTechs = new List<Technology>();

    public List<UIButton> dropDownResetButtons = new List<UIButton>();

    public List<UIButton> dropDownIntResetButtons = new List<UIButton>();

    /// <summary>
    /// Selects which action set GetGovActionsList, LoadDefaultGovActions and the import overlay
    /// work with.
    /// </summary>
    public GovernmentAction.EActionDiseaseType screenActionType;

    public List<GameObject> newsObjects = new List<GameObject>();

    private HashSet<Disease.EDiseaseType> unlockedDiseaseTypes = new HashSet<Disease.EDiseaseType>();

    /// <summary>
    /// The action last passed to ActionSelected. It stays set after deselection, so SetNewsObjects
    /// still reads it.
    /// </summary>
    private GovernmentAction lastActionSelected;
}
