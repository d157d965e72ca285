/*
 * Hooks its dropdown's selection so the scenario screen re-checks its date, and repositions the
 * list after the first frame and whenever UpdateList runs as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class UI_Meta_Months_List : MonoBehaviour {

	public UIDropdownPopupList list;
	public CScenarioScreen ScenarioScreen;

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
		// CheckDate is put off until the end of the frame in which the selection was made.
		yield return new WaitForEndOfFrame();
		ScenarioScreen.CheckDate();
	}

	public IEnumerator UpdateList()
	{
		yield return new WaitForEndOfFrame();
		list.Reposition();
	}
}
