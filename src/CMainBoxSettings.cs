/*
 * A timed two-button box whose buttons work like those of the confirm box. While the box is
 * enabled, Update counts mfCurrent down each frame and shows the remaining whole seconds. When the
 * count reaches zero, Update runs TCallback and closes the "Message" sub-screen.
 */
using System;
using UnityEngine;

public class CMainBoxSettings : CMainSubScreen
{
	public delegate void ADelegate();

	public delegate void BDelegate();

	public delegate void TDelegate();

	public UIButton buttonA;

	public UIButton buttonB;

	public UILabel buttonAText;

	public UILabel buttonBText;

	public UILabel msgTitle;

	public UILabel msgText;

	public UILabel msgCountdown;

	public CMainBoxSettings.ADelegate ACallback;

	public CMainBoxSettings.BDelegate BCallback;

	public CMainBoxSettings.TDelegate TCallback;

	/// <summary>
	/// Seconds left. OnEnable does not reset it, so callers set it with ResetCountdown before the
	/// box is shown.
	/// </summary>
	private float mfCurrent = 5f;

	public override void Initialise()
	{
		base.Initialise();
	}

	private void OnEnable()
	{
		EventDelegate.Set(this.buttonA.onClick, new EventDelegate.Callback(this.APressed));
		EventDelegate.Set(this.buttonB.onClick, new EventDelegate.Callback(this.BPressed));
	}

	private void APressed()
	{
		if (this.ACallback != null)
		{
			this.ACallback();
		}
		this.gameScreen.HideSubScreen("Message");
	}

	private void BPressed()
	{
		if (this.BCallback != null)
		{
			this.BCallback();
		}
		this.gameScreen.HideSubScreen("Message");
	}

	public void SetText(string title, string text)
	{
		this.msgTitle.text = title;
		this.msgText.text = text;
	}

	public void SetButtonText(string aText, string bText)
	{
		// Unlike the confirm box, a null text does not hide a button here.
		this.buttonAText.text = aText;
		this.buttonBText.text = bText;
	}

	public void ResetCountdown(float waitTime)
	{
		this.mfCurrent = waitTime;
	}

	private void Update()
	{
		this.mfCurrent -= Time.deltaTime;
		string text = CLocalisationManager.GetText("FE_Options_Screen_Resolution_Timer", CLocalisationManager.ETextType.EAllText);
		// Seconds are rounded to the nearest whole number: 2.6 left shows 3, and 0.4 left shows 0.
		this.msgCountdown.text = text.Replace("%s", Mathf.RoundToInt(this.mfCurrent).ToString());
		// For example, after ResetCountdown(15) this fires on the first frame once about 15
		// seconds of deltaTime have been subtracted.
		if (this.mfCurrent <= 0f && this.TCallback != null)
		{
			this.TCallback();
			this.gameScreen.HideSubScreen("Message");
		}
	}
}
