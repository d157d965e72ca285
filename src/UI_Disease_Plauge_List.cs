/*
 * Repositions its dropdown list after the first frame and on each UpdateList coroutine run;
 * DoSomethingCool is registered for selection but has an empty body.
 */
using UnityEngine;
using System.Collections;

public class UI_Disease_Plauge_List : MonoBehaviour {

	public UIDropdownPopupList list;
	public GameObject DiseasePanel;
	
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
