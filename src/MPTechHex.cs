/*
 * Draws one technology hex in the multiplayer tech tree and reports clicks to the tech screen.
 * SetTech chooses the backgrounds, sprite or custom icon, tint, number and overlay from whether
 * the tech is researched and affordable. SetTechEmpty and SetAlmostAvailable show placeholder
 * states, and SetVisibility gates clicks through the visible flag. The background, expensive,
 * future and selected sprites may be unset and are checked before use, while icon, overlay, number
 * and both custom textures are used directly.
 */
using UnityEngine;

public class MPTechHex : MonoBehaviour
{
	internal Technology technology;

	public UISprite background;

	public UISprite expensiveBackground;

	public UISprite futureBackground;

	public UISprite icon;

	public UITexture customIcon;

	public UISprite overlay;

	public UITexture customOverlay;

	public UISprite number;

	public UISprite selected;

	public bool visible;

	internal CTechTreeSubScreen techScreen;

	public Color expensiveIconColor;

	private Material customIconMaterialCopy;

	private Material customOverlayMaterialCopy;

	/// <summary>
	/// Icon colour captured in Awake; it is restored for researched or affordable techs in place of
	/// the expensiveIconColor tint.
	/// </summary>
	private Color baseIconColor;

	private void Awake()
	{
		if (this.icon)
		{
			this.baseIconColor = this.icon.color;
		}
	}

	public void SetTechEmpty(Disease disease)
	{
		if (this.background)
		{
			NGUITools.SetActive(this.background.gameObject, true);
			this.background.spriteName = CGameManager.GetDiseaseTechBackground(disease.diseaseType, true);
		}
		NGUITools.SetActive(this.icon.gameObject, false);
		NGUITools.SetActive(this.overlay.gameObject, false);
		NGUITools.SetActive(this.number.gameObject, false);
		NGUITools.SetActive(this.customIcon.gameObject, false);
		NGUITools.SetActive(this.customOverlay.gameObject, false);
	}

	public void SetTech(Disease disease, int playerId, Technology technology, bool researched, bool canAfford)
	{
		this.technology = technology;
		NGUITools.SetActive(base.gameObject, true);
		if (this.background)
		{
			// Researched or affordable techs get the normal background and all others the
			// expensive one; the future background is hidden in both cases.
			NGUITools.SetActive(this.background.gameObject, canAfford | researched);
		}
		if (this.expensiveBackground)
		{
			NGUITools.SetActive(this.expensiveBackground.gameObject, !(canAfford | researched));
		}
		if (this.futureBackground)
		{
			NGUITools.SetActive(this.futureBackground.gameObject, false);
		}
		this.visible = true;
		// Researched techs use the "_0" sprite variant for their icon and overlay, and all others
		// use the bare name.
		string arg = (!researched) ? string.Empty : "_0";
		if (this.background)
		{
			// Player 0 gets Hex_Evolved and any other id gets Hex_Evolved_Pota_Humans, whatever
			// the disease type that SetTechEmpty uses.
			this.background.spriteName = ((playerId != 0) ? "Hex_Evolved_Pota_Humans" : "Hex_Evolved");
		}
		if (technology.customGraphic != null)
		{
			NGUITools.SetActive(this.customIcon.gameObject, true);
			NGUITools.SetActive(this.icon.gameObject, false);
			// The material is copied once per hex, so this hex's _MaskInvert value does not change
			// other hexes that share the original material.
			if (!this.customIconMaterialCopy)
			{
				this.customIconMaterialCopy = new Material(this.customIcon.material);
				this.customIcon.material = this.customIconMaterialCopy;
			}
			this.customIcon.mainTexture = technology.customGraphic;
			this.customIcon.color = ((!researched && !canAfford) ? this.expensiveIconColor : this.baseIconColor);
			// The mask is inverted (1) only for researched techs.
			this.customIcon.material.SetFloat("_MaskInvert", (!researched) ? 0f : 1f);
		}
		else
		{
			NGUITools.SetActive(this.customIcon.gameObject, false);
			NGUITools.SetActive(this.icon.gameObject, true);
			this.icon.spriteName = technology.baseGraphic + arg;
			this.icon.color = ((!researched && !canAfford) ? this.expensiveIconColor : this.baseIconColor);
		}
		string number = technology.GetNumber();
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
			NGUITools.SetActive(this.overlay.gameObject, overlay != null);
			NGUITools.SetActive(this.customOverlay.gameObject, false);
			if (overlay != null)
			{
				this.overlay.spriteName = overlay + arg;
			}
		}
		// The number is drawn at half opacity when the tech is neither researched nor affordable.
		if (researched || canAfford)
		{
			this.number.alpha = 1f;
		}
		else
		{
			this.number.alpha = 0.5f;
		}
	}

	/// <summary>
	/// Hides all content and the normal and expensive backgrounds, leaving only the future
	/// background.
	/// </summary>
	public void SetAlmostAvailable()
	{
		base.gameObject.SetActive(true);
		this.icon.gameObject.SetActive(false);
		this.overlay.gameObject.SetActive(false);
		this.customIcon.gameObject.SetActive(false);
		this.customOverlay.gameObject.SetActive(false);
		this.number.gameObject.SetActive(false);
		if (this.selected)
		{
			NGUITools.SetActive(this.selected.gameObject, false);
		}
		if (this.background)
		{
			NGUITools.SetActive(this.background.gameObject, false);
		}
		if (this.expensiveBackground)
		{
			NGUITools.SetActive(this.expensiveBackground.gameObject, false);
		}
		if (this.futureBackground)
		{
			NGUITools.SetActive(this.futureBackground.gameObject, true);
		}
	}

	public void SetSelected(bool b)
	{
		if (this.selected)
		{
			NGUITools.SetActive(this.selected.gameObject, b);
		}
	}

	public void SetVisibility(bool isVisible)
	{
		base.gameObject.SetActive(isVisible);
		this.visible = isVisible;
	}

	public void OnClick()
	{
		if (this.visible)
		{
			// Clicks are ignored after SetVisibility(false); otherwise the stored tech is passed
			// to the tech screen with a null second argument.
			this.techScreen.TechSelected(this.technology, null);
		}
	}
}
