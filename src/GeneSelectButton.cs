/*
 * Shows one gene in a list: SetGene stores the gene and shows its localised name, and a click asks
 * the sub-screen to view that gene.
 */
using UnityEngine;

public class GeneSelectButton : MonoBehaviour
{
	public Gene gene;

	public UILabel nameLabel;

	public GameObject locked;

	internal UIImageButton button;

	private Color baseColor;

	internal CGSGeneSubScreen subScreen;

	private void Awake()
	{
		button = GetComponent<UIImageButton>();
	}

	public void SetActive(bool b)
	{
		NGUITools.SetActive(base.gameObject, b);
	}

	public void SetLocked(bool b)
	{
		NGUITools.SetActive(locked, b);
	}

	public void SetGene(Gene g)
	{
		gene = g;
		nameLabel.text = CLocalisationManager.GetText(g.geneName, CLocalisationManager.ETextType.EAllText);
	}

	public void OnClick()
	{
		// Empty entries hold no gene and ignore clicks.
		if (gene != null)
		{
			subScreen.ViewGene(gene);
		}
	}

	public void SetSelected(bool b)
	{
		button.OnSelected(b);
	}
}
