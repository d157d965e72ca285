/*
 * Lets the user edit the air routes of one selected country, shown as one row per route with a
 * destination dropdown and an importance field. All routes live in the shared
 * ScenarioCreatorAPI.Instance.SelectedAirRoutes list, where each link is stored once.
 * FindRouteOrReciprocal matches it in either direction, so a route from A to B appears on both A's
 * and B's screens. A null destination, shown as "-", stands for a random destination and is only
 * listed under its source. Selecting a country clears and rebuilds the rows from the shared list.
 * Edits in the rows write straight back to the TravelRoute objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CAirRoutesScreen : CBaseCountryScreen
{
    /// <summary>
    /// Rows currently shown, in creation order; each entry is removed when its row is recycled or
    /// the table is cleared.
    /// </summary>
    List<AirRoutePrefab> routeObjects = new List<AirRoutePrefab>();
    public AirRoutePrefab routePrefab;

    public GameObject RouteEditor;
    public GameObject RouteEditorInstructions;

    public UIButton addRouteButton;
    public UITable routeTable;
    public UIScrollView routeScrollView;
    /// <summary>
    /// Set from outside through SetLastRoute; OnRouteDestinationSelected uses it to find which
    /// stored route a dropdown change refers to.
    /// </summary>
    string lastRouteSelected = "";
    /// <summary>
    /// True between AddEventDelegates and RemoveEventDelegates; the row handlers return early while
    /// it is false, so values set while delegates are removed do not write back into routes.
    /// </summary>
    bool eventsEnabled;

    public override void Initialise()
    {
        base.Initialise();
        EnableRouteEditor(false);
    }

    public override void Enter()
    {
        base.Enter();
                        
        // Clearing the mesh makes the next SelectCountry call rebuild even if the same country is
        // picked again.
        selectedMesh = null;
        minimap.ResetCountries();

        if(CurrentCountry == null)
            this.selectedCountryTitle.text = "";
        else            
            this.selectedCountryTitle.text = CurrentCountry.name;
    }

    protected override void AddEventDelegates()
    {
        base.AddEventDelegates();

        eventsEnabled = true;
                
        EventDelegate.Add(addRouteButton.onClick, onAddRouteClicked);
    }

    protected override void RemoveEventDelegates()
    {
        base.RemoveEventDelegates();

        eventsEnabled = false;
        
        EventDelegate.Remove(addRouteButton.onClick, onAddRouteClicked);
    }

    protected override void InitialiseUIFromData()
    {
        if (m_currentCountryIndex == -1)
            EnableRouteEditor(false);

        base.InitialiseUIFromData();        
    }
    
    public override void SelectCountry(string id, bool force = false)
    {        
        // Unless forced, picking the already selected country does nothing, which keeps the rows
        // from being rebuilt.
        if (!force && selectedMesh != null && selectedMesh.name == id)        
            return;
        
        selectedMesh = countryMeshes.Find(go => go.name == id);

        if (selectedMesh == null)
            return;

        var countryData = ScenarioCreatorAPI.Instance.Countries.Find(g => g.id == id);

        selectedCountryTitle.text = countryData.name;

        // Order matters: the old rows are cleared before PopulateRoutes adds the new ones, and
        // PopulateRoutes also sets the current country index from selectedMesh.
        RunWithoutEvents(() => 
        {
            EnableRouteEditor(true);
            ClearRoutesTable();
            PopulateRoutes(); 
        });
        routeScrollView.UpdateScrollbars(true);
    }

    void onAddRouteClicked()
    {
        Country ItemToFind = null;
        var src = CurrentCountry;

        // When a random route already exists, the new row cannot be random too, so it takes the
        // first country by id order that is not the current one and has no route to or from it. If
        // every country is already linked, nothing is added.
        if (FindRouteOrReciprocal(src.id, "-") != null)
        {
            var countries = new List<Country>(ScenarioCreatorAPI.Instance.Countries);
            countries.Sort((a, b) =>
            {
                return a.id.CompareTo(b.id);
            });

            foreach (var country in countries)
            {
                if (country.id != src.id)
                {
                    if (FindRouteOrReciprocal(src.id, country.id) == null)
                    {
                        ItemToFind = country;
                        break;
                    }
                }
            }

            if (ItemToFind == null)
                return;
        }

        // ItemToFind is still null when no random route exists, so the row starts as a random
        // destination.
        var newRoute = AddRouteToTable(ItemToFind);
        
        newRoute.destination.titleLabel.text = CLocalisationManager.GetText("UI_None", false);

        StartCoroutine(RepositionRouteTable());
    }

    AirRoutePrefab AddRouteToTable(Country destination)
    {
        // The row is created under the table, and its remove button and both handlers are attached
        // before it is returned.
        AirRoutePrefab newRoute = RecycleHelper.InstanciatePrefab<AirRoutePrefab>(routePrefab.gameObject, routeTable.transform).GetComponent<AirRoutePrefab>();

        routeObjects.Add(newRoute);
        routeScrollView.UpdateScrollbars(true);

        PopulateDestinationDropdown(newRoute);
        string destString = string.Empty;
        // A null destination gives the dropdown value "-", the same key FindRouteOrReciprocal and
        // CreateRoute use for a random destination.
        if(destination == null)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();

            builder.Append("-");

            destString = builder.ToString();

            Debug.Log("Found Random:- " + CurrentCountry.id);
        }
        else
        {
            destString = destination.id;
        }
        newRoute.destination.SetByValue(destString);
        newRoute.gameObject.name = "Route: "+ destString;

        newRoute.ShowRemoveButton();

        EventDelegate.Add(newRoute.routeImportance.onChange, OnRouteImportanceChanged);
        EventDelegate.Add(newRoute.destination.onSelect, OnRouteDestinationSelected);

        return newRoute;
    }

    void PopulateDestinationDropdown(AirRoutePrefab route)
    {
        route.destination.Clear();

        // Each entry is disabled when the current country already has that route, so one country
        // cannot be linked twice. For example, with A to B stored, B is greyed out in every row on
        // A's screen.
        bool ignore = FindRouteOrReciprocal(CurrentCountry.id, "-") != null ? true : false;

        route.destination.AddElement(CLocalisationManager.GetText("Random", false),
            !ignore, "-", false, true);

        foreach (var c in ScenarioCreatorAPI.Instance.Countries)
        {
            ignore = FindRouteOrReciprocal(CurrentCountry.id, c.id) != null ? true : false;
            
            route.destination.AddElement(CLocalisationManager.GetText(c.name, false),
                !ignore, c.id);
        }
    }

    void OnRouteImportanceChanged()
    {
        if (!eventsEnabled)
            return;

        var dd = (UIInput)UIInput.current;

        // The row's countryID holds the country at the other end of the route, or "-" for random.
        var countryID = dd.transform.parent.GetComponent<AirRoutePrefab>().countryID;

        TravelRoute route = this.FindRouteOrReciprocal(CurrentCountry.id, countryID);

        if (route != null)
        {
            // The field holds an importance, and the stored frequency is its inverse. An input of
            // 4 gives a frequency of 0.25. Inputs below 1 are clamped to 1, so the frequency never
            // exceeds 1 here, and text that does not parse sets it to 100.
            float num;
            if (float.TryParse(UIInput.current.value, out num))
            {
                if (num < 1f)
                {
                    num = 1f;
                    UIInput.current.value = "1";
                }
                route.frequency = 1f / num;
            }
            else
            {
                route.frequency = 100f;
            }
        }
    }
    public void SetLastRoute(string lastRoute)
    {
        lastRouteSelected = lastRoute;
    }
    void OnRouteDestinationSelected()
    {
        if (!eventsEnabled)
            return;               

        var currentValue = UIDropdownPopupList.current.Value;

        TravelRoute route = this.FindRouteOrReciprocal(CurrentCountry.id, lastRouteSelected);

        // When the current country is the route's source, only the destination is replaced.
        if (route != null && CurrentCountry.id == route.source.id)
        {
            Debug.Log("Found Existing  Route - Modifying");
            route.destination = FindCountryForID(currentValue);            
        }
        else if(route != null && CurrentCountry.id == route.destination.id)
        {
            Debug.Log("Found Existing  Route - Modifying");
            Country newCountry = FindCountryForID(currentValue);

            if (newCountry == null)
            {
                route.source = route.destination;
                route.destination = newCountry;
            }
            else
            {
                route.source = newCountry;
            }
        }
        else
        {
            Debug.Log("Adding new route prefab");
            var item = NGUITools.FindInParents<AirRoutePrefab>(UIDropdownPopupList.current.List.transform);
            CreateRoute(item.gameObject, FindCountryForID(currentValue));
        }

        // Every row's dropdown is rebuilt so the destination just taken is disabled everywhere.
        UpdateAllDestinationDropdowns();
    }
    
    public void DeleteRoute(AirRoutePrefab route)
    {
        var src = CurrentCountry;
        var dest = route.countryID;
        // Removes the shared route that matches this row in either direction, then recycles the
        // row and refreshes the other dropdowns.
        var tr = FindRouteOrReciprocal(src.id, dest);

        ScenarioCreatorAPI.Instance.SelectedAirRoutes.Remove(tr);

        route.Recycle();
        routeObjects.Remove(route);

        UpdateAllDestinationDropdowns();

        StartCoroutine(RepositionRouteTable());
    }

    void UpdateAllDestinationDropdowns()
    {
        foreach (var route in routeObjects)
        {
            PopulateDestinationDropdown(route);
        }
    }

    Country FindCountryForID(string id)
    {
        return ScenarioCreatorAPI.Instance.Countries.Find(c => c.id == id);
    }
    void PopulateRoutes()
    {
        // The current country comes from the selected mesh's name, which is a country id.
        m_currentCountryIndex = ScenarioCreatorAPI.Instance.Countries.FindIndex(g => g.id == selectedMesh.name);

        var button = countryButtons.Find(go => go.name == CurrentCountry.id).GetComponent<UIToggle>();
        button.value = true;

        // Each stored route is shown as a row named after its other end. For example, a route A to
        // B gives a row for B on A's screen and a row for A on B's screen. A random route from A
        // only appears on A's screen.
        foreach (var tr in ScenarioCreatorAPI.Instance.SelectedAirRoutes)
        {
            if (tr.source != null)
            {
                AirRoutePrefab prefab = null;

                if (tr.destination == null)
                {
                    if (tr.source.id == CurrentCountry.id)
                    {
                        prefab = AddRouteToTable(tr.destination);
                        prefab.countryID = "-";                        
                    }
                }
                else if (tr.destination.id == CurrentCountry.id)
                {
                    prefab = AddRouteToTable(tr.source);
                    prefab.countryID = tr.source.id;                    
                }
                else if (tr.source.id == CurrentCountry.id)
                {
                    prefab = AddRouteToTable(tr.destination);
                    prefab.countryID = tr.destination.id;                    
                }

                if (prefab != null)
                {
                    // Shows the stored frequency as an importance. A frequency of 0.25 shows as 4.
                    var imp = Mathf.RoundToInt(1f / tr.frequency);
                    prefab.routeImportance.value = imp.ToString();
                    EventDelegate.Add(prefab.routeImportance.onChange, OnRouteImportanceChanged);
                }
            }
        }
        StartCoroutine(RepositionRouteTable());
    }

    void ClearRoutesTable()
    {
        foreach (var r in routeObjects)
        {
            // These rows are destroyed rather than recycled, unlike DeleteRoute.
            Destroy(r.gameObject);
        }
        routeObjects.Clear();
    }

    void CreateRoute(GameObject go, Country newCountry)
    {
        // New routes always start from the current country with the default frequency, and the row
        // is given the matching countryID and importance text.
        TravelRoute tr = new TravelRoute(Country.DefaultRouteFrequency);
        tr.destination = newCountry;
        tr.source = CurrentCountry;

        var imp = Mathf.RoundToInt(1f / tr.frequency);
        go.GetComponent<AirRoutePrefab>().countryID = newCountry == null? "-": newCountry.id;
        go.GetComponent<AirRoutePrefab>().routeImportance.value = imp.ToString();
        ScenarioCreatorAPI.Instance.SelectedAirRoutes.Add(tr);
    }

    TravelRoute FindRouteOrReciprocal(string sourceID, string destID)
    {
        // A "-" source never matches; a "-" destination matches only a random route from that
        // source.
        if (sourceID == "-")
            return null;

        TravelRoute foundRoute;

        if (destID == "-")
        {
            foundRoute = ScenarioCreatorAPI.Instance.SelectedAirRoutes.Find(tr => sourceID == tr.source.id && tr.destination == null);
        }
        else
        {
            foundRoute = ScenarioCreatorAPI.Instance.SelectedAirRoutes.Find(tr =>
                                            tr.destination != null && tr.destination.id == destID && tr.source.id == sourceID);

            // If no direct match is found, the reversed link is tried, so A to B is found when
            // asking for B to A. Random routes are never matched in reverse.
            if (foundRoute == null)
            {
                foundRoute = ScenarioCreatorAPI.Instance.SelectedAirRoutes.Find(tr =>
                                                tr.destination != null && tr.source.id == destID && tr.destination.id == sourceID);
            }
        }
        return foundRoute;
    }

    void EnableRouteEditor(bool state)
    {
        // The editor and its instructions are shown one at a time.
        NGUITools.SetActive(RouteEditor, state);
        NGUITools.SetActive(RouteEditorInstructions, !state);
    }

    IEnumerator RepositionRouteTable()
    {
        // Waiting for the end of the frame lets rows added or recycled this frame be in place
        // before the table lays them out.
        yield return new WaitForEndOfFrame();
        routeTable.Reposition();
        
    }
}
