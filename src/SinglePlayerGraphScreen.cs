/*
 * Builds and fills the single-player statistics graphs, choosing between a cure layout
 * (population, lockdown, vaccine, disease, authority) and a default layout (population, ape
 * population, cure, disease) from isCure. Activation lazily registers the graphs once, then
 * RefreshData hands the local player's disease to the renderer with SinglePlayerGraphUpdate as the
 * callback that turns the game history into plotted series. UI toggles map onto dataset visibility
 * through ToggleDataset, and GraphToggles links each registered graph name to its toggle group.
 */
using System.Collections.Generic;
using UnityEngine;

public class SinglePlayerGraphScreen : BaseGraphScreen
{
	[HeaderAttribute("Ape-specific Toggles")]
	[SerializeField]
	protected UIToggle[] apePopulationToggles;
	[SerializeField]
	protected GameObject apeToggleContainer;
	[SerializeField]
	protected PanelSizeToggle apePopulationToggle;
	[HeaderAttribute("Cure--specific Toggles")]
	[SerializeField]
	protected UIToggle[] authorityToggles;
	[SerializeField]
	protected UIToggle[] lockdownToggles;
	[SerializeField]
	protected PanelSizeToggle lockdownGroupToggle;
	[SerializeField]
	protected PanelSizeToggle authorityGroupToggle;
	/// <summary>
	/// Set to false by Setup so the next activation rebuilds the graphs; set to true by
	/// DoLazyGraphInit once the graphs exist.
	/// </summary>
	protected bool showPopulation;
	protected bool showApePopulation;
	protected bool graphsInitialised;
	/// <summary>
	/// Selects which graph set, dataset names and toggle mappings every method below uses.
	/// </summary>
	public bool isCure;

