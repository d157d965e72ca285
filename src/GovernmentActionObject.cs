/*
 * Row showing one government action's text and date, with the background tinted removedCol when
 * the action was removed and standardCol otherwise.
 */
using UnityEngine;

public class GovernmentActionObject : MonoBehaviour 
{
	
	public UILabel actionText;
	public UILabel actionDate;
	public Color removedCol;
	public Color standardCol;
	public UISprite background;
	
	
	public void SetAction(string text, string date, bool removed)
	{
		actionText.text = text;
		actionDate.text = date;
		background.color = (removed) ? removedCol : standardCol;
	}
	
}
