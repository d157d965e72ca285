/*
 * Repositions its dropdown list after the first frame ends and whenever UpdateList runs as a
 * coroutine; DoSomethingCool is never registered here.
 */
using UnityEngine;
using System.Collections;

public class UI_Country_List : MonoBehaviour {

	public UIDropdownPopupList list;
	public GameObject countryPanel;
	
	// Use this for initialization
	IEnumerator Start () {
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
