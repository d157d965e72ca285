/*
 * Plots the disease's per-turn history as a three-line graph. Initialise registers the series
 * names once; cure mode uses different names and passes a 0 to 100 range. Refresh reads the
 * history for the screen's disease, splits it into parallel per-turn arrays and hands them to the
 * graph under the same names.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A menu sub-screen which compiles some data on
/// a disease and its progress during the game.
/// </summary>
public class CDiseaseGraphSubScreen : IGameSubScreen
{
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

	Graph diseaseGraph;

	public bool isCure = false;

	public override void Initialise()
	{
		base.Initialise();
		if (isCure){
			diseaseGraph = graphRenderer.AddGraph ("Disease", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>(){
					{"Non-compliance", lethalityGraphColour},
					{"Mortality Rate", severityGraphColour},
					{"Infection Rate", infectGraphColour}

				}, new Vector2(0f,100f)
			);
		}else{
			diseaseGraph = graphRenderer.AddGraph ("Disease", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>(){
					{"Lethality", lethalityGraphColour},
					{"Severity", severityGraphColour},
					{"Infectivity", infectGraphColour}
				}
			);
		}

		graphRenderer.SetLabels (
			CLocalisationManager.GetText("DAYS", CLocalisationManager.ETextType.EAllText),
			CLocalisationManager.GetText("IG_Effect", CLocalisationManager.ETextType.EAllText)
		);
	}

	public override void Refresh ()
	{
		base.Refresh ();
		// gameScreen must be a CDiseaseScreen; with any other type the as-cast yields null and
		// reading disease throws.
		Disease d = (gameScreen as CDiseaseScreen).disease;
		if (d != null)
		{
			List<GameStats> stats = CGameManager.game.GetHistory (d);

			float[] turns = new float[stats.Count];
			float[] infect = new float[stats.Count];
			float[] severity = new float[stats.Count];
			float[] lethality = new float[stats.Count];
			// Index i of every array refers to the same history entry, so turn i lines up with its
			// three stats.
			for (int i = 0; i < stats.Count; i ++)
			{
				GameStats s = stats [i];
				turns[i] = s.turn;

				infect  [i] = s.infectiousness;
				severity[i] = s.severity;
				lethality[i] = s.lethality;
			}

			// Keys must match the names registered in Initialise. In cure mode severity is drawn
			// as Mortality Rate and lethality as Non-compliance.
			if (isCure){
				diseaseGraph.UpdateDatasets (turns, new Dictionary<string, float[]> {
						{"Mortality Rate", severity},
						{"Non-compliance", lethality},
						{"Infection Rate", infect},
					}
				);
			}else{
				diseaseGraph.UpdateDatasets (turns, new Dictionary<string, float[]> {
						{"Infectivity", infect},
						{"Severity", severity},
						{"Lethality", lethality},
					}
				);
			}

		}

	}
}
