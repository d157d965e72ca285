/*
 * Sets the country variable to the localised name of the linked screen's country, and Refresh
 * returns false when no country is set.
 */
using UnityEngine;

public class TooltipCountryInfoObject : TooltipObject
{
    public GameObject screen;

    public override bool Refresh()
    {
        Country country = screen.GetComponent<CCountryScreen>().Country;

        if (country == null)
        {
            return false;
        }

        Variables["country"] = Localised(country.name);

        return true;
    }
}
