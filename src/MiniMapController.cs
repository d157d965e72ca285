/*
 * Paints each country mesh of a minimap with a colour based on the local player's disease, the
 * opposing disease in two-disease games, and any active trait filters. Initialise pairs each child
 * object of countriesContainer with its Country in two dictionaries, and gives the object a
 * collider so that CountryUnderPoint can raycast to it. RefreshFilters marks a country active only
 * if it has every filtered trait. It then paints the country with GetCountryColour or the inactive
 * colour, and stores the result in countryActiveStates for FlashSelectedCountry and FlashZombie.
 * Changing the view state or a filter repaints every country, as does enabling or disabling the
 * component during a game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MiniMapController : MonoBehaviour
{
    /// <summary>
    /// Filter keys passed to Country.HasTrait. Only the last five members also switch the CURE
    /// branch of GetCountryColour into a gradient view.
    /// </summary>
    public enum Trait
    {
        Arid,
        Humid,
        Cold,
        Hot,

        Rich,
        Poor,

        Urban,
        Rural,

        None,

        LostAuthority,
        NonCompliance,
        InfectedPop,
        DeadPop,
        VaccineDev
    }

    #region Inspector

    public Camera camera;
    public LayerMask countryLayer;
    public Transform countriesContainer;

    [Header("Colours")]
    public Color filtersHealthyColor = Color.blue;
    public Color filtersInfectedColor = Color.red;
    public Color filtersFullyInfectedColor = new Color(0.6f, 0, 0);
    public Color filtersOtherInfectedColor = Color.yellow;
    public Color filtersOtherFullyInfectedColor = new Color(0.6f, 0.6f, 0);
    public Color filtersJointInfectedColor = new Color(0.5f, 0.3f, 0);
    public Color filtersJointFullyInfectedColor = new Color(1, 0.6f, 0);
    public Color filtersUnknownColor = Color.gray;
    public Color filtersDeadColor = Color.black;
    public Color filtersZombieColor = Color.white;
    public Color filtersInactiveColor = Color.cyan;
    public Color filtersRecoveredColor = Color.green;

    [Header("Simian Flu")]
    public Color filtersSimianInfectedColor = Color.yellow;
    public Color filtersSimianFullyInfectedColor = Color.white;

    public Color filtersSimianApeHealthyColor = Color.grey;
    public Color filtersSimianApeIntelligentColor = Color.green;
    public Color filtersSimianApeFullyIntelligentColor = Color.white;
    public Color filtersSimianApeDeadColor = Color.black;

    [Header("Cure Mode")]
    public Color filtersNoIntel = Color.black;
    public Color filtersAuthLoss = Color.blue;
    public Color filtersAuthLossPeak = Color.blue;
    public Color filtersNonCompliance = Color.yellow;
    public Color filtersMortality = Color.black;
    public Color filtersMortalityPeak = Color.black;
    public Color filtersVaccine = Color.cyan;
    public Color filtersVaccinePeak = Color.cyan;
    public Color filtersInfectedPop = Color.red;
    public Color filtersInfectedPeak = Color.red;

    #endregion

    /// <summary>
    /// Traits currently filtered. A country is active only if it has all of them, so an empty set
    /// leaves every country active.
    /// </summary>
    private HashSet<Trait> filtering = new HashSet<Trait>();
    /// <summary>
    /// Object-to-country map, filled in Initialise together with its inverse below; both index
    /// every registered country.
    /// </summary>
    private Dictionary<GameObject, Country> countries = new Dictionary<GameObject, Country>();
    private Dictionary<Country, GameObject> objects = new Dictionary<Country, GameObject>();
    /// <summary>
    /// Result of the last RefreshFilters for each country. A country missing from it has not been
    /// painted since Initialise.
    /// </summary>
    private Dictionary<Country, bool> countryActiveStates = new Dictionary<Country, bool>();
    /// <summary>
    /// Used only by the multiplayer branch of GetCountryColour: 1 shows the local disease, 3 a
    /// joint view, and any other value the opposing disease.
    /// </summary>
    public int viewState = 1;
    public static MiniMapController instance;
    /// <summary>
    /// Ape world screen found in the scene, or null; apeMode reads it.
    /// </summary>
    CWorldScreenApe worldScreenApe = null;

    void Awake()
    {
        // Registers this component as the static instance and looks up the ape world screen,
        // taking the first one found.
        MiniMapController.instance = this;
        filtering.Clear();
        CWorldScreenApe[] list = FindObjectsOfType(typeof(CWorldScreenApe)) as CWorldScreenApe[];
        worldScreenApe = list.Length > 0 ? list[0] : null;
    }

    public void Initialise()
    {
        // Needs countriesContainer's children in place and World able to resolve each child's
        // GameObject name to a Country.
        foreach (Transform tform in countriesContainer)
        {
            GameObject gameObject = tform.gameObject;
            Country country = World.instance.GetCountry(gameObject.name);
            MeshFilter mesh = gameObject.GetComponent<MeshFilter>();

            // The collider reuses the display mesh, so raycasts in CountryUnderPoint hit the
            // country's own shape.
            MeshCollider meshCollider = gameObject.AddComponent<MeshCollider>();
            meshCollider.sharedMesh = mesh.mesh;

            countries[gameObject] = country;
            objects[country] = gameObject;
        }
    }

    private void OnEnable()
    {
        // Repaints only while a game exists, since RefreshFilters reads the local player's
        // disease.
        if (CGameManager.game != null)
        {
            RefreshFilters();
        }
    }

    private void OnDisable()
    {
        // Same guard as OnEnable: no repaint without a running game.
        if (CGameManager.game != null)
        {
            RefreshFilters();
        }
    }

    /// <summary>
    /// Casts a ray through the camera from the given screen point, against countryLayer only. A hit
    /// on the object named Background leaves country null. Any other hit object must have been
    /// registered by Initialise, since the dictionary indexer throws for unknown keys. Returns
    /// whether a country was found.
    /// </summary>
    public bool CountryUnderPoint(Vector3 point, out Country country)
    {
        Ray ray = camera.ScreenPointToRay(point);
        country = null;

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, countryLayer))
        {
            if (hit.collider.gameObject.name != "Background")
            {
                country = countries[hit.collider.gameObject];
            }
        }

        return (country != null);
    }

    #region Views, Mode, Filters

    /// <summary>
    /// True only when an ape world screen exists and its Ape tab is selected; the simian branch of
    /// GetCountryColour then shows ape populations.
    /// </summary>
    public bool apeMode
    {
        get
        {
            return ((worldScreenApe != null) && (worldScreenApe.currentTab == CWorldScreenApe.Tabs.Ape));
        }
    }

    /// <summary>
    /// Chooses one country's colour. Without a local player or disease it returns a default Color
    /// with all components zero. Otherwise the local disease type picks the branch: CURE,
    /// SIMIAN_FLU, other multiplayer games, then single player.
    /// </summary>
    public Color GetCountryColour(Country country)
    {

        if (CGameManager.localPlayerInfo == null || CGameManager.localPlayerInfo.disease == null)
            return new Color();

        Disease localDisease = CGameManager.localPlayerInfo.disease;
        LocalDisease localCtry = country.GetLocalDisease(localDisease);
        // The opposing disease is the first world disease that is not the local one by reference.
        // With a single disease it stays null, and so does otherCtry.
        Disease otherDisease = World.instance.diseases.Count > 1 ? World.instance.diseases.Find(x => (!((object)x == (object)localDisease))) : null;
        LocalDisease otherCtry = (otherDisease != null) ? country.GetLocalDisease(otherDisease) : null;

        var dtype = localDisease.diseaseType;
        if (dtype == Disease.EDiseaseType.CURE)
        {
            // Countries without intel show the no-intel colour whatever filters are set.
            if (!localCtry.hasIntel)
                return filtersNoIntel;
            // Filters are tested in a fixed order: lost authority, non-compliance, dead, infected,
            // vaccine. The first one present decides the colour and any later ones are ignored.
            if (filtering.Contains(Trait.LostAuthority))
            {
                float MinAuthLoss = 0.0006f;

                float authLossDeclineTerm = 0.002f;
                // The gradient is scaled to the disease's highest authority loss, held to
                // 0.0006..0.002. Example: a highest loss of 0.001 gives Range 0.001. A country at
                // 0.0005 lerps halfway from the inactive colour to the authority-loss colour, and
                // one at 0.001 or more shows the peak.
                float Range = Mathf.Clamp(localDisease.GetHighestAuthorityLoss(),
                    MinAuthLoss, authLossDeclineTerm);

                if (localCtry.totalLocalAuthLoss >= Range)
                    return filtersAuthLossPeak;

                return Color.Lerp(filtersInactiveColor, filtersAuthLoss, localCtry.totalLocalAuthLoss / Range);
            }
            // Color.Lerp clamps its factor, so compliance 1 gives the inactive colour and 0 the
            // full non-compliance colour.
            if (filtering.Contains(Trait.NonCompliance))
                return Color.Lerp(filtersNonCompliance, filtersInactiveColor, localCtry.compliance);

            if (filtering.Contains(Trait.DeadPop))
            {
                float MinDeadPercent = 0.002f;

                float deadPercentDeclineTerm = 1.5f;
                // Range is the highest dead percent held to 0.002..1.5. Example: a highest of 0.01
                // gives Range 0.01, so a country at 0.005 lerps halfway to the peak colour. A
                // country with no dead shows the inactive colour.
                float Range = Mathf.Clamp(localDisease.GetHighestDeadPercent(),
                    MinDeadPercent, deadPercentDeclineTerm);

                if (localCtry.deadPercent >= Range)
                    return filtersMortalityPeak;
                if (localCtry.deadPercent > 0)
                    return Color.Lerp(filtersMortality, filtersMortalityPeak, localCtry.deadPercent / Range);
                return filtersInactiveColor;
            }
            if (filtering.Contains(Trait.InfectedPop))
            {
                float minInfectedPercnt = 0.001f;

                float infectedPercentDeclineTerm = 0.08f;
                // Range is the highest infected percent held to 0.001..0.08. Example: a highest of
                // 0.5 is capped at 0.08, so a country at 0.04 lerps halfway and one at 0.08 or
                // more shows the peak. The peak test also requires at least 0.001 infected.
                float Range = Mathf.Clamp(localDisease.GetHighestInfectedPercent(),
                    minInfectedPercnt, infectedPercentDeclineTerm);

                if (localCtry.infectedPercent >= Range && localCtry.infectedPercent >= minInfectedPercnt)
                    return filtersInfectedPeak;
                if (localCtry.infectedPercent > 0)
                    return Color.Lerp(filtersInfectedPop, filtersInfectedPeak, localCtry.infectedPercent / Range);
                return filtersInactiveColor;
            }
            if (filtering.Contains(Trait.VaccineDev))
            {
                // Range may be 0. The peak and gradient tests both need research above zero, and
                // any positive research meets a zero Range at the peak test first, so the division
                // below never sees Range 0.
                float Range = Mathf.Clamp(localDisease.GetHighestCureResearch(), 0, 10000.0f);
                if (localCtry.localCureResearch >= Range && localCtry.localCureResearch > 0)
                    return filtersVaccinePeak;
                if (localCtry.localCureResearch > 0)
                    return Color.Lerp(filtersVaccine, filtersVaccinePeak, localCtry.localCureResearch / Range);

                return filtersInactiveColor;
            }

            // With no filter matched, the colour follows population state, checked in this order:
            // recovered (no infected but some recovered), infected, fully infected, healthy, and
            // finally dead.
            if (localCtry.infectedPopulation <= 0 && localCtry.country.healthyRecoveredPopulation > 0)
                return filtersRecoveredColor;
            if (localCtry.infectedPopulation > 0)
            {
                if (localCtry.uninfectedPopulation != 0)
                    return filtersInfectedColor;
                return filtersFullyInfectedColor;
            }
            if (country.healthyPopulation > 0)
                return filtersHealthyColor;
            return filtersDeadColor;
        }
        else if (dtype == Disease.EDiseaseType.SIMIAN_FLU)
        {
            // Apes carrying the infection show intelligent, or fully intelligent once
            // apeInfectedPercent reaches 1. Otherwise the country shows healthy apes, or dead when
            // none are left.
            if(apeMode)
            {
                if (localCtry != null && localCtry.apeInfectedPopulation > 0)
                {
                    if (localCtry.apeInfectedPercent < 1)
                        return filtersSimianApeIntelligentColor;
                    else
                        return filtersSimianApeFullyIntelligentColor;
                }
                else if (localCtry.apeHealthyPopulation > 0)
                    return filtersSimianApeHealthyColor;
                else
                    return filtersSimianApeDeadColor;
            }
            else
            {
                // Outside the ape view, a country with no infected, healthy or uninfected people
                // is dead. One with infected people or zombies is infected, or fully infected when
                // no uninfected remain. Anything else shows healthy.
                if (localCtry != null && localCtry.infectedPopulation == 0 && country.healthyPopulation == 0 && localCtry.uninfectedPopulation == 0)
                    return filtersDeadColor;
                else if (localCtry != null && (localCtry.infectedPopulation > 0 || localCtry.zombie > 0))
                {
                    if (localCtry.uninfectedPopulation != 0)
                        return filtersSimianInfectedColor;
                    return filtersSimianFullyInfectedColor;
                }
                return filtersHealthyColor;
            }
        }
        else if (CGameManager.IsMultiplayerGame)
        {
            // Joint view, shown only where CanSeeDots allows, else unknown. Double infection wins.
            // Next comes either disease holding everyone alive, then both diseases present, then
            // one or the other, then no healthy left as dead. A visible country matching none of
            // these falls through to unknown.
            if (viewState == 3)
            {
                if (CGameManager.game.CanSeeDots(country))
                {
                    // Alive means original minus dead. Example: 1000 original and 200 dead leave
                    // 800, so a local allInfected of 800 or more gives the fully infected colour.
                    long totalAlive = country.originalPopulation - country.totalDead;

                    if (country.doubleInfected)
                        return filtersJointFullyInfectedColor;

                    if (totalAlive > 0 && localCtry.allInfected >= (totalAlive))
                        return filtersFullyInfectedColor;
                    else if (totalAlive > 0 && otherCtry.allInfected >= (totalAlive))
                        return filtersOtherFullyInfectedColor;
                    else if (localCtry.allInfected > 0 && otherCtry.allInfected > 0)
                        return filtersJointInfectedColor;
                    else if (localCtry.allInfected > 0)
                        return filtersInfectedColor;
                    else if (otherCtry.allInfected > 0)
                        return filtersOtherInfectedColor;
                    else if (country.totalHealthy <= 0)
                        return filtersDeadColor;
                }
                return filtersUnknownColor;
            }
            else
            {
                // View 1 reads the local disease and any other value the opposing one. A country
                // where that disease is absent but uninfected people remain is unknown; one with
                // neither infected nor uninfected is dead.
                LocalDisease c = viewState == 1 ? localCtry : otherCtry;
                if (c != null && (c.infectedPopulation == 0) && (c.uninfectedPopulation > 0))
                    return filtersUnknownColor;

                else if (c.infectedPopulation == 0 && c.uninfectedPopulation == 0)
                    return filtersDeadColor;

                else if (((localCtry.infectedPopulation > 0 && c.infectedPopulation > 0) || CGameManager.game.CanSeeDots(country)))
                {
                    if (c.uninfectedPopulation == 0)
                        return (object)c != (object)localCtry ? filtersOtherFullyInfectedColor : filtersFullyInfectedColor;

                    return (object)c != (object)localCtry ? filtersOtherInfectedColor : filtersInfectedColor;
                }
            }

            return filtersUnknownColor;
        }
        else
        {
            // Single player: infected while uninfected people remain, fully infected when none do,
            // then healthy or dead.
            if (localCtry != null && localCtry.infectedPopulation > 0)
            {
                if (localCtry.uninfectedPopulation != 0)
                    return filtersInfectedColor;
                return filtersFullyInfectedColor;
            }
            if (country.healthyPopulation > 0)
                return filtersHealthyColor;
            return filtersDeadColor;
        }
    }

    /// <summary>
    /// Flashes from the country's current colour, or the inactive colour if it is filtered out, to
    /// white over 0.6. countryActiveStates must already hold the country, so RefreshFilters has to
    /// run first.
    /// </summary>
    public void FlashSelectedCountry(Country country)
    {
        Color c = countryActiveStates[country] ? GetCountryColour(country) : filtersInactiveColor;
        FlashCountryColour(country, c, Color.white, 0.6f);
    }

    public void SetMiniMapActive(bool active)
    {
        // Refreshes the ape screen lookup for simian games only, then starts the zombie flash
        // loop. The coroutine is started and stopped by name, since StopCoroutine with a string
        // stops only coroutines started with that string.
        if(active)
        {
            if(CNetworkManager.network.LocalPlayerInfo.disease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
            {
                CWorldScreenApe[] list = FindObjectsOfType(typeof(CWorldScreenApe)) as CWorldScreenApe[];
                worldScreenApe = list.Length > 0 ? list[0] : null;
            }
            else
            {
                worldScreenApe = null;
            }
            StartCoroutine("FlashZombie");
        }
        else
        {
            StopCoroutine("FlashZombie");
        }
    }

    /// <summary>
    /// Runs until stopped. Every 1.7 seconds, each country where the local disease has zombies and
    /// that is not filtered out flashes between its colour and the zombie colour for 1.5 seconds.
    /// Countries not yet in countryActiveStates count as active.
    /// </summary>
    public IEnumerator FlashZombie()
    {
        Disease disease = CNetworkManager.network.LocalPlayerInfo.disease;
        while (true)
        {
            foreach (var c in countries.Values)
            {
                if (c.GetLocalDisease(disease).zombie > 0 && (!countryActiveStates.ContainsKey(c) || countryActiveStates[c]))
                {
                    FlashCountryColour(c, GetCountryColour(c), filtersZombieColor, 1.5f);
                }
            }
            yield return new WaitForSeconds(1.7f);
        }
    }

    /// <summary>
    /// Repaints every registered country; each visit reads the local player's disease, so a game
    /// must be running.
    /// </summary>
    public void RefreshFilters()
    {
        foreach (var kvp in countries)
        {
            MeshRenderer mesh = kvp.Key.GetComponent<MeshRenderer>();
            bool active = true;

            foreach (Trait trait in filtering)
            {
                // A country stays active only if it has every filtered trait. With no filters the
                // loop does nothing and every country is active.
                active = active && kvp.Value.HasTrait(trait, CGameManager.localPlayerInfo.disease);
            }

            countryActiveStates[kvp.Value] = active;

            Color col;

            if (active)
            {
                col = GetCountryColour(kvp.Value);
            }
            else
            {
                // A filtered-out country loses any FlashCountry component on its object before it
                // takes the inactive colour.
                Destroy(objects[kvp.Value].GetComponent<FlashCountry>());
                col = filtersInactiveColor;
            }
            // Renderer.material gives each renderer its own material instance, so each country's
            // colour is set on its own.
            mesh.material.SetColor("_Color", col);
        }
    }

    /// <summary>
    /// Stores the view state read by the multiplayer branch of GetCountryColour, then repaints.
    /// </summary>
    public void SetViewState(int viewState)
    {
        this.viewState = viewState;
        RefreshFilters();
    }

    /// <summary>
    /// Adds or removes a filter trait, then repaints. Adding a trait twice or removing one that is
    /// absent leaves the set unchanged.
    /// </summary>
    public void SetTraitFiltered(Trait trait, bool filtered)
    {
        if (filtered)
        {
            filtering.Add(trait);
        }
        else if (!filtered)
        {
            filtering.Remove(trait);
        }

        RefreshFilters();
    }

    /// <summary>
    /// Each call adds a new FlashCountry component and hands it the country's material, the two
    /// colours and the duration.
    /// </summary>
    public void FlashCountryColour(Country country, Color col1, Color col2, float time)
    {
        GameObject go = objects[country];
        MeshRenderer mesh = go.GetComponent<MeshRenderer>();

        FlashCountry fc = go.AddComponent<FlashCountry>();

        fc.Initialise(mesh.material, col1, col2, time);
    }

    #endregion
}
