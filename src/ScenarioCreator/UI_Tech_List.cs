/*
 * Registers a selection handler on its dropdown, and repositions the list after the first frame
 * and whenever UpdateList runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class UI_Tech_List : MonoBehaviour {

	public UIDropdownPopupList list;
	public TechManagementScreen screen;
	
	// Use this for initialization
	IEnumerator Start () {
		EventDelegate.Add(list.onSelect, new EventDelegate.Callback(DoSomethingCool));
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}


	void DoSomethingCool()
	{
		// StartCoroutine needs an active object, so a selection made while this object is inactive
		// starts nothing.
		if (gameObject.activeInHierarchy)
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
