using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Statistics graph screen; one player uses the base single-player graphs, two-player games add
/// P1/P2 population, disease, cure and genetic dominance graphs.
/// </summary>
public class CGraphScreen : SinglePlayerGraphScreen
{
	[Header("UI Elements")]
	public UILabel mainTitle;
	public UIButton buttonExit;

    /// <summary>
    /// UIToggles for the default (internal group).
    /// </summary>
	[Header("Multiplayer Toggle Buttons")]
	[SerializeField] protected UIToggle[] mpToggleButtons = null;   // all visibility values use these

    /// <summary>
    /// UIToggles for the top-level group.
    /// </summary>
    [SerializeField] protected UIToggle[] mpPopulationToggles = null;
    [SerializeField] protected UIToggle[] mpP1DiseaseToggles = null;
    [SerializeField] protected UIToggle[] mpP2DiseaseToggles = null;
    [SerializeField] protected UIToggle[] mpCureToggles = null;
    [SerializeField] protected UIToggle[] mpP2CureToggles = null;

    [Header("Multiplayer Toggle Button Groups")]
    [SerializeField] protected PanelSizeToggle mpPopulationToggle = null;
    [SerializeField] protected PanelSizeToggle mpP1DiseaseToggle = null;
    [SerializeField] protected PanelSizeToggle mpP2DiseaseToggle = null;
	[SerializeField] protected PanelSizeToggle mpCureToggle = null;
    [SerializeField] protected PanelSizeToggle mpP2CureToggle = null;

	[Header("Multiplayer side panel Items (top level elements)")]
    [SerializeField] protected GameObject[] MultiPlayerRootElements = null;


    private ProcessedStats p1Processed;
	private ProcessedStats p2Processed;

	
	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(buttonExit.onClick, ExitScreen);
		
		// keyboards
		CActionManager.instance.AddListener("INPUT_EXIT", DoExit, gameObject, CActionManager.HandlerType.TERMINAL);
		CActionManager.instance.AddListener("INPUT_GOBACK", DoExit, gameObject, CActionManager.HandlerType.TERMINAL);

