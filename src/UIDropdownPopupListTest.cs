/*
 * Fills the list at start with two headed groups of enabled and disabled elements, logs each
 * chosen value, and after the frame ends lays out the table and hides the dropdown.
 */
using System.Collections;
using UnityEngine;

public class UIDropdownPopupListTest : MonoBehaviour
{
	public UIDropdownPopupList list;

	private IEnumerator Start()
	{
		EventDelegate.Add(list.onSelect, DoSomethingCool);
		list.AddHeader("Header 1");
		list.AddElement("Choice 1");
		list.AddElement("False Choice", active: false);

		list.AddElement("Woot");
		// Repeated names get equal values, since the value defaults to the name.
		list.AddElement("Woot");
		list.AddElement("Woot");

		list.AddHeader("Header 2");
		list.AddElement("False Choice", active: false);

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
