using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world screen ("WorldScreen"): the world's population chart and totals, the cure's
/// progress, border closures and the lists of healthy, infected and destroyed countries. It
/// redraws itself when shown and once per game day while shown. The cure, ape and multiplayer
/// variants override the parts that differ.
/// </summary>
public class CWorldScreen : IGameScreen
{
	/// <summary>
	/// The tabs of the ape variant's chart and lists.
	/// </summary>
	public static class Tabs
	{
		public const int Human = 0;

		public const int Ape = 1;
	}

	/// <summary>The population pie; the ape variant swaps it for the tab shown.</summary>
	[Header("Chart")]
	public PieChart Chart;

	public UILabel ChartTotal;

	public UIButton graphExpandButton;

	[Header("World totals")]
	public UILabel statsHealthyValue;

	public UILabel statsInfectedValue;

	public UILabel statsDeadValue;

	/// <summary>Zombies, or recovered people in the cure game.</summary>
	public UILabel statsZombieValue;

	/// <summary>The panel holding the lists; each row's cursor anchors use its UIPanel.</summary>
	[Header("Country lists")]
	public GameObject StatusContents;

	/// <summary>The row prefab: one healthy, one infected and one destroyed country.</summary>
	public StatusLabel statusTemplate;

	public UIGrid StatusGrid;

	public UIScrollBar StatusScroll;

	/// <summary>The infected column's icon; the multiplayer view colours it per disease.</summary>
	public UISprite StatusInfectedSprite;

	[Header("Cure")]
	public UILabel StatusValue;

	public UILabel StatusPercent;

	public UILabel StatusDays;

	public UILabel cureETATitle;

	public UILabel CureETADate;

	public UISlider StatusCureBar;

	public UISprite StatusCureFlask;

	[Header("World state")]
	public UILabel mpTitle;

	public UILabel bordersClosedLabel;

	public UILabel airportsClosedLabel;

	public UILabel portsClosedLabel;

	/// <summary>The countries researching the cure most, best first.</summary>
	public UILabel[] keyResearcherLabels = new UILabel[0];

	/// <summary>The countries giving the disease the highest priority, highest first.</summary>
	public UILabel[] researchPriorityLabels = new UILabel[0];

	/// <summary>Map filter toggles and the minimap trait each one filters on.</summary>
	public Dictionary<UIToggle, MiniMapController.Trait> mFilterMap = new Dictionary<UIToggle, MiniMapController.Trait>();

	/// <summary>Row spacing of the country lists, going down.</summary>
	public float statusRowHeight = 34f;

	private List<StatusLabel> statusBuffer;

	private int refreshedTurn = -1;

	/// <summary>
	/// Subclasses that need a reference before Initialise set it here; the base needs none.
	/// </summary>
	protected virtual void Awake()
	{
		refreshedTurn = -1;
	}

	public override void Initialise()
	{
		base.Initialise();
		if (graphExpandButton != null)
		{
			EventDelegate.Set(graphExpandButton.onClick, GraphExpandClick);
		}
	}

