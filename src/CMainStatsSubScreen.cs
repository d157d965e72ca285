/*
 * Shows lifetime statistics for the local player as label/value rows in a scrolling table, with
 * four toggles choosing single-player, versus, co-op or combined global figures. Initialise must
 * run first: it builds a fixed pool of row objects, loads the country and per-mode gene text
 * tables, and wires the toggles and tab inputs to SetCategory. SetCategory picks a category from
 * the active toggle and calls one Show method. Each Show method fills rows from index 0 upward,
 * finds favourites by scanning PlayerStats int fields through reflection, then hides every pooled
 * row past the last one it wrote. Text lookups go through GetStringFromTxtFile, and numbers go
 * through the two formatting helpers.
 */
using UnityEngine;
using System;

public class CMainStatsSubScreen : CMainSubScreen
{
	[Header("Toggles")]
	public UIToggle toggleSP;
	public UIToggle toggleVS;
	public UIToggle toggleCoop;
	public UIToggle toggleGlobal;
	public UISprite toggleBG;

	[Header("Stats Objects")]
	public CStatsObject statsTemplate;
	public CStatsObject statsTemplateCTW;
	public UITable statsTable;
	public UIScrollBar scrollBar;

	/// <summary>
	/// Pooled row objects created once in Initialise and reused by every category; rows are shown
	/// or hidden rather than created or destroyed.
	/// </summary>
	private CStatsObject[] statsObjects;
	/// <summary>
	/// Country text table as lines, searched by GetStringFromTxtFile using the suffix of a
	/// start-country field name as the id.
	/// </summary>
	private string[] countryTxtLines;
	/// <summary>
	/// Gene text tables, one per mode, because each mode reads its own gene file and gene ids are
	/// looked up in the table for the mode they came from.
	/// </summary>
	private string[] geneTxtLinesSP;
	private string[] geneTxtLinesVS;
	private string[] geneTxtLinesCoop;
	/// <summary>
	/// Size of the row pool. It must cover the longest category: single-player writes 17 rows and
	/// would index past the array with fewer.
	/// </summary>
	public int maxStatsObjects=20;
	/// <summary>
	/// Resolved lazily in SetCategory and then kept for the life of this object.
	/// </summary>
	private IPlayerInfo player;

	/// <summary>
	/// Sets up everything the Show methods index into, so nothing else in the class works before
	/// this has run.
	/// </summary>
	public override void Initialise()
	{
		base.Initialise ();
		// All four toggles share one handler, which reads UIToggle.current or the toggle states to
		// work out which category was chosen.
		EventDelegate.Set(toggleSP.onChange, SetCategory);
		EventDelegate.Set(toggleVS.onChange, SetCategory);
		EventDelegate.Set(toggleCoop.onChange, SetCategory);
		EventDelegate.Set(toggleGlobal.onChange, SetCategory);
		// Each row is a clone of statsTemplate parented under the table, so the table lays them
		// out in pool order.
		statsObjects = new CStatsObject[maxStatsObjects];
		for (int i = 0; i < maxStatsObjects; i++) 
		{
			statsObjects[i] = NGUITools.AddChild(statsTable.gameObject, statsTemplate.gameObject).GetComponent<CStatsObject>();
		}

		TextAsset countryAsset = EncodedResources.Load("Data/World/countries") as TextAsset;
        // CRLF is replaced before lone CR so a Windows line break becomes one newline rather than
        // two, which would add empty lines between ids and values.
        countryTxtLines = countryAsset.text.Replace("\r\n", "\n").Replace("\r", "\n").Split("\n".ToCharArray());
		TextAsset geneTxtAsset = EncodedResources.Load("Data/Genes/genes") as TextAsset;
		geneTxtLinesSP = geneTxtAsset.text.Replace("\r\n", "\n").Replace("\r", "\n").Split("\n".ToCharArray());
		geneTxtLinesVS = (EncodedResources.Load("Data/Multiplayer/Genes/genes") as TextAsset).text.Replace("\r\n", "\n").Replace("\r", "\n").Split("\n".ToCharArray());
		geneTxtLinesCoop = (EncodedResources.Load("Data/Cooperative/Genes/genes") as TextAsset).text.Replace("\r\n", "\n").Replace("\r", "\n").Split("\n".ToCharArray());

		// Both listeners are tied to this game object, so they are registered together with the
		// screen.
		CActionManager.instance.AddListener("SC_INPUT_TAB_LEFT", TabLeft, this.gameObject);
        CActionManager.instance.AddListener("SC_INPUT_TAB_RIGHT", TabRight, this.gameObject);
	}

