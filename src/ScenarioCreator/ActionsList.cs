/*
 * Shows one screen's government actions as selectable elements, using GameItemList for the pooled
 * table, selection and naming. Each element carries its GovernmentAction, and renaming the element
 * also renames that action. Selecting an element raises ElementSelected, which the owning
 * CGovActionsBase (the Panel) handles by adding the action to its actions list and loading it into
 * the editor. Create and duplicate therefore add an action to that list simply by selecting the
 * new element. Delete takes the action out of Panel.actions before the element goes back to the
 * pool.
 */
using System;
using System.Collections;

public class ActionsList : GameItemList
{
    /// <summary>
    /// Set by CGovActionsBase.Initialise. ClickedDelete dereferences it, so it must be set before
    /// any delete.
    /// </summary>
    public CGovActionsBase Panel { get; set; }

    public override void Initialise()
    {
        base.Initialise();
        this.createNewOverlay = (CUIManager.instance.GetOverlay("Create_New_Action_Modal") as GameItemCreateNewOverlay);
        // items must be assigned before Initialise runs, since a null array makes this loop throw.
        foreach (TabItem tabItem in this.items)
        {
            tabItem.SetFunctionObject(this);
        }
    }

    /// <summary>
    /// Bulk loads pass select as false so that ActionSelected does not run once per action. With
    /// true, the selection also puts the action into Panel.actions.
    /// </summary>
    public ActionsListElement AddExistingAction(GovernmentAction action, bool select = true)
    {
        ActionsListElement actionsListElement = base.NewElement(action.actionName) as ActionsListElement;
        actionsListElement.Action = action;
        actionsListElement.ParentList = this;
        this.AddElement(actionsListElement);
        if (select)
        {
            this.Select(actionsListElement);
        }
        return actionsListElement;
    }

    private IEnumerator TurnOff(UIToggle toggle)
    {
        yield return null;
        toggle.value = false;
        yield break;
    }

    public GovernmentAction DuplicateExistingAction(GovernmentAction action)
    {
        GovernmentAction governmentAction = action.Duplicate();
        // For a listed name such as "Cure" this gives "Cure - Copy". The id is left as Duplicate
        // set it, and CopyAction replaces it afterwards.
        governmentAction.actionName = base.RenameDuplicate(action.actionName);
        this.AddExistingAction(governmentAction, true);
        this.Refresh();
        return governmentAction;
    }

    public void RenameSelected(string newname)
    {
        if (this.Selected != null)
        {
            this.Selected.Name = newname;
            // Keeps the GameObject name in the same "base: name" form that NewElement gives.
            this.Selected.name = string.Format("{0}: {1}", this.baseItemName, newname);
        }
    }

    public override void DeleteElements()
    {
        base.DeleteElements();
    }

    public override void ClickedCreate()
    {
        GovernmentAction governmentAction = new GovernmentAction();
        // A fresh GUID keeps this action apart from the others, because ActionSelected uses ids to
        // leave the current action out of the taken and not-taken dropdowns.
        governmentAction.id = Guid.NewGuid().ToString();
        governmentAction.actionName = base.RenameBlank();
        ActionsListElement actionsListElement = base.NewElement(governmentAction.actionName) as ActionsListElement;
        actionsListElement.name = string.Format("z: {0}", governmentAction.actionName);
        actionsListElement.Action = governmentAction;
        actionsListElement.ParentList = this;
        this.AddElement(actionsListElement);
        this.Select(actionsListElement);
        // Passing null only scrolls the list to its end in the base class, since the name was
        // already set above.
        base.CreateNew(null);
    }

    public override void ClickedDuplicate()
    {
        if (this.Selected == null)
        {
            return;
        }
        ActionsListElement actionsListElement = this.Selected as ActionsListElement;
        GovernmentAction governmentAction = actionsListElement.Action.Duplicate();
        governmentAction.actionName = base.RenameDuplicate(actionsListElement.Action.actionName);
        governmentAction.id = Guid.NewGuid().ToString();
        ActionsListElement actionsListElement2 = base.NewElement(governmentAction.actionName) as ActionsListElement;
        actionsListElement2.Action = governmentAction;
        actionsListElement2.ParentList = this;
        this.AddElement(actionsListElement2);
        // The copy joins Panel.actions when ActionSelected runs from the Select call.
        this.Select(actionsListElement2);
    }

    public override void ClickedDelete()
    {
        if (this.Selected != null)
        {
            // Runs before base.ClickedDelete, which deselects; after that, Selected is null and
            // the action could no longer be found.
            this.Panel.actions.Remove((this.Selected as ActionsListElement).Action);
        }
        base.ClickedDelete();
    }

    public TabItem[] items;
}
