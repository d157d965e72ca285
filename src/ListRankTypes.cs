/*
 * Fills a dropdown with three localised ranking scopes and logs each selection. Repositioning
 * waits until the end of the first frame.
 */
using System.Collections;
using UnityEngine;

public class ListRankTypes : MonoBehaviour
{
    public UIDropdownPopupList list;

    private IEnumerator Start()
    {
        EventDelegate.Add(list.onSelect, DoSomethingCool);
        list.AddElement(CLocalisationManager.GetText("FE_Ranking_Local"));
        list.AddElement(CLocalisationManager.GetText("FE_Ranking_Global"));
        list.AddElement(CLocalisationManager.GetText("FE_Ranking_Friends"));
        yield return new WaitForEndOfFrame();
        list.Reposition();
    }

    private void DoSomethingCool()
    {
        Debug.Log("This is cool: " + UIDropdownPopupList.current.value);
    }
}
