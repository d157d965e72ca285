/*
 * Calls UpdateCountryState on the interface manager every countryChangeSpeed seconds of unscaled
 * time, so a zero time scale does not stop it.
 */
using UnityEngine;

public class CDiseaseCureCountrySubScreen : IGameSubScreen
{
    public float countryChangeSpeed;
    float countryChange;

    void Update()
    {
        countryChange -= Time.unscaledDeltaTime;
        if (countryChange < 0f)
        {
            countryChange += countryChangeSpeed;
            if (CInterfaceManager.instance)
            {
                CInterfaceManager.instance.UpdateCountryState();
            }
        }

    }
}
