/*
 * Wires the About menu's five buttons to handlers that each leave the Start sub-screen for a named
 * sub-screen, and fills the version label whenever the screen is shown. Every handler saves a
 * breadcrumb first, then hides "Start", then switches to the target sub-screen through the UI
 * manager. The bug report screen is also reset to its defaults before it appears.
 */
using System;
using UnityEngine;

public class CMainAboutSubScreen : CMainSubScreen
{
	public UIButton buttonCredits;

	public UIButton buttonLisences;

	public UIButton buttonReport;

	public UIButton buttonPrivacy;

	public UIButton buttonHowToPlay;

	public UILabel labelVersion;

	public override void Initialise()
	{
		base.Initialise();
		// EventDelegate.Set replaces any earlier onClick delegates, so running Initialise again
		// does not stack handlers.
		EventDelegate.Set(this.buttonCredits.onClick, new EventDelegate.Callback(this.Credits));
		EventDelegate.Set(this.buttonLisences.onClick, new EventDelegate.Callback(this.Licenses));
		EventDelegate.Set(this.buttonReport.onClick, new EventDelegate.Callback(this.Report));
		EventDelegate.Set(this.buttonPrivacy.onClick, new EventDelegate.Callback(this.Privacy));
		EventDelegate.Set(this.buttonHowToPlay.onClick, new EventDelegate.Callback(this.HowToPlay));
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			// The label is the localised info text with %version replaced by the options version,
			// followed by " Steam (MP: n)", where n is the Steam network's game network version.
			this.labelVersion.text = CLocalisationManager.GetText("FE_Info_Text", CLocalisationManager.ETextType.EAllText).Replace("%version", COptionsManager.instance.version) + " Steam (MP: " + (CNetworkManager.network as CNetworkSteam).GameNetworkVersion + ")";
		}
	}

	private void Credits()
	{
		// The breadcrumb is saved before SetSubScreen runs, so it is taken while this screen is
		// still the current one.
		CUIManager.instance.SaveBreadcrumbCurrent();
		this.gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Menu_Sub_Credits"));
	}

	private void Licenses()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		this.gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Menu_Sub_Licenses"));
	}

	private void Report()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		this.gameScreen.HideSubScreen("Start");
		(this.gameScreen.GetSubScreen("Menu_Sub_ReportBug") as CMainReportSubScreen).SetDefaults();
		CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Menu_Sub_ReportBug"));
	}

	private void Privacy()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		this.gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Menu_Sub_Privacy"));
	}

	private void HowToPlay()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		this.gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(this.gameScreen.GetSubScreen("Main_Sub_HowToPlay"));
	}
}
