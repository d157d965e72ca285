/*
 * Marks a UI element as a controller-cursor target, with optional overrides naming the anchor to
 * jump to in each direction. Each anchor adds itself to CSteamControllerManager's cursorAnchors
 * list once the manager exists, using a coroutine that waits frame by frame, and removes itself on
 * destroy. isValid filters anchors in order. While an overlay other than the tutorial popup, the
 * lobby plague editor or the merchandise submenu is showing, only anchors of the open overlay,
 * popup messages or anchors flagged to be treated as overlays pass. An open dropdown admits only
 * its own anchors. Bonus objects must be clickable and visible.
 */
using UnityEngine;
using System.Collections;

public class CControllerCursorAnchor : MonoBehaviour
{
	[Tooltip("For determining visibility within a dynamic panel")]
	public UIPanel panel;
	public BonusObject bonusObject;
	public CGameOverlay overlay;
	public bool treatAsOverlay;
	public UIDropdownPopupList dropdownList;
	public UIScrollBar scrollBar;
	[Tooltip("Tick if this is on an in-game popup message (i.e. 'select your starting country' popup)")]
	public bool isPopupMessage;
	public int priority;

	[Header("Navigation Override (Optional)")]
	[Tooltip("Navigating up will jump to this anchor")]
	public CControllerCursorAnchor up;
	public CControllerCursorAnchor up2;
	[Tooltip("Navigating down will jump to this anchor")]
	public CControllerCursorAnchor down;
	public CControllerCursorAnchor down2;
	[Tooltip("Navigating left will jump to this anchor")]
	public CControllerCursorAnchor left;
	public CControllerCursorAnchor left2;
	[Tooltip("Navigating right will jump to this anchor")]
	public CControllerCursorAnchor right;
	public CControllerCursorAnchor right2;

	void Awake()
	{
		StartCoroutine(RegisterAnchorCo());
	}

	IEnumerator RegisterAnchorCo()
	{
		while (CSteamControllerManager.instance == null)
		{
			yield return null;
		}
		CSteamControllerManager.instance.cursorAnchors.Add(this);
	}

	void Start()
	{
		if (CSteamControllerManager.instance != null)
			CSteamControllerManager.instance.cursorAnchors.Add(this);
	}

	void OnDestroy()
	{
		CSteamControllerManager.instance.cursorAnchors.Remove(this);
	}

	public bool isValid
	{
		get
		{
			// A scroll bar faded to zero alpha counts as hidden, so its anchor is skipped.
			if (scrollBar != null && Mathf.Approximately(scrollBar.alpha, 0f))
				return false;

			CSteamControllerManager manager = CSteamControllerManager.instance;
			if ((manager.openOverlay != null && manager.openOverlay.GetType() != typeof(BravoVel.Tutorial.TutorialPopupOverlay) || ((MultiplayerLobbyScreen)CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("MultiplayerLobby")).plagueEditorUI.gameObject.activeInHierarchy || CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Menu_Sub_Merchandise").gameObject.activeInHierarchy) && !isPopupMessage && !treatAsOverlay)
			{
				if (overlay == null || overlay != manager.openOverlay)
					return false;
			}

			if (manager.openDropdown != null)
			{
				if (dropdownList == null || dropdownList != manager.openDropdown)
					return false;
			}

			if (bonusObject != null)
			{
				return CInterfaceManager.instance.CanClickBubble() &&
						!bonusObject.mbUnclickable &&
						!bonusObject.mbBlocked &&
						!bonusObject.mbClicked &&
						!bonusObject.mbDead &&
						bonusObject.isVisible;
			}
			else if (panel != null && !panel.widgetsAreStatic)
			{
				// Only panels whose widgets can move get this per-position visibility test;
				// anchors in static panels fall through to valid.
				return panel.IsVisible(transform.position, true);
			}

			return true;
		}
	}

	public bool isStandard
	{
		get
		{
			return isPopupMessage == false &&
					bonusObject == null;
		}
	}
}
