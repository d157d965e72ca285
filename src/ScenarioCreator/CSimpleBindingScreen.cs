using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Specialized Screen Class for a screen that handles bindings for a variable table.
/// Both only call their own delegates and do not handle any callbacks for the panels controlled.
/// </summary>
public class CSimpleBindingScreen : CGameScreen
{
    public UITable variableTable;

    protected List<VariableSetter> variableSetters;

    public override void  Initialise()
    {
        base.Initialise();

        // The list is rebuilt on every Initialise, so setters from a previous call are dropped.
        variableSetters = new List<VariableSetter>();

        if (variableTable != null)
        {

            // Only direct children of variableTable are scanned. Children without a VariableSetter
            // are skipped.
            for (int i = 0; i < variableTable.transform.childCount; i++)
            {
                GameObject child = variableTable.transform.GetChild(i).gameObject;

                VariableSetter setter = child.GetComponent<VariableSetter>();
                if(setter != null)
                {
                    variableSetters.Add(setter);
                }
            }
        }
    }

    protected override void AddEventDelegates()
    {
        base.AddEventDelegates();
        foreach (var variable in variableSetters)
        {
            // Callbacks are added only to setters whose own object is active. Removal below runs
            // on every setter, including ones that never got callbacks.
            if(variable.gameObject.activeSelf)
                variable.AddCallbacks();
        }
    }

    protected override void RemoveEventDelegates()
    {
        base.RemoveEventDelegates();
        foreach (var variable in variableSetters)
        {
            variable.RemoveCallbacks();
        }
    }

    /// <summary>
    /// Initialize the setters with this object as the integral element of clas
    /// </summary>
    protected virtual void SetObject(object object_)
    {
        foreach (var variable in variableSetters)
        {
            variable.Initialise(object_);
        }
    }
}
