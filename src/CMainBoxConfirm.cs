/*
 * A two-button message box. SetText fills the title and body, and SetButtonText labels or hides
 * each button. Pressing a button runs its optional callback and then closes the sub-screen named
 * "Message".
 */
using UnityEngine;

public class CMainBoxConfirm : CMainSubScreen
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

	public CMainBoxConfirm.ADelegate ACallback;

	public CMainBoxConfirm.BDelegate BCallback;

	public CMainBoxConfirm.TDelegate TCallback;

	public override void Initialise()
	{
		base.Initialise();
	}

	private void OnEnable()
	{
		// Bound on every enable; EventDelegate.Set replaces the previous binding, so handlers do
		// not pile up.
		EventDelegate.Set(this.buttonA.onClick, new EventDelegate.Callback(this.APressed));
		EventDelegate.Set(this.buttonB.onClick, new EventDelegate.Callback(this.BPressed));
	}

	private void APressed()
	{
		if (this.ACallback != null)
		{
			this.ACallback();
		}
		// The box closes even when no callback is set.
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
		// A null label hides that button, which gives a one-button or no-button box; any non-null
		// text, including an empty one, shows the button.
		if (aText == null)
		{
			this.buttonA.gameObject.SetActive(false);
		}
		else
		{
			this.buttonAText.text = aText;
			this.buttonA.gameObject.SetActive(true);
		}
		if (bText == null)
		{
			this.buttonB.gameObject.SetActive(false);
		}
		else
		{
			this.buttonBText.text = bText;
			this.buttonB.gameObject.SetActive(true);
		}
	}
}
