/// <summary>
/// Shows cure progress for the local player's disease or the other one. In human multiplayer it
/// takes the disease from network player info, and otherwise from world disease id 0 or 1. A
/// completed cure and an unstarted cure get their own texts. Otherwise %s in the countdown text
/// becomes the remaining days, and with no disease found the text is empty.
/// </summary>
public class TooltipDiseaseCureTime : TooltipBase
{
	public bool localPlayer;

	public override string Text
	{
		get
		{
			Disease disease;
			if (CGameManager.IsMultiplayerGame && !CGameManager.IsAIGame)
			{
				INetwork network = CNetworkManager.network;
				disease = localPlayer ? network.LocalPlayerInfo.disease : network.OpponentPlayerInfo.disease;
			}
			else
				disease = World.instance.diseases.Find(_d => _d.id == (localPlayer ? 0 : 1));
			
			if (disease != null)
			{
				if (disease.cureFlag)
					return CLocalisationManager.GetText("IG_MouseOver_Help_Time_To_Cure_Completed", CLocalisationManager.ETextType.EAllText);
				// Zero or fewer remaining days counts as not started. This is checked after
				// cureFlag, so a finished cure never reads as not started.
				if (disease.CureDaysRemaining <= 0)
					return CLocalisationManager.GetText("IG_MouseOver_Help_Time_To_Cure_Not_Started", CLocalisationManager.ETextType.EAllText);
				return CLocalisationManager.GetText("IG_MouseOver_Help_Time_To_Cure", CLocalisationManager.ETextType.EAllText).Replace("%s", disease.CureDaysRemaining.ToString());
			}
			
			return "";
		}
	}
}
