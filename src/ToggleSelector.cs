/*
 * Drives a pair of on and off toggles as one bool choice. A toggle's change is reported to
 * selectionCallback, together with the variable name, only when that toggle becomes checked.
 * SetState sets both toggles in step, and the labels for either side can be retitled together.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleSelector : MonoBehaviour
{
    public string variable;
    public UIToggle on;
    public UIToggle off;
    public List<UILabelAutotranslate> onLabels;
    public List<UILabelAutotranslate> offLabels;

    public SelectionCallback selectionCallback;

    public delegate void SelectionCallback(bool b, string v);

    #region Methods
    void Awake()
    {
        EventDelegate.Add(on.onChange, SetToggleOn);
        EventDelegate.Add(off.onChange, SetToggleOff);
    }
    #endregion

    #region Input
    void SetToggleOn()
    {
        // Unchecking also fires onChange; this check ignores it, so one switch gives a single
        // callback from the toggle that turned on.
        if (UIToggle.current.value)
            if (selectionCallback != null)
                selectionCallback(true, variable);
    }

    void SetToggleOff()
    {
        if (UIToggle.current.value)
            if (selectionCallback != null)
                selectionCallback(false, variable);
    }

    #endregion

    #region Helpers
    public void SetState(bool b)
    {
        if (b)
        {
            on.Set(true);
            off.Set(false);
        }
        else
        {
            off.Set(true);
            on.Set(false);
        }
    }

    public bool GetState()
    {
        // Reads only the on toggle, so the state is true exactly when that toggle is checked.
        return on.value;
    }

    public void SetToggleText(string on, string off)
    {
        if (onLabels != null && onLabels.Count > 0)
        {
            foreach (var t in onLabels)
            {
                t.SetInitialText(on);
            }
        }

        if (offLabels != null && offLabels.Count > 0)
        {
            foreach (var t in offLabels)
            {
                t.SetInitialText(off);
            }
        }
    }
    #endregion
}
