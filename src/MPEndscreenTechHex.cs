/*
 * Fills one hex on the multiplayer end screen from a history entry, which is an evolved or
 * devolved technology or a used active ability. SetHistory picks the path by the entry's runtime
 * type and does nothing for other types. Each path sets the name and day labels and chooses a
 * background by whether the entry belongs to the local player's disease. It then shows a sprite
 * icon or a custom texture, with an optional number and overlay. SetTechEmpty sets the Hex_Evolved
 * background and hides every other part.
 */
using System;
using UnityEngine;

public class MPEndscreenTechHex : MonoBehaviour
{
	public UILabel techName;

	public UILabel techDate;

	public UISprite background;

	public UISprite icon;

	public UITexture customIcon;

	public UISprite overlay;

	public UITexture customOverlay;

	public UISprite number;

	/// <summary>
	/// Per-hex material copies made on first use, so setting _MaskInvert or textures on them leaves
	/// the shared material of other hexes unchanged.
	/// </summary>
	private Material customIconMaterialCopy;

	private Material customOverlayMaterialCopy;

	/// <summary>
	/// Appended to every icon and overlay sprite name here, whereas MPTechHex adds "_0" only for
	/// researched techs.
	/// </summary>
	private static string iconSuffix = "_0";

	public void SetTechEmpty(Disease disease)
	{
		this.background.spriteName = "Hex_Evolved";
		NGUITools.SetActive(this.icon.gameObject, false);
		NGUITools.SetActive(this.overlay.gameObject, false);
		NGUITools.SetActive(this.number.gameObject, false);
		NGUITools.SetActive(this.customIcon.gameObject, false);
		NGUITools.SetActive(this.customOverlay.gameObject, false);
		NGUITools.SetActive(this.techName.gameObject, false);
		NGUITools.SetActive(this.techDate.gameObject, false);
	}

	public void SetHistory(History history, bool isMyDisease)
	{
		if (history is TechHistory)
		{
			this.SetTechnology(history as TechHistory, isMyDisease);
		}
		else if (history is AbilityHistory)
		{
			this.SetAbility(history as AbilityHistory, isMyDisease);
		}
	}

	public void SetTechnology(TechHistory history, bool isMyDisease)
	{
		Technology technology = history.disease.GetTechnology(history.id);
		NGUITools.SetActive(this.techName.gameObject, true);
		string text;
		if (history.evolved)
		{
			text = CLocalisationManager.GetText(technology.name, CLocalisationManager.ETextType.EAllText);
		}
		else
		{
			// A devolved tech shows the MP_Evolution_History_Devolved text with %s replaced by the
			// tech's localised name.
			text = CLocalisationManager.GetText("MP_Evolution_History_Devolved", CLocalisationManager.ETextType.EAllText).Replace("%s", CLocalisationManager.GetText(technology.name, CLocalisationManager.ETextType.EAllText));
		}
		this.techName.text = text;
		NGUITools.SetActive(this.techDate.gameObject, true);
		// The turn number followed by the localised days word; for example, turn 12 gives "12 "
		// plus the IG_Days text.
		this.techDate.text = history.turn + " " + CLocalisationManager.GetText("IG_Days", CLocalisationManager.ETextType.EAllText);
		if (history.evolved)
		{
			// For evolved techs, the own disease gets Hex_Evolved and the other player gets
			// Hex_Evolved_Pota_Humans; devolved entries use the P1 or P2 devolve sprite in the
			// same way.
			this.background.spriteName = ((!isMyDisease) ? "Hex_Evolved_Pota_Humans" : "Hex_Evolved");
		}
		else
		{
			this.background.spriteName = ((!isMyDisease) ? "MP_Hex_Devolve_P2" : "MP_Hex_Devolve_P1");
		}
		if (technology.customGraphic != null)
		{
			NGUITools.SetActive(this.customIcon.gameObject, true);
			NGUITools.SetActive(this.icon.gameObject, false);
			if (!this.customIconMaterialCopy)
			{
				this.customIconMaterialCopy = new Material(this.customIcon.material);
				this.customIcon.material = this.customIconMaterialCopy;
			}
			this.customIcon.mainTexture = technology.customGraphic;
			// The mask is always inverted here, which matches the researched state in MPTechHex.
			this.customIcon.material.SetFloat("_MaskInvert", 1f);
		}
		else
		{
			NGUITools.SetActive(this.customIcon.gameObject, false);
			NGUITools.SetActive(this.icon.gameObject, true);
			this.icon.spriteName = technology.baseGraphic + MPEndscreenTechHex.iconSuffix;
		}
		string number = technology.GetNumber();
		// The number sprite is shown only when the tech returns one.
		NGUITools.SetActive(this.number.gameObject, number != null);
		if (number != null)
		{
			this.number.spriteName = number;
		}
		if (technology.customOverlay != null)
		{
			NGUITools.SetActive(this.overlay.gameObject, false);
			NGUITools.SetActive(this.customOverlay.gameObject, true);
			if (!this.customOverlayMaterialCopy)
			{
				this.customOverlayMaterialCopy = new Material(this.customIcon.material);
				this.customOverlay.material = this.customOverlayMaterialCopy;
			}
			this.customOverlay.mainTexture = technology.customOverlay;
		}
		else
		{
			string overlay = technology.GetOverlay();
			// Without a custom overlay, the sprite overlay shows only if the tech names one, and
			// the custom overlay is hidden.
			NGUITools.SetActive(this.overlay.gameObject, overlay != null);
			NGUITools.SetActive(this.customOverlay.gameObject, false);
			if (overlay != null)
			{
				this.overlay.spriteName = overlay + MPEndscreenTechHex.iconSuffix;
			}
		}
	}

	public void SetAbility(AbilityHistory history, bool isMyDisease)
	{
		ActiveAbility activeAbility = CGameManager.game.Abilities[history.ability];
		NGUITools.SetActive(this.techName.gameObject, true);
		// Abilities show the MP_Evolution_History_Used text with %s replaced by the ability's
		// localised title, and they get no number or overlay.
		this.techName.text = CLocalisationManager.GetText("MP_Evolution_History_Used", CLocalisationManager.ETextType.EAllText).Replace("%s", CLocalisationManager.GetText(activeAbility.aaTitle, CLocalisationManager.ETextType.EAllText));
		NGUITools.SetActive(this.techDate.gameObject, true);
		this.techDate.text = history.turn + " " + CLocalisationManager.GetText("IG_Days", CLocalisationManager.ETextType.EAllText);
		this.background.spriteName = ((!isMyDisease) ? "MP_AA_Tech_P2" : "MP_AA_Tech_P1");
		NGUITools.SetActive(this.customIcon.gameObject, false);
		NGUITools.SetActive(this.icon.gameObject, true);
		this.icon.spriteName = activeAbility.aaGraphicPc + MPEndscreenTechHex.iconSuffix;
		NGUITools.SetActive(this.number.gameObject, false);
		NGUITools.SetActive(this.overlay.gameObject, false);
		NGUITools.SetActive(this.customOverlay.gameObject, false);
	}
}
