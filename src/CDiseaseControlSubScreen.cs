using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The revealed symptoms of the disease being fought, as hexes; a click on a hex selects it and
/// shows the symptom's name and description.
/// </summary>
public class CDiseaseControlSubScreen : IGameSubScreen
{
	/// <summary>The symptom hexes; each one reports its clicks here.</summary>
	public List<RevealedSymptomHex> hexes = new List<RevealedSymptomHex>();

	public GameObject detailPanel;

	public UILabel symptomName;

	public UILabel symptomDescription;

	private PetriDishSymptom selectedSymptom;

	public override void Initialise()
	{
		base.Initialise();
		foreach (RevealedSymptomHex hex in hexes)
		{
			if (hex != null)
			{
				hex.controlScreen = this;
			}
		}
	}

	/// <summary>
	/// A new game starts with nothing selected.
	/// </summary>
	public override void Setup()
	{
		base.Setup();
		selectedSymptom = null;
		ShowSelection(null);
	}

	public void HexSelected(PetriDishSymptom symptom, RevealedSymptomHex hex)
	{
		selectedSymptom = symptom;
		ShowSelection(hex);
	}

	private void ShowSelection(RevealedSymptomHex selectedHex)
	{
		foreach (RevealedSymptomHex hex in hexes)
		{
			if (hex != null)
			{
				hex.SetSelected(hex == selectedHex);
			}
		}
		if (detailPanel != null)
		{
			detailPanel.SetActive(selectedSymptom != null);
		}
		if (selectedSymptom == null)
		{
			return;
		}
		if (symptomName != null)
		{
			symptomName.text = CLocalisationManager.GetText(selectedSymptom.name, CLocalisationManager.ETextType.EAllText);
		}
		if (symptomDescription != null)
		{
			symptomDescription.text = CLocalisationManager.GetText(selectedSymptom.description, CLocalisationManager.ETextType.EAllText);
		}
	}
}
