/// <summary>
/// Picks the disease-discovered text for a nexus. It chooses own or partner text in co-op, and own
/// or enemy text in every other game type.
/// </summary>
public class TooltipNexusDead : TooltipBase
{
	public bool isPlayerNexus;

	public override string Text
	{
		get
		{
			if (CGameManager.gameType == IGame.GameType.CoopMP)
				return CLocalisationManager.GetText(isPlayerNexus ? "MP_Tooltip_Own_Disease_Discovered" : "MP_Tooltip_Partner_Discovered", CLocalisationManager.ETextType.EAllText);
			else
				return CLocalisationManager.GetText(isPlayerNexus ? "MP_Tooltip_Disease_Discovered" : "MP_Tooltip_Enemy_Discovered", CLocalisationManager.ETextType.EAllText);
		}
	}
}
