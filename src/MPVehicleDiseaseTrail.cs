/*
 * Draws a vehicle route between two countries as a line renderer sampled from a spline, and in
 * multiplayer fades it in or out depending on whether a disease travels that route and either end
 * is visible. Start resolves the two country views from the id strings, adds the trail to both
 * views' mpVehicleDiseaseTrails lists and samples the spline. SetupStraightLine is the
 * airplane-only alternative and must run before Start for its two-point sampling to take effect.
 * TrailUpdate, called from outside, only decides visibility changes, while Update animates the
 * alpha that those changes start.
 */
using UnityEngine;

public class MPVehicleDiseaseTrail : MonoBehaviour
{
    public string source;
    public string destination;
    private CountryView sourceView;
    private CountryView destinationView;

    public Vehicle.EVehicleType type;

    public GameObject rendered;
    public LineRenderer lineRenderer;

    public Spline spline;

    private bool straightLine = false;
    private float straightLineDistance = 0;

    private const float FADE_SPEED = 0.2f;
    private bool visible = false;

    private float alpha;
    private bool fadingIn;
    private bool fadingOut;

    private DiseaseColourSet colourSet;

    /// <summary>
    /// Moves the spline's two nodes onto the source and destination airports; the straight-line
    /// distance used for texture tiling comes from the node positions before they are moved.
    /// </summary>
    public void SetupStraightLine(Country source, Country destination, Vehicle.EVehicleType type)
    {
        if (type != Vehicle.EVehicleType.Airplane)
        {
            Debug.LogError("Cannot set up a straight line disease trail for non-aircraft.");
            return;
        }

        this.source = source.id;
        this.destination = destination.id;
        
        Vector3 startingPoint = spline.SplineNodes[0].Position;
        Vector3 endPoint = spline.SplineNodes[1].Position;

        Vector3 toFinal = endPoint - startingPoint;

        straightLine = true;
        straightLineDistance = toFinal.magnitude;

        sourceView = CInterfaceManager.instance.GetCountryView(source.id);
        destinationView = CInterfaceManager.instance.GetCountryView(destination.id);

        Transform sourcePosition = sourceView.mpAirport.transform;
        transform.position = sourcePosition.position + (toFinal / 2);
        spline.SplineNodes[0].Position = sourceView.mpAirport.transform.position;
        spline.SplineNodes[1].Position = destinationView.mpAirport.transform.position;

        Initialise();
    }

    private void Start()
    {
        if(!sourceView)
        {
            sourceView = CInterfaceManager.instance.GetCountryView(source);
        }

        if(!sourceView)
        {
            Debug.LogError("Could not find source: '" + source + "'");
        }

        // Auto add this to both countris
        sourceView.mpVehicleDiseaseTrails.Add(this);

        if (!destinationView)
        {
            destinationView = CInterfaceManager.instance.GetCountryView(destination);
        }

        if(!destinationView)
        {
            Debug.LogError("Could not find destination: '" + destination + "'");
        }

        // Auto add this to both countris
        destinationView.mpVehicleDiseaseTrails.Add(this);


        SetSplinePoints();
    }

    public void Initialise()
    {
        visible = false;
        rendered.SetActive(false);
        fadingOut = fadingIn = false;
    }

    void Update()
    {
        if(fadingIn)
        {
            // Fading in gains 0.2 alpha per second, so a full fade takes five seconds, whereas
            // fading out below loses 1.0 per second and takes one.
            alpha += Time.deltaTime * FADE_SPEED;

            if (alpha > 1.0f)
            {
                alpha = 1.0f;
                fadingIn = false;
            }

            Color c = colourSet.infectedColour;
            c.a = alpha;
            UpdateColour(c);
        }
        else if(fadingOut)
        {
            alpha -= Time.deltaTime;

            if (alpha < 0.0f)
            {
                alpha = 0.0f;
                fadingOut = false;
                // Once fully transparent the rendered object is switched off, matching the state
                // Initialise sets up.
                rendered.SetActive(false);
            }

            Color c = colourSet.infectedColour;
            c.a = alpha;
            UpdateColour(c);
        }
    }

    private void UpdateColour(Color c)
    {
        lineRenderer.startColor = c;
        lineRenderer.endColor = c;
    }

    private void SetSplinePoints()
    {
        float lengthOnSpline = spline.Length;

        // About one point per 0.4 units of spline, kept between 2 and 100: a 3-unit spline gives 3
        // / 0.4 = 7.5, rounded up to 8 points; straight lines use just the two end points.
        int arcs = Mathf.CeilToInt(Mathf.Clamp((lengthOnSpline) / 0.4f, 2.0f, 100f));
        if (straightLine)
        {
            arcs = 2;
        }

        // Spline positions are sampled as fractions stepping from 0 towards 1; with 8 points each
        // step is 1/7.
        float distUnit = (1.0f / (arcs - 1));
        float dist = 0.0f;

        lineRenderer.positionCount = arcs;

        for (int i = 0; i < arcs; i++)
        {
            Vector3 point = spline.GetPositionOnSpline(dist);
            lineRenderer.SetPosition(i, point);

            dist += distUnit;
        }

        Vector2 displacment = lineRenderer.material.mainTextureScale;
        // The texture repeats twice per point along the curve, or 8 times per unit of
        // straight-line distance, so a 2.5-unit flight tiles 20 times.
        displacment.x = arcs * 2;
        if(straightLine)
        {
            displacment.x = straightLineDistance * 8f;
        }

        lineRenderer.material.mainTextureScale = displacment;

        gameObject.SetActive(true);
    }

    public void TrailUpdate()
    {
        MultiplayerGame game = CGameManager.game as MultiplayerGame;
        if (game != null)
        {
            // During a single-player continue or a replay the trail is hidden at once without
            // fading, and only if it had some alpha.
            if (game.IsSPContinue || game.IsReplayActive)
            {
                if (alpha > 0.0f)
                {
                    alpha = 0.0f;
                    fadingOut = false;
                    fadingIn = false;

                    rendered.SetActive(false);
                }
                return;
            }

            if (destinationView && sourceView)
            {
                int diseaseID = 0;
                // If the local player's disease has id 0 the route is checked for disease 1;
                // otherwise, including when there is no local disease, it is checked for disease
                // 0.
                if (CInterfaceManager.instance != null && CInterfaceManager.instance.localPlayerDisease != null
                    && CInterfaceManager.instance.localPlayerDisease.id == 0)
                {
                    diseaseID = 1;
                }

                Country sourceCountry = sourceView.GetCountry();
                Country destinationCountry = destinationView.GetCountry();

                bool visibilityState = false;

                if (DiseaseTrailParticles.instance.HasDiseaseOnRoute(diseaseID, sourceCountry, destinationCountry, type))
                {
                    // A route carrying the disease is shown only while dots can be seen in at
                    // least one of its two countries.
                    visibilityState = CGameManager.game.CanSeeDots(sourceCountry) || CGameManager.game.CanSeeDots(destinationCountry);
                }

                // Only a change of visibility starts a fade, so repeated calls with the same
                // result leave a running fade alone.
                if (visible != visibilityState)
                {
                    visible = visibilityState;

                    if (visibilityState)
                    {
                        // The colour set is taken when the trail becomes visible and then reused
                        // by Update for both fades.
                        colourSet = CGameManager.game.GetColourSet(diseaseID);
                        fadingIn = true;
                        Color c = colourSet.infectedColour;
                        c.a = 0.0f;
                        UpdateColour(c);

                        rendered.SetActive(true);
                    }
                    else
                    {
                        fadingOut = true;
                    }
                }
            }
        }
    }
}
