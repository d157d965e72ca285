/*
 * Fills one player slot on the multiplayer loading screen with the player's name, plague name and
 * type, disease colour and avatar. If any of the five widgets is unassigned, it logs an error and
 * sets none of them.
 */
using UnityEngine;

public class MPLoadingPlayerSlotUI : MonoBehaviour
{
	public UILabel playerName;
	public UILabel plagueName;
	public UILabel plagueType;
	public UISprite diseaseColor;
	public UITexture playerAvatar;

	public void Set(string playerName, string plagueName, string plagueType, Color diseaseColor, Texture playerAvatar)
	{
		// Unity's bool conversion on objects counts destroyed widgets as missing as well as null
		// ones.
		if (
			!this.playerName ||
			!this.plagueName ||
			!this.plagueType ||
			!this.diseaseColor ||
			!this.playerAvatar)
		{
			Debug.LogError("PlayerSlotUI elements not linked in editor");
			return;
		}

		this.playerName.text = playerName;
		this.plagueName.text = plagueName;
		this.plagueType.text = plagueType;

		this.diseaseColor.color = diseaseColor;

		this.playerAvatar.mainTexture = playerAvatar;
	}
}