	/// <summary>
	/// Redraws the current category each time the screen is enabled. This relies on Initialise
	/// having already filled the pool and text tables.
	/// </summary>
	void OnEnable()
	{
		SetCategory();
	}

	/// <summary>
	/// Cycles the three mode toggles backwards, SP to Coop to VS to SP, on the input's UP action
	/// only. When the global toggle is the active one, no toggle changes and the current category
	/// is simply redrawn.
	/// </summary>
	private void TabLeft(CActionManager.ActionType actionType)
	{
		if (actionType != CActionManager.ActionType.UP)
		{
			return;
		}

		if (toggleSP.value)
		{
			toggleSP.value = false;
			toggleCoop.value = true;
		}
		else if (toggleVS.value)
		{
			toggleVS.value = false;
			toggleSP.value = true;
		}
		else if (toggleCoop.value)
		{
			toggleCoop.value = false;
			toggleVS.value = true;
		}

		// Clearing current makes SetCategory choose the category from the toggle values it has
		// just set, rather than from whatever toggle raised the last event.
		UIToggle.current = null;
		SetCategory();
	}

	/// <summary>
	/// Mirror of TabLeft that cycles forwards, SP to VS to Coop to SP, also only on UP.
	/// </summary>
	private void TabRight(CActionManager.ActionType actionType)
	{
		if (actionType != CActionManager.ActionType.UP)
		{
			return;
		}

		if (toggleSP.value)
		{
			toggleSP.value = false;
			toggleVS.value = true;
		}
		else if (toggleVS.value)
		{
			toggleVS.value = false;
			toggleCoop.value = true;
		}
		else if (toggleCoop.value)
		{
			toggleCoop.value = false;
			toggleSP.value = true;
		}

		UIToggle.current = null;
		SetCategory();
	}

	// Public

	public void SetCategory()
	{
		// Single-player is the fallback. It is used when the event's toggle is switching off, or
		// when no toggle is on.
		string type = "Toggle_Stats_SP";
		// In a toggle event, the toggle that raised it decides the category, but only if it is now
		// on. Its game object name must match one of the switch cases below.
		if (UIToggle.current != null && UIToggle.current.value)
		{
			type = UIToggle.current.name;
		}
		else if (UIToggle.current == null)
		{
			if (toggleSP.value) type = toggleSP.name;
			else if (toggleVS.value) type = toggleVS.name;
			else if (toggleCoop.value) type = toggleCoop.name;
			else if (toggleGlobal.value) type = toggleGlobal.name;
		}
		// The local player is fetched on the first call only; later calls reuse the cached
		// reference.
		player = player ?? CNetworkManager.network.LocalPlayerInfo;
		Debug.Log("PLAYER: "+player);

		// A name matching no case rewrites no rows, so the previous category's rows stay visible.
		switch (type) 
		{
			case "Toggle_Stats_SP":
				ShowSPStats();
				break;
			case "Toggle_Stats_VS":
				ShowVSStats();
				break;
			case "Toggle_Stats_Coop":
				ShowCoopStats();
				break;
			case "Toggle_Stats_Global":
				ShowGlobalStats();
				break;
		}

		// The table re-lays out the rows that are now active, and the callback scrolls back to the
		// top once that layout is done.
		statsTable.ForceRefresh(() => 
		{
			scrollBar.value = 0f;
		});
	}

