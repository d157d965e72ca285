/*
 * Country screen panel that plots the local disease's history as three line series against turn:
 * infection rate, mortality rate and non-compliance. Initialise creates the graph and sets its
 * axis labels. Refresh rebuilds the data from CGameManager.game's local history for the screen's
 * LocalDisease. The button opens the full graph screen by the name "Disease".
 */
using System.Collections.Generic;
using UnityEngine;

public class CCountryGraphSubScreen : IGameSubScreen {
    public GraphRenderer graphRenderer;
    [Header("UI Elements")]
    public GameObject graphParent;
    public GameObject bodyParent;
    public UIButton buttonGraph;

    [Header("Colours")]
    public Color infectColour;
    public Color severityColour;
    public Color lethalityColour;

    [Header("Graph Data Colours")]
    public Color infectGraphColour;
    public Color severityGraphColour;
    public Color lethalityGraphColour;

    private Graph diseaseGraph;
    public bool isCure;

    public override void Initialise()
    {
        base.Initialise();

        EventDelegate.Set(buttonGraph.onClick, GraphExpandClick);

        // "Non-compliance" uses lethalityGraphColour and "Mortality Rate" uses
        // severityGraphColour.
        this.diseaseGraph = this.graphRenderer.AddGraph("Disease", this.graphRenderer.lineGraphPrefab, new Dictionary<string, Color>()
    {
      {
        "Non-compliance",
        this.lethalityGraphColour
      },
      {
        "Mortality Rate",
        this.severityGraphColour
      },
      {
        "Infection Rate",
        this.infectGraphColour
      }
    }, new Vector2(0.0f, 100f));

        this.graphRenderer.SetLabels(CLocalisationManager.GetText("DAYS", CLocalisationManager.ETextType.EAllText), CLocalisationManager.GetText("IG_Effect", CLocalisationManager.ETextType.EAllText));
    }

    private void GraphExpandClick()
    {
        CUIManager.instance.OpenGraphScreen("Disease");
    }

    public override void Refresh()
    {
        base.Refresh();

        LocalDisease localDisease = (gameScreen as CCountryScreen).LocalDisease;

        // With no local disease the graph keeps whatever data it last had.
        if (localDisease != null)
        {
            List<LocalGameStats> localHistory = CGameManager.game.GetLocalHistory(localDisease);
            float[] xAxis = new float[localHistory.Count];
            float[] data = new float[localHistory.Count];
            float[] mortalityData = new float[localHistory.Count];
            float[] nonComplianceData = new float[localHistory.Count];

            for (int i = 0; i < localHistory.Count; ++i)
            {
                xAxis[i] = localHistory[i].turn;
                // Each rate is clamped, so 130 plots as 100 and -5 as 0.
                data[i] = Mathf.Clamp(localHistory[i].infectionRate, 0.0f, 100f);
                mortalityData[i] = Mathf.Clamp(localHistory[i].mortalityRate, 0.0f, 100f);
                nonComplianceData[i] = Mathf.Clamp(localHistory[i].nonCompliance, 0.0f, 100f);
            }

            // The datasets use the same three names given to AddGraph in Initialise; their order
            // here differs, but they are keyed by name.
            this.diseaseGraph.UpdateDatasets(xAxis, new Dictionary<string, float[]> ()
            {
                {
                    "Mortality Rate",
                    mortalityData
                },
                {
                    "Non-compliance",
                    nonComplianceData
                },
                 {
                    "Infection Rate",
                    data
                }
            });

        }
        
    }   
}
