using UnityEngine;

/// <summary>
/// The versus result, shown over the finished game: victory or defeat for the local player's
/// disease. Continue closes it and leads on to the multiplayer end screen. While it is open the
/// news and the events popup ignore their controller input (NewsHistory, MultiplayerEventsPopup).
/// </summary>
public class MultiplayerResultOverlay : CGameOverlay
{
	public UILabel resultTitle;
	public UILabel resultDescription;
	public UIButton continueButton;

	public override void Initialise()
	{
		base.Initialise();
		if (continueButton != null)
		{
			EventDelegate.Set(continueButton.onClick, OnClickContinue);
		}
	}

	/// <summary>
	/// Opening fills the texts from the ended game (the same keys as MultiplayerEndScreen): victory
	/// when the local disease is the world's winner, defeat otherwise (a draw has no winner).
	/// </summary>
	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (!b || CGameManager.game == null || World.instance == null)
		{
			return;
		}
		Disease disease = CGameManager.game.GetMyDisease();
		if (disease == null)
		{
			return;
		}
		bool won = World.instance.winner != null && World.instance.winner == disease;
		if (resultTitle != null)
		{
			resultTitle.text = CLocalisationManager.GetText(won ? "FE_EndGame_Title_Victory" : "FE_EndGame_Title_Defeat", CLocalisationManager.ETextType.EAllText);
		}
		if (resultDescription != null)
		{
			resultDescription.text = CLocalisationManager.GetText(won ? "FE_EndGame_Victory_Default_2" : "FE_EndGame_Defeat", CLocalisationManager.ETextType.EAllText).Replace("%name", disease.name);
		}
	}

	void Update()
	{
		CSteamControllerManager controller = CSteamControllerManager.instance;
		if (controller != null && (controller.GetActionDown(ESteamControllerDigitalAction.menu_select) ||
			controller.GetActionDown(ESteamControllerDigitalAction.menu_back)))
		{
			OnClickContinue();
		}
	}

	/// <summary>
	/// Closes the overlay, clears the map interface of the game and shows the end screen, as the
	/// multiplayer end of CInterfaceManager.EndGame does.
	/// </summary>
	public void OnClickContinue()
	{
		CUIManager ui = CUIManager.instance;
		if (ui == null)
		{
			return;
		}
		ui.HideOverlay(this);
		if (CInterfaceManager.instance != null)
		{
			CInterfaceManager.instance.Cleanup();
		}
		ui.SetActiveScreen("MP_EndScreen");
	}
}
