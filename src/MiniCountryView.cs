/*
 * Shows, hides and tints a small country marker according to one disease's state in the Country
 * whose name matches this GameObject. Filter sets the renderer's visibility from the requested
 * infected, dead and healthy flags and an attribute mask, then calls UpdateColour for shown
 * markers. Both methods resolve the country lazily, retrying on each call while it is still
 * missing.
 */
using CountryData;
using UnityEngine;

public class MiniCountryView : MonoBehaviour
{
    private Country country;

    public Color healthyColour;

    public void Setup()
    {
    }

    public void UpdateColour(Disease d)
    {
        if (country == null && World.instance != null)
        {
			country = World.instance.GetCountry(name);
		}

        if (GetComponent<Renderer>().enabled && country != null)
        {
            Color colour = healthyColour;
            LocalDisease progress = country.GetLocalDisease(d);
            if (progress != null)
            {
                // Infected takes precedence over dead; a country with no infection and at least
                // one healthy person keeps healthyColour, and every case is drawn at half alpha.
                if (progress.infectedPopulation > 0)
                {
                    colour = CGameManager.game.GetColourSet(d).infectedColour;
                    Debug.Log("INFECTED COLOR: " + colour);
                }
                else if (country.healthyPopulation < 1)
                {
                    colour = CGameManager.game.GetColourSet(d).deadColour;
                }
                colour.a = 0.5f;
                GetComponent<Renderer>().material.color = colour;
            }
        }
    }

    public void Filter(Disease d, int mask, bool infected, bool dead, bool healthy)
    {
        if (country == null && World.instance != null)
        {
            country = World.instance.GetCountry(name);
        }

        if (country == null)
        {
            return;
        }

        bool show = false;

        LocalDisease progress = country.GetLocalDisease(d);
        // Without a LocalDisease record for this disease, show stays false and the marker is
        // hidden.
        if (progress != null)
        {
            if (progress.infectedPopulation > 0)
            {
                show = infected;
            }
            else if (country.healthyPopulation < 1)
            {
                show = dead;
            }
            else
            {
                show = healthy;
            }

            if (show && mask != 0)
            {
				int criteria = 0;
				if (country.hot) criteria |= 1;
				if (country.cold) criteria |= 2;
				if (country.wealthy) criteria |= 4;
				if (country.poverty) criteria |= 8;
				if (country.arid) criteria |= 16;
				if (country.humid) criteria |= 32;
				if (country.urban) criteria |= 64;
				if (country.rural) criteria |= 128;
                
                // Because criteria & mask can only keep bits of mask, this holds exactly when the
                // country has every attribute in the mask: mask 5 (hot and wealthy) hides a
                // country that is hot but not wealthy, since 1 < 5.
                show = (criteria & mask) >= mask;
            }
        }

        GetComponent<Renderer>().enabled = show;
        if (show)
        {
            UpdateColour(d);
        }
    }
}
