using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The country screen ("CountryScreen"): one country's population chart, its healthy, infected,
/// dead and zombie counts, its borders and traits, for one disease. It shows the country it was
/// given by SetCountry, else the country selected on the map, and redraws once per game day while
/// shown. The cure, ape and multiplayer variants override the parts that differ.
/// </summary>
public class CCountryScreen : IGameScreen
{
	public UILabel TitleText;

	[Header("Chart")]
	public PieChart Chart;

	/// <summary>The country's original population, under the chart.</summary>
	public UILabel chartPopulation;

	[Header("Stats")]
	public UILabel statsHealthyValue;

	public UILabel statsInfectedValue;

	public UILabel statsDeadValue;

	/// <summary>The zombie row, shown only while the country has zombies.</summary>
	public GameObject statsZombieObject;

	public UILabel statsZombieValue;

	[Header("Borders and traits")]
	public List<CountryBorder> mpBorders = new List<CountryBorder>();

	public List<CountryIcon> mpIcons = new List<CountryIcon>();

	/// <summary>The country shown.</summary>
	protected Country mpCountry;

	/// <summary>The shown disease's local state in the country.</summary>
	protected LocalDisease mpLocalDisease;

	private int refreshedTurn = -1;

	public Country Country
	{
		get
		{
			return mpCountry;
		}
	}

	public LocalDisease LocalDisease
	{
		get
		{
			return mpLocalDisease;
		}
	}

	/// <summary>
	/// The country to show next, for the disease (the local player's when null).
	/// </summary>
	public void SetCountry(Country country, Disease disease)
	{
		if (disease == null && CGameManager.localPlayerInfo != null)
		{
			disease = CGameManager.localPlayerInfo.disease;
		}
		mpCountry = country;
		mpLocalDisease = country != null && disease != null ? country.GetLocalDisease(disease) : null;
	}

	/// <summary>
	/// A new game shows no country until one is chosen.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		mpCountry = null;
		mpLocalDisease = null;
		refreshedTurn = -1;
	}

	/// <summary>
	/// Without a country given, the one selected on the map is shown, else the disease's start
	/// country, else the world's first.
	/// </summary>
	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (!b)
		{
			mpCountry = null;
			mpLocalDisease = null;
		}
		if (!b || World.instance == null || CGameManager.localPlayerInfo == null || CGameManager.localPlayerInfo.disease == null)
		{
			return;
		}
		if (mpCountry == null || mpCountry != World.instance.GetCountry(mpCountry.id))
		{
			Country country = null;
			if (CInterfaceManager.instance != null && CInterfaceManager.instance.SelectedCountryView != null)
			{
				country = CInterfaceManager.instance.SelectedCountryView.GetCountry();
			}
			if (country == null)
			{
				country = CGameManager.localPlayerInfo.disease.nexus;
			}
			if (country == null && World.instance.countries.Count > 0)
			{
				country = World.instance.countries[0];
			}
			SetCountry(country, null);
		}
		if (mpCountry != null && mpLocalDisease != null)
		{
			refreshedTurn = World.instance.DiseaseTurn;
			Refresh();
		}
	}

	private void Update()
	{
		World world = World.instance;
		if (world == null || mpCountry == null || mpLocalDisease == null || world.DiseaseTurn == refreshedTurn)
		{
			return;
		}
		refreshedTurn = world.DiseaseTurn;
		Refresh();
	}

	public override void Refresh()
	{
		RefreshSubScreens();
		if (mpCountry == null || mpLocalDisease == null)
		{
			return;
		}
		SetCountryTitle();
		SetStats();
		SetChart();
		foreach (CountryBorder border in mpBorders)
		{
			if (border != null)
			{
				border.Country = mpCountry;
			}
		}
		CountryIcon.SetIcons(mpIcons, mpCountry);
	}

	public virtual void SetCountryTitle()
	{
		TitleText.text = CLocalisationManager.GetText(mpCountry.name, CLocalisationManager.ETextType.EAllText);
	}

	public virtual void SetStats()
	{
		statsHealthyValue.text = FormatPopulation(mpCountry.totalHealthy);
		statsInfectedValue.text = FormatPopulation(mpLocalDisease.infectedPopulation);
		statsDeadValue.text = FormatPopulation(mpCountry.totalDead);
		long zombies = mpCountry.totalZombie;
		statsZombieObject.SetActive(zombies > 0);
		statsZombieValue.text = FormatPopulation(zombies);
	}

	/// <summary>
	/// The pie's slices are healthy, infected, dead and zombie, over the original population.
	/// </summary>
	public virtual void SetChart()
	{
		float[] factors = new float[4];
		factors[0] = mpCountry.totalHealthy;
		factors[1] = mpLocalDisease.infectedPopulation;
		factors[2] = mpCountry.totalDead;
		factors[3] = mpCountry.totalZombie;
		Chart.SetFactors(factors);
		chartPopulation.text = mpCountry.originalPopulation.ToString();
	}

	/// <summary>
	/// A population with thousands separators, e.g. 7,200,000.
	/// </summary>
	public string FormatPopulation(long population)
	{
		return string.Format("{0:#,##0}", population);
	}
}
