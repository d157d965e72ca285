/*
 * Cycles a lobby label through localised tips for the current mode, starting at a random tip and
 * wrapping at the mode's tip count.
 */
using UnityEngine;

public class LobbyTipBarAnim : MonoBehaviour
{
	private IGame.GameType gameType;

	public UILabel textLabel;

	private const int MP_TOTAL_TIPS = 12;

	private const int COOP_TOTAL_TIPS = 14;

	private int currentTipId;

	public void Init(IGame.GameType gameType)
	{
		this.gameType = gameType;
		// UpdateTip increments before display, so the first tip is one past the random pick. In
		// versus, a pick of 11 wraps to 0 and shows "MP_Lobby_Tip1".
		currentTipId = Random.Range(0, GetTotalTips());
		UpdateTip();
	}

	private int GetTotalTips()
	{
		if (gameType == IGame.GameType.VersusMP)
		{
			return MP_TOTAL_TIPS;
		}
		if (gameType == IGame.GameType.CoopMP)
		{
			return COOP_TOTAL_TIPS;
		}
		// Any other mode has no tips, so UpdateTip shows empty text.
		return 0;
	}

	public void UpdateTip()
	{
		currentTipId++;
		if (currentTipId >= GetTotalTips())
		{
			currentTipId = 0;
		}
		if (gameType == IGame.GameType.VersusMP)
		{
			textLabel.text = CLocalisationManager.GetText("MP_Lobby_Tip" + (currentTipId + 1), CLocalisationManager.ETextType.EAllText);
		}
		else if (gameType == IGame.GameType.CoopMP)
		{
			textLabel.text = CLocalisationManager.GetText("MP_Coop_Lobby_Tip" + (currentTipId + 1), CLocalisationManager.ETextType.EAllText);
		}
		else
		{
			textLabel.text = "";
		}
	}
}
