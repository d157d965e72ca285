using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One row of the sea routes table, editing a single route's on/off state and frequency.
/// </summary>
public class SeaRoutePrefab : RecycleHelper
{
    /// <summary>
    /// The country name.
    /// </summary>
    public UILabel countryName;

    /// <summary>
    /// The route importance.
    /// </summary>
    public UIInput routeImportance;

    /// <summary>
    /// The toggle for if this route exists.
    /// </summary>
    public UIToggle routeToggle;

    /// <summary>
    /// The Country we're connecting.
    /// </summary>
    private Country country;

    /// <summary>
    /// The Route.
    /// </summary>
    public TravelRoute route;

    public string CountryID
    {
        get { return country.id; }
    }

    /// <summary>
    /// Instantiate the prefab.
    /// </summary>
    public void Initialise(Country c, TravelRoute tr)
    {   
        // Cache for later.
        this.country = c;
        this.route = tr;

        /// Country Name.
        countryName.text = CLocalisationManager.GetText(country.name);
        this.gameObject.name = "Sea Route: " + country.id;

        /// Set Route State.
        SetState(route.frequency > 0f);
        // Handlers are added one frame later, so values set here and by the screen right after are
        // not taken as user edits and written back into the route.
        StartCoroutine(CoAddDelegates());
    }
    private void SetState(bool state)
    {
        routeToggle.value = state;
        routeImportance.gameObject.SetActive(state);
        if (state)
        {
            // Only positive frequencies are shown, which avoids 1/0. A frequency of 0.2 shows "5".
            if (route.frequency > 0)
                routeImportance.value = Mathf.RoundToInt(1f / route.frequency).ToString();
        }
    }

    IEnumerator CoAddDelegates()
    {
        yield return null;
        AddDelegates();
        yield break;
    }

    /// <summary>
    /// Add the delegates.
    /// </summary>
    private void AddDelegates()
    {
        EventDelegate.Add(routeToggle.onChange, OnToggleRoute);
        EventDelegate.Add(routeImportance.onChange, OnInputImportance);
    }

    /// <summary>
    /// Remove the delegates.
    /// </summary>
    private void RemoveDelegates()
    {
        EventDelegate.Remove(routeToggle.onChange, OnToggleRoute);
        EventDelegate.Remove(routeImportance.onChange, OnInputImportance);
    }

    private void OnToggleRoute()
    {
        var availible = UIToggle.current.value;
        // Switching on resets the frequency to 0.1, shown as "10". Switching off stores -1, which
        // reads as off because only values above 0 count as on.
        this.route.frequency = availible ? 0.1f : -1f;
        SetState(availible);
    }

    private void OnInputImportance()
    {
        float f;
        // Non-numbers and values below 1 are ignored, so stored frequencies stay in (0, 1]. "4"
        // stores 0.25.
        if (!Single.TryParse(UIInput.current.value, out f) || f < 1)
            return;

        this.route.frequency = 1f / f;
    }
}
