using UnityEngine;
using System.Collections.Generic;

public class CountryIcon : MonoBehaviour 
{
	public UISprite icon;
	public Country.Trait trait;

	public static void SetIcons(List<CountryIcon> icons, Country country)
	{
		Country.Trait[] traits = country.Traits;

		for(int i = 0; i < 4; i++)
		{
			icons[i].SetStatusIcon(traits[i]);
			icons[i].gameObject.SetActive(true);
		}
	}

	public static void HideIcons(List<CountryIcon> icons)
	{
		for (int i = 0; i < icons.Count; i++)
		{
			icons[i].gameObject.SetActive(false);
		}
	}

	public void SetStatusIcon(Country.Trait trait)
	{
		this.trait = trait;
		icon.gameObject.SetActive (true);
		icon.spriteName = trait.ToString();
		icon.MarkAsChanged();
	}
}
