/*
 * Option picker where optionEnum holds each option's value and optionLoc, at the same index, the
 * text key shown on the label. The prev and next buttons do not move the selection themselves;
 * they pass false or true to the callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OptionsSelector : MonoBehaviour 
{
	public UIButton optionNext;
	public UIButton optionPrev;
	public UILabelAutotranslate optionCurrent;
	
	public List<string> optionEnum;
	public List<string> optionLoc;

	public string enumName;
 	
	private Dictionary<string, string> mLocalisationMap;
	
	private int mnCurrent;
	
	private Action<bool> callback;

	public void OnEnable()
	{
		// Cast the list of options to a map for convienence
		if(mLocalisationMap == null)
		{
			mLocalisationMap = new Dictionary<string, string>();
			for(int i = 0; i < optionEnum.Count; i++)
			{
				// Duplicate values in optionEnum, or an optionLoc list shorter than optionEnum,
				// make this throw.
				mLocalisationMap.Add(optionEnum[i], optionLoc[i]);
			}
		}

		// if the old current is within the current range, apply it again
		if(mnCurrent > 0 && mnCurrent < optionEnum.Count)
		{
			Set(mnCurrent);
		}
		
	}

	public string Move(bool isNext)
	{
		int next;
		
		//Get the next index
		next = mnCurrent += (isNext ? 1 : -1);
		
		//wrap it
		if(next >= optionEnum.Count)
		{
			next = 0;
		}
		else if(next < 0)
		{
			next = optionEnum.Count - 1;
		}
		return Set(next);
	}

	public string Set(int i)
	{
		
		// A negative index, such as SetByName gets for an unknown name, returns Error and leaves
		// the selection unchanged.
		if(i < 0)
		{
			return "Error";
		}

		mnCurrent = i;
		
		optionCurrent.SetInitialText(optionLoc[i], true);
		return optionEnum[i];
	}
	
	public string SetByName(string optionName)
	{
		return Set(optionEnum.IndexOf(optionName));
	}

	public void AddCallbackDelegate(Action<bool> callback)
	{
		// EventDelegate.Set replaces the buttons' click handlers, and only one callback is kept.
		this.callback = callback;
		EventDelegate.Set(optionPrev.onClick, OnClickPrev);
		EventDelegate.Set(optionNext.onClick, OnClickNext);
	}

	public void RemoveCallbackDelegate()
	{
		EventDelegate.Remove(optionPrev.onClick, OnClickPrev);
		EventDelegate.Remove(optionNext.onClick, OnClickNext);
	}

	protected void OnClickNext()
	{
		if (callback != null)
		{
			callback(true);
		}
	}

	protected void OnClickPrev()
	{
		if (callback != null)
		{
			callback(false);
		}
	}
}
