/*
 * Repositions its dropdown after the first frame. The handler that logs the selected value is
 * registered only when UpdateList runs, so selections before that are not logged.
 */
using UnityEngine;
using System.Collections;

public class UI_Start_Technology_List : MonoBehaviour {

	public UIDropdownPopupList list;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}


	void DoSomethingCool()
	{
		Debug.Log("This is cool: " + UIDropdownPopupList.current.Value);
	}
	
	public IEnumerator UpdateList ()
	{
		EventDelegate.Add(list.onSelect, new EventDelegate.Callback(DoSomethingCool));
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}
}