	/// <summary>
	/// Writes 17 rows: ten fixed totals, four favourites, then three percentages. Favourites are
	/// the int fields with the largest strictly positive value. A tie keeps the field that
	/// reflection returns first, and a category whose fields are all zero shows "-".
	/// </summary>
	protected void ShowSPStats()
	{
		int i = 0;
		Debug.Log("PLAYER STATS: " + player.playerStats);

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Infected");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_Infected);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Killed");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_Killed);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Cured");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_Cured);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Zombies");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_Zombies);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Apes");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_Apes);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Games_Won");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_Games_Won);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_DNA_Spent");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_DNA_Spent);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Bubbles_Popped");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.SP_Lifetime_Bubbles_Popped);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Quickest_Win");
		statsObjects[i].value.text = GetTimeString(player.playerStats.SP_Quickest_Win);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Quickest_Loss");
		statsObjects[i].value.text = GetTimeString(player.playerStats.SP_Quickest_Loss);
		i++;

		// Prefixes select a group of PlayerStats fields by name. The rest of each field name is
		// the id used for text lookup or unlock keys.
		string countryTest = "SP_Start_Country_";
		int countryTestValue = 0;
		string countryTestName = "";
		string geneTest = "SP_GENE_";
		int geneTestValue = 0;
		string geneTestName = "";
		int numGenesTest = 0;
		int numGenesTestPerc = 0;
		string scenarioTest = "SP_Scenario_";
		int scenarioTestValue = 0;
		string scenarioTestName = "";
		int numScenTest = 0;
		int numScenTestPer = 0;
		string diseaseTest = "SP_DISEASE_";
		int diseaseTestValue = 0;
		string diseaseTestName = "";
		int numDiseaseTest = 2;

		foreach (var field in typeof(PlayerStats).GetFields())
		{
			// Non-int fields are skipped so that the cast of GetValue below cannot fail.
			if (field.FieldType != typeof(int))
			{
				continue;
			}

			int value = (int)field.GetValue(player.playerStats);

			// The value test is part of the country condition, so only a new maximum updates the
			// favourite country.
			if (field.Name.Contains(countryTest) && value > countryTestValue)
			{
				countryTestName = field.Name;
				countryTestValue = value;
			}
			else if (field.Name.Contains(geneTest))
			{
				// Every single-player gene field counts toward the total. A gene counts as
				// unlocked when the player stat "GENE_" plus the field's suffix equals 1. These
				// two counts give the genes percentage.
				numGenesTest++;
				if (player.GetIntStat("GENE_" + field.Name.Substring(geneTest.Length)) == 1)
				{
					numGenesTestPerc++;
				}
				if (value > geneTestValue)
				{
					geneTestName = field.Name;
					geneTestValue = value;
				}
			}
			else if (field.Name.Contains(diseaseTest))
			{
				string diseaseName = field.Name.Substring(diseaseTest.Length);
				if (diseaseName != Disease.EDiseaseType.BACTERIA.ToString() && diseaseName != Disease.EDiseaseType.SIMIAN_FLU.ToString())
				{
					if (player.GetIntStat("UNLOCK_" + diseaseName) == 1)
					{
						numDiseaseTest++;
					}
				}

				if (value > diseaseTestValue)
				{
					diseaseTestName = diseaseName;
					diseaseTestValue = value;
				}
			}
			else if (field.Name.Contains(scenarioTest))
			{
				// Only suffixes that resolve to an official scenario count. Those are counted as
				// available and as completed by scenario title, and the favourite is stored as the
				// title itself rather than a field name.
				ScenarioInformation scenario = CGameManager.GetOfficialScenario (field.Name.Substring (scenarioTest.Length));

				if (scenario != null) 
				{
					numScenTest++;
					if (player.GetScenarioComplete (scenario.scenTitle)) {
						numScenTestPer++;
					}
					if (value > scenarioTestValue) {
						scenarioTestName = scenario.scenTitle;
						scenarioTestValue = value;
					}
				}
			}
		}

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Start_Country");
		// The stored field name is cut back to its suffix, which is the id line in the country
		// table.
		statsObjects[i].value.text = string.IsNullOrEmpty(countryTestName) ? "-" : GetStringFromTxtFile(countryTxtLines, countryTestName.Substring(countryTest.Length));
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Gene");
		statsObjects[i].value.text = string.IsNullOrEmpty(geneTestName) ? "-" : GetStringFromTxtFile(geneTxtLinesSP, geneTestName.Substring(geneTest.Length));
		i++;

		string name = "-";
		if (!string.IsNullOrEmpty(diseaseTestName))
		{
			// The favourite disease suffix is matched against enum member names to get its display
			// name, skipping TUTORIAL. With no match, "-" stays.
			foreach (Disease.EDiseaseType dType in Enum.GetValues (typeof(Disease.EDiseaseType)))
			{
				if (dType == Disease.EDiseaseType.TUTORIAL)
					continue;
				
				if (dType.ToString() == diseaseTestName)
				{
					name = CGameManager.GetDiseaseName(dType);
					break;
				}
			}
		}
			
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Disease");
		statsObjects[i].value.text = name;
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Scenario");
		if (string.IsNullOrEmpty(scenarioTestName)) {
			statsObjects [i].value.text = "-";
		} else {
			statsObjects [i].value.text = scenarioTestName;
		}
		i++;

		// Unlocked diseases as a share of active diseases. For example, 3 of 12 gives 25f, which
		// formats as "25%". "##0" rounds to a whole number, and Clamp keeps the value within 0 to
		// 100.
		float percentDiseaseUnlocked = (((player.GetUnlockedDiseases ().Count) * 100f) / CGameManager.ActiveDiseases.Length);
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Perc_Diseases_Unlocked");
		statsObjects[i].value.text = Mathf.Clamp(percentDiseaseUnlocked, 0, 100).ToString("##0") + "%";
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Perc_Genes_Unlocked");
		// For example, 7 unlocked out of 20 gene fields gives 35f, shown as "35%".
		statsObjects[i].value.text = Mathf.Clamp(((100f * numGenesTestPerc) / numGenesTest), 0f, 100f).ToString("##0") + "%";
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Perc_Scenarios_Completed");
		statsObjects[i].value.text = Mathf.Clamp(((100f * numScenTestPer) / (numScenTest)), 0f, 100f).ToString("##0") + "%";
		i++;

		// Even rows get the highlight so rows alternate, and rows at or past i are hidden so the
		// table lists only what this category wrote.
		for (int j = 0; j < statsObjects.Length; j++) 
		{
			statsObjects [j].highlight.SetActive (j % 2 == 0);
			statsObjects [j].gameObject.SetActive (j < i);
		}
	}

	/// <summary>
	/// Writes 13 rows for versus play: eight fixed totals, three favourites, then unlocked disease
	/// and gene counts shown as plain numbers instead of percentages.
	/// </summary>
	protected void ShowVSStats()
	{
		int i = 0;
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Infected");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_VS_Lifetime_Infected);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Killed");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_VS_Lifetime_Killed);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Cured");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_VS_Lifetime_Cured);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Games_Won");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_VS_Lifetime_Games_Won);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_DNA_Spent");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_VS_Lifetime_DNA_Spent);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Bubbles_Popped");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_VS_Lifetime_Bubbles_Popped);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Quickest_Win");
		statsObjects[i].value.text = GetTimeString(player.playerStats.MP_VS_Quickest_Win);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Quickest_Loss");
		statsObjects[i].value.text = GetTimeString(player.playerStats.MP_VS_Quickest_Loss);
			i++;

		string countryTest = "MP_VS_Start_Country_";
		int countryTestValue = 0;
		string countryTestName = "";
		string geneTest = "MP_VS_GENE_";
		int geneTestValue = 0;
		string geneTestName = "";
		int numGenesTest = 0;
		string diseaseTest = "MP_VS_DISEASE_";
		int diseaseTestValue = 0;
		string diseaseTestName = "";
		// The disease count starts at 1 and only adds unlocked diseases other than BACTERIA, so
		// BACTERIA is counted by the starting value rather than by its unlock stat.
		int numDiseaseTest = 1;
			
		foreach (var field in typeof(PlayerStats).GetFields())
		{
			if (field.FieldType != typeof(int))
			{
				continue;
			}

			int value = (int)field.GetValue(player.playerStats);

			if (field.Name.Contains(countryTest) && value > countryTestValue)
			{
				countryTestName = field.Name;
				countryTestValue = value;
			}
			else if (field.Name.Contains(geneTest))
			{
				// Here the gene counter counts only unlocked genes, checked against the "GENE_"
				// key with the field's suffix.
				if (player.GetIntStat("GENE_" + field.Name.Substring(geneTest.Length)) == 1)
				{
					numGenesTest++;
				}
				if (value > geneTestValue)
				{
					geneTestName = field.Name;
					geneTestValue = value;
				}
			}
			else if (field.Name.Contains(diseaseTest))
			{
				string diseaseName = field.Name.Substring(diseaseTest.Length);
				if (diseaseName != Disease.EDiseaseType.BACTERIA.ToString())
				{
					// Versus unlocks are read from keys prefixed "UNLOCK_MP_", separate from the
					// single-player unlock keys.
					if (player.GetIntStat("UNLOCK_MP_" + diseaseName) == 1)
					{
						numDiseaseTest++;
					}
				}

				if (value > diseaseTestValue)
				{
					diseaseTestName = diseaseName;
					diseaseTestValue = value;
				}
			}
		}

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Start_Country");
		statsObjects[i].value.text = string.IsNullOrEmpty(countryTestName) ? "-" : GetStringFromTxtFile(countryTxtLines, countryTestName.Substring(countryTest.Length));
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Gene");
		statsObjects[i].value.text = string.IsNullOrEmpty(geneTestName) ? "-" : GetStringFromTxtFile(geneTxtLinesVS, geneTestName.Substring(geneTest.Length));
			i++;

		string name = "-";
		if (!string.IsNullOrEmpty(diseaseTestName))
		{
			foreach (Disease.EDiseaseType dType in Enum.GetValues (typeof(Disease.EDiseaseType)))
			{
				// TUTORIAL and CURETUTORIAL are never accepted as the favourite disease here.
				if (dType == Disease.EDiseaseType.TUTORIAL || dType == Disease.EDiseaseType.CURETUTORIAL) continue;

				if (dType.ToString() == diseaseTestName)
				{
					name = CGameManager.GetDiseaseName(dType);
					break;
				}
			}
		}
			
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Disease");
		statsObjects[i].value.text = name;
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Num_Diseases_Unlocked");
		statsObjects[i].value.text = numDiseaseTest.ToString();
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Num_Genes_Unlocked");
		statsObjects[i].value.text = numGenesTest.ToString();
			i++;

		for (int j = 0; j < statsObjects.Length; j++) 
		{
			statsObjects [j].highlight.SetActive (j % 2 == 0);
			statsObjects [j].gameObject.SetActive (j < i);
		}
	}

	/// <summary>
	/// Same 13-row layout and logic as versus, but it reads the co-op fields, the co-op gene table,
	/// and the "GENE_Coop_" and "UNLOCK_MP_Coop_" unlock keys.
	/// </summary>
	protected void ShowCoopStats()
	{
		int i = 0;
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Infected");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_Coop_Lifetime_Infected);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Killed");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_Coop_Lifetime_Killed);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Cured");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_Coop_Lifetime_Cured);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Games_Won");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_Coop_Lifetime_Games_Won);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_DNA_Spent");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_Coop_Lifetime_DNA_Spent);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Bubbles_Popped");
		statsObjects[i].value.text = GetLargeNumberString(player.playerStats.MP_Coop_Lifetime_Bubbles_Popped);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Quickest_Win");
		statsObjects[i].value.text = GetTimeString(player.playerStats.MP_Coop_Quickest_Win);
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Quickest_Loss");
		statsObjects[i].value.text = GetTimeString(player.playerStats.MP_Coop_Quickest_Loss);
			i++;

		string countryTest = "MP_Coop_Start_Country_";
		int countryTestValue = 0;
		string countryTestName = "";
		string geneTest = "MP_Coop_GENE_";
		int geneTestValue = 0;
		string geneTestName = "";
		int numGenesTest = 0;
		string diseaseTest = "MP_Coop_DISEASE_";
		int diseaseTestValue = 0;
		string diseaseTestName = "";
		// Starts at 1 for the same reason as in versus: BACTERIA is skipped in the loop.
		int numDiseaseTest = 1;

		foreach (var field in typeof(PlayerStats).GetFields())
		{
			if (field.FieldType != typeof(int))
			{
				continue;
			}

			int value = (int)field.GetValue(player.playerStats);

			if (field.Name.Contains(countryTest) && value > countryTestValue)
			{
				countryTestName = field.Name;
				countryTestValue = value;
			}
			else if (field.Name.Contains(geneTest))
			{
				if (player.GetIntStat("GENE_Coop_" + field.Name.Substring(geneTest.Length)) == 1)
				{
					numGenesTest++;
				}
				if (value > geneTestValue)
				{
					geneTestName = field.Name;
					geneTestValue = value;
				}
			}
			else if (field.Name.Contains(diseaseTest))
			{
				string diseaseName = field.Name.Substring(diseaseTest.Length);
				if (diseaseName != Disease.EDiseaseType.BACTERIA.ToString())
				{
					if (player.GetIntStat("UNLOCK_MP_Coop_" + diseaseName) == 1)
					{
						numDiseaseTest++;
					}
				}

				if (value > diseaseTestValue)
				{
					diseaseTestName = diseaseName;
					diseaseTestValue = value;
				}
			}
		}

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Start_Country");
		statsObjects[i].value.text = string.IsNullOrEmpty(countryTestName) ? "-" : GetStringFromTxtFile(countryTxtLines, countryTestName.Substring(countryTest.Length));
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Gene");
		statsObjects[i].value.text = string.IsNullOrEmpty(geneTestName) ? "-" : GetStringFromTxtFile(geneTxtLinesCoop, geneTestName.Substring(geneTest.Length));
			i++;

		string name = "-";
		if (!string.IsNullOrEmpty(diseaseTestName))
		{
			foreach (Disease.EDiseaseType dType in Enum.GetValues (typeof(Disease.EDiseaseType)))
			{
				if (dType == Disease.EDiseaseType.TUTORIAL || dType == Disease.EDiseaseType.CURETUTORIAL) continue;

				if (dType.ToString() == diseaseTestName)
				{
					name = CGameManager.GetDiseaseName(dType);
					break;
				}
			}
		}
			
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Disease");
		statsObjects[i].value.text = name;
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Num_Diseases_Unlocked");
		statsObjects[i].value.text = numDiseaseTest.ToString();
			i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Num_Genes_Unlocked");
		statsObjects[i].value.text = numGenesTest.ToString();
			i++;

		for (int j = 0; j < statsObjects.Length; j++) 
		{
			statsObjects [j].highlight.SetActive (j % 2 == 0);
			statsObjects [j].gameObject.SetActive (j < i);
		}
	}

	/// <summary>
	/// Writes 10 rows of combined global figures. Each total adds the single-player, versus and
	/// co-op global values. Favourites are taken across all three modes by reading the global int
	/// stat named after each PlayerStats field.
	/// </summary>
	protected void ShowGlobalStats()
	{
		// Update Global Stat Manager
		player.RequestGlobalStats();
		// The global values below are read straight after the request, with no wait in this
		// method.
		int i = 0;
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Infected");
		statsObjects[i].value.text = GetLargeNumberString(player.GetGlobalFloatStat("SP_Lifetime_Infected") + player.GetGlobalFloatStat("MP_VS_Lifetime_Infected") + player.GetGlobalFloatStat("MP_Coop_Lifetime_Infected"));
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Killed");
		statsObjects[i].value.text = GetLargeNumberString(player.GetGlobalFloatStat("SP_Lifetime_Killed") + player.GetGlobalFloatStat("MP_VS_Lifetime_Killed") + player.GetGlobalFloatStat("MP_Coop_Lifetime_Killed"));
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Total_Cured");
		statsObjects[i].value.text = GetLargeNumberString(player.GetGlobalFloatStat("SP_Lifetime_Cured") + player.GetGlobalFloatStat("MP_VS_Lifetime_Cured") + player.GetGlobalFloatStat("MP_Coop_Lifetime_Cured"));
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Games_Won");
		statsObjects[i].value.text = GetLargeNumberString(player.GetGlobalFloatStat("SP_Lifetime_Games_Won") + player.GetGlobalFloatStat("MP_VS_Lifetime_Games_Won") + player.GetGlobalFloatStat("MP_Coop_Lifetime_Games_Won"));
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_DNA_Spent");
		statsObjects[i].value.text = GetLargeNumberString(player.GetGlobalFloatStat("SP_Lifetime_DNA_Spent") + player.GetGlobalFloatStat("MP_VS_Lifetime_DNA_Spent") + player.GetGlobalFloatStat("MP_Coop_Lifetime_DNA_Spent"));
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Bubbles_Popped");
		statsObjects[i].value.text = GetLargeNumberString(player.GetGlobalFloatStat("SP_Lifetime_Bubbles_Popped") + player.GetGlobalFloatStat("MP_VS_Lifetime_Bubbles_Popped") + player.GetGlobalFloatStat("MP_Coop_Lifetime_Bubbles_Popped"));
		i++;

		// The three mode prefixes are tried in order. Unlike the per-mode methods, the favourite
		// is stored as the suffix already, so no Substring is needed at lookup time.
		string[] countryTest = new string[] { "SP_Start_Country_", "MP_VS_Start_Country_", "MP_Coop_Start_Country_" };
		int countryTestValue = 0;
		string countryTestName = "";
		string[] geneTest = new string[] { "SP_GENE_", "MP_VS_GENE_", "MP_Coop_GENE_" };
		int geneTestValue = 0;
		string geneTestName = "";
		string[] geneTestLines = geneTxtLinesSP;
		string scenarioTest = "SP_Scenario_";
		int scenarioTestValue = 0;
		string scenarioTestName = "";
		string[] diseaseTest = new string[] { "SP_DISEASE_", "MP_VS_DISEASE_", "MP_Coop_DISEASE_" };
		int diseaseTestValue = 0;
		string diseaseTestName = "";

		foreach (var field in typeof(PlayerStats).GetFields())
		{
			if (field.FieldType != typeof(int))
			{
				continue;
			}

			int value = player.GetGlobalIntStat(field.Name);

			// The found flag stops a field from reaching the later category checks once it has set
			// a new favourite.
			bool found = false;
			for (int j = 0; j < countryTest.Length; j++)
			{
				if (field.Name.Contains(countryTest[j]) && value > countryTestValue)
				{
					countryTestName = field.Name.Substring(countryTest[j].Length);
					countryTestValue = value;
					found = true;
					break;
				}
			}

			if (!found)
			{
				for (int j = 0; j < geneTest.Length; j++)
				{
					if (field.Name.Contains(geneTest[j]) && value > geneTestValue)
					{
						geneTestName = field.Name.Substring(geneTest[j].Length);
						// Records which mode's gene table the winning gene came from. For example,
						// a winning "MP_VS_GENE_" field at j == 1 selects geneTxtLinesVS for the
						// lookup below.
						geneTestLines = new string[][] { geneTxtLinesSP, geneTxtLinesVS, geneTxtLinesCoop }[j];
						geneTestValue = value;
						found = true;
						break;
					}
				}

				if (!found)
				{
					for (int j = 0; j < diseaseTest.Length; j++)
					{
						if (field.Name.Contains(diseaseTest[j]) && value > diseaseTestValue)
						{
							diseaseTestName = field.Name.Substring(diseaseTest[j].Length);
							diseaseTestValue = value;
							found = true;
							break;
						}
					}
					if (!found)
					{
						// Only single-player scenario fields are considered, and the full field
						// name is kept. The prefix is stripped when the row is written.
						if (field.Name.Contains(scenarioTest) && value > scenarioTestValue)
						{
							scenarioTestName = field.Name;
							scenarioTestValue = value;
						}
					}
				}
			}
		}

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Start_Country");
		statsObjects[i].value.text = string.IsNullOrEmpty(countryTestName) ? "-" : GetStringFromTxtFile(countryTxtLines, countryTestName);
		i++;

		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Gene");
		statsObjects[i].value.text = string.IsNullOrEmpty(geneTestName) ? "-" : GetStringFromTxtFile(geneTestLines, geneTestName);
		i++;

		string name = "-";
		if (!string.IsNullOrEmpty(diseaseTestName))
		{
			foreach (Disease.EDiseaseType dType in Enum.GetValues (typeof(Disease.EDiseaseType)))
			{
				if (dType == Disease.EDiseaseType.TUTORIAL || dType == Disease.EDiseaseType.CURETUTORIAL) continue;

				if (dType.ToString() == diseaseTestName)
				{
					name = CGameManager.GetDiseaseName(dType);
					break;
				}
			}
		}
			
		statsObjects[i].stat.text = CLocalisationManager.GetText("FE_Stats_Fave_Disease");
		statsObjects[i].value.text = name;
			i++;

		if (string.IsNullOrEmpty(scenarioTestName)) {
			statsObjects [i].stat.text = CLocalisationManager.GetText ("FE_Stats_Fave_Scenario");
			statsObjects [i].value.text = "-";
		} else {
			// The scenario id is lowercased and used both to build the resource path and as the id
			// line to look up inside that scenario file.
			string val = scenarioTestName.Substring(scenarioTest.Length).ToLower();
			// When no scenario resource exists for the favourite id, no lines are read and "-" is
			// shown.
			TextAsset formationListAsset = EncodedResources.Load("Data/OfficialScenarios/"+val+".scenario/scenario") as TextAsset;
			string[] lines = formationListAsset == null ? null : formationListAsset.text.Replace("\r\n", "\n").Replace("\r", "\n").Split("\n".ToCharArray());
			string scenario = GetStringFromTxtFile (lines, val);
			statsObjects [i].stat.text = CLocalisationManager.GetText ("FE_Stats_Fave_Scenario");
			statsObjects[i].value.text = ""+scenario;
		}
			i++;

		for (int j = 0; j < statsObjects.Length; j++) 
		{
			statsObjects [j].highlight.SetActive (j % 2 == 0);
			statsObjects [j].gameObject.SetActive (j < i);
		}
	}

	/// <summary>
	/// Formats a count into a short readable string. The input is a float, so int totals convert
	/// implicitly and large values carry float rounding.
	/// </summary>
	private string GetLargeNumberString(float number)
	{
		string result = "";
		// Zero and negative values show as "0". Below one million, the full value is shown with
		// digit grouping in the current culture, for example 12345 gives "12,345".
		if (number <= 0)
		{
			result = "0";
		}
		else if (number < 1000000)
		{
			result = number.ToString("#,##0");
		}
		else if (number < 100000000)
		{
			// Between one and one hundred million, one optional decimal is kept. For example,
			// 2,500,000 gives "2.5m", while 250,000,000 falls to the next branch and gives "250m".
			result = (((float)number) / 1000000).ToString("0.#") + "m";
		}
		else if (number < 1000000000)
		{
			result = (((float)number) / 1000000).ToString("0") + "m";
		}
		else if (number < 100000000000)
		{
			// The same pattern applies in billions. For example, 3,400,000,000 gives "3.4bn".
			result = (((float)number) / 1000000000).ToString("0.#") + "bn";
		}
		else if (number < 1000000000000)
		{
			result = (((float)number) / 1000000000).ToString("0") + "bn";
		}
		else if (number < 100000000000000)
		{
			result = (((float)number) / 1000000000000).ToString("0.#") + "tn";
		}
		else
		{
			// From one hundred trillion up, whole trillions are shown with grouping. For example,
			// 1.5e14 gives "150tn".
			result = (((float)number) / 1000000000000).ToString("#,##0") + "tn";
		}
		return result;
	}

	/// <summary>
	/// Formats a duration in seconds as H:MM:SS. For example, 3725 gives 1 hour, 2 minutes and 5
	/// seconds, shown as "1:02:05".
	/// </summary>
	private string GetTimeString(int seconds)
	{
		// Zero or negative stored times show "-", which covers a quickest win or loss that was
		// never recorded.
		if (seconds <= 0)
		{
			return "-";
		}
		int secsShown = seconds % 60;
		int minsShown = (int)((seconds / 60f) % 60);
		int hoursShown = (int)((seconds / (60f * 60f)) % 60);

		return hoursShown + ":" + minsShown.ToString("00") + ":" + secsShown.ToString("00");
	}

	/// <summary>
	/// Text tables store an entry as a line that trims to "id:", followed by the value on the next
	/// line. The result is that next line's text after its first colon, returned untrimmed.
	/// </summary>
	private string GetStringFromTxtFile(string[] txtLines, string id)
	{
		// A missing id or an absent table both give "-". The global scenario row uses the
		// absent-table case when the scenario file is not found.
		if (string.IsNullOrEmpty(id) || txtLines == null)
		{
			return "-";
		}
			
		bool matchFound = false;
		for (int i = 0; i < txtLines.Length; i++)
		{
			if (matchFound)
			{
				// Splitting into at most two parts keeps any further colons inside the value. The
				// line must contain a colon, because element [1] is read.
				return txtLines [i].Split (":".ToCharArray (), 2)[1];
			}
			if (txtLines [i].Trim () == id + ":") {
				matchFound = true;	
			}
		}
		// An id that never matches, or that matches on the last line with no line after it, gives
		// "-".
		return "-";
	}
}
