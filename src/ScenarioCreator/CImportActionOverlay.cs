/// <summary>
/// "Import_Actions_Overlay": lists the government actions of a disease family (the screen's own to
/// begin with) and hands the chosen one to onActionSelected, which copies it into the screen's list.
/// </summary>
public class CImportActionOverlay : CGameScreen
{
    public delegate void OnActionSelected(GovernmentAction action);

    public OnActionSelected onActionSelected;

    /// <summary>The disease family whose actions are listed.</summary>
    public UIDropdownPopupList familyList;

    public UIDropdownPopupList actionList;

    public UIButton closeButton;

    private GovernmentAction.EActionDiseaseType shownType;

    public override void Initialise()
    {
        base.Initialise();
        foreach (GovernmentAction.EActionDiseaseType type in System.Enum.GetValues(typeof(GovernmentAction.EActionDiseaseType)))
        {
            familyList.AddElement(type.ToString(), true, type.ToString(), false);
        }
        EventDelegate.Add(familyList.onSelect, OnFamilySelected);
        EventDelegate.Add(actionList.onSelect, OnActionChosen);
        EventDelegate.Add(closeButton.onClick, Close);
    }

    public void SetDefaultType(GovernmentAction.EActionDiseaseType type)
    {
        familyList.SetByValue(type.ToString());
    }

    private void OnFamilySelected()
    {
        shownType = (GovernmentAction.EActionDiseaseType)System.Enum.Parse(typeof(GovernmentAction.EActionDiseaseType), UIDropdownPopupList.current.Value);
        actionList.Clear();
        foreach (GovernmentAction action in ScenarioCreatorAPI.Instance.GetGovActionsList(shownType))
        {
            actionList.AddElement(CLocalisationManager.GetText(action.actionName, true, ""), true, action.id, false);
        }
    }

    private void OnActionChosen()
    {
        string id = UIDropdownPopupList.current.Value;
        GovernmentAction action = ScenarioCreatorAPI.Instance.GetGovActionsList(shownType).Find(a => a.id == id);
        if (action != null && onActionSelected != null)
        {
            onActionSelected(action);
        }
    }

    /// <summary>The screen that opened the overlay shows its more actions button again.</summary>
    private void Close()
    {
        CUIManager.instance.HideOverlay(this);
        CGovActionsBase screen = CUIManager.instance.GetCurrentScreen() as CGovActionsBase;
        if (screen != null)
        {
            screen.OnOverlayClosed();
        }
    }
}
