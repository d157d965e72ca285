/*
 * Binds a dropdown to a string variable. It fills the list from inspector data, selects the entry
 * matching the variable's value, and falls back to a configured value when none matches.
 * Subclasses override OnSelect to write the user's choice back.
 */
using System;
using UnityEngine;

[Serializable]
public class ListSetterElement
{
    public string text;
    public string value;
}

public class ListSetter : VariableSetter
{
    public string failedText = "UI_No_Change";
    public string failedValue = "0";

    public ListSetterElement[] listElementData;
    public UIDropdownPopupList list;

    public override void Initialise(object to)
    {
        // The list is filled only while it is empty, so calling Initialise again does not add the
        // entries twice.
        if (list.IsEmpty())
        {
            list.Clear();

            foreach (var v in listElementData)
                list.AddElement(v.text, true, v.value);
        }

        base.Initialise(to);
    }

    public override void AddCallbacks()
    {
        EventDelegate.Add(list.onSelect, OnSelect);
    }

    public override void RemoveCallbacks()
    {
        EventDelegate.Remove(list.onSelect, OnSelect);
    }

    public override void SetState(object o)
    {
        string s = (string)o;

        if (string.IsNullOrEmpty(s) || !list.ContainsValue(s))
        {
            // When the fallback value is also absent, the title shows failedText and failedValue
            // is written to the target, with no entry selected.
            if (string.IsNullOrEmpty(failedValue) || !list.ContainsValue(failedValue))
            {
                list.titleLabelTranslate.enabled = true;
                list.titleLabelTranslate.SetInitialText(failedText);
                SetValue(failedValue);
            }
            else
                list.SetByValue(failedValue);
        }
        else
        {
            list.SetByValue(s);
        }
    }

    protected virtual void OnSelect()
    {
    }
}
