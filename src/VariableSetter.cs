/*
 * Base binder between a UI control and a public property or field of a target object, found by
 * name through reflection. Initialise resolves the member and, when autoSet is on, pushes its
 * current value into the control through SetState. Subclasses override SetState and the callback
 * methods, and call SetValue to write user input back converted to the member's type.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

public class VariableSetter : MonoBehaviour
{
    public bool autoSet = true;

    public string variable;

    protected object targetObject;
    protected Type objectType;
    protected PropertyInfo propInfo;
    protected FieldInfo fieldInfo;

    public virtual void Initialise(object to)
    {
        if(to == null)
        {
            return;
        }

        targetObject = to;
        objectType = targetObject.GetType();
        propInfo = objectType.GetProperty(variable);

        // A property is preferred over a field with the same name; a name that matches neither
        // leaves nothing bound.
        if (propInfo == null)
        {
            fieldInfo = objectType.GetField(variable);

            if(fieldInfo != null)
            {
                if(autoSet)
                {
                    SetState(fieldInfo.GetValue(targetObject));
                }
            }
        }
        else
        {
            if (autoSet)
            {
                SetState(propInfo.GetValue(targetObject, null));
            }
        }
    }

    public virtual void SetState(object o)
    {
    }

    public virtual void AddCallbacks()
    {
    }

    public virtual void RemoveCallbacks()
    {
    }

    protected void Input(object o)
    {
        SetValue(o);
    }

    public virtual object GetValue()
    {
        if (fieldInfo != null)
            return fieldInfo.GetValue(targetObject);
        else if (propInfo != null)
            return propInfo.GetValue(targetObject, null);

        return null;
    }

    protected virtual void SetValue(object o)
    {
        if (fieldInfo != null)
            fieldInfo.SetValue(targetObject, Convert.ChangeType(o, fieldInfo.FieldType));
        else if (propInfo != null)
            propInfo.SetValue(targetObject, Convert.ChangeType(o, propInfo.PropertyType), null);
        else
            Debug.LogError("Variable setter '" + variable + "' unable to find field or property to set.");
    }
}
