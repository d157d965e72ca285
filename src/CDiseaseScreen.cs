using UnityEngine;

/// <summary>
/// The disease screen ("DiseaseScreen"): the disease's DNA points and its tech trees. The tab
/// buttons switch the tree (and the overview text) between transmissions, symptoms and
/// abilities. After a trait is evolved or devolved, EndEvolve redraws the trees and the body.
/// </summary>
public class CDiseaseScreen : IGameScreen
{
	public static CDiseaseScreen instance;

	/// <summary>The disease shown: the local player's.</summary>
	public Disease disease;

	[Header("Trees")]
	public CTechTreeSubScreen techTree;

	public CDiseaseTechOverviewSubScreen techOverview;

	public UIButton transmissionButton;

	public UIButton symptomButton;

	public UIButton abilityButton;

	[Header("Disease")]
	public UILabel diseaseNameLabel;

	public UILabel evoPointsLabel;

	/// <summary>The disease's world-wide infectivity, severity and lethality, which its traits change.</summary>
	public UILabel infectivityLabel;

	public UILabel severityLabel;

	public UILabel lethalityLabel;

	private int shownEvoPoints = int.MinValue;

	private int refreshedTurn = -1;

	private void Awake()
	{
		instance = this;
	}

	public override void Initialise()
	{
		instance = this;
		base.Initialise();
		if (transmissionButton != null)
		{
			EventDelegate.Set(transmissionButton.onClick, () => ShowTechType(Technology.ETechType.transmission));
		}
		if (symptomButton != null)
		{
			EventDelegate.Set(symptomButton.onClick, () => ShowTechType(Technology.ETechType.symptom));
		}
		if (abilityButton != null)
		{
			EventDelegate.Set(abilityButton.onClick, () => ShowTechType(Technology.ETechType.ability));
		}
	}

	public override void Setup()
	{
		base.Setup();
		disease = null;
		shownEvoPoints = int.MinValue;
		refreshedTurn = -1;
	}

	public override void SetActive(bool b)
	{
		if (b && CGameManager.localPlayerInfo != null)
		{
			disease = CGameManager.localPlayerInfo.disease;
		}
		base.SetActive(b);
		if (b && disease != null)
		{
			Refresh();
		}
	}

	/// <summary>
	/// A subscreen opened while the screen is shown (the body, graph or evolution history) is drawn
	/// at once rather than on the next game day.
	/// </summary>
	public override void SetActiveSubScreen(IGameSubScreen subScreen)
	{
		base.SetActiveSubScreen(subScreen);
		if (subScreen != null && disease != null && gameObject.activeInHierarchy)
		{
			subScreen.Refresh();
		}
	}

	/// <summary>
	/// DNA points are redrawn as they change, the rest once per game day.
	/// </summary>
	private void Update()
	{
		if (disease == null)
		{
			return;
		}
		if (World.instance != null && World.instance.DiseaseTurn != refreshedTurn)
		{
			Refresh();
		}
		else if (disease.evoPoints != shownEvoPoints)
		{
			ShowEvoPoints();
			RefreshSubScreens();
		}
	}

	public override void Refresh()
	{
		if (World.instance != null)
		{
			refreshedTurn = World.instance.DiseaseTurn;
		}
		RefreshSubScreens();
		if (disease == null)
		{
			return;
		}
		if (diseaseNameLabel != null)
		{
			diseaseNameLabel.text = disease.name;
		}
		ShowEvoPoints();
	}

	private void ShowEvoPoints()
	{
		shownEvoPoints = disease.evoPoints;
		if (evoPointsLabel != null)
		{
			evoPointsLabel.text = shownEvoPoints.ToString();
		}
		SetStat(infectivityLabel, disease.globalInfectiousness);
		SetStat(severityLabel, disease.globalSeverity);
		SetStat(lethalityLabel, disease.globalLethality);
	}

	private static void SetStat(UILabel label, float value)
	{
		if (label != null)
		{
			label.text = value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Shows the tree and the overview of the type.
	/// </summary>
	public void ShowTechType(Technology.ETechType type)
	{
		if (techOverview != null)
		{
			techOverview.SetTechType(type);
		}
		if (techTree != null)
		{
			techTree.SetTechType(type);
			SetActiveSubScreen(techTree);
		}
	}

	/// <summary>
	/// A trait was evolved or devolved: the trees, the body and the DNA points are redrawn, and
	/// the trait stays selected.
	/// </summary>
	public void EndEvolve(Technology technology)
	{
		foreach (IGameSubScreen subScreen in subScreens)
		{
			CDiseaseBodySubScreen body = subScreen as CDiseaseBodySubScreen;
			if (body != null && body.gameObject.activeSelf)
			{
				body.ForceRefresh();
			}
		}
		Refresh();
		if (techTree != null)
		{
			techTree.Refresh();
			techTree.TechSelected(technology, null);
		}
	}

	/// <summary>
	/// A multiplayer game has started: the screen follows the local disease, the trees are built
	/// for it and the evolution history starts empty.
	/// </summary>
	public void OnGameStarted()
	{
		disease = CGameManager.localPlayerInfo != null ? CGameManager.localPlayerInfo.disease : null;
		shownEvoPoints = int.MinValue;
		refreshedTurn = -1;
		foreach (IGameSubScreen subScreen in subScreens)
		{
			CEvolutionHistorySubScreen history = subScreen as CEvolutionHistorySubScreen;
			if (history != null)
			{
				history.OnGameStarted();
			}
		}
		if (techTree != null)
		{
			techTree.Setup();
		}
	}
}
