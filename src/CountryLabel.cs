using AssemblyCSharp;
using UnityEngine;
using System.Collections;

public class CountryLabel : MonoBehaviour
{
	public UIButton countryButton;
	public UILabel countryName;
	public TooltipCountryStatusObject tooltip;

	private Country country;

	public Country Country
	{
		get
		{
			return country;
		}
		set
		{
			country = value;
			countryName.text = (value == null) ? string.Empty : CLocalisationManager.GetText( country.name, CLocalisationManager.ETextType.EAllText );
			tooltip.Country = value;
		}
	}

	private static float doubleClickTime = 0.3f;
	private bool mbFirstClick;

	private void Awake()
	{
		EventDelegate.Set( countryButton.onClick, OnClickCountry );
	}

	private void OnClickCountry()
	{
		if( country == null )
			return;

		if( mbFirstClick )
		{
			StopCoroutine( "CancelClick" );
			mbFirstClick = false;
			if ( CGameManager.IsTutorialGame && BravoVel.TutorialSystem.IsModuleSectionActive( "World/Cure" ) )
				return;
			CUIManager.instance.OpenCountryScreen( country, CGameManager.localPlayerInfo.disease );
		}
		else
		{
			CountryView countryView = CInterfaceManager.instance.GetCountryView( country.id );
			
			MiniMapController.instance.FlashSelectedCountry( country );
			WorldMapController.instance.SetSelectedCountry( countryView );
			mbFirstClick = true;
			StartCoroutine( "CancelClick" );
		}
	}

	private IEnumerator CancelClick()
	{
		yield return new WaitForSeconds( doubleClickTime );
		mbFirstClick = false;
	}
}
