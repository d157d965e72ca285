using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script makes it possible for UI button events to have multiple delegates instead of just one.
/// It's kind of like having a built-in UIButtonMessage.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button")]
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick ()
	{
		// Disabled buttons ignore clicks.
		if (isEnabled)
		{
			// current is set only while the delegates run, so handlers can tell which button
			// fired.
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
	
	/// <summary>
	/// The current button triggering the OnClick notification.
	/// </summary>

	static public UIButton current;
}
