using System;
using UnityEngine;

/// <summary>
/// One choice of a trait's hex background: its toggle, when turned on, hands its hex type to the
/// trait editor.
/// </summary>
public class HexBackgroundHelper : MonoBehaviour
{
	public UIToggle toggle;

	public Technology.EHexType hexType;

	private Action<Technology.EHexType> onChosen;

	public void AddCallbacks(Action<Technology.EHexType> chosen)
	{
		onChosen = chosen;
		EventDelegate.Add(toggle.onChange, OnToggleChanged);
	}

	public void RemoveCallbacks()
	{
		EventDelegate.Remove(toggle.onChange, OnToggleChanged);
		onChosen = null;
	}

	public void SetToggle(bool on)
	{
		toggle.value = on;
	}

	private void OnToggleChanged()
	{
		if (toggle.value && onChosen != null)
		{
			onChosen(hexType);
		}
	}
}
