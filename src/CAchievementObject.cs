/*
 * Fills one achievement row with its localised title and description and picks its icon. A
 * completed achievement uses the sprite named after its enum value, and an incomplete one uses
 * lockedSprite.
 */
using UnityEngine;

public class CAchievementObject : MonoBehaviour
{
	public UISprite icon;

	public UILabel title;

	public UILabel description;

	public GameObject highlight;

	public string lockedSprite;

	public void Setup(EAchievement ach, bool complete)
	{
		this.title.SetText(CLocalisationManager.GetText(CGameManager.GetAchievementTitle(ach), CLocalisationManager.ETextType.EAllText));
		this.description.SetText(CLocalisationManager.GetText(CGameManager.GetAchievementDescription(ach), CLocalisationManager.ETextType.EAllText));
		this.icon.spriteName = this.lockedSprite;
		if (complete)
		{
			this.icon.spriteName = ach.ToString();
		}
		else
		{
			this.icon.spriteName = this.lockedSprite;
		}
		// Activating the row here means pooled rows that were hidden earlier are shown again by
		// Setup alone.
		base.gameObject.SetActive(true);
	}
}
