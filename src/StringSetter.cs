/*
 * Base for text-input setters. User edits reach the bound variable through InputText, and SetState
 * shows a value in the input, replacing a localisation tag with its translated text if asked. A
 * missing input is reported by logging the object's hierarchy path.
 */
using UnityEngine;

public class StringSetter : VariableSetter
{
    public UIInput input;
    public bool attemptLocalisation = false;

    #region Methods
    public override void AddCallbacks()
    {
        base.AddCallbacks();

        if (input == null)
        {
            PrintPath();
            return;
        }

        EventDelegate.Add(input.onChange, InputText);
    }

    public override void RemoveCallbacks()
    {
        base.RemoveCallbacks();

        if (input == null)
        {
            PrintPath();
            return;
        }

        EventDelegate.Remove(input.onChange, InputText);
    }

    public override void SetState(object o)
    {
        // A null value shows as an empty field instead of being skipped.
        if (o == null)
            o = "";

        if (input == null)
        {
            PrintPath();
            return;
        }

        string s = o.ToString();

        if (attemptLocalisation && CLocalisationManager.LanguageHasTag(s))
            s = CLocalisationManager.GetText(s);

        input.value = s;
    }

    #endregion

    #region Input
    protected virtual void InputText()
    {
        SetValue(UIInput.current.value);
    }
    #endregion

    #region Helpers
    protected void PrintPath()
    {
        Transform t = transform;
        string s = gameObject.name;
        // Builds the path from the root down, e.g. Root/Panel/Field.
        while (t.parent != null)
        {
            t = t.parent;
            s = t.name + "/" + s;
        }
        Debug.Log(s);
    }
#endregion
}
