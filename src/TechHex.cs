using UnityEngine;

/// <summary>
/// A trait hex on a tech tree: its icon, overlay and number badge, and whether it is evolved or
/// affordable. A click selects its technology on the tree that made it.
/// </summary>
public class TechHex : MonoBehaviour
{
	/// <summary>The trait shown; null for an empty hex.</summary>
	public Technology technology;

	public UISprite background;

	/// <summary>Shown instead of background for traits the disease cannot afford.</summary>
	public UISprite expensiveBackground;

	public UISprite icon;

	public UITexture customIcon;

	public UISprite overlay;

	public UITexture customOverlay;

	public UISprite number;

	public UISprite selected;

	/// <summary>Tint of the icon of a trait the disease cannot afford.</summary>
	public Color expensiveIconColor = new Color(1f, 1f, 1f, 0.5f);

	public bool visible;

	/// <summary>The tree the hex belongs to; set by the tree.</summary>
	internal CTechTreeSubScreen techScreen;

	private Color baseIconColor = Color.white;

	private void Awake()
	{
		if (icon != null)
		{
			baseIconColor = icon.color;
		}
	}

	/// <summary>
	/// Shows the technology. Evolved traits use the "_0" variants of the icon and overlay
	/// sprites; traits neither evolved nor affordable are dimmed.
	/// </summary>
	public void SetTech(Technology tech, bool researched, bool canAfford)
	{
		technology = tech;
		NGUITools.SetActive(gameObject, true);
		visible = true;
		bool normal = researched || canAfford;
		string suffix = researched ? "_0" : string.Empty;
		if (background != null)
		{
			NGUITools.SetActive(background.gameObject, normal || expensiveBackground == null);
		}
		if (expensiveBackground != null)
		{
			NGUITools.SetActive(expensiveBackground.gameObject, !normal);
		}
		Color iconColor = normal ? baseIconColor : expensiveIconColor;
		if (tech.customGraphic != null && customIcon != null)
		{
			NGUITools.SetActive(customIcon.gameObject, true);
			SetActive(icon, false);
			customIcon.mainTexture = tech.customGraphic;
			customIcon.color = iconColor;
		}
		else
		{
			if (customIcon != null)
			{
				NGUITools.SetActive(customIcon.gameObject, false);
			}
			if (icon != null)
			{
				NGUITools.SetActive(icon.gameObject, true);
				icon.spriteName = tech.baseGraphic + suffix;
				icon.color = iconColor;
			}
		}
		if (tech.customOverlay != null && customOverlay != null)
		{
			SetActive(overlay, false);
			NGUITools.SetActive(customOverlay.gameObject, true);
			customOverlay.mainTexture = tech.customOverlay;
		}
		else
		{
			if (customOverlay != null)
			{
				NGUITools.SetActive(customOverlay.gameObject, false);
			}
			string overlayName = tech.GetOverlay();
			SetActive(overlay, overlayName != null);
			if (overlay != null && overlayName != null)
			{
				overlay.spriteName = overlayName + suffix;
			}
		}
		string numberName = tech.GetNumber();
		SetActive(number, numberName != null);
		if (number != null && numberName != null)
		{
			number.spriteName = numberName;
			number.alpha = normal ? 1f : 0.5f;
		}
	}

	/// <summary>
	/// Empties the hex and hides it.
	/// </summary>
	public void Clear()
	{
		technology = null;
		SetSelected(false);
		SetVisibility(false);
	}

	public void SetSelected(bool b)
	{
		SetActive(selected, b);
	}

	public void SetVisibility(bool isVisible)
	{
		gameObject.SetActive(isVisible);
		visible = isVisible;
	}

	/// <summary>
	/// Hidden or empty hexes ignore clicks.
	/// </summary>
	public void OnClick()
	{
		if (visible && technology != null && techScreen != null)
		{
			techScreen.TechSelected(technology, this);
		}
	}

	private static void SetActive(UIWidget widget, bool active)
	{
		if (widget != null)
		{
			NGUITools.SetActive(widget.gameObject, active);
		}
	}
}
