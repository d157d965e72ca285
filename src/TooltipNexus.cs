/// <summary>
/// Picks the nexus tooltip by game type. In co-op it separates the player's own nexus from the
/// partner's, and in other modes it reads the start DNA nexus text.
/// </summary>
public class TooltipNexus : TooltipBase
{
	public bool isPlayerNexus;

	public override string Text
	{
		get
		{
			if (CGameManager.gameType == IGame.GameType.CoopMP)
				return CLocalisationManager.GetText(isPlayerNexus ? "MP_Tooltip_Own_Nexus" : "MP_Tooltip_Partner_Nexus", CLocalisationManager.ETextType.EAllText);
			else
				return CLocalisationManager.GetText(isPlayerNexus ? "MP_Tooltip_Start_DNA_Nexus" : "MP_Tooltip_Start_DNA_Nexus", CLocalisationManager.ETextType.EAllText);
		}
	}
}
