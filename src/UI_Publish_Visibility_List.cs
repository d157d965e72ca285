/*
 * Registers a selection callback on its dropdown and repositions the list after the first frame
 * and on each UpdateList run; the callback only starts a coroutine that waits for the end of the
 * frame.
 */
using UnityEngine;
using System.Collections;

public class UI_Publish_Visibility_List : MonoBehaviour {

	public UIDropdownPopupList list;
	
	// Use this for initialization
	IEnumerator Start () {
		EventDelegate.Add(list.onSelect, new EventDelegate.Callback(DoSomethingCool));
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}


	void DoSomethingCool()
	{
		StartCoroutine(FinishSomethingCool());
	}

	IEnumerator FinishSomethingCool()
	{
		yield return new WaitForEndOfFrame();
	}

	public IEnumerator UpdateList()
	{
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}
}
