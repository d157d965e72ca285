/*
 * Element for one GovernmentAction: reading or setting Name goes to the action's actionName and
 * also updates the label, so Action must be set before Name is used.
 */
using System;

public class ActionsListElement : GameItemElement
{
    public override string Type
    {
        get
        {
            return "Action";
        }
    }

    public override string Name
    {
        get
        {
            return this.Action.actionName;
        }
        set
        {
            this.Action.actionName = value;
            base.Name = value;
        }
    }

    public GovernmentAction Action { get; set; }
}
