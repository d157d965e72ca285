/*
 * Holds the overlay materials for each map region and the renderers of the per-country infection
 * planes, and exposes them through a static instance. In play mode Awake publishes the instance,
 * indexes the planes by GameObject name and hides them, so GetPlane only works once Awake has run.
 * In edit mode Start refills the planes array from child renderers and clears the instance. The
 * three material getters map a map name to one of four regional materials and fall back to the USA
 * one.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Because the component also runs in the editor, Awake and Start branch on Application.isPlaying
/// so that only play mode publishes the instance and hides the planes.
/// </summary>
[ExecuteInEditMode()]
public class InfectionPlaneContainer : MonoBehaviour
{
    [Header("Overlay Material")]
    public Material overlayMaterial;

    [Header("Selection Materials")]
    public Material selectOverlayMaterialAfrica;
    public Material selectOverlayMaterialRussia;
    public Material selectOverlayMaterialUSA;
    public Material selectOverlayMaterialAntartica;

    [Header("Cure Mode Intel Materials")]
    public Material intelOverlayMaterialAfrica;
    public Material intelOverlayMaterialRussia;
    public Material intelOverlayMaterialUSA;
    public Material intelOverlayMaterialAntartica;

    [Space]
    public Color intelEasyBlend;
    public Color intelEasyTint;
    public float intelEasyDesaturate;

    [Space]
    public Color intelHardBlend;
    public Color intelHardTint;
    public float intelHardDesaturate;

    [Header("Cure Mode Selection Materials")]
    public Material cureSelectOverlayMaterialAfrica;
    public Material cureSelectOverlayMaterialRussia;
    public Material cureSelectOverlayMaterialUSA;
    public Material cureSelectOverlayMaterialAntartica;

    [Header("Cure The World Edition textures")]
    public Texture2D STWRussiaTexture;
    public Texture2D STWAfricaTexture;

    [Header("Infection Planes")]
    public Renderer[] planes;

    public static InfectionPlaneContainer instance;

    private IDictionary<string, Renderer> planeLookup;

    void Awake()
    {
        if(Application.isPlaying)
        {
            instance = this;
            planeLookup = new Dictionary<string, Renderer>();

            for(int i = 0; i < planes.Length; ++i)
            {
                // Keys are GameObject names; if two planes share a name the later one wins the
                // lookup, though both are deactivated.
                planeLookup[planes[i].name] = planes[i];
                planes[i].gameObject.SetActive(false);
            }
        }
    }

    void Start()
    {
        if(!Application.isPlaying)
        {
            // Picks up every Renderer under this object, including one on this GameObject itself,
            // so the array follows the hierarchy while editing.
            planes = GetComponentsInChildren<Renderer>();
            instance = null;
        }
    }

    public Renderer GetPlane(string id)
    {
        // An unknown id logs an error and returns null, so callers must handle null.
        if(planeLookup.ContainsKey(id))
        {
            return planeLookup[id];
        }

        Debug.LogError("No infection plane found for country: '" + id + "'");
        return null;
    }

    public Material GetIntelOverlayMaterial(string name)
    {
        switch(name)
        {
            case "MAIN_MAP_antarctica": return intelOverlayMaterialAntartica;
            case "MAIN_MAP_africa": return intelOverlayMaterialAfrica;
            case "MAIN_MAP_russia": return intelOverlayMaterialRussia;
            case "MAIN_MAP_USA": return intelOverlayMaterialUSA;
        }

        // Any other name logs an error but still returns the USA material, so an unrecognised map
        // gets the USA overlay rather than nothing.
        Debug.LogError("UNKONWN MAP: " + name);
        return intelOverlayMaterialUSA;
    }

    public Material GetSelectOverlayMaterial(string name)
    {
        switch(name)
        {
            case "MAIN_MAP_antarctica": return selectOverlayMaterialAntartica;
            case "MAIN_MAP_africa": return selectOverlayMaterialAfrica;
            case "MAIN_MAP_russia": return selectOverlayMaterialRussia;
            case "MAIN_MAP_USA": return selectOverlayMaterialUSA;
        }

        Debug.LogError("UNKONWN MAP: " + name);
        return selectOverlayMaterialUSA;
    }

    public Material GetCureSelectOverlayMaterial(string name)
    {
        switch(name)
        {
            case "MAIN_MAP_antarctica": return cureSelectOverlayMaterialAntartica;
            case "MAIN_MAP_africa": return cureSelectOverlayMaterialAfrica;
            case "MAIN_MAP_russia": return cureSelectOverlayMaterialRussia;
            case "MAIN_MAP_USA": return cureSelectOverlayMaterialUSA;
        }

        Debug.LogError("UNKONWN MAP: " + name);
        return cureSelectOverlayMaterialUSA;
    }
}
