/*
 * Shows one gene slot for a category, and a click asks the sub-screen to switch to that category.
 * ChooseGene stores the gene or null and sets the label, icon and base sprite. The base sprite is
 * picked from spriteNames, which is grouped in threes per look, with the cure flag taking
 * precedence over the category.
 */
using System;
using UnityEngine;

public class GeneTypeButton : MonoBehaviour
{
	public Gene.EGeneCategory category;

	public UISprite icon;

	public UISprite iconBase;

	public UILabel nameLabel;

	internal CGSGeneSubScreen subScreen;

	public Gene selected;

	public UILabel selectedOverlay;

	public bool isCureUIElement;

	public bool showAddNew = true;

	private UIImageButton imageButton;

	/// <summary>
	/// Groups start at 0 (default), 3 (zombie), 6 (simian1), 9 (simian2), 12 (blood, flight,
	/// shadow) and 15 (cure). Within a group, +0 is unselected, +1 is locked and +2 is selected.
	/// </summary>
	private string[] spriteNames = new string[18]
	{
		"Gene_Small_Base_Unselected", "Gene_Small_Base_Locked", "Gene_Small_Base_Selected", "Gene_Small_Base_Unselected", "Gene_Small_Necroa_Locked", "Gene_Small_Necroa_Selected", "Gene_Small_Base_Unselected", "Gene_Small_Human_Locked", "Gene_Small_Human_Selected", "Gene_Small_Base_Unselected",
		"Gene_Small_Ape_Locked", "Gene_Small_Ape_Selected", "Gene_Small_Base_Unselected", "Gene_Small_Vampire_Locked", "Gene_Small_Vampire_Selected", "Gene_Small_Base_Unselected_Cure", "Gene_Small_Base_Locked_Cure", "Gene_Small_Base_Selected_Cure"
	};

	private void Awake()
	{
		imageButton = GetComponent<UIImageButton>();
	}

	/// <summary>
	/// SetSelected runs while the old gene is still set, so it briefly applies the selected base
	/// before ChooseGene(null) replaces it.
	/// </summary>
	public void Clear()
	{
		SetSelected(false);
		ChooseGene(null);
	}

	public void ChooseGene(Gene gene)
	{
		// Group offset; unlisted categories keep 0.
		int num = 0;
		if (isCureUIElement)
		{
			num = 15;
		}
		else if (category == Gene.EGeneCategory.zombie)
		{
			num = 3;
		}
		else if (category == Gene.EGeneCategory.simian1)
		{
			num = 6;
		}
		else if (category == Gene.EGeneCategory.simian2)
		{
			num = 9;
		}
		else if (category == Gene.EGeneCategory.blood || category == Gene.EGeneCategory.flight || category == Gene.EGeneCategory.shadow)
		{
			num = 12;
		}
		selected = gene;
		// An empty slot shows either a prompt on the unselected base or "None" on the locked base,
		// depending on showAddNew.
		if (gene == null)
		{
			if (showAddNew)
			{
				nameLabel.text = ((!isCureUIElement) ? CLocalisationManager.GetText("Insert Gene", CLocalisationManager.ETextType.EAllText) : CLocalisationManager.GetText("Select Advisor", CLocalisationManager.ETextType.EAllText));
				icon.enabled = false;
				iconBase.spriteName = spriteNames[num];
			}
			else
			{
				nameLabel.text = CLocalisationManager.GetText("None", CLocalisationManager.ETextType.EAllText);
				icon.enabled = false;
				iconBase.spriteName = spriteNames[num + 1];
			}
		}
		else
		{
			// For example, a zombie slot holding a gene uses index 5, Gene_Small_Necroa_Selected.
			iconBase.spriteName = spriteNames[num + 2];
			nameLabel.text = CLocalisationManager.GetText(gene.geneName, CLocalisationManager.ETextType.EAllText);
			// The sprite name is the gene graphic with apostrophes removed and "_0" appended.
			icon.spriteName = gene.geneGraphic.Replace("'", "") + "_0";
			icon.enabled = true;
		}
	}

	public void OnClick()
	{
		if (subScreen != null)
		{
			subScreen.ChooseCategory(category);
		}
	}

	public void SetSelected(bool isActive)
	{
		if ((bool)imageButton)
		{
			imageButton.OnSelected(isActive);
		}
		// Only a slot holding a gene has its base redrawn, and it always gets the group's selected
		// sprite whatever isActive is.
		if (selected != null)
		{
			int num = 0;
			if (isCureUIElement)
			{
				num = 15;
			}
			else if (category == Gene.EGeneCategory.zombie)
			{
				num = 3;
			}
			else if (category == Gene.EGeneCategory.simian1)
			{
				num = 6;
			}
			else if (category == Gene.EGeneCategory.simian2)
			{
				num = 9;
			}
			else if (category == Gene.EGeneCategory.blood || category == Gene.EGeneCategory.flight || category == Gene.EGeneCategory.shadow)
			{
				num = 12;
			}
			iconBase.spriteName = spriteNames[num + 2];
		}
	}
}
