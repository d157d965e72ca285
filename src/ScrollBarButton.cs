/*
 * Button that shifts a scroll bar's value by a tenth of its free range on each click, raising it
 * when isDown is set and lowering it otherwise.
 */
using UnityEngine;

public class ScrollBarButton : MonoBehaviour 
{
	public bool isDown = true;

	public UIButton button;
	public UIScrollBar scrollBar;

	//Scroll direction
	private float dir;

	void Awake()
	{
		//Get the button and find the scroll bar
		button = GetComponent<UIButton>();

		// With no scroll bar assigned, the first child of the parent carrying a UIScrollBar is
		// used.
		if (scrollBar == null) 
		{
			for(int i = 0; i < transform.parent.childCount; i++)
			{
				scrollBar = transform.parent.GetChild(i).GetComponent<UIScrollBar>();
				if(scrollBar != null)
				{
					break;
				}
			}
		}

		EventDelegate.Set(button.onClick, ScrollClick);

		dir = isDown ? 1 : -1;
	}

	void ScrollClick()
	{
		if (scrollBar != null) 
		{
			// With a bar size of 0.2, each click moves the value by 0.8 * 0.1 = 0.08.
			scrollBar.value += dir * (1.0f - scrollBar.barSize) * 0.1f;
		}
	}
	
}