	public override void Setup()
	{
		// Clearing the flag before the reset makes the next DoLazyGraphInit register the graphs
		// again on the emptied renderer.
		graphsInitialised = false;
		ResetGraphs();
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			// The graphs must be registered before RefreshData, because the renderer's update
			// callback writes into graphs by name.
			DoLazyGraphInit();
			RefreshData();
		}
	}

	protected override void ResetGraphs()
	{
		graphRenderer.ResetGraphs();
	}

	/// <summary>
	/// Shows only the named graph: all toggles are switched off, that graph's group on, and the
	/// group panels opened. The graph must be a key registered for the current mode, or the
	/// GraphToggles lookup throws.
	/// </summary>
	public virtual void SetGraphExclusive(string graph)
	{
		DoLazyGraphInit();
		SetTogglesState(toggleButtons, state: false);
		SetTogglesState(GraphToggles[graph], state: true);
		apePopulationToggle.SetOpen(state: true);
		populationToggle.SetOpen(state: true);
		diseaseToggle.SetOpen(state: true);
		cureToggle.SetOpen(state: true);
		if ((bool)lockdownGroupToggle)
		{
			lockdownGroupToggle.SetOpen(state: true);
		}
		if ((bool)authorityGroupToggle)
		{
			authorityGroupToggle.SetOpen(state: true);
		}
		SetWholeGraphVisible("Population", graph == "Population", populationToggles);
		SetWholeGraphVisible("Lockdown", graph == "Lockdown", lockdownToggles);
		RefreshData();
	}

	public void OnGraphToggle()
	{
		// The toggle's value means visible, so its inverse is passed as the hidden flag.
		ToggleDataset(UIToggle.current.name, !UIToggle.current.value);
	}

	/// <summary>
	/// The human and ape population graphs are mutually exclusive: turning one on hides the other.
	/// In cure mode, showing population also hides lockdown.
	/// </summary>
	public void TogglePopulation()
	{
		bool value = UIToggle.current.value;
		SetWholeGraphVisible("Population", value, populationToggles);
		SetWholeGraphVisible("Ape Population", !value, apePopulationToggles);
		if (isCure)
		{
			if (value)
			{
				SetWholeGraphVisible("Lockdown", !value, lockdownToggles);
			}
		}
	}

	public void ToggleLockdownPopulation()
	{
		// Lockdown only exists in the cure layout, so this does nothing otherwise; showing
		// lockdown hides both population graphs.
		if (isCure)
		{
			bool value = UIToggle.current.value;
			if (value)
			{
				SetWholeGraphVisible("Population", !value, populationToggles);
				SetWholeGraphVisible("Ape Population", !value, apePopulationToggles);
			}
			SetWholeGraphVisible("Lockdown", value, lockdownToggles);
		}
	}

	public void ToggleApePopulation()
	{
		bool value = UIToggle.current.value;
		SetWholeGraphVisible("Ape Population", value, apePopulationToggles);
		SetWholeGraphVisible("Population", !value, populationToggles);
	}

	public void ToggleDisease()
	{
		SetTogglesState(diseaseToggles, UIToggle.current.value);
	}

	public void ToggleCure()
	{
		SetTogglesState(cureToggles, UIToggle.current.value);
	}

	public void ToggleAuthority()
	{
		SetTogglesState(authorityToggles, UIToggle.current.value);
	}

	protected virtual void DoLazyGraphInit()
	{
		if (!graphsInitialised)
		{
			InitSinglePlayerGraphs();
			GameObject[] elements = rootElements;
			foreach (GameObject gameObject in elements)
			{
				// Root elements are shown only outside multiplayer games.
				gameObject.SetActive(!CGameManager.IsMultiplayerGame);
			}
			graphsInitialised = true;
		}
	}

	protected virtual void RefreshData()
	{
		Disease diseaseInPlay = CGameManager.localPlayerInfo.disease;
		// The zombie toggles appear only for the NECROA type and the ape controls only for
		// SIMIAN_FLU; the renderer receives a one-element list, which SinglePlayerGraphUpdate
		// reads as diseases[0].
		bool isSimian = diseaseInPlay.diseaseType == Disease.EDiseaseType.SIMIAN_FLU;
		bool isNecroa = diseaseInPlay.diseaseType == Disease.EDiseaseType.NECROA;
		zombieToggleContainer.SetActive(isNecroa);
		apeToggleContainer.SetActive(isSimian);
		apePopulationToggle.gameObject.SetActive(isSimian);
		apePopulationToggle.SetOpen(isSimian);
		graphRenderer.RefreshData(new List<Disease>
		{
			diseaseInPlay
		}, SinglePlayerGraphUpdate);
	}

	protected void InitSinglePlayerGraphs()
	{
		// The dictionary is rebuilt on each init, so only the current mode's graph names are valid
		// keys afterwards.
		GraphToggles = new Dictionary<string, UIToggle[]>();
		graphRenderer.SetLabels("Time", "");
		if (isCure)
		{
			graphRenderer.AddGraph("Population", graphRenderer.areaGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Recovered",
					recoveredColor
				},
				{
					"Dead",
					deadColor
				},
				{
					"Infected",
					infectedColor
				},
				{
					"Healthy",
					healthyColor
				},
				{
					"No Intel",
					noIntelColor
				}
			});
			GraphToggles["Population"] = populationToggles;
			graphRenderer.AddGraph("Lockdown", graphRenderer.areaGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Free Population",
					freePopulationColor
				},
				{
					"Lockdown Population",
					lockdownPopulationColor
				}
			});
			GraphToggles["Lockdown"] = lockdownToggles;
			// Vaccine and Disease are pinned to a 0–100 range, matching the percentage scaling in
			// SinglePlayerGraphUpdate.
			graphRenderer.AddGraph("Vaccine", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Research",
					P1cureProgressColor
				},
				{
					"Production",
					P1cureRequirementColor
				}
			}, new Vector2(0f, 100f));
			GraphToggles["Vaccine"] = cureToggles;
			graphRenderer.AddGraph("Disease", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Non-compliance",
					nonComplianceColor
				},
				{
					"Mortality Rate",
					mortalityRateColor
				},
				{
					"Infection Rate",
					infectionRateColor
				}
			}, new Vector2(0f, 100f));
			GraphToggles["Disease"] = diseaseToggles;
			graphRenderer.AddGraph("Authority", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Authority",
					authorityColor
				}
			});
			GraphToggles["Authority"] = authorityToggles;
		}
		else
		{
			graphRenderer.AddGraph("Population", graphRenderer.areaGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Dead",
					deadColor
				},
				{
					"Zombies",
					zombieColor
				},
				{
					"Infected",
					infectedColor
				},
				{
					"Healthy",
					healthyColor
				}
			});
			GraphToggles["Population"] = populationToggles;
			graphRenderer.AddGraph("Ape Population", graphRenderer.areaGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Dead",
					deadApeColor
				},
				{
					"Intelligent",
					infectedApeColor
				},
				{
					"Wild",
					healthyApeColor
				}
			});
			GraphToggles["Ape Population"] = apePopulationToggles;
			graphRenderer.AddGraph("Cure", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Cure Progress",
					P1cureProgressColor
				},
				{
					"Cure Requirements",
					P1cureRequirementColor
				}
			});
			GraphToggles["Cure"] = cureToggles;
			graphRenderer.AddGraph("Disease", graphRenderer.lineGraphPrefab, new Dictionary<string, Color>
			{
				{
					"Lethality",
					lethalityColor
				},
				{
					"Severity",
					severityColor
				},
				{
					"Infectivity",
					infectivityColor
				}
			});
			GraphToggles["Disease"] = diseaseToggles;
		}
	}

	/// <summary>
	/// Toggles whose GameObject is inactive are left unchanged, so hidden controls keep their
	/// dataset state.
	/// </summary>
	protected void SetTogglesState(UIToggle[] group, bool state)
	{
		UIToggle[] toggles = group;
		foreach (UIToggle toggle in toggles)
		{
			if (toggle.gameObject.activeSelf)
			{
				toggle.value = state;
				ToggleDataset(toggle.name, !state);
			}
		}
	}

	/// <summary>
	/// Maps a toggle's GameObject name to a graph and dataset for the current mode; names with no
	/// match are ignored.
	/// </summary>
	protected void ToggleDataset(string name, bool hidden)
	{
		if (isCure)
		{
			if (name == "Toggle_Graph_Cure_Research")
			{
				SetDatasetHidden("Vaccine", "Research", hidden);
				return;
			}
			if (name == "Toggle_Graph_Cure_Production")
			{
				SetDatasetHidden("Vaccine", "Production", hidden);
				return;
			}
			if (name == "Toggle_Graph_InfectionRate")
			{
				SetDatasetHidden("Disease", "Infection Rate", hidden);
				return;
			}
			if (name == "Toggle_Graph_MortalityRate")
			{
				SetDatasetHidden("Disease", "Mortality Rate", hidden);
				return;
			}
			if (name == "Toggle_Graph_ComplianceRisk")
			{
				SetDatasetHidden("Disease", "Non-compliance", hidden);
				return;
			}
			if (name == "Toggle_Graph_Authority")
			{
				SetDatasetHidden("Authority", "Authority", hidden);
				return;
			}
		}
		else
		{
			if (name == "Toggle_Graph_Cure_Requirement")
			{
				SetDatasetHidden("Cure", "Cure Requirements", hidden);
				return;
			}
			if (name == "Toggle_Graph_Cure_Research")
			{
				SetDatasetHidden("Cure", "Cure Progress", hidden);
				return;
			}
			if (name == "Toggle_Graph_Infectivity")
			{
				SetDatasetHidden("Disease", "Infectivity", hidden);
				return;
			}
			if (name == "Toggle_Graph_Severity")
			{
				SetDatasetHidden("Disease", "Severity", hidden);
				return;
			}
			if (name == "Toggle_Graph_Lethality")
			{
				SetDatasetHidden("Disease", "Lethality", hidden);
				return;
			}
		}
	}

	/// <summary>
	/// Converts the disease's turn history into series arrays and pushes them to the renderer, then
	/// shows the insufficient-data object when no graph is valid.
	/// </summary>
	protected void SinglePlayerGraphUpdate(List<Disease> diseases, GameObject insufficientData, List<UILabel> xAxisLabels, List<UILabel> fixedXAxisLabels, GraphRenderer context)
	{
		Disease disease = diseases[0];
		if (CGameManager.game == null || disease == null)
		{
			// With no game or no disease the insufficient-data object is shown, whereas an empty
			// history returns below without changing it.
			insufficientData.SetActive(true);
			return;
		}
		List<GameStats> history = CGameManager.game.GetHistory(disease);
		if (history.Count == 0)
		{
			return;
		}
		float[] turns = new float[history.Count];
		float[] infectivity = new float[history.Count];
		float[] severity = new float[history.Count];
		float[] lethality = new float[history.Count];
		float[] cureProgress = new float[history.Count];
		float[] cureRequirement = new float[history.Count];
		float[] authority = new float[history.Count];
		float[][] population;
		float[][] lockdown;
		if (isCure)
		{
			// The cure layout needs five population series (the fifth is NoIntel) and two lockdown
			// series; otherwise lockdown stays null and is only read inside isCure branches.
			population = new float[5][];
			lockdown = new float[2][];
			for (int i = 0; i < lockdown.Length; i++)
			{
				lockdown[i] = new float[history.Count];
			}
		}
		else
		{
			population = new float[4][];
			lockdown = null;
		}
		float[][] apePopulation = new float[3][];
		for (int j = 0; j < population.Length; j++)
		{
			population[j] = new float[history.Count];
		}
		for (int k = 0; k < apePopulation.Length; k++)
		{
			apePopulation[k] = new float[history.Count];
		}
		// maxCure is the largest cure requirement or progress across the history, floored at 1 to
		// avoid dividing by zero. Example: requirements 50 and 80, progress 40 and 90 give 90, so
		// progress 45 plots as floor(100*45/90) = 50.
		float maxCure = 0f;
		for (int l = 0; l < history.Count; l++)
		{
			if (l == 0 || history[l].cureRequirements > maxCure)
			{
				maxCure = history[l].cureRequirements;
			}
			if (history[l].cureProgress > maxCure)
			{
				maxCure = history[l].cureProgress;
			}
		}
		maxCure = Mathf.Max(maxCure, 1f);
		foreach (UILabel xAxisLabel in xAxisLabels)
		{
			Object.Destroy(xAxisLabel);
		}
		// Fixed labels are spread evenly over the turn span and numbered from 1. Example: five
		// labels and a span of 20 turns give a step of 0.25 and texts 1, 6, 11, 16, 21. The end
		// labels show only when the span exceeds 1, the middle ones only when span + 1 is at least
		// the label count.
		float labelStep = 1f / (float)(fixedXAxisLabels.Count - 1);
		int turnSpan = history[history.Count - 1].turn - history[0].turn;
		fixedXAxisLabels[0].gameObject.SetActive(turnSpan > 1);
		fixedXAxisLabels[fixedXAxisLabels.Count - 1].gameObject.SetActive(turnSpan > 1);
		for (int m = 1; m < fixedXAxisLabels.Count - 1; m++)
		{
			fixedXAxisLabels[m].gameObject.SetActive(turnSpan + 1 >= fixedXAxisLabels.Count);
		}
		for (int n = 0; n < fixedXAxisLabels.Count; n++)
		{
			fixedXAxisLabels[n].text = Mathf.FloorToInt((float)n * labelStep * (float)turnSpan + 1f).ToString();
		}
		for (int index = 0; index < history.Count; index++)
		{
			GameStats gameStats = history[index];
			turns[index] = gameStats.turn;
			// Disease stats are clamped to 0–200 before plotting.
			infectivity[index] = Mathf.Clamp(gameStats.infectiousness, 0, 200);
			severity[index] = Mathf.Clamp(gameStats.severity, 0, 200);
			lethality[index] = Mathf.Clamp(gameStats.lethality, 0, 200);
			Population diseasePopulation;
			if (isCure)
			{
				// Cure-mode stats are multiplied by 100, so 0.35 plots as 35 on the 0–100 axis.
				authority[index] = gameStats.authority * 100f;
				cureProgress[index] = gameStats.vaccineResearch * 100f;
				cureRequirement[index] = gameStats.vaccineProduction * 100f;
				Population lockdownPopulation = new Population(gameStats, Population.Type.Lockdown);
				lockdown[0][index] = (float)lockdownPopulation.Fudged[Population.Demographic.NoLockdown];
				lockdown[1][index] = (float)lockdownPopulation.Fudged[Population.Demographic.Lockdown];
				diseasePopulation = new Population(gameStats, Population.Type.Cure);
			}
			else
			{
				cureProgress[index] = Mathf.FloorToInt(100f * gameStats.cureProgress / maxCure);
				cureRequirement[index] = Mathf.Floor(100f * gameStats.cureRequirements / maxCure);
				diseasePopulation = new Population(gameStats, Population.Type.Necroa);
			}
			// Ape figures are computed for every disease, but only SIMIAN_FLU updates the Ape
			// Population graph below.
			Population simianPopulation = new Population(gameStats, Population.Type.Simian);
			population[0][index] = (float)diseasePopulation.Fudged[Population.Demographic.Healthy];
			population[1][index] = (float)diseasePopulation.Fudged[Population.Demographic.Infected];
			population[2][index] = (float)diseasePopulation.Fudged[Population.Demographic.Zombie];
			population[3][index] = (float)diseasePopulation.Fudged[Population.Demographic.Dead];
			if (isCure)
			{
				population[4][index] = (float)diseasePopulation.Fudged[Population.Demographic.NoIntel];
			}
			apePopulation[0][index] = (float)simianPopulation.Fudged[Population.Demographic.ApeWild];
			apePopulation[1][index] = (float)simianPopulation.Fudged[Population.Demographic.ApeIntelligent];
			apePopulation[2][index] = (float)simianPopulation.Fudged[Population.Demographic.ApeDead];
		}
		if (disease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
		{
			context.UpdateGraph("Ape Population", turns, new Dictionary<string, float[]>
			{
				{
					"Wild",
					apePopulation[0]
				},
				{
					"Intelligent",
					apePopulation[1]
				},
				{
					"Dead",
					apePopulation[2]
				}
			});
		}
		if (isCure)
		{
			// In the cure layout the third population series, taken from the Zombie demographic,
			// is plotted as Recovered.
			context.UpdateGraph("Population", turns, new Dictionary<string, float[]>
			{
				{
					"Healthy",
					population[0]
				},
				{
					"Infected",
					population[1]
				},
				{
					"Recovered",
					population[2]
				},
				{
					"Dead",
					population[3]
				},
				{
					"No Intel",
					population[4]
				}
			});
			context.UpdateGraph("Lockdown", turns, new Dictionary<string, float[]>
			{
				{
					"Free Population",
					lockdown[0]
				},
				{
					"Lockdown Population",
					lockdown[1]
				}
			});
			context.UpdateGraph("Vaccine", turns, new Dictionary<string, float[]>
			{
				{
					"Research",
					cureProgress
				},
				{
					"Production",
					cureRequirement
				}
			});
			context.UpdateGraph("Authority", turns, new Dictionary<string, float[]>
			{
				{
					"Authority",
					authority
				}
			});
			// The cure Disease graph reuses the clamped series: severity feeds Mortality Rate and
			// lethality feeds Non-compliance.
			context.UpdateGraph("Disease", turns, new Dictionary<string, float[]>
			{
				{
					"Mortality Rate",
					severity
				},
				{
					"Non-compliance",
					lethality
				},
				{
					"Infection Rate",
					infectivity
				}
			});
		}
		else
		{
			context.UpdateGraph("Population", turns, new Dictionary<string, float[]>
			{
				{
					"Healthy",
					population[0]
				},
				{
					"Infected",
					population[1]
				},
				{
					"Zombies",
					population[2]
				},
				{
					"Dead",
					population[3]
				}
			});
			context.UpdateGraph("Cure", turns, new Dictionary<string, float[]>
			{
				{
					"Cure Progress",
					cureProgress
				},
				{
					"Cure Requirements",
					cureRequirement
				}
			});
			context.UpdateGraph("Disease", turns, new Dictionary<string, float[]>
			{
				{
					"Severity",
					severity
				},
				{
					"Lethality",
					lethality
				},
				{
					"Infectivity",
					infectivity
				}
			});
		}
		bool anyValid = false;
		// The insufficient-data object is hidden as soon as any registered graph reports Valid.
		foreach (Graph value in context.Graphs.Values)
		{
			anyValid = anyValid || value.Valid;
		}
		insufficientData.SetActive(!anyValid);
	}
}
