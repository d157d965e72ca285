using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The overlay shown while a workshop scenario downloads ("Loading_Modal_Overlay"): its progress,
/// then accept (taken once the download is done) or cancel; each runs its listeners once and
/// closes the overlay.
/// </summary>
public class LoadingModalOverlay : CGameScreen
{
	public UILabel progressLabel;
	public UIButton acceptButton;
	public UIButton cancelButton;

	public List<EventDelegate> OnAcceptButtonClick = new List<EventDelegate>();
	public List<EventDelegate> OnCancelButtonClick = new List<EventDelegate>();

	private int loadProgress;

	/// <summary>1 once the download is done, 0 before.</summary>
	public int LoadProgress
	{
		get { return loadProgress; }
		set
		{
			loadProgress = value;
			acceptButton.isEnabled = value >= 1;
			progressLabel.text = CLocalisationManager.GetText(value >= 1 ? "UI_Download_Complete" : "UI_Downloading");
		}
	}

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Add(acceptButton.onClick, () => Close(OnAcceptButtonClick));
		EventDelegate.Add(cancelButton.onClick, () => Close(OnCancelButtonClick));
	}

	public override void Enter()
	{
		base.Enter();
		LoadProgress = 0;
	}

	private void Close(List<EventDelegate> listeners)
	{
		CUIManager.instance.HideOverlay(this);
		EventDelegate.Execute(new List<EventDelegate>(listeners));
		OnAcceptButtonClick.Clear();
		OnCancelButtonClick.Clear();
	}
}
