/*
 * Fills a dropdown with two headed groups that include disabled entries and repeated labels, and
 * logs the value of each selection. Start is a coroutine, so Reposition runs at the end of the
 * frame in which the entries were added.
 */
using System.Collections;
using UnityEngine;

public class ListBugCategories : MonoBehaviour
{
    public UIDropdownPopupList list;

    private IEnumerator Start()
    {
        EventDelegate.Add(list.onSelect, DoSomethingCool);
        list.AddHeader("Header 1");
        list.AddElement("Choice 1", enabled: true);
        list.AddElement("False Choice", enabled: false);
        // Repeated labels give several entries that log the same value when selected.
        list.AddElement("Woot");
        list.AddElement("Woot");
        list.AddElement("Woot");
        list.AddHeader("Header 2");
        list.AddElement("False Choice", enabled: false);
        list.AddElement("Woot");
        list.AddElement("Woot");
        list.AddElement("Woot");
        yield return new WaitForEndOfFrame();
        list.Reposition();
    }

    private void DoSomethingCool()
    {
        Debug.Log("This is cool: " + UIDropdownPopupList.current.value);
    }
}