	/// <summary>
	/// A new game starts with empty lists.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		refreshedTurn = -1;
		if (statusBuffer != null)
		{
			foreach (StatusLabel row in statusBuffer)
			{
				if (row != null)
				{
					row.gameObject.SetActive(false);
				}
			}
		}
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b && World.instance != null && CGameManager.localPlayerInfo != null && CGameManager.localPlayerInfo.disease != null)
		{
			if (StatusScroll != null)
			{
				StatusScroll.value = 0f;
			}
			refreshedTurn = World.instance.DiseaseTurn;
			Refresh();
		}
	}

	private void Update()
	{
		World world = World.instance;
		if (world == null || world.DiseaseTurn == refreshedTurn || CGameManager.localPlayerInfo == null || CGameManager.localPlayerInfo.disease == null)
		{
			return;
		}
		refreshedTurn = world.DiseaseTurn;
		Refresh();
	}

	/// <summary>
	/// Called when a multiplayer game starts: the lists scroll back to the top and are redrawn.
	/// </summary>
	public virtual void OnGameStarted()
	{
		refreshedTurn = -1;
		if (StatusScroll != null)
		{
			StatusScroll.value = 0f;
		}
		if (World.instance != null && CGameManager.localPlayerInfo != null && CGameManager.localPlayerInfo.disease != null)
		{
			Refresh();
		}
	}

	/// <summary>
	/// Redraws everything for the local player's disease.
	/// </summary>
	public override void Refresh()
	{
		RefreshSubScreens();
		Disease disease = CGameManager.localPlayerInfo.disease;
		World world = World.instance;
		SetChart(disease);
		SetWorldStats(world.GetTotalHealthy(), disease.GetCurrentTotalInfected(), world.GetTotalDead(), disease.GetCurrentTotalZombie());
		SetCureStatus(disease);
		SetCountryList();
	}

	/// <summary>
	/// The pie's slices are healthy, infected, dead and zombie, over the world's population.
	/// </summary>
	public virtual void SetChart(Disease disease)
	{
		World world = World.instance;
		float[] factors = new float[4];
		factors[0] = world.GetTotalHealthy();
		factors[1] = disease.GetCurrentTotalInfected();
		factors[2] = world.GetTotalDead();
		factors[3] = disease.GetCurrentTotalZombie();
		Chart.SetFactors(factors);
		ChartTotal.text = world.totalPopulation.ToString();
	}

	public void SetWorldStats(long healthy, long infected, long dead, long other)
	{
		statsHealthyValue.text = FormatPopulation(healthy);
		statsInfectedValue.text = FormatPopulation(infected);
		statsDeadValue.text = FormatPopulation(dead);
		if (statsZombieValue != null)
		{
			statsZombieValue.text = FormatPopulation(other);
		}
	}

	/// <summary>
	/// The cure's progress as a bar, a flask and a percentage, with the days left and the date it
	/// is expected once the world knows.
	/// </summary>
	public virtual void SetCureStatus(Disease disease)
	{
		float cure = Mathf.Clamp01(disease.cureCompletePercent);
		StatusDays.text = "";
		cureETATitle.text = "";
		CureETADate.text = "";
		StatusPercent.text = Mathf.FloorToInt(cure * 100f) + "%";
		if (cure <= 0f)
		{
			StatusValue.text = CLocalisationManager.GetText("No cure research", CLocalisationManager.ETextType.EAllText);
		}
		else if (cure >= 1f)
		{
			StatusValue.text = CLocalisationManager.GetText("Cure complete", CLocalisationManager.ETextType.EAllText);
		}
		else
		{
			StatusValue.text = CLocalisationManager.GetText("Researching cure", CLocalisationManager.ETextType.EAllText);
		}
		int days = disease.CureDaysRemaining;
		if (cure > 0f && cure < 1f && days > 0)
		{
			StatusDays.text = CLocalisationManager.GetText("IG_Days_Until_Completion_Days_Only", CLocalisationManager.ETextType.EAllText).Replace("%days", days.ToString());
			System.DateTime date = CGameManager.currentGameDate.AddDays(days);
			cureETATitle.text = CLocalisationManager.GetText("IG_Cure_World_Vaccine_ETA", CLocalisationManager.ETextType.EAllText);
			CureETADate.text = date.Day + "-" + date.Month + "-" + date.Year;
		}
		StatusCureBar.value = cure;
		StatusCureFlask.fillAmount = cure;
	}

	/// <summary>
	/// Sorts the countries by the local disease: healthy (nobody infected, people alive),
	/// infected, or destroyed (nobody alive); infected ones with the most healthy people first.
	/// </summary>
	public virtual void SetCountryList()
	{
		Disease disease = CGameManager.localPlayerInfo.disease;
		List<Country> healthyCountries = new List<Country>();
		List<Country> infectedCountries = new List<Country>();
		List<Country> deadCountries = new List<Country>();
		foreach (Country c in World.instance.countries)
		{
			LocalDisease ld = c.GetLocalDisease(disease);
			long infected = ld != null ? ld.infectedPopulation : c.totalInfected;
			if (infected > 0)
			{
				infectedCountries.Add(c);
			}
			else if (c.totalHealthy > 0)
			{
				healthyCountries.Add(c);
			}
			else
			{
				deadCountries.Add(c);
			}
		}
		infectedCountries.Sort((c1, c2) => c2.healthyPercent.CompareTo(c1.healthyPercent));
		SetWorldStatus(healthyCountries, infectedCountries, deadCountries, 1);
	}

	/// <summary>
	/// Fills the rows, one country of each list per row; rows past the longest list are hidden.
	/// viewState is the multiplayer view (1 own disease, 2 the other, 3 both).
	/// </summary>
	public void SetWorldStatus(List<Country> healthyCountries, List<Country> infectedCountries, List<Country> deadCountries, int viewState)
	{
		BuildStatusRows();
		int rowCount = Mathf.Max(healthyCountries.Count, Mathf.Max(infectedCountries.Count, deadCountries.Count));
		Vector3 position = Vector3.zero;
		for (int i = 0; i < statusBuffer.Count; i++)
		{
			StatusLabel row = statusBuffer[i];
			if (i >= rowCount)
			{
				row.gameObject.SetActive(false);
				continue;
			}
			row.gameObject.SetActive(true);
			Country healthy = i < healthyCountries.Count ? healthyCountries[i] : null;
			Country infected = i < infectedCountries.Count ? infectedCountries[i] : null;
			Country dead = i < deadCountries.Count ? deadCountries[i] : null;
			row.SetCountries(healthy, infected, dead, i % 2 == 0, false, viewState);
			position.y = -i * statusRowHeight;
			row.transform.localPosition = position;
		}
		StatusScroll.ForceUpdate();
		StatusGrid.Reposition();
	}

	/// <summary>
	/// One row per country of the world, made once from the template.
	/// </summary>
	private void BuildStatusRows()
	{
		if (statusBuffer == null)
		{
			statusBuffer = new List<StatusLabel>();
		}
		int countries = World.instance.countries.Count;
		if (statusBuffer.Count >= countries || statusTemplate == null)
		{
			return;
		}
		UIPanel panel = StatusContents != null ? StatusContents.GetComponent<UIPanel>() : null;
		while (statusBuffer.Count < countries)
		{
			StatusLabel row = Instantiate(statusTemplate);
			row.transform.parent = StatusGrid.transform;
			row.transform.localScale = Vector3.one;
			row.transform.localPosition = Vector3.zero;
			if (row.cursorAnchors != null)
			{
				for (int j = 0; j < row.cursorAnchors.Length; j++)
				{
					row.cursorAnchors[j].panel = panel;
				}
			}
			statusBuffer.Add(row);
		}
	}

	/// <summary>
	/// Closed and open counts of borders, airports and ports, shown as "closed / all".
	/// </summary>
	public void SetBorderStatus(int borderClosed, int borderOpened, int airportClosed, int airportOpened, int portClosed, int portOpened)
	{
		bordersClosedLabel.text = borderClosed + " / " + (borderClosed + borderOpened);
		airportsClosedLabel.text = airportClosed + " / " + (airportClosed + airportOpened);
		portsClosedLabel.text = portClosed + " / " + (portClosed + portOpened);
	}

	/// <summary>
	/// The countries doing the most cure research, most first.
	/// </summary>
	public void SetKeyResearchers(Disease disease)
	{
		ShowTopCountries(keyResearcherLabels, disease, ld => ld.localCureResearch);
	}

	/// <summary>
	/// The countries giving the disease the highest priority, highest first.
	/// </summary>
	public void SetResearchPriority(Disease disease)
	{
		ShowTopCountries(researchPriorityLabels, disease, ld => ld.localPriority);
	}

	/// <summary>
	/// Names the countries with the highest positive value, one per label; spare labels are
	/// blanked.
	/// </summary>
	private void ShowTopCountries(UILabel[] labels, Disease disease, System.Func<LocalDisease, float> value)
	{
		List<KeyValuePair<Country, float>> ranked = new List<KeyValuePair<Country, float>>();
		foreach (Country c in World.instance.countries)
		{
			LocalDisease ld = c.GetLocalDisease(disease);
			if (ld == null)
			{
				continue;
			}
			float v = value(ld);
			if (v > 0f)
			{
				ranked.Add(new KeyValuePair<Country, float>(c, v));
			}
		}
		ranked.Sort((a, b) => b.Value.CompareTo(a.Value));
		for (int i = 0; i < labels.Length; i++)
		{
			if (labels[i] != null)
			{
				labels[i].text = i < ranked.Count ? CLocalisationManager.GetText(ranked[i].Key.name, CLocalisationManager.ETextType.EAllText) : "";
			}
		}
	}

	/// <summary>
	/// Wired to the map filter toggles: the toggle that changed turns its trait's filter on or off.
	/// </summary>
	public void FilterAdditional()
	{
		UIToggle toggle = UIToggle.current;
		MiniMapController.Trait trait;
		if (toggle != null && mFilterMap.TryGetValue(toggle, out trait) && MiniMapController.instance != null)
		{
			MiniMapController.instance.SetTraitFiltered(trait, toggle.value);
		}
	}

	/// <summary>
	/// The chart's expand button: the full population graph.
	/// </summary>
	public virtual void GraphExpandClick()
	{
		CUIManager.instance.OpenGraphScreen("Population");
	}

	/// <summary>
	/// A population with thousands separators, e.g. 7,200,000.
	/// </summary>
	public string FormatPopulation(long population)
	{
		return string.Format("{0:#,##0}", population);
	}
}
