/// <summary>
/// Builds the unlock guide text for the lobby plague editor. It uses the disease message in the
/// editor's disease state and the gene message in any other state. It then replaces %gamemode with
/// the localised name of the lobby's current game type.
/// </summary>
public class TooltipPlagueEditorUnlockBar : TooltipBase
{
	public LobbyPlagueEditorUI plagueEditorUI;

	public override string Text
	{
		get
		{
			string text = "";

			if (plagueEditorUI.state == LobbyPlagueEditorUI.EState.DISEASE)
			{
				text = CLocalisationManager.GetText("MP_Unlock_Disease_Guide_Message_Text", CLocalisationManager.ETextType.EAllText);
			}
			else
			{
				text = CLocalisationManager.GetText("MP_Unlock_Gene_Guide_Message_Text", CLocalisationManager.ETextType.EAllText);
			}
			text = text.Replace("%gamemode", CLocalisationManager.GetText(CGameManager.GetGameModeName(MultiplayerLobbyScreen.instance.gameType), CLocalisationManager.ETextType.EAllText));
			return text;
		}
	}
}
