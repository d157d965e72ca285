using System.Collections.Generic;
using UnityEngine;
using Assets.Code;

/// <summary>
/// This is the shared base for graph screens. It holds the series colours, the toggle groups and
/// the helpers that show or hide graphs and datasets.
/// </summary>
public class BaseGraphScreen : IGameScreen
{
    #region Init Step Here
    /// <summary>
    /// This maps a name to a set of toggles. Subclasses fill it in during their init step.
    /// </summary>
    protected Dictionary<string, UIToggle[]> GraphToggles { get; set; }

    // -NOTE: I don't like this being dependent on a limited list of parameters, but it's how the toggle work. Attempted
    // to make it flexible but this represents the original intent of the toggles.

    //Color we will use to draw our graph toggles
    [Header("Graph Data Colours")]
    public Color P1cureProgressColor = Color.cyan;
    public Color P2cureProgressColor = Color.cyan;
    public Color P1cureRequirementColor = Color.blue;
    public Color P2cureRequirementColor = Color.blue;
    public Color infectivityColor = Color.magenta;
    public Color severityColor = Color.yellow;
    public Color lethalityColor = Color.red;
    public Color p2infectivityColor = Color.magenta;
    public Color p2severityColor = Color.yellow;
    public Color p2lethalityColor = Color.red;
    public Color healthyColor = Color.green;
    /// <summary>
    /// Unity colours are in the range 0 to 1, so 0.5 green gives the half-strength orange.
    /// </summary>
    public Color infectedColor = new Color(1f, 0.5f, 0f); //Orange
    public Color p1InfectedColor = Color.red;
    public Color p2InfectedColor = Color.yellow;
    public Color jointInfectedColor = new Color(1f, 0.7f, 0f); //orange/yellow
    public Color deadColor = Color.black;
    public Color p1DeadColor = Color.black;
    public Color p2DeadColor = Color.grey;
    public Color zombieColor = Color.green;
    public Color healthyApeColor = Color.green;
    public Color infectedApeColor = Color.grey;
    public Color deadApeColor = Color.black;
    [Header("Graph Data Colors - Cure Mode")]
    public Color noIntelColor = Color.grey;
    [Space]
    public Color recoveredColor = Color.green;
    [Space]
    public Color freePopulationColor = Color.blue;
    public Color lockdownPopulationColor = Color.black;
    [Space]
    public Color infectionRateColor = Color.magenta;
    public Color mortalityRateColor = Color.yellow;
    public Color nonComplianceColor = Color.magenta;
    [Space]
    public Color authorityColor = Color.blue;
    [Space]
    public Color cureResearchColor = Color.blue;
    public Color cureProductionColor = Color.blue;

    [Header("Toggle Buttons")]
    //Need to get a list of all the toggles in the gui so we can group them and quickly change them all when
    //we change out of the screen or if the graph is thinned and we need to turn off the thin ones
    [SerializeField]
    protected UIToggle[] toggleButtons;
    [SerializeField]
    protected UIToggle[] populationToggles;
    [SerializeField]
    protected UIToggle[] diseaseToggles;
    [SerializeField]
    protected UIToggle[] cureToggles;

    [Header("Contextual Toggle Buttons")]
    [SerializeField]
    protected GameObject zombieToggleContainer;

    //Need to store the toggle groups so we can expand or contract them when specific toggle buttons are toggled
    [Header("Toggle Button Groups")]
    [SerializeField]
    protected PanelSizeToggle cureToggle;
    [SerializeField]
    protected PanelSizeToggle diseaseToggle;
    [SerializeField]
    protected PanelSizeToggle populationToggle;

    [Header("side-panel root elements (top-level elements)")]
    [SerializeField]
    protected GameObject[] rootElements;

    [SerializeField]
    protected GraphRenderer graphRenderer;

    protected virtual void ResetGraphs()
    {

    }

    /// <summary>
    /// This guards against re-entry while toggle values are being set. Setting a toggle's value can
    /// call back into SetWholeGraphVisible, and without this guard that would loop.
    /// </summary>
    private bool suppressPopulationToggle;

    protected void SetDatasetHidden(string graph, string dataset, bool hidden)
    {
        // An unknown graph name is ignored without any error. Graph.SetDatasetHidden still logs an
        // error for an unknown dataset name.
        if (graphRenderer.Graphs.ContainsKey(graph))
        {
            var g = graphRenderer.Graphs[graph];

            g.SetDatasetHidden(dataset, hidden);
        }
    }

    protected void SetWholeGraphVisible(string graphName, bool visible, UIToggle[] toggles)
    {
        if (suppressPopulationToggle)
        {
            return;
        }

        suppressPopulationToggle = true;

        // set the value of any toggles that are active
        foreach (var t in toggles)
        {
            // Inactive toggles are left as they are, so hidden or contextual toggles keep their
            // own state.
            if (t.gameObject.activeSelf)
            {
                t.value = visible;
            }
        }

        graphRenderer.SetGraphVisible(graphName, visible);

        // The flag is cleared only after the renderer update. If either call throws, the flag
        // stays set and all later calls are ignored.
        suppressPopulationToggle = false;
    }

    /// <summary>
    /// This holds parallel lists per statistic, one entry per sample. They need to stay the same
    /// length as scale so each can be passed as YData against the shared XData.
    /// </summary>
    protected class ProcessedStats
    {
        //Values that need to be displayed, which are sum totals for a specific site
        public List<float> scale = new List<float>();
        public List<float> healthy = new List<float>();
        public List<float> infected = new List<float>();
        public List<float> zombie = new List<float>();
        public List<float> dead = new List<float>();
        public List<float> shared = new List<float>();
        public List<float> infectivity = new List<float>();
        public List<float> severity = new List<float>();
        public List<float> lethality = new List<float>();
        public List<float> geneticDomination = new List<float>();
        //Need these for the cure usage toggle
        public List<float> cureProgressValues = new List<float>();
        public List<float> cureRequirements = new List<float>();
        /// <summary>
        /// These hold the full values, kept separately from cureProgressValues and cureRequirements
        /// above.
        /// </summary>
        public List<float> cureProgressFullValues = new List<float>();
        public List<float> cureRequirementsFullValues = new List<float>();
    }
    #endregion
}