        // multiplayer listeners
		foreach (var toggle in mpToggleButtons)
		{
            // Cleared first so a second Initialise does not register the handler twice.
            toggle.onChange.Clear();
            EventDelegate.Add(toggle.onChange, HandleMPSeriesToggleChange);
		}
	}

    public override void SetActive(bool b)
    {
        base.SetActive(b);
        if (b && CGameManager.IsMultiplayerGame)
        {
            // Re-applies the stored toggle values to the graphs, since graph visibility is not
            // kept between openings.
            SetTogglesState(mpToggleButtons);
            RefreshData();
        }
    }


	protected override void ResetGraphs()
	{
		base.ResetGraphs();

		p1Processed = null;
		p2Processed = null;
	}

	
	public override void SetGraphExclusive(string graph)
	{
		// Multiplayer graphs must exist before GraphToggles is read below.
		DoLazyGraphInit();
		
		// Cure-side games show their "Cure" request on the "Vaccine" graph.
		if(isCure && graph == "Cure")
		{
			// redirect cure to vaccine (temporarily)
			graph = "Vaccine";
		}

		// Disable all the graphs and toggles (for now)
        SetTogglesState(mpToggleButtons, false);
		SetTogglesState(toggleButtons, false);

        // multiplayer
        string defaultGraph = graph;
        // Single-player graph names map to their multiplayer graphs; any other name is used
        // unchanged and must be a key in GraphToggles.
        if (graph == "Population" && CGameManager.IsMultiplayerGame)
        {
            defaultGraph = "MP_Population";
        }
        else if (graph == "Disease" && CGameManager.IsMultiplayerGame)
        {
            defaultGraph = "MP_P1_Disease";
        }
        else if (graph == "Cure" && CGameManager.IsMultiplayerGame)
        {
            defaultGraph = "MP_Cure";
        }
        // grab multiplayer toggles
        var toggles = GraphToggles[defaultGraph];

		SetWholeGraphVisible(defaultGraph, true, toggles);
		
		// The two disease graphs are shown together, as they share a y scale.
		if(defaultGraph == "MP_P1_Disease")
		{
            // re-enable P2
            SetWholeGraphVisible("MP_P2_Disease", true, GraphToggles["MP_P2_Disease"]);
		}

        if (CGameManager.IsMultiplayerGame)
        {
			mpPopulationToggle.SetOpen(true);
			mpP1DiseaseToggle.SetOpen(true);
            mpP2DiseaseToggle.SetOpen(true);
            
			mpCureToggle.SetOpen(true);
            mpP2CureToggle.SetOpen(true);
        }
        else
        {
            if(lockdownGroupToggle) lockdownGroupToggle.SetOpen(true);
            if(authorityGroupToggle) authorityGroupToggle.SetOpen(true);

            SetWholeGraphVisible("Population", graph == "Population", populationToggles);
            if(isCure)
            {
                SetWholeGraphVisible("Lockdown", graph == "Lockdown", lockdownToggles);
            }
            
            apePopulationToggle.SetOpen(true);
            populationToggle.SetOpen(true);
            diseaseToggle.SetOpen(true);
            
            cureToggle.SetOpen(true);
        }

		RefreshData();
	}
	
	/// <summary>
	/// Builds graphs once; the multiplayer or single-player set is chosen by the game type at the
	/// first call only.
	/// </summary>
	protected override void DoLazyGraphInit()
	{
		if(!graphsInitialised)
		{
            if(CGameManager.IsMultiplayerGame)
            {
                InitMultiPlayerGraphs();
            }
            else
            {
                InitSinglePlayerGraphs(); 
            }

            // single player side panel elements
            foreach(var go in rootElements)
			{
                go.SetActive(!CGameManager.IsMultiplayerGame);
			}

            // multiplayer
            foreach (var go in MultiPlayerRootElements)
            {
                go.SetActive(CGameManager.IsMultiplayerGame);
            }

			graphsInitialised = true;
		}
	}
	
	/// <summary>
	/// Collects one disease, or both in a two-player game, and redraws the graphs through the
	/// matching update callback.
	/// </summary>
	protected override void RefreshData()
	{
		Disease disease = null;
		Disease theirDisease = null;
		
		if(CGameManager.IsVersusMPGame)
		{
			MultiplayerGame game = (MultiplayerGame)CGameManager.game;
			disease = (MPDisease) game.GetMyDisease();
			theirDisease = (MPDisease) game.GetTheirDisease();
		}
		else if(CGameManager.IsCoopMPGame)
		{
			CooperativeGame game = (CooperativeGame) CGameManager.game;
			disease = (CoopDisease) game.GetMyDisease();
			theirDisease = (CoopDisease) game.GetTheirDisease();
		}
		else
		{
			// Assumes localPlayerInfo is set; disease below is read without a null check.
			disease = CGameManager.localPlayerInfo.disease;
		}
		
		// only show/hide panels in the same place, if no data is available
		bool isSimian = disease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU;
		bool isNecroa = disease.diseaseType == Disease.EDiseaseType.NECROA;
		
		zombieToggleContainer.SetActive(isNecroa);
		apeToggleContainer.SetActive(isSimian);

		apePopulationToggle.gameObject.SetActive(isSimian);
		apePopulationToggle.SetOpen(isSimian);

		if(CGameManager.IsMultiplayerGame)
		{
			graphRenderer.RefreshData(new List<Disease>{disease, theirDisease}, MultiPlayerGraphUpdate);
		}
		else
		{
			graphRenderer.RefreshData(new List<Disease>{disease}, SinglePlayerGraphUpdate);
		}

		// Re-opening an open group lays out its panel again after the ape toggle may have changed.
		if(populationToggle.IsOpen)
		{
			populationToggle.SetOpen(true);
		}
	}
	
	/// <summary>
	/// Exits the screen and goes back.
	/// </summary>
	private void ExitScreen()
	{
		CUIManager.instance.GoBack();
	}
	
	/// <summary>
	/// Perform an exit action.
	/// </summary>
	/// <param name="type">The exit action.</param>
	private void DoExit(CActionManager.ActionType type)
	{
		if(type != CActionManager.ActionType.START) return; // we don't want to know about releases etc.
		
		CUIManager.instance.GoBack();
	}

	/// <summary>
	/// Initialises the multiplayer graphs.
	/// </summary>
	protected void InitMultiPlayerGraphs()
	{
		// GraphToggles is used by SetGraphExclusive to hide/ show graphs
		// so we define new graphs, then additionally toggles not in the main prefab lists
		GraphToggles = new Dictionary<string, UIToggle[]>();

		graphRenderer.SetLabels("Time", "");

        // P1 pandemic data (v. P2 pandemic data)
		graphRenderer.AddGraph("MP_Population", graphRenderer.areaGraphPrefab, new Dictionary<string, Color>
		{
			{"P1_Dead", p1DeadColor},
			{"P1_Infected", p1InfectedColor},
			{"Joint_Infected", jointInfectedColor},
			{"P2_Infected", p2InfectedColor},
			{"Healthy", healthyColor}
		});
		
        // combined toggles (from the prefab)
		var populationToggleGroup = new UIToggle[populationToggles.Length + mpPopulationToggles.Length];
        populationToggles.CopyTo(populationToggleGroup,0);
        mpPopulationToggles.CopyTo(populationToggleGroup,populationToggles.Length);
		GraphToggles["MP_Population"] = populationToggleGroup;

        // P1 disease data
        graphRenderer.AddGraph("MP_P1_Disease", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
        {
            {"Infectivity", infectivityColor},
            {"Severity", severityColor},
            {"Lethality", lethalityColor}
        });
        GraphToggles["MP_P1_Disease"] = mpP1DiseaseToggles;

        // P2 disease data
        graphRenderer.AddGraph("MP_P2_Disease", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
        {
            {"P2Infectivity", p2infectivityColor},
            {"P2Severity", p2severityColor},
            {"P2Lethality", p2lethalityColor}
        });
        GraphToggles["MP_P2_Disease"] = mpP2DiseaseToggles;

		// Genetic domination
		graphRenderer.AddGraph("MP_GeneticDominance", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
		{
			{"Player", infectivityColor},
			{"Enemy", severityColor}
		});
		GraphToggles["MP_GeneticDominance"] = diseaseToggles;

        // P1 cure data
		graphRenderer.AddGraph("MP_Cure", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
		{
			{"P1_Cure_Progress", P1cureProgressColor},
			{"P1_Cure_Requirements", P1cureRequirementColor}
		});
		GraphToggles["MP_Cure"] = mpCureToggles;
		
        // P2 cure data
        graphRenderer.AddGraph("MP_P2_Cure", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
        {
            {"P2_Cure_Progress", P2cureProgressColor},
            {"P2_Cure_Requirements", P2cureRequirementColor}
        });
        GraphToggles["MP_P2_Cure"] = mpP2CureToggles;
    }

	/// <summary>
	/// Sets the state of the toggle buttons used for multiplayer.
	/// </summary>
	private void HandleMPSeriesToggleChange()
	{
		// Toggles are identified by their scene object names, so renaming a toggle or its parents
		// in the prefab stops its graph from responding.
		var objectName = UIToggle.current.name;
		var parentName = UIToggle.current.transform.parent.name;
		// Three levels up gives the group that owns the disease and cure toggles.
		var grandParentName = UIToggle.current.transform.parent.parent.parent.name;
		var newValue = UIToggle.current.value;
        
        // Shared Population
        if (objectName == "Toggle_Graph_Population_Healthy" ||
            objectName == "Toggle_Graph_Population_Infected" && parentName == "01 Graph_Data_P1_Population_Infected" ||
            objectName == "Toggle_Graph_Population_Infected" && parentName == "02 Graph_Data_P2_Population_Infected" ||
            objectName == "Toggle_Graph_Population_Infected" && parentName == "03 Graph_Data_Joint_Infected" ||
            objectName == "Toggle_Graph_Population_Dead"     && parentName == "04 Graph_Data_P1_Disease_Dead" ||
            objectName == "Toggle_Graph_Population_Dead"     && parentName == "05 Graph_Data_P2_Disease_Dead" ||
            objectName == "Toggle_Graph_Population_Zombie")
        {
            SetWholeGraphVisible("MP_Population", newValue, mpPopulationToggles);
        }
        
        // P1 Disease Data
        else if (grandParentName == "2MP_Graph_P1_Disease_Data")
        {
            SetWholeGraphVisible("MP_P1_Disease", newValue, mpP1DiseaseToggles);
        }

        // P2 Disease Data
        else if (grandParentName == "3MP_Graph_P2_Disease_Data")
        {
            SetWholeGraphVisible("MP_P2_Disease", newValue, mpP2DiseaseToggles);
        }
        // Dominance Data
        else if (objectName == "Toggle_Graph_GenDom_Player")
        {
            SetDatasetHidden("MP_GeneticDominance", "Player", !newValue);
        }
        else if (objectName == "Toggle_Graph_GenDom_Enemy")
        {
            SetDatasetHidden("MP_GeneticDominance", "Enemy", !newValue);
        }

        // P1 Cure Data
        else if (grandParentName == "5MP_Graph_P1_Cure_Data")
        {
            SetWholeGraphVisible("MP_Cure", newValue, mpCureToggles);
        }

        // P2 Cure Data
        else if (grandParentName == "6MP_Graph_P2_Cure_Data")
        {
            SetWholeGraphVisible("MP_P2_Cure", newValue, mpP2CureToggles);
        }
    }

    /// <summary>
    /// Runs state change on individual toggles.
    /// </summary>
    /// <param name="group">Array of toggle buttons to examine.</param>
    private void SetTogglesState(UIToggle[] group)
    {
        foreach (var toggle in group)
        {
            // avoid the built in Refresh/ getActive, as we're a little bit doing multiple things in this function
            if (toggle.gameObject.activeSelf)
            {
                // Sets the NGUI current toggle so the handler reads this toggle; reset to null
                // afterwards so no stale toggle is left as current.
                UIToggle.current = toggle;
                HandleMPSeriesToggleChange();
                UIToggle.current = null;
            }
        }
        
    }
	
	/// <summary>
	/// Refreshes the multiplayer graphs with the supplied data.
	/// </summary>
	/// <param name="diseases">The two diseases.</param>
	/// <param name="insufficientData">An object representing there being insufficient data to display the graph.</param>
	/// <param name="xAxisLabels">The labels on the x-axis.</param>
    /// <param name="fixedXAxisLabels">The fixed neutral labels on the x-axis.</param>
	/// <param name="context">The context (graph renderer).</param>
	private void MultiPlayerGraphUpdate(List<Disease> diseases, GameObject insufficientData, List<UILabel> xAxisLabels, List<UILabel> fixedXAxisLabels, GraphRenderer context)
	{
		bool isVisible = true;
		// True means data is missing: no game, or either disease absent; the message is shown and
		// nothing is drawn.
		isVisible = CGameManager.game == null || diseases.Count < 2 || diseases[0] == null || diseases[1] == null;
		insufficientData.SetActive(isVisible);
		
		if(isVisible)
		{	
			return;
		}
		
		Disease disease = diseases[0];
		Disease theirDisease = diseases[1];
		List<GameStats> stats = CGameManager.game.GetHistory(disease);
		List<GameStats> theirStats = CGameManager.game.GetHistory(theirDisease);

		// first determine the value for 100% used in the cure (includes dynamically generated values for the game)
		float maxRequirements = 0;
		for (int i = 0; i < stats.Count; i++)
		{
			// The first entry seeds the maximum, so values below zero still set it.
			if(i == 0 || stats[i].cureRequirements > maxRequirements)
			{
				maxRequirements = stats[i].cureRequirements;
			}
			if(stats[i].cureProgress > maxRequirements)
			{
				maxRequirements = stats[i].cureProgress;
			}
		}
		
		// determine requirements max
		for (int i = 0; i < theirStats.Count; i++)
		{
			if(theirStats[i].cureRequirements > maxRequirements)
			{
				maxRequirements = theirStats[i].cureRequirements;
			}
			if(theirStats[i].cureProgress > maxRequirements)
			{
				maxRequirements = theirStats[i].cureProgress;
			}
		}

		// With no cure data the maximum stays 0; raising it to 1 keeps the percentage division
		// finite.
		maxRequirements = Mathf.Max(maxRequirements, 1); // prevent divide by 0

		// process player 1 and 2 stats for the data graphs
		RecycleStatsContainer(ref p1Processed, stats.Count);
		ProcessStats(ref p1Processed, stats, maxRequirements, Population.Type.Multiplayer);
		
		RecycleStatsContainer(ref p2Processed, theirStats.Count);
		ProcessStats(ref p2Processed, theirStats, maxRequirements, Population.Type.Multiplayer);

		float[] infectedArray = p1Processed.infected.ToArray();
		float[] zombieInfectedArray = p2Processed.infected.ToArray();
		float[] sharedInfectedArray = p1Processed.shared.ToArray();
		// Dead counts of both diseases are summed per turn; p2Processed must hold at least as many
		// entries as p1Processed.
		List<float> deadArray = new List<float>(); // 2 pandemics need to sum deads
		for (int i = 0; i < p1Processed.dead.Count; i++)
		{
			deadArray.Add(p1Processed.dead[i] + p2Processed.dead[i]);
		}

		Graph populationGraph = graphRenderer.Graphs["MP_Population"];
		populationGraph.Datasets["Healthy"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["Healthy"].YData = p1Processed.healthy.ToArray();
		populationGraph.Datasets["P1_Dead"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["P1_Dead"].YData = deadArray.ToArray();
		populationGraph.Datasets["P1_Infected"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["P1_Infected"].YData = infectedArray;
		populationGraph.Datasets["P2_Infected"].XData = p2Processed.scale.ToArray();
		populationGraph.Datasets["P2_Infected"].YData = zombieInfectedArray;
		populationGraph.Datasets["Joint_Infected"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["Joint_Infected"].YData = sharedInfectedArray;
		populationGraph.Valid = populationGraph.Refresh();

		Graph p1diseaseGraph = graphRenderer.Graphs["MP_P1_Disease"];
		p1diseaseGraph.Datasets["Infectivity"].XData = p1Processed.scale.ToArray();
		p1diseaseGraph.Datasets["Infectivity"].YData = p1Processed.infectivity.ToArray();
		p1diseaseGraph.Datasets["Severity"].XData = p1Processed.scale.ToArray();
		p1diseaseGraph.Datasets["Severity"].YData = p1Processed.severity.ToArray();
		p1diseaseGraph.Datasets["Lethality"].XData = p1Processed.scale.ToArray();
		p1diseaseGraph.Datasets["Lethality"].YData = p1Processed.lethality.ToArray();
		
		Graph p2diseaseGraph = graphRenderer.Graphs["MP_P2_Disease"];
		p2diseaseGraph.Datasets["P2Infectivity"].XData = p2Processed.scale.ToArray();
		p2diseaseGraph.Datasets["P2Infectivity"].YData = p2Processed.infectivity.ToArray();
		p2diseaseGraph.Datasets["P2Severity"].XData = p2Processed.scale.ToArray();
		p2diseaseGraph.Datasets["P2Severity"].YData = p2Processed.severity.ToArray();
		p2diseaseGraph.Datasets["P2Lethality"].XData = p2Processed.scale.ToArray();
		p2diseaseGraph.Datasets["P2Lethality"].YData = p2Processed.lethality.ToArray();

		// Y range covers all six disease series so both disease graphs use one scale.
		Dataseries.DataRange yRange = new Dataseries.DataRange();
		foreach (KeyValuePair<string, Dataseries> pair in p1diseaseGraph.Datasets)
		{
			yRange.Include(pair.Value.YRange);
		}
		foreach (KeyValuePair<string, Dataseries> pair in p2diseaseGraph.Datasets)
		{
			yRange.Include(pair.Value.YRange);
		}
		
        // enforce same scales (we cannot add in the prefab)
		((LineGraph) p1diseaseGraph).yRange = yRange;
		((LineGraph) p2diseaseGraph).yRange = yRange;
		
		p1diseaseGraph.Valid = p1diseaseGraph.Refresh();
		p2diseaseGraph.Valid = p2diseaseGraph.Refresh();


        // dominance
        Graph dominationGraph = graphRenderer.Graphs["MP_GeneticDominance"];
		dominationGraph.Datasets["Player"].XData = p1Processed.scale.ToArray();
		dominationGraph.Datasets["Player"].YData = p1Processed.geneticDomination.ToArray();
		dominationGraph.Datasets["Enemy"].XData = p2Processed.scale.ToArray();
		dominationGraph.Datasets["Enemy"].YData = p2Processed.geneticDomination.ToArray();
		dominationGraph.Valid = dominationGraph.Refresh();

		
		// P1 cure graph
        Graph p1cureGraph = graphRenderer.Graphs["MP_Cure"];
		p1cureGraph.Datasets["P1_Cure_Progress"].XData = p1Processed.scale.ToArray();
		p1cureGraph.Datasets["P1_Cure_Progress"].YData = p1Processed.cureProgressValues.ToArray();
		p1cureGraph.Datasets["P1_Cure_Requirements"].XData = p1Processed.scale.ToArray();
		p1cureGraph.Datasets["P1_Cure_Requirements"].YData = p1Processed.cureRequirements.ToArray();

        // P2 cure graph
        Graph p2cureGraph = graphRenderer.Graphs["MP_P2_Cure"];
		p2cureGraph.Datasets["P2_Cure_Progress"].XData = p2Processed.scale.ToArray();
		p2cureGraph.Datasets["P2_Cure_Progress"].YData = p2Processed.cureProgressValues.ToArray();
		p2cureGraph.Datasets["P2_Cure_Requirements"].XData = p2Processed.scale.ToArray();
		p2cureGraph.Datasets["P2_Cure_Requirements"].YData = p2Processed.cureRequirements.ToArray();
		
		// Both cure graphs likewise share one y range.
		Dataseries.DataRange yRangeCure = new Dataseries.DataRange();
		foreach (KeyValuePair<string, Dataseries> pair in p1cureGraph.Datasets)
		{
			yRangeCure.Include(pair.Value.YRange);
		}
		foreach (KeyValuePair<string, Dataseries> pair in p2cureGraph.Datasets)
		{
			yRangeCure.Include(pair.Value.YRange);
		}

        ((LineGraph) p1cureGraph).yRange = yRangeCure;
		((LineGraph) p2cureGraph).yRange = yRangeCure;
        
        p1cureGraph.Valid = p1cureGraph.Refresh();
		p2cureGraph.Valid = p2cureGraph.Refresh();
		
		// -- multiplayer graphs are done
		int endTurn = stats.Count > 0 ? stats[stats.Count-1].turn : 0;
		int startTurn = stats.Count > 0 ? stats[0].turn : 0;
		
		// update X axis subdivision labels
		UpdateAxisLabels(startTurn, endTurn, xAxisLabels, fixedXAxisLabels);

        // Determine if the graph group is valid.
        // If no graph has valid data to display, show the insufficient data message.
        bool refreshGroup = false;
        // The message stays shown only when no graph reported valid data.
        foreach (Graph graph in context.Graphs.Values)
        {
            refreshGroup = refreshGroup || graph.Valid;
        }

        // invert for insufficientData active state
        insufficientData.SetActive(!refreshGroup);
    }
	
	/// <summary>
	/// Recycles a ProcessedStats instance, or creates a new one.
	/// </summary>
	/// <param name="result">The resultant instance to create/recycle.</param>
	/// <param name="toSize">The current size of the game.</param>
	private void RecycleStatsContainer(ref ProcessedStats result, int toSize)
	{
		if(result == null)
		{
			result = new ProcessedStats();
		}

        // fill all data lists up to the game index
		while(result.scale.Count < toSize)
		{
			result.scale.Add(0);
			result.cureProgressFullValues.Add(0);
			result.cureProgressValues.Add(0);
			result.cureRequirements.Add(0);
			result.cureRequirementsFullValues.Add(0);
			result.dead.Add(0);
			result.healthy.Add(0);
			result.infected.Add(0);
			result.infectivity.Add(0);
			result.lethality.Add(0);
			result.severity.Add(0);
			result.zombie.Add(0);
			result.shared.Add(0);
			result.geneticDomination.Add(0);
		}
	}

	/// <summary>
	/// Processes raw game stats into usable lists of data.
	/// </summary>
	/// <param name="result">The resultant ProcessedStats object.</param>
	/// <param name="stats">The raw game stats.</param>
	/// <param name="maxRequirements">The maximum requirements for the cure progress.</param>
	/// <param name="type">The type of processing to perform.</param>
	private void ProcessStats(ref ProcessedStats result, List<GameStats> stats, float maxRequirements, Population.Type type)
	{
		// do nothing if the stats are empty
		if(stats.Count == 0)
		{
			return;
		}
		
		// hotspot
		for (int i = 0; i < stats.Count; i++)
		{
			GameStats s = stats[i];
			result.scale[i] = s.turn;
			// Trait values are clamped to 0..200 before plotting.
			result.infectivity[i] = (float)Mathf.Clamp(s.infectiousness, 0, 200);
			result.severity[i] = (float)Mathf.Clamp(s.severity, 0, 200);
			result.lethality[i] = (float)Mathf.Clamp(s.lethality, 0, 200);
			// cure is stored against the maximum amount required. Normalise so that the Y axis can be used as a percentage
			result.cureProgressValues[i] = Mathf.FloorToInt(100f * s.cureProgress / maxRequirements);
			result.cureProgressFullValues[i] = Mathf.FloorToInt(s.cureProgress);
			result.cureRequirements[i] = Mathf.Floor(100f * s.cureRequirements / maxRequirements);
			result.cureRequirementsFullValues[i] = Mathf.Floor(s.cureRequirements);
			result.geneticDomination[i] = s.geneticDomination;

			if(type == Population.Type.Necroa || type == Population.Type.Singleplayer)
			{
				Population p = new Population(s, type);
				result.healthy[i] = p.Fudged[Population.Demographic.Healthy];
				result.infected[i] = p.Fudged[Population.Demographic.Infected];
				result.zombie[i] = p.Fudged[Population.Demographic.Zombie];
				result.dead[i] = p.Fudged[Population.Demographic.Dead];
			}
			else if(type == Population.Type.Simian)
			{
				// skip for now
			}
			else if(type == Population.Type.Multiplayer)
			{
				Population p = new Population(s, type);
				result.healthy[i] = p.Fudged[Population.Demographic.Healthy];
				result.infected[i] = p.Fudged[Population.Demographic.Infected];
				result.dead[i] = p.Fudged[Population.Demographic.Dead];
				result.shared[i] = p.Fudged[Population.Demographic.Shared];
			}
		}
	}

    /// <summary>
    /// Updates the labels running along the X axis.
    /// </summary>
    /// <param name="rangeStart">The starting position for the graph.</param>
    /// <param name="rangeEnd">The ending position for the graph.</param>
    /// <param name="xAxisLabels">The labels on the x-axis.</param>
    /// <param name="fixedXAxisLabels">The fixed neutral labels on the x-axis.</param>
	private void UpdateAxisLabels(int rangeStart, int rangeEnd, List<UILabel> xAxisLabels, List<UILabel> fixedXAxisLabels)
	{
		foreach (var label in xAxisLabels)
		{
			Destroy(label);
		}
		
		// Fraction of the range per label; e.g. 5 labels give 0.25. Fewer than two labels divides
		// by zero.
		float interval = 1.0f / (float)(fixedXAxisLabels.Count-1);
	
		int step = rangeEnd-rangeStart;
		
		// turn them off until needed
		fixedXAxisLabels[0].gameObject.SetActive(step > 1);
        fixedXAxisLabels[fixedXAxisLabels.Count-1].gameObject.SetActive(step > 1);
        
        for (int i = 1; i < fixedXAxisLabels.Count-1; i++)
        {
			// Inner labels only show when there are at least as many turns as labels, so no two
			// show the same number.
			fixedXAxisLabels[i].gameObject.SetActive(step+1 >= fixedXAxisLabels.Count);
        }
        
		for (int i = 0; i < fixedXAxisLabels.Count; i++)
		{
			// Labels count from 1 over the turn span, not from the actual start turn; e.g. span 8
			// with 5 labels gives 1, 3, 5, 7, 9.
			fixedXAxisLabels[i].text = Mathf.FloorToInt(i*interval*(step) + 1).ToString();
		}
	}
}
