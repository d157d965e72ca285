using UnityEngine;

public class CountryBorder : MonoBehaviour
{
	public enum Type
	{
		Land,
		Sea,
		Air
	}

	public Type type;
	public UISprite boarderIcon;
	public UISprite boarderClosed;
	public bool unknown = false;

	private Country _country = null;
	public Country Country
	{
		get
		{
			return _country;
		}
		set
		{
			_country = value;
			Refresh();
		}
	}

	public void Refresh()
	{
		gameObject.SetActive(Country != null);
		if(Country != null)
		{
			bool iconState = false;
			bool state = true;
			if(type == Type.Land)
			{
				iconState = true; //always has land borders
				state = Country.borderStatus;
			}
			else if(type == Type.Sea)
			{
				iconState = Country.hasPorts;
				state = Country.portStatus;
			}
			else if(type == Type.Air)
			{
				iconState = Country.hasAirport;
				state = Country.airportStatus;
			}
			if(unknown) state = true;

			boarderIcon.gameObject.SetActive(iconState);
			boarderClosed.gameObject.SetActive(!state && iconState);
		}
	}
}
