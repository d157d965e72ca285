/*
 * Date heading whose SetData sets only the date label.
 */
using UnityEngine;

public class NewsDateObject : MonoBehaviour 
{
	public UILabel dateText;
	public UITable newsParent;

	public void SetData(string date)
	{
		dateText.text = date;
	}
}
