/*
 * Lists the local player's active abilities with their costs in a help popup, one row per ability
 * cloned from a template under a table. Rows are added one at a time through AddAbility and
 * destroyed by Cleanup, which Setup calls so each game starts with an empty list. Showing the
 * screen lays out the table, picks the title from the disease type and recomputes every row's
 * cost. Closing hides the "popup" subscreen and then calls onClose if one was assigned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Creates and manages abilities available for the localplayer's disease.
// A help screen that is opened by clicking on the Help button of the disease abilities.
// Displays the disease abilities along with the cost of using each ability.

public class CHUDAbilitiesHelpSubScreen : IGameSubScreen
{
    /// <summary>
    /// Rows in the order they were added; each one owns a GameObject parented under abilityParent,
    /// and Cleanup destroys them.
    /// </summary>
    private List<AbilityInformation> abilities = new List<AbilityInformation>();

	public UIButton close;

	/// <summary>
	/// Assigned by whoever opens the popup; it is called after the popup is hidden, and it is
	/// skipped when null.
	/// </summary>
	public CHUDAbilitiesHelpSubScreen.OnClose onClose;

	public UITable abilityParent;

	public AbilityInformation abilityTemplate;

	public UILabel abilityTitle;

	public GameObject controllerClose;

	public UISprite controllerGlyph;

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(close.onClick, new EventDelegate.Callback(OnMessageClose));
	}

	public void Update()
	{
		// With either controller object unassigned, both close controls keep whatever state they
		// already have.
		if (this.controllerClose == null || this.controllerGlyph == null)
		{
			return;
		}

		var manager = CSteamControllerManager.instance;
		List<string> glyphNames;

		// Show the controller glyph for closing when a controller is in use
		if (manager.controllerActive && manager.GetGlyphNames(ESteamControllerDigitalAction.main_back_deselect,
			out glyphNames, true) > 0)
		{
			// The count check above must be positive before element 0 is read.
			this.controllerGlyph.spriteName = glyphNames[0];
			this.close.gameObject.SetActive(false);
			this.controllerClose.SetActive(true);
			return;
		}

		// Either no controller is in use or no glyph was found, so the mouse close button is shown
		// instead.
		this.controllerClose.SetActive(false);
		this.close.gameObject.SetActive(true);
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			this.abilityParent.Reposition();
			// Every disease type other than SIMIAN_FLU gets the Necroa title.
			if (CGameManager.localPlayerInfo.disease.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
			{
				this.abilityTitle.text = CLocalisationManager.GetText("IG_Simian_Help_Box_Title", CLocalisationManager.ETextType.EAllText);
			}
			else
			{
				this.abilityTitle.text = CLocalisationManager.GetText("IG_Necroa_Help_Box_Title", CLocalisationManager.ETextType.EAllText);
			}
			// Costs are recomputed each time the screen opens, so they show the values at that
			// moment.
			for (int i = 0; i < this.abilities.Count; i++)
			{
				this.abilities[i].UpdateCost();
			}
		}
	}

	public override void Setup()
	{
		base.Setup();
		this.Cleanup();
	}

	private void OnMessageClose()
	{
		this.gameScreen.HideSubScreen("popup");
		if (this.onClose != null)
		{
			this.onClose();
		}
	}

	public void AddAbility(EAbilityType type, ActiveAbility aa)
	{
		// NGUITools.AddChild clones the template as a child of the table.
		AbilityInformation abilityInformation = NGUITools.AddChild(this.abilityParent.gameObject, this.abilityTemplate.gameObject).GetComponent<AbilityInformation>();
		abilityInformation.SetAbility(type, aa);
		this.abilities.Add(abilityInformation);
		this.abilityParent.Reposition();
	}

	public void Cleanup()
	{
		// Removes from the front until the list is empty. Unity delays the actual destruction
		// until the end of the frame.
		while (this.abilities.Count > 0)
		{
			UnityEngine.Object.Destroy(this.abilities[0].gameObject);
			this.abilities.RemoveAt(0);
		}
	}

	public delegate void OnClose();
}
