/*
 * Base for screens that choose one country from a list of toggle buttons or from minimap meshes.
 * Both lists are matched to countries by GameObject name, which holds the country id. The chosen
 * country is kept as an index into ScenarioCreatorAPI.Instance.Countries, with -1 meaning none.
 * Toggling a button moves the minimap selection and then calls the virtual SelectCountry, which
 * subclasses override to load their own data. InitialiseUIFromData rebuilds the buttons and
 * restores the current selection.
 */
using System.Collections.Generic;
using UnityEngine;

public class CBaseCountryScreen : CSimpleBindingScreen
{
	public UILabel selectedCountryTitle;
    public UITexture worldRenderTex;
        
    public MinimapView minimap;

    public GameObject lastSeletedMesh;

    public GameObject selectedMesh;

    protected List<GameObject> countryMeshes = new List<GameObject>();

    public GameObject countryButtonPrefab;
    protected List<GameObject> countryButtons = new List<GameObject>();
    public UITable countryTable;
    public UIScrollView countryScrollView;
    protected bool countryListInitialised;

    public UIButton countryResetButton;
    public UIPlayTween minMaxTweener;

    protected Color origColour;

    /// <summary>
    /// Index into ScenarioCreatorAPI.Instance.Countries; it must be redone if that list changes
    /// order or size.
    /// </summary>
    protected int m_currentCountryIndex = -1;
    protected const int NONE_SELECTED = -1;
    public Country CurrentCountry
    {
        get 
        {
            if (m_currentCountryIndex == -1)
                return null;
            return ScenarioCreatorAPI.Instance.Countries[m_currentCountryIndex];
        }
    }

    public override void Enter()
    {
        base.Enter();
    }
    
    public override void Initialise()
    {
        base.Initialise();
        // Meshes are gathered once from the minimap; SelectCountry and
        // SelectMapCountryFromListItem look them up by name.
        minimap = MinimapView.instance;
        foreach (var go in minimap.WorldCountries)
        {
            countryMeshes.Add(go.gameObject);
        }
        minimap.renderTex = worldRenderTex;        

        // Set replaces any earlier handler, so the list is laid out again each time the min/max
        // tween finishes.
        EventDelegate.Set(minMaxTweener.onFinished, () =>
            {
                countryTable.repositionNow = true;
            });
    }

    protected override void AddEventDelegates()
    {
        base.AddEventDelegates();

        foreach (var button in countryButtons)
        {
            EventDelegate.Add(button.GetComponent<UIToggle>().onChange, OnCountrySelected);
        }
        EventDelegate.Add(countryResetButton.onClick, OnResetCountry);
    }

    protected override void RemoveEventDelegates()
    {
        base.RemoveEventDelegates();

        foreach (var button in countryButtons)
        {
            EventDelegate.Remove(button.GetComponent<UIToggle>().onChange, OnCountrySelected);
        }
        EventDelegate.Remove(countryResetButton.onClick, OnResetCountry);
    }

    protected override void InitialiseUIFromData()
    {
        base.InitialiseUIFromData();
        // Passing true forces the buttons to be rebuilt each time, so names and order follow the
        // current country data.
        InitialiseCountryListFrom(ScenarioCreatorAPI.Instance.Countries, true);

        if (m_currentCountryIndex == NONE_SELECTED)
            DeselectAllCountries();
        else
        {
            SelectMapCountryFromListItem(CurrentCountry.id);
            SelectCountryButton(CurrentCountry.id);

            // Doesnt need to ge passed as is already been respectively selected in the above methods
            SelectCountry(CurrentCountry.id, true);
        }
    }
       
    

    public void OnCountrySelected()
    {
        // Toggles also fire when switched off; only the toggle being switched on selects a
        // country.
        if (!UIToggle.current.value)
        {
            return;
        }

        //first change our internal country to the one selected.
        var country = ScenarioCreatorAPI.Instance.Countries.Find(g => g.id == UIToggle.current.name);

        SelectMapCountryFromListItem(country.id);
        SelectCountry(country.id);
    }

    protected void SelectMapCountryFromListItem(string named)
    {
        Country selectedCountry = ScenarioCreatorAPI.Instance.Countries.Find(g => g.id == named);
        
        // Looks up the mesh by the country's id; the minimap is then told which one is selected.
        GameObject country = countryMeshes.Find(go => go.name == selectedCountry.id);
        minimap.SelectedCountry = country;
        minimap.SetMain();  // towards the minimap view
    }

    public void SelectCountryButton(string id)
    {
        Country selectedCountry = ScenarioCreatorAPI.Instance.Countries.Find(g => g.id == id);
        GameObject country = countryButtons.Find(go => go.name == selectedCountry.id);

        // Nothing happens when no button has this id.
        if(country != null)
            country.GetComponent<UIToggle>().value = true;
    }

    protected void DeselectAllCountries()
    {
        foreach (var button in countryButtons)
        {
            button.GetComponent<UIToggle>().value = false;
        }
        minimap.SelectedCountry = null;
        minimap.ResetCountries();
    }

    protected void InitialiseCountryListFrom(List<Country> countryData, bool reloadList = false)
    {
        // Without reloadList, the buttons are built only once.
        if (countryListInitialised && !reloadList)
            return;

        countryListInitialised = true;
        //clear
        foreach (var c in countryButtons)
        {
            // Old buttons are destroyed before the new ones are added, one per country, in the
            // order of countryData.
            Destroy(c);
        }
        countryButtons.Clear();

        foreach (var c in countryData)
        {
            GameObject go = NGUITools.AddChild(countryTable.gameObject, countryButtonPrefab);
            go.name = c.id;
            go.transform.Find("Text").GetComponent<UILabel>().text = CLocalisationManager.GetText(c.name, true);

            countryButtons.Add(go);  //cache
            countryTable.repositionNow = true;
            countryScrollView.UpdateScrollbars(true);
        }
    }
    public virtual void SelectCountry(string id, bool force = false)
    {
        // A repeated pick of the same mesh is ignored unless forced, and an id with no mesh leaves
        // the current index unchanged.
        if (!force && selectedMesh != null && selectedMesh.name == id)
        {
            return;
        }

        selectedMesh = countryMeshes.Find(go => go.name == id);

        if (selectedMesh == null)
        {
            return;
        }

        RunWithoutEvents(() => m_currentCountryIndex = ScenarioCreatorAPI.Instance.Countries.FindIndex(g => g.id == id));
    }

    private void OnResetCountry()
    {
        if (CurrentCountry != null)
        {
            // The country's data is reset first; the reselection that follows is forced so the
            // subclass shows the reset values.
            ScenarioCreatorAPI.Instance.SetCountryToDefault(CurrentCountry);           

            SelectMapCountryFromListItem(CurrentCountry.id);
            SelectCountryButton(CurrentCountry.id);

            // Doesnt need to ge passed as is already been respectively selected in the above methods
            SelectCountry(CurrentCountry.id, true);

            // The button label is set again because the reset may have changed the country's name.
            countryButtons.Find(go => go.name == CurrentCountry.id).transform.Find("Text").GetComponent<UILabel>().text = CLocalisationManager.GetText(CurrentCountry.name, true);
        }
    }
}
