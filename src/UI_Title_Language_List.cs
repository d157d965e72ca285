/*
 * Registers the empty DoSomethingCool on its dropdown's selection event, and repositions the list
 * after the first frame ends and on each run of the UpdateList coroutine.
 */
using UnityEngine;
using System.Collections;

public class UI_Title_Language_List : MonoBehaviour {

	public UIDropdownPopupList list;
	public GameObject TitleScreen;

	// Use this for initialization
	IEnumerator Start () {
		EventDelegate.Add(list.onSelect, new EventDelegate.Callback(DoSomethingCool));
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}


	void DoSomethingCool()
	{
	}

	public IEnumerator UpdateList()
	{
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}
}
