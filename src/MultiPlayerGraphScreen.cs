/*
 * Drives a two-player statistics screen: it registers six graphs with the shared graph renderer,
 * routes toggle changes to show or hide whole graphs or single datasets, and fills every graph
 * from both players' per-turn history. Graphs are built lazily: Setup clears graphsInitialised and
 * the renderer's graphs, and the next SetActive(true) or SetGraphExclusive rebuilds them through
 * DoLazyGraphInit before any toggle or data work. RefreshData hands both diseases, own first, to
 * the renderer with MultiPlayerGraphUpdate as the callback. That callback turns each history into
 * reusable ProcessedStats lists and writes them into the datasets. The two disease graphs share
 * one y range, and so do the two cure graphs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiPlayerGraphScreen : BaseGraphScreen
{
	/// <summary>
	/// These arrays are stored in GraphToggles under MP_P2_Disease, MP_GeneticDominance and
	/// MP_P2_Cure by InitMultiPlayerGraph, and the handler passes them when it shows or hides a
	/// whole graph.
	/// </summary>
	[Header("Additional toggles for Multiplayer")]
	[SerializeField]
	protected UIToggle[] p2DiseaseToggles;
	[SerializeField]
	protected UIToggle[] geneticDominationToggles;
	[SerializeField]
	protected UIToggle[] cureP2Toggles;

	/// <summary>
	/// These are accordion panels that OpenAllAccordianGroups opens or closes alongside the base
	/// class's population, disease and cure panels.
	/// </summary>
	[SerializeField]
	protected PanelSizeToggle p2DiseaseToggle;
	[SerializeField]
	protected PanelSizeToggle geneticDominationToggle;
	[SerializeField]
	protected PanelSizeToggle cureP2Toggle;

	/// <summary>
	/// Per-player containers that are reused across refreshes so their lists are not rebuilt on
	/// each update. ResetGraphs sets them to null, and RecycleStatsContainer recreates them on the
	/// next update.
	/// </summary>
	private ProcessedStats p1Processed;
	private ProcessedStats p2Processed;

	/// <summary>
	/// False until DoLazyGraphInit has registered the MP_ graphs. Setup resets it so the graphs are
	/// rebuilt the next time the screen is used.
	/// </summary>
	private bool graphsInitialised;

	public override void Setup()
	{
		// Keep the graphs RESET when this screen first turns up.  This causes a slight flicker & more generation,
		//	but ensures that we don't drop out of sync with other graphs.
		graphsInitialised = false;
		ResetGraphs();
	}

	public override void Initialise()
	{
		base.Initialise();
		// Clearing onChange first drops any listeners already on these toggles, including any
		// added by base.Initialise. Afterwards each toggle calls only the multiplayer handler,
		// once per change.
		foreach (UIToggle uiToggle in toggleButtons)
		{
			uiToggle.onChange.Clear();
			EventDelegate.Add(uiToggle.onChange, new EventDelegate.Callback(this.HandleMPSeriesToggleChange));
		}
	}

	public override void SetActive(bool active)
	{
		base.SetActive(active);
		if (active)
		{
			// The graphs must be registered first, because the replayed toggles and
			// MultiPlayerGraphUpdate look graphs up by their MP_ keys.
			DoLazyGraphInit();
			// This replays each active toggle's current value through the handler, so graph
			// visibility matches the toggles that were kept from earlier visits.
			SetTogglesState(toggleButtons);
			RefreshData();
		}
	}

	/// <summary>
	/// Dropping both containers makes the next update allocate fresh lists sized to the current
	/// history.
	/// </summary>
	protected override void ResetGraphs()
	{
		graphRenderer.ResetGraphs();

		p1Processed = null;
		p2Processed = null;
	}
	
	/// <summary>
	/// Shows only the graph named by graph. The generic names used elsewhere are mapped to this
	/// screen's keys, and any other name is used as a key unchanged.
	/// </summary>
	public void SetGraphExclusive(string graph)
	{
		DoLazyGraphInit();

		// Start by turning off all the toggles.
		SetTogglesState(toggleButtons, false);

		// For example, "Disease" becomes "MP_P1_Disease", which selects diseaseToggles. A key that
		// was never registered makes the dictionary indexer throw KeyNotFoundException.
		string key = graph;
		if (graph == "Population")
		{
			key = "MP_Population";
		}
		else if (graph == "Disease")
		{
			key = "MP_P1_Disease";
		}
		else if (graph == "Cure")
		{
			key = "MP_Cure";
		}

		UIToggle[] toggles = GraphToggles[key];
		SetTogglesState(toggles, true);

		OpenAllAccordianGroups(true);
		
		RefreshData();
	}

	protected void OpenAllAccordianGroups(bool b)
	{
		populationToggle.SetOpen(b);
		diseaseToggle.SetOpen(b);
		p2DiseaseToggle.SetOpen(b);
		cureToggle.SetOpen(b);
		cureP2Toggle.SetOpen(b);
	}

	protected void DoLazyGraphInit()
	{
		// The guard makes repeated SetActive or SetGraphExclusive calls skip rebuilding. Only
		// Setup clears it.
		if (!graphsInitialised)
		{
			InitMultiPlayerGraph();

			foreach (GameObject gameObject in rootElements)
			{
				gameObject.SetActive(true);
			}
			graphsInitialised = true;
		}
	}

	protected void RefreshData()
	{
		List<Disease> playerDiseases = GetPlayerDiseases();

		// Index 0 is always the local player's disease, because GetPlayerDiseases adds it first.
		// The zombie toggles appear only when that disease is NECROA.
		bool necroa = playerDiseases[0].diseaseType == Disease.EDiseaseType.NECROA;
		zombieToggleContainer.SetActive(necroa);

		graphRenderer.RefreshData(playerDiseases, MultiPlayerGraphUpdate);
	}

	protected List<Disease> GetPlayerDiseases()
	{
		// The list always holds two entries, own disease first. Either entry may be null, and
		// MultiPlayerGraphUpdate checks for that before using them.
		List<Disease> newViewedDiseases = new List<Disease>();
		newViewedDiseases.Add(CGameManager.game.GetMyDisease());
		newViewedDiseases.Add(CGameManager.game.GetTheirDisease());

		return newViewedDiseases;
	}

	protected void InitMultiPlayerGraph()
	{
		// Replacing the dictionary discards keys from any earlier build. Every dataset name
		// registered below must match the names that MultiPlayerGraphUpdate writes to, or those
		// lookups fail.
		GraphToggles = new Dictionary<string, UIToggle[]>();

		// Graph Setup
		graphRenderer.SetLabels("Time", "");

		graphRenderer.AddGraph("MP_Population", (Graph)graphRenderer.areaGraphPrefab, new Dictionary<string, Color>() {
			{ "P1_Dead", p1DeadColor },
			{ "P1_Infected", p1InfectedColor },
			{ "Joint_Infected", jointInfectedColor },
			{ "P2_Infected", p2InfectedColor },
			{ "Healthy", healthyColor }
		});
		GraphToggles["MP_Population"] = populationToggles;

		graphRenderer.AddGraph("MP_P1_Disease", (Graph)graphRenderer.lineGraphPrefab, new Dictionary<string, Color>() {
			{ "Infectivity", infectivityColor },
			{ "Severity", severityColor },
			{ "Lethality", lethalityColor }
		});
		GraphToggles["MP_P1_Disease"] = diseaseToggles;
		
		graphRenderer.AddGraph("MP_P2_Disease", (Graph)graphRenderer.lineGraphPrefab, new Dictionary<string, Color>()
		{
			{"P2Infectivity", p2infectivityColor },
			{"P2Severity", p2severityColor },
			{"P2Lethality", p2lethalityColor }
		});
		GraphToggles["MP_P2_Disease"] = p2DiseaseToggles;

		// The genetic dominance graph reuses the infectivity and severity colours for the player
		// and enemy lines.
		graphRenderer.AddGraph("MP_GeneticDominance", (Graph)graphRenderer.lineGraphPrefab, new Dictionary<string, Color>()
		{
			{ "Player", infectivityColor },
			{ "Enemy", severityColor }
		});
		GraphToggles["MP_GeneticDominance"] = geneticDominationToggles;

		graphRenderer.AddGraph("MP_Cure", (Graph)graphRenderer.lineGraphPrefab, new Dictionary<string, Color>() {
			{ "P1_Cure_Progress", P1cureProgressColor },
			{ "P1_Cure_Requirements", P1cureRequirementColor }
		});
		GraphToggles["MP_Cure"] = cureToggles;

		// Should match to the graph prior - might be merged down simply for rendering purpose though.
		graphRenderer.AddGraph("MP_P2_Cure", (Graph)graphRenderer.lineGraphPrefab, new Dictionary<string, Color>()
		{
			{ "P2_Cure_Progress", P2cureProgressColor },
			{ "P2_Cure_Requirements", P2cureRequirementColor }
		});
		GraphToggles["MP_P2_Cure"] = cureP2Toggles;
	}

	private void HandleMPSeriesToggleChange()
	{
		// The handler reads UIToggle.current, so a caller outside an onChange event must set it
		// first, as SetTogglesState(UIToggle[]) does.
		string name = UIToggle.current.name;
		string parentName = UIToggle.current.transform.parent.name;
		// Despite its name, this is the toggle's ancestor three levels up. The disease and cure
		// groups are recognised by that ancestor's name.
		string grandparentName = UIToggle.current.transform.parent.parent.parent.name;
		bool state = UIToggle.current.value;
		
		// Population toggles are matched by their own name, or by name plus parent, and are tested
		// first. Any of them switches the whole population graph. Unmatched toggles fall through
		// and do nothing.
		if (name == "Toggle_Graph_Population_Healthy" ||
			(name == "Toggle_Graph_Population_Infected" && parentName == "01 Graph_Data_P1_Population_Infected") ||
			(name == "Toggle_Graph_Population_Infected" && parentName == "02 Graph_Data_P2_Population_Infected") ||
			(name == "Toggle_Graph_Population_Infected" && parentName == "03 Graph_Data_Joint_Infected") ||
			(name == "Toggle_Graph_Population_Dead" && parentName == "04 Graph_Data_P1_Disease_Dead") ||
			(name == "Toggle_Graph_Population_Dead" && parentName == "05 Graph_Data_P2_Disease_Dead") ||
			name == "Toggle_Graph_Population_Zombie")
		{
			this.SetWholeGraphVisible("MP_Population", state, this.populationToggles);
		}
		else if (grandparentName == "2MP_Graph_P1_Disease_Data")
		{
			this.SetWholeGraphVisible("MP_P1_Disease", state, this.diseaseToggles);
		}
		else if (grandparentName == "3MP_Graph_P2_Disease_Data")
		{
			this.SetWholeGraphVisible("MP_P2_Disease", state, this.p2DiseaseToggles);
		}
		else if (name == "Toggle_Graph_GenDom_Player")
		{
			// Genetic dominance is the only group handled per line: an unchecked toggle hides only
			// its own dataset.
			this.SetDatasetHidden("MP_GeneticDominance", "Player", !state);
		}
		else if (name == "Toggle_Graph_GenDom_Enemy")
		{
			this.SetDatasetHidden("MP_GeneticDominance", "Enemy", !state);
		}
		else if (grandparentName == "5MP_Graph_P1_Cure_Data")
		{
			this.SetWholeGraphVisible("MP_Cure", state, this.cureToggles);
		}
		else if (grandparentName == "6MP_Graph_P2_Cure_Data")
		{
			this.SetWholeGraphVisible("MP_P2_Cure", state, this.cureP2Toggles);
		}
	}

	/// <summary>
	/// Each active toggle is set as UIToggle.current in turn so the shared handler can treat it
	/// like a real click. The value is reset to null afterwards. Toggles whose object is inactive
	/// are skipped.
	/// </summary>
	private void SetTogglesState(UIToggle[] group)
	{
		foreach (UIToggle uiToggle in group)
		{
			if (uiToggle.gameObject.activeSelf)
			{
				UIToggle.current = uiToggle;
				this.HandleMPSeriesToggleChange();
				UIToggle.current = null;
			}
		}
	}
		
	protected void SetTogglesState(UIToggle[] group, bool state)
	{
		foreach (UIToggle uiToggle in group)
		{
			if (uiToggle.gameObject.activeSelf)
			{
				// Hidden is the inverse of the toggle state: turning a toggle off hides its
				// dataset.
				uiToggle.value = state;
				// The dataset keys used here are the MP_ keys registered for this screen.
				this.ToggleDataset(uiToggle.name, !state);
			}
		}
	}

	protected void ToggleDataset(string name, bool hidden)
	{
		// Only the five player-one disease and cure toggle names are mapped here. Any other name
		// leaves every dataset unchanged.
		if (name == "Toggle_Graph_Cure_Requirement")
		{
			SetDatasetHidden("MP_Cure", "P1_Cure_Requirements", hidden);
		}
		else if (name == "Toggle_Graph_Cure_Research")
		{
			SetDatasetHidden("MP_Cure", "P1_Cure_Progress", hidden);
		}
		else if(name == "Toggle_Graph_Infectivity")
		{
			SetDatasetHidden("MP_P1_Disease", "Infectivity", hidden);
		}
		else if (name == "Toggle_Graph_Severity")
		{
			SetDatasetHidden("MP_P1_Disease", "Severity", hidden);
		}
		else if (name == "Toggle_Graph_Lethality")
		{
			SetDatasetHidden("MP_P1_Disease", "Lethality", hidden);
		}
	}

	private void MultiPlayerGraphUpdate(List<Disease> diseases, GameObject insufficientData, List<UILabel> xAxisLabels, List<UILabel> fixedXAxisLabels, GraphRenderer context)
	{
		// If the game is missing or either disease is null, the insufficient-data panel stays
		// visible and the graphs keep their previous data.
		bool hasData = CGameManager.game != null && diseases.Count >= 2 && diseases[0] != null && diseases[1] != null;
		insufficientData.SetActive(!hasData);
		if (!hasData)
		{
			return;
		}

		Disease p1Disease = diseases[0];
		Disease p2Disease = diseases[1];
		List<GameStats> p1History = CGameManager.game.GetHistory(p1Disease);
		List<GameStats> p2History = CGameManager.game.GetHistory(p2Disease);

		// Both cure graphs share one scale, so find the largest value across both players.
		float maxRequirements = 0f;
		for (int i = 0; i < p1History.Count; i++)
		{
			if (i == 0 || p1History[i].cureRequirements > maxRequirements)
			{
				maxRequirements = p1History[i].cureRequirements;
			}
			if (p1History[i].cureProgress > maxRequirements)
			{
				maxRequirements = p1History[i].cureProgress;
			}
		}
		for (int i = 0; i < p2History.Count; i++)
		{
			if (p2History[i].cureRequirements > maxRequirements)
			{
				maxRequirements = p2History[i].cureRequirements;
			}
			if (p2History[i].cureProgress > maxRequirements)
			{
				maxRequirements = p2History[i].cureProgress;
			}
		}
		// The floor of 1 keeps the divisor in ProcessStats at least 1 when both histories are
		// empty or every value is at or below 1.
		maxRequirements = Mathf.Max(maxRequirements, 1f);

		// Each container grows to its own history length before ProcessStats writes to it by
		// index.
		RecycleStatsContainer(ref p1Processed, p1History.Count);
		ProcessStats(ref p1Processed, p1History, maxRequirements);
		RecycleStatsContainer(ref p2Processed, p2History.Count);
		ProcessStats(ref p2Processed, p2History, maxRequirements);

		float[] p1Infected = p1Processed.infected.ToArray();
		float[] p2Infected = p2Processed.infected.ToArray();
		float[] jointInfected = p1Processed.shared.ToArray();
		float[] p1Dead = p1Processed.dead.ToArray();

		// The X values of every population series come from player one's turns, except
		// P2_Infected, which uses player two's.
		Graph populationGraph = graphRenderer.Graphs["MP_Population"];
		populationGraph.Datasets["Healthy"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["Healthy"].YData = p1Processed.healthy.ToArray();
		populationGraph.Datasets["P2_Infected"].XData = p2Processed.scale.ToArray();
		populationGraph.Datasets["P2_Infected"].YData = p2Infected;
		populationGraph.Datasets["Joint_Infected"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["Joint_Infected"].YData = jointInfected;
		populationGraph.Datasets["P1_Infected"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["P1_Infected"].YData = p1Infected;
		populationGraph.Datasets["P1_Dead"].XData = p1Processed.scale.ToArray();
		populationGraph.Datasets["P1_Dead"].YData = p1Dead;
		populationGraph.Valid = populationGraph.Refresh();

		Graph p1DiseaseGraph = graphRenderer.Graphs["MP_P1_Disease"];
		p1DiseaseGraph.Datasets["Infectivity"].XData = p1Processed.scale.ToArray();
		p1DiseaseGraph.Datasets["Infectivity"].YData = p1Processed.infectivity.ToArray();
		p1DiseaseGraph.Datasets["Severity"].XData = p1Processed.scale.ToArray();
		p1DiseaseGraph.Datasets["Severity"].YData = p1Processed.severity.ToArray();
		p1DiseaseGraph.Datasets["Lethality"].XData = p1Processed.scale.ToArray();
		p1DiseaseGraph.Datasets["Lethality"].YData = p1Processed.lethality.ToArray();

		Graph p2DiseaseGraph = graphRenderer.Graphs["MP_P2_Disease"];
		p2DiseaseGraph.Datasets["P2Infectivity"].XData = p2Processed.scale.ToArray();
		p2DiseaseGraph.Datasets["P2Infectivity"].YData = p2Processed.infectivity.ToArray();
		p2DiseaseGraph.Datasets["P2Severity"].XData = p2Processed.scale.ToArray();
		p2DiseaseGraph.Datasets["P2Severity"].YData = p2Processed.severity.ToArray();
		p2DiseaseGraph.Datasets["P2Lethality"].XData = p2Processed.scale.ToArray();
		p2DiseaseGraph.Datasets["P2Lethality"].YData = p2Processed.lethality.ToArray();

		// Combining the Y ranges of all six disease datasets gives both disease graphs the same
		// vertical scale. This is applied before either graph refreshes.
		Dataseries.DataRange diseaseRange = new Dataseries.DataRange();
		foreach (KeyValuePair<string, Dataseries> dataset in p1DiseaseGraph.Datasets)
		{
			diseaseRange.Include(dataset.Value.YRange);
		}
		foreach (KeyValuePair<string, Dataseries> dataset in p2DiseaseGraph.Datasets)
		{
			diseaseRange.Include(dataset.Value.YRange);
		}
		((LineGraph)p1DiseaseGraph).yRange = diseaseRange;
		((LineGraph)p2DiseaseGraph).yRange = diseaseRange;
		p1DiseaseGraph.Valid = p1DiseaseGraph.Refresh();
		p2DiseaseGraph.Valid = p2DiseaseGraph.Refresh();

		Graph dominanceGraph = graphRenderer.Graphs["MP_GeneticDominance"];
		dominanceGraph.Datasets["Player"].XData = p1Processed.scale.ToArray();
		dominanceGraph.Datasets["Player"].YData = p1Processed.geneticDomination.ToArray();
		dominanceGraph.Datasets["Enemy"].XData = p2Processed.scale.ToArray();
		dominanceGraph.Datasets["Enemy"].YData = p2Processed.geneticDomination.ToArray();
		dominanceGraph.Valid = dominanceGraph.Refresh();

		Graph p1CureGraph = graphRenderer.Graphs["MP_Cure"];
		p1CureGraph.Datasets["P1_Cure_Progress"].XData = p1Processed.scale.ToArray();
		p1CureGraph.Datasets["P1_Cure_Progress"].YData = p1Processed.cureProgressValues.ToArray();
		p1CureGraph.Datasets["P1_Cure_Requirements"].XData = p1Processed.scale.ToArray();
		p1CureGraph.Datasets["P1_Cure_Requirements"].YData = p1Processed.cureRequirements.ToArray();

		Graph p2CureGraph = graphRenderer.Graphs["MP_P2_Cure"];
		p2CureGraph.Datasets["P2_Cure_Progress"].XData = p2Processed.scale.ToArray();
		p2CureGraph.Datasets["P2_Cure_Progress"].YData = p2Processed.cureProgressValues.ToArray();
		p2CureGraph.Datasets["P2_Cure_Requirements"].XData = p2Processed.scale.ToArray();
		p2CureGraph.Datasets["P2_Cure_Requirements"].YData = p2Processed.cureRequirements.ToArray();

		// This works like the disease range: both cure graphs share one Y range, on top of the
		// shared maxRequirements scaling.
		Dataseries.DataRange cureRange = new Dataseries.DataRange();
		foreach (KeyValuePair<string, Dataseries> dataset in p1CureGraph.Datasets)
		{
			cureRange.Include(dataset.Value.YRange);
		}
		foreach (KeyValuePair<string, Dataseries> dataset in p2CureGraph.Datasets)
		{
			cureRange.Include(dataset.Value.YRange);
		}
		((LineGraph)p1CureGraph).yRange = cureRange;
		((LineGraph)p2CureGraph).yRange = cureRange;
		p1CureGraph.Valid = p1CureGraph.Refresh();
		p2CureGraph.Valid = p2CureGraph.Refresh();

		// Axis labels follow player one's history only and are left as they are while it is
		// empty.
		if (p1History.Count > 0)
		{
			int lastTurn = p1History[p1History.Count - 1].turn;
			int firstTurn = p1History[0].turn;
			UpdateAxisLabels(firstTurn, lastTurn, xAxisLabels, fixedXAxisLabels);
		}
	}

	/// <summary>
	/// The lists only grow and are never shortened here. Each pad step appends one zero to every
	/// list, so all the lists stay the same length as scale.
	/// </summary>
	private void RecycleStatsContainer(ref ProcessedStats result, int toSize)
	{
		if (result == null)
		{
			result = new ProcessedStats();
		}

		while (result.scale.Count < toSize)
		{
			result.scale.Add(0f);
			result.cureProgressFullValues.Add(0f);
			result.cureProgressValues.Add(0f);
			result.cureRequirements.Add(0f);
			result.cureRequirementsFullValues.Add(0f);
			result.dead.Add(0f);
			result.healthy.Add(0f);
			result.infected.Add(0f);
			result.infectivity.Add(0f);
			result.lethality.Add(0f);
			result.severity.Add(0f);
			result.zombie.Add(0f);
			result.geneticDomination.Add(0f);
			result.shared.Add(0f);
		}
	}

	private void ProcessStats(ref ProcessedStats result, List<GameStats> stats, float maxRequirements)
	{
		// With an empty history the container is left as it is.
		if (stats.Count == 0)
		{
			return;
		}

		for (int i = 0; i < stats.Count; i++)
		{
			// The cast requires every history entry to be an MPGameStats, or it throws
			// InvalidCastException.
			MPGameStats turnStats = (MPGameStats)stats[i];
			result.scale[i] = turnStats.turn;
			// Infectivity, severity and lethality are clamped to the range 0 to 200.
			result.infectivity[i] = Mathf.Clamp(turnStats.infectiousness, 0, 200);
			result.severity[i] = Mathf.Clamp(turnStats.severity, 0, 200);
			result.lethality[i] = Mathf.Clamp(turnStats.lethality, 0, 200);
			// Progress is stored as a floored percentage of the shared maximum. For example,
			// progress 37.5 with a maximum of 150 gives floor(100*37.5/150) = 25. The full values
			// keep the unscaled floored amount.
			result.cureProgressValues[i] = Mathf.FloorToInt(100f * turnStats.cureProgress / maxRequirements);
			result.cureProgressFullValues[i] = Mathf.FloorToInt(turnStats.cureProgress);
			result.cureRequirements[i] = Mathf.Floor(100f * turnStats.cureRequirements / maxRequirements);
			result.cureRequirementsFullValues[i] = Mathf.Floor(turnStats.cureRequirements);
			result.geneticDomination[i] = (float)turnStats.geneticDomination;

			// The healthy, infected, dead and shared values come from a multiplayer Population
			// built from the same turn's stats.
			Population population = new Population(turnStats, Population.Type.Multiplayer);
			result.healthy[i] = population.Fudged[Population.Demographic.Healthy];
			result.infected[i] = population.Fudged[Population.Demographic.Infected];
			result.dead[i] = population.Fudged[Population.Demographic.Dead];
			result.shared[i] = population.Fudged[Population.Demographic.Shared];
		}
	}

	private void UpdateAxisLabels(int rangeStart, int rangeEnd, List<UILabel> xAxisLabels, List<UILabel> fixedXAxisLabels)
	{
		foreach (UILabel label in xAxisLabels)
		{
			UnityEngine.Object.Destroy(label);
		}

		// The fixed labels are spread evenly across the range. For example, with 5 labels and
		// turns 1 to 41, step is 0.25 and range is 40, so the labels read 1, 11, 21, 31 and 41.
		float step = 1f / (fixedXAxisLabels.Count - 1);
		int range = rangeEnd - rangeStart;

		// The end labels appear only when the range is more than 1. The inner labels need range+1
		// to be at least the label count, which is range 4 or more for five labels.
		fixedXAxisLabels[0].gameObject.SetActive(range > 1);
		fixedXAxisLabels[fixedXAxisLabels.Count - 1].gameObject.SetActive(range > 1);
		for (int i = 1; i < fixedXAxisLabels.Count - 1; i++)
		{
			fixedXAxisLabels[i].gameObject.SetActive(range + 1 >= fixedXAxisLabels.Count);
		}

		for (int i = 0; i < fixedXAxisLabels.Count; i++)
		{
			// Label text depends only on the span and always starts at 1. rangeStart affects only
			// the span.
			fixedXAxisLabels[i].text = Mathf.FloorToInt(i * step * range + 1f).ToString();
		}
	}
}
