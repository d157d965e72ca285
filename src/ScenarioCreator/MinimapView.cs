using System.Collections.Generic;
using UnityEngine;

public class MinimapView : MonoBehaviour {

    /// <summary>
    /// Entries are matched to the clicked object by GameObject name.
    /// </summary>
    public List<MeshRenderer> WorldCountries = new List<MeshRenderer>();
    public UITexture renderTex;
    CWorldScreen countryScreen;
    CSeaRoutesScreen seaScreen;
    CAirRoutesScreen airScreen;
    public GameObject SelectedCountry;
    private Color SelectedColour;
    private Color UnselectedColour;

    public Camera MiniMapCamera;
    public Camera  MainCamera;

    public static MinimapView instance;

    /// <summary>
    /// Must run before a selection is coloured; until then both colours are transparent black.
    /// </summary>
    public void Initialise()
    {
        instance = this;
        SelectedColour = Color.red;
        UnselectedColour = Color.white;
    }

    void Start () {
        // The casts throw if a screen registered under that name has a different type.
        countryScreen = (CWorldScreen)CUIManager.instance.GetScreen("Country_Data_Panel");
        airScreen = (CAirRoutesScreen)CUIManager.instance.GetScreen("Air_Routes_Panel");
        seaScreen = (CSeaRoutesScreen)CUIManager.instance.GetScreen("Sea_Routes_Panel");
    }

    // Update is called once per frame
    void Update () {
        if (renderTex == null)
            return;

        // NGUI corners run bottom-left, top-left, top-right, bottom-right, so these are the
        // top-left and bottom-right corners.
        Vector3 bmin = renderTex.worldCorners[1];
        Vector3 bmax = renderTex.worldCorners[3];

        Vector3 wp = MainCamera.ScreenToWorldPoint(Input.mousePosition);

        // 0 at the left or top edge and 1 at the right or bottom. A point at the centre gives 0.5,
        // 0.5.
        float worldMouseX = (wp.x - bmin.x) / (bmax.x - bmin.x);
        float worldMouseY = (wp.y - bmin.y) / (bmax.y - bmin.y);

        // A texture of zero width or height divides by zero here.
        if(float.IsInfinity(worldMouseX) || float.IsInfinity(worldMouseY))
        {
            return;
        }

        // Y is flipped because screen pixels count up from the bottom. The top-left corner maps to
        // (0, pixelHeight).
        Vector3 computedVect = new Vector3(worldMouseX * MiniMapCamera.pixelWidth, (1.0f - worldMouseY) * MiniMapCamera.pixelHeight, 0.0f);

        Ray rc = MiniMapCamera.ScreenPointToRay(computedVect);

        // Holding the button reselects the country every frame, not just on the first click.
        if (Input.GetMouseButton(0))
        {

            RaycastHit hit;

            if (Physics.Raycast(rc, out hit, Mathf.Infinity))
            {
                SelectedCountry = hit.collider.gameObject;
                SetMain();
                UpdateCountryInfo();
            }
        }

    }

    public void SetMain()
    {
        // Reading material gives each renderer its own material copy, so the colour does not
        // spread to shared materials.
        for (int i = 0; i < WorldCountries.Count; i++)
        {
            if (SelectedCountry.name == WorldCountries[i].name)
            {
                WorldCountries[i].material.SetColor("_Color", SelectedColour);

            }
            else
            {
                WorldCountries[i].material.SetColor("_Color", UnselectedColour);
            }

        }
    }
    /// <summary>
    /// With a selection only that country is reset; with none, every country is.
    /// </summary>
    public void ResetCountries()
    {
        if (SelectedCountry != null)
        {
            for (int i = 0; i < WorldCountries.Count; i++)
            {
                if (SelectedCountry.name == WorldCountries[i].name)
                {
                    WorldCountries[i].material.SetColor("_Color", UnselectedColour);
                    break;
                }
            }
            SelectedCountry = null;
        } else
        {
            for (int i = 0; i < WorldCountries.Count; i++)
            {
                WorldCountries[i].material.SetColor("_Color", UnselectedColour);
                
            }
        
        }
    }

    /// <summary>
    /// SelectedCountry must be set. Only screens whose objects are active are updated.
    /// </summary>
    public void UpdateCountryInfo()
    {
        if (countryScreen.gameObject.activeSelf)
        {
            countryScreen.SelectCountryButton(SelectedCountry.name);
            countryScreen.SelectCountry(SelectedCountry.name, false);
        }
        if (airScreen.gameObject.activeSelf)
        {
            airScreen.SelectCountryButton(SelectedCountry.name);
            airScreen.SelectCountry(SelectedCountry.name, false);
        }
        if (seaScreen.gameObject.activeSelf)
        {
            seaScreen.SelectCountryButton(SelectedCountry.name);
            seaScreen.SelectCountry(SelectedCountry.name, false);
        }
    }

}
