using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tech tree of the disease screen (transmissions, symptoms or abilities): a hex per trait of
/// that type at its grid position, and the selected trait's name, description and price with the
/// evolve and devolve buttons. Traits show once evolved or once the disease may evolve them.
/// </summary>
public class CTechTreeSubScreen : IGameSubScreen
{
	/// <summary>The tree shown.</summary>
	public Technology.ETechType techType = Technology.ETechType.transmission;

	[Header("Hexes")]
	public TechHex hexPrefab;

	/// <summary>The hexes' parent.</summary>
	public Transform hexParent;

	/// <summary>Hexes per row of the grid.</summary>
	public int gridColumns = 8;

	/// <summary>Distance between neighbouring hexes; every other column is shifted half a row down.</summary>
	public Vector2 hexSpacing = new Vector2(90f, 104f);

	[Header("Selected trait")]
	public GameObject detailPanel;

	public UILabel techName;

	public UILabel techDescription;

	public UILabel techCost;

	public UIButton evolveButton;

	public UIButton devolveButton;

	public TooltipDiseaseEvolveButton evolveTooltip;

	private readonly List<TechHex> hexes = new List<TechHex>();

	private Technology selectedTech;

	private Disease builtFor;

	private Technology.ETechType builtType;

	public override void Initialise()
	{
		base.Initialise();
		if (hexParent == null)
		{
			hexParent = transform;
		}
		if (evolveButton != null)
		{
			EventDelegate.Set(evolveButton.onClick, Evolve);
		}
		if (devolveButton != null)
		{
			EventDelegate.Set(devolveButton.onClick, Devolve);
		}
	}

	/// <summary>
	/// A new game rebuilds the tree for its disease.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		ClearHexes();
		builtFor = null;
		selectedTech = null;
	}

	/// <summary>
	/// Shows another tree; its first trait is not selected until the player picks one.
	/// </summary>
	public void SetTechType(Technology.ETechType type)
	{
		if (techType != type)
		{
			techType = type;
			selectedTech = null;
		}
		Refresh();
	}

	public override void SetActive(bool enable)
	{
		base.SetActive(enable);
		if (enable)
		{
			Refresh();
		}
	}

	/// <summary>
	/// Redraws every hex for the disease's evolved traits and DNA, and the selected trait.
	/// </summary>
	public override void Refresh()
	{
		base.Refresh();
		Disease disease = GetDisease();
		if (disease == null)
		{
			return;
		}
		if (builtFor != disease || builtType != techType)
		{
			BuildHexes(disease);
		}
		foreach (TechHex hex in hexes)
		{
			Technology tech = hex.technology;
			if (tech == null)
			{
				continue;
			}
			bool researched = disease.IsTechEvolved(tech);
			if (!researched && !disease.CanEvolve(tech))
			{
				hex.SetVisibility(false);
				continue;
			}
			hex.SetTech(tech, researched, disease.evoPoints >= disease.GetEvolveCost(tech));
			hex.SetSelected(tech == selectedTech);
		}
		ShowDetails(disease);
	}

	/// <summary>
	/// Selects the trait, from a click on its hex; hex is null when the click came from elsewhere.
	/// </summary>
	public void TechSelected(Technology technology, TechHex hex)
	{
		selectedTech = technology;
		foreach (TechHex h in hexes)
		{
			h.SetSelected(h.technology != null && h.technology == technology);
		}
		Disease disease = GetDisease();
		if (disease != null)
		{
			ShowDetails(disease);
		}
	}

	/// <summary>
	/// The disease shown by the owning disease screen, else the local player's.
	/// </summary>
	private Disease GetDisease()
	{
		CDiseaseScreen screen = gameScreen as CDiseaseScreen;
		if (screen != null && screen.disease != null)
		{
			return screen.disease;
		}
		return CGameManager.localPlayerInfo != null ? CGameManager.localPlayerInfo.disease : null;
	}

	private void BuildHexes(Disease disease)
	{
		ClearHexes();
		builtFor = disease;
		builtType = techType;
		if (hexPrefab == null || disease.technologies == null)
		{
			return;
		}
		foreach (Technology tech in disease.technologies)
		{
			if (tech.gridType != techType)
			{
				continue;
			}
			TechHex hex = Instantiate(hexPrefab);
			hex.transform.parent = hexParent;
			hex.transform.localScale = Vector3.one;
			int column = tech.gridPosition % Mathf.Max(1, gridColumns);
			int row = tech.gridPosition / Mathf.Max(1, gridColumns);
			float y = -(row + (column % 2) * 0.5f) * hexSpacing.y;
			hex.transform.localPosition = new Vector3(column * hexSpacing.x, y, 0f);
			hex.name = tech.id;
			hex.techScreen = this;
			hex.technology = tech;
			hexes.Add(hex);
		}
	}

	private void ClearHexes()
	{
		foreach (TechHex hex in hexes)
		{
			if (hex != null)
			{
				Destroy(hex.gameObject);
			}
		}
		hexes.Clear();
	}

	/// <summary>
	/// The selected trait's name, description and price (the refund when evolved). Evolve is
	/// offered for a trait the disease may evolve and afford, devolve for an evolved trait it may
	/// give up.
	/// </summary>
	private void ShowDetails(Disease disease)
	{
		Technology tech = selectedTech;
		if (detailPanel != null)
		{
			detailPanel.SetActive(tech != null);
		}
		if (tech == null)
		{
			if (evolveButton != null)
			{
				evolveButton.gameObject.SetActive(false);
			}
			if (devolveButton != null)
			{
				devolveButton.gameObject.SetActive(false);
			}
			return;
		}
		bool researched = disease.IsTechEvolved(tech);
		int cost = researched ? disease.GetDeEvolveCost(tech) : disease.GetEvolveCost(tech);
		if (techName != null)
		{
			techName.text = CLocalisationManager.GetText(tech.name, CLocalisationManager.ETextType.EAllText);
		}
		if (techDescription != null)
		{
			techDescription.text = CLocalisationManager.GetText(tech.description, CLocalisationManager.ETextType.EAllText);
		}
		if (techCost != null)
		{
			techCost.text = Mathf.Abs(cost).ToString();
		}
		if (evolveTooltip != null)
		{
			evolveTooltip.Technology = tech;
		}
		if (evolveButton != null)
		{
			evolveButton.gameObject.SetActive(!researched);
			evolveButton.isEnabled = !researched && disease.CanEvolve(tech) && disease.evoPoints >= disease.GetEvolveCost(tech);
		}
		if (devolveButton != null)
		{
			devolveButton.gameObject.SetActive(researched);
			devolveButton.isEnabled = researched && disease.CanDeEvolve(tech);
		}
	}

	private void Evolve()
	{
		Technology tech = selectedTech;
		if (tech == null || CGameManager.game == null)
		{
			return;
		}
		if (CGameManager.game.EvolveTech(tech))
		{
			EndEvolve(tech);
		}
		else
		{
			CSoundManager.instance.PlaySFX("aafail", false, 0.3f);
		}
	}

	private void Devolve()
	{
		Technology tech = selectedTech;
		if (tech == null || CGameManager.game == null)
		{
			return;
		}
		if (CGameManager.game.DeEvolveTech(tech))
		{
			EndEvolve(tech);
		}
	}

	private void EndEvolve(Technology tech)
	{
		CDiseaseScreen screen = gameScreen as CDiseaseScreen;
		if (screen != null)
		{
			screen.EndEvolve(tech);
		}
		else
		{
			Refresh();
		}
	}
}
