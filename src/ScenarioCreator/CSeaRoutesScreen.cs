using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles changing and updating the sea routes screen.
/// </summary>
public class CSeaRoutesScreen : CBaseCountryScreen
{
    /// <summary>
    /// The preset of the Sea Route.
    /// </summary>
    public SeaRoutePrefab routePrefab;

    /// <summary>
    /// The route table UI for the screen.
    /// </summary>
    public UITable routeTable;

    /// <summary>
    /// The route table scroll view.
    /// </summary>
    public UIScrollView routeScrollView;

    /// <summary>
    /// The root object for the routes instruction object.
    /// </summary>
    public GameObject routesInstructionObject;

    /// <summary>
    /// The root object for the no routes object.
    /// </summary>
    public GameObject noRoutesObject;

    /// <summary>
    /// The root object for telling the player to select a country.
    /// </summary>
    public GameObject noCountrySelected;

    /// <summary>
    /// The Sea Routes.
    /// </summary>
    private List<SeaRoutePrefab> routeObjects = new List<SeaRoutePrefab>();

    /// <summary>
    /// Initialise the UI.
    /// </summary>
    public override void Initialise()
    {
        base.Initialise();
        // Show the "select a country" prompt and hide the route table until a country is picked.
        noCountrySelected.SetActive(true);
        EnableRouteEditor(false);
    }

    /// <summary>
    /// Called when we transition onto this screen.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        if (this.CurrentCountry == null)
        {
            this.selectedCountryTitle.text = "";
        }
        else
        {
            this.selectedCountryTitle.text = this.CurrentCountry.name;
        }
    }

    /// <summary>
    /// Initialise the scene UI from the current data set.
    /// </summary>
    protected override void InitialiseUIFromData()
    {
        // An index of -1 means no country is chosen, so the route table stays hidden.
        if (m_currentCountryIndex == -1)
        {
            EnableRouteEditor(false);
        }
        base.InitialiseUIFromData();
    }

    /// <summary>
    /// Select (via ID) which country mesh to highlight.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="force"></param>
    public override void SelectCountry(string id, bool force = false)
    {
        // Unless forced, picking the country that is already selected returns early and keeps the
        // current rows.
        if (!force)
        {
            if (selectedMesh != null && selectedMesh.name == id)
            {
                return;
            }
        }

        selectedMesh = countryMeshes.Find((go) => go.name == id);
        // An id with no matching mesh leaves the selection null and changes nothing else.
        if (selectedMesh == null) return;

        Country c = ScenarioCreatorAPI.Instance.Countries.Find((g) => g.id == id);

        selectedCountryTitle.text = c.name;
        // The table is cleared and rebuilt inside RunWithoutEvents for every newly selected
        // country.
        RunWithoutEvents(() =>
        {
            EnableRouteEditor(true);
            ClearRoutesTable();
            PopulateRoutes();
        });
        routeScrollView.UpdateScrollbars(true);
        noCountrySelected.SetActive(false);

    }    

    private void InitialiseRoutesFromData()
    {
        /// Get the Sea Routes.
        foreach (SeaRoutePrefab sr in routeObjects)
        {
            // Find the route.
            string otherCountry = sr.CountryID;
            TravelRoute tr = ScenarioCreatorAPI.Instance.SelectedSeaRoutes.Find((r) => (r.source.id == otherCountry &&  r.destination.id == CurrentCountry.id) || (r.destination.id == otherCountry && r.source.id == CurrentCountry.id));
            var availible = tr != null && tr.frequency >= 1f;
            if (availible)
            {
                int frequency = Mathf.RoundToInt(1f/tr.frequency);
                routePrefab.routeImportance.value = frequency.ToString();
            }
            routePrefab.routeToggle.value = availible;
        }
    }

    /// <summary>
    /// Populate the Sea Routes from routes table.
    /// </summary>
    private void PopulateRoutes()
    {
        if (selectedMesh == null) return;

        // The index is set from the selected mesh name before the lines below read CurrentCountry.
        m_currentCountryIndex = ScenarioCreatorAPI.Instance.Countries.FindIndex((g) => g.id == selectedMesh.name);
        
        // Turn on the list button for the same country so the list matches the map selection.
        GameObject toToggle = countryButtons.Find((b) => b.name == CurrentCountry.id);
        UIToggle toggle = toToggle.GetComponent<UIToggle>();
        toggle.value = true;

        // A route counts for this country when it is at either end, so routes are treated as
        // undirected.
        List<TravelRoute> routes = ScenarioCreatorAPI.Instance.SelectedSeaRoutes;
        List<TravelRoute> routesOfCountry = new List<TravelRoute>();
        foreach (TravelRoute tr in routes)
        {
            if(tr.destination.id == CurrentCountry.id || tr.source.id == CurrentCountry.id)
            {
                routesOfCountry.Add(tr);
            }
        }

        // Show the instructions only when there are routes, otherwise the "no routes" message.
        if (routesOfCountry.Count > 0)
        {
            noRoutesObject.SetActive(false);
            routesInstructionObject.SetActive(true);
        }
        else
        {
            noRoutesObject.SetActive(true);
            routesInstructionObject.SetActive(false);
        }


        foreach ( TravelRoute r in routesOfCountry)
        {

            var allocated = RecycleHelper.InstanciatePrefab<SeaRoutePrefab>(routePrefab.gameObject, routeTable.transform);
            SeaRoutePrefab prefab = allocated.GetComponent<SeaRoutePrefab>();

            Country otherCountry = null;

            // Set the other region to a reference.
            if(r.destination.id == CurrentCountry.id)
            {
                otherCountry = r.source;
            }
            else if (r.source.id == CurrentCountry.id)
            {
                otherCountry = r.destination;
            }

            // The filter above makes one end always match, so otherCountry is set for every row
            // built here.
            if (otherCountry != null) {

                prefab.Initialise(otherCountry, r);
                routeObjects.Add(prefab);

                routeScrollView.UpdateScrollbars(true);

                // Frequency is stored as a fraction and shown as its rounded reciprocal, e.g. 0.1
                // shows "10" and 0.25 shows "4".
                int frequency = Mathf.RoundToInt(1f / r.frequency);
                prefab.routeImportance.value = frequency.ToString();

            }
        }
        // Destroy only takes effect late in the frame, so repositioning waits for the end of the
        // frame, when the old rows are gone and the new ones exist.
        StartCoroutine(RepositionRouteTable());
        EnableRouteEditor(true);
    }

    /// <summary>
    /// Get a line of route between two countries.
    /// </summary>
    /// <param name="to"></param>
    private TravelRoute FindCurrentRoute(string to)
    {
        string from = CurrentCountry.id;
        // Matches a route in either direction between the two countries.
        return ScenarioCreatorAPI.Instance.SelectedSeaRoutes.Find((tr) => ((from == tr.source.id && to == tr.destination.id) || (to == tr.source.id && from == tr.destination.id)));
    }

    /// <summary>
    /// Clear the routes table.
    /// </summary>
    private void ClearRoutesTable()
    {
        // Destroy is deferred, so the list is cleared now and only ever holds rows that are still
        // in use.
        foreach (SeaRoutePrefab s in routeObjects)
        {
            Destroy(s.gameObject);
        }
        routeObjects.Clear();
    }

    /// <summary>
    /// Enable or disable the Route Editor.
    /// </summary>
    private void EnableRouteEditor(bool state)
    {
        NGUITools.SetActive(routeTable.gameObject, state);
    }

    private IEnumerator RepositionRouteTable()
    {   
        yield return new WaitForEndOfFrame();
        routeTable.Reposition();
        yield break;
    }
}
