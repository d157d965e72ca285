/*
 * Collects the country views placed under this object and updates every country's highlight state
 * whenever the selection changes. A selection call stores a view in one of three slots on
 * CInterfaceManager, chosen by overlay state, then re-highlights all countries from those slots.
 * Awake must run before any selection call.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so if several controllers exist, the last one to wake wins.
	/// </summary>
	public static WorldMapController instance;

	private List<CountryView> countries;

	/// <summary>
	/// Every direct child is taken as a country. A child without a CountryView is skipped.
	/// </summary>
	private void Awake ()
	{
		instance = this;

		countries = new List<CountryView> ();
		for(int i = 0; i < transform.childCount; i++)
		{
			CountryView cv = transform.GetChild(i).GetComponent<CountryView>();
			if(cv != null)
				countries.Add(cv);
		}
	}

	public void SetSelectedCountry(string countryID)
	{
		// Matches on GameObject name. If no country matches, Find returns null and the main
		// selection is cleared.
		SetSelectedCountry(countries.Find((CountryView c) => c.name == countryID));
	}

	public void SetSelectedCountry(CountryView cv = null)
	{
		SetSelectedCountry(cv, CountryView.EOverlayState.SELECTED);
	}

	/// <summary>
	/// Only the slot matching overlayState changes, and the other two keep their views. Any state
	/// other than P2 or P2_INTENT writes the main selection.
	/// </summary>
	public void SetSelectedCountry (CountryView cv, CountryView.EOverlayState overlayState)
	{
		if(overlayState == CountryView.EOverlayState.P2)
		{
			CInterfaceManager.instance.P2SelectedCountryView = cv;
		}
		else if(overlayState == CountryView.EOverlayState.P2_INTENT)
		{
			CInterfaceManager.instance.P2IntentSelectedCountryView = cv;
		}
		else
		{
			CInterfaceManager.instance.SelectedCountryView = cv;
		}
		
		// During cure tutorial module C11, only the country named "brazil" is forced to SELECTED
		// before returning. Other highlights are left as they were, while the slot above is still
		// updated.
		if(CGameManager.IsTutorialGame && 
		   CGameManager.gameType == IGame.GameType.CureTutorial &&
		   BravoVel.TutorialSystem.IsModuleActive("C11"))
		{
			for(int i = 0; i < countries.Count; i++)
			{
				CountryView cCur = countries[i];
					
				if(cCur.name == "brazil" )
					CInterfaceManager.instance.SetCountryHighlight(cCur, CountryView.EOverlayState.SELECTED);
			}
			
			return;
		}

		for(int i = 0; i < countries.Count; i++)
		{
			CountryView cCur = countries[i];
			
			// Priority is P2, then P2_INTENT, then SELECTED, so a country held in several slots
			// shows P2. Countries in no slot are set to OFF.
			if(cCur == CInterfaceManager.instance.P2SelectedCountryView)
			{
				CInterfaceManager.instance.SetCountryHighlight(cCur, CountryView.EOverlayState.P2);
			}
			else if(cCur == CInterfaceManager.instance.P2IntentSelectedCountryView)
			{
				CInterfaceManager.instance.SetCountryHighlight(cCur, CountryView.EOverlayState.P2_INTENT);
			}
			else if(cCur == CInterfaceManager.instance.SelectedCountryView)
			{
				CInterfaceManager.instance.SetCountryHighlight(cCur, CountryView.EOverlayState.SELECTED);
			}
			else
			{
				CInterfaceManager.instance.SetCountryHighlight(cCur, CountryView.EOverlayState.OFF);
			}
		}
	}
}
