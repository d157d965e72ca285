/*
 * Binds a text input to the text field of an object held in one of the target's properties, not to
 * the property itself. Initialise resolves the property, keeps its current value as targetObject
 * and looks up that object's field, so the base GetValue and SetValue then read and write the
 * field.
 */
using System.Reflection;
using UnityEngine;

public class ParameterisedStringSetter : StringSetter
{
    #region Methods
    public override void Initialise(object to)
    {
        PropertyInfo propInfo = to.GetType().GetProperty(variable);

        if (propInfo == null)
        {
            Debug.LogError("Unable to get variable property info for '" + variable + "' for binding to " + to);
            return;
        }

        var propInfoType = propInfo.PropertyType;        

        targetObject = propInfo.GetValue(to, null);

        fieldInfo = propInfoType.GetField("text");

        if (fieldInfo == null)
        {
            Debug.LogError("couldn't bind: " + variable + " to " + to);
            return;
        }

        if (targetObject != null)
            SetState(GetValue());
    }

    public override void SetState(object o)
    {
        if (input == null)
        {
            PrintPath();
            return;
        }

        string s;

        if (o == null)
        {
            s = "";
        }
        else
        {
            // The as cast turns a non-string value into null.
            s = o as string;
        }

        if (attemptLocalisation && CLocalisationManager.LanguageHasTag(s))
            s = CLocalisationManager.GetText(s);

        input.value = s;
    }

    protected override void InputText()
    {
        SetValue(UIInput.current.value);
    }

    #endregion
}
