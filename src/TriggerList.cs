/*
 * A poolable row for one trigger condition. SetData fills its label and dropdown and stores the
 * condition, SetDelegates supplies the handlers, and AddDelegates wires the dropdown and the
 * delete button to them. A selection reports the chosen value together with the row's condition,
 * and delete passes the row itself to its handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TriggerList : RecycleHelper
{
    [SerializeField]
    protected UILabel labelTranslate;
    [SerializeField]
    protected UIButton deleteButton;
    [SerializeField]
    protected UIDropdownPopupList list;

    private ParameterCondition condition;
    private Action<string, ParameterCondition> onSelect;
    private Action<TriggerList> onDelete;

    public ParameterCondition TriggerCondition { get { return condition; } }

    public void SetData(string text, ParameterCondition cond, List<string> names, List<string> values = null)
    {
        labelTranslate.text = text;
        condition = cond;

        list.AddListElements("", names, values);
    }

    public void SetTitle(string text, string number)
    {
        // Replaces each %s in the translated UI_Trait_Number template with number, e.g. 3.
        labelTranslate.text = CLocalisationManager.GetText("UI_Trait_Number").Replace("%s", number);
    }

    public void SetListValue(string val)
    {
        list.SetByValue(val);
    }

    public void DisableListElements(HashSet<string> ids)
    {
        list.DisableElements(ids);
    }

    public void SetDelegates(Action<string, ParameterCondition> onSelectDelegate, Action<TriggerList> onDeleteDelegate)
    {
        // Handlers are only stored here; AddDelegates must also run for the controls to call them,
        // and either handler may stay null.
        onSelect = onSelectDelegate;
        onDelete = onDeleteDelegate;
    }

    public void AddDelegates()
    {
        EventDelegate.Add(list.onSelect, OnSelect);
        EventDelegate.Add(deleteButton.onClick, OnClickDelete);
    }

    public void RemoveDelegates()
    {
        EventDelegate.Remove(list.onSelect, OnSelect);
        EventDelegate.Remove(deleteButton.onClick, OnClickDelete);
    }

    private void OnSelect()
    {
        if (onSelect != null)
            onSelect(UIDropdownPopupList.current.Value, condition);
    }

    private void OnClickDelete()
    {
        if (onDelete != null)
            onDelete(this);
    }
}
