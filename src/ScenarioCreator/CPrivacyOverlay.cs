/*
 * Privacy overlay that returns to the contact overlay from either of its buttons or from the Back
 * action.
 */
using UnityEngine;

public class CPrivacyOverlay : CGameScreen
{
	public UIButton backButton;

	public UIButton closeButton;

	public override void Initialise()
	{
		// Listens for the "Back" action, but Escape closes the overlay only when the reported type
		// is Enter.
		CActionManager.instance.AddListener("Back", Escape, base.gameObject);
	}

	private void Start()
	{
		EventDelegate.Add(backButton.onClick, CloseOverlay);
		EventDelegate.Add(closeButton.onClick, CloseOverlay);
	}

	private void Escape(CActionManager.ActionType type)
	{
		if (type == CActionManager.ActionType.Enter)
		{
			CloseOverlay();
		}
	}

	private void CloseOverlay()
	{
		// Closing always shows Contact_Overlay again after hiding this one.
		CUIManager.instance.HideOverlay("Privacy_Overlay");
		CUIManager.instance.ShowOverlay("Contact_Overlay");
	}
}
