/*
 * Shows one group of objects and hides another according to a bool setter's toggle, then lays the
 * tables out again. AddDelegates assigns the setter's onToggle, replacing any earlier handler.
 */
using System.Collections;
using UnityEngine;

public class ToggleSelectorObjects : MonoBehaviour
{
    public UITable table;
    public UITable variableTable;
    public BoolSetter setter;

    public GameObject[] onObjects;
    public GameObject[] offObjects;

    #region Methods
    public void AddDelegates()
    {
        setter.onToggle = Toggled;
    }

    public void RemoveDelegates()
    {
        setter.onToggle = null;
    }

    #endregion

    #region Input
    void Toggled(bool b)
    {
        SetState(b);
        StartCoroutine(RepositionAll());
    }
    #endregion

    #region Helpers
    public void SetState(bool b, bool doReposition = false)
    {
        foreach (var v in onObjects)
            v.SetActive(b);

        foreach (var v in offObjects)
            v.SetActive(!b);

        if (doReposition && table != null)
            table.Reposition();
    }

    IEnumerator RepositionAll()
    {
        if (table != null)
            table.Reposition();

        // Waits one frame so the inner table's new layout is in place before the outer variable
        // table repositions.
        yield return null;

        variableTable.Reposition();
    }

    #endregion
}
