using System;
using System.Runtime.CompilerServices;
using Steamworks;
using UnityEngine;

public class MerchandiseScreen : IGameSubScreen
{
	private const uint SoundtrackStoreAppId = 0u;

	[Header("Buttons")]
	public UIButton back;

	public UIButton merchandise;

	public UIButton soundtrack;

	public UIButton boardgame;

	public override void Initialise()
	{
		base.Initialise();
		// Add rather than Set, so these handlers join any already on the buttons.
		EventDelegate.Add(this.back.onClick, new EventDelegate.Callback(this.OnBackClicked));
		EventDelegate.Add(this.merchandise.onClick, new EventDelegate.Callback(this.OnMerchandiseClicked));
		EventDelegate.Add(this.soundtrack.onClick, new EventDelegate.Callback(this.OnSoundtrackClicked));
		EventDelegate.Add(this.boardgame.onClick, new EventDelegate.Callback(this.OnBoardGameClicked));
		// The exit input also goes back; the listener is registered against this screen's
		// GameObject.
		CActionManager.instance.AddListener("INPUT_EXIT", new Action<CActionManager.ActionType>(this.ActionBackClicked), base.gameObject, 9);
	}

	private void ActionBackClicked(CActionManager.ActionType type)
	{
		// Only PRESSED acts; other action types for the exit input are ignored.
		if (type == CActionManager.ActionType.PRESSED)
		{
			this.OnBackClicked();
		}
	}

	private void OnBackClicked()
	{
		CUIManager.instance.GoBack();
	}

	private void OnMerchandiseClicked()
	{
		Analytics.Event("Visit Merchandise", true);
		Application.OpenURL("http://shop.merch-store.example/merchandise");
	}

	private void OnSoundtrackClicked()
	{
		// Opens the store page inside the Steam overlay rather than an external browser.
		SteamFriends.ActivateGameOverlayToStore(new AppId_t { m_AppId = SoundtrackStoreAppId }, EOverlayToStoreFlag.k_EOverlayToStoreFlag_None);
	}

	private void OnBoardGameClicked()
	{
		ElvotixAnalytics.OpenURL("www.game-site.example/gettheboardgame");
	}
}
