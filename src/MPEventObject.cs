/*
 * Shows one event entry in the multiplayer events list. SetMessage fills the entry's icon and
 * titles and starts a default or warning animation. SetDisplayText shows the title and highlight
 * only while the entry is unread and the list is showing text.
 */
using UnityEngine;

public class MPEventObject : MonoBehaviour
{
	public MPPopupMessage data;

	public GameObject root;

	public Animator animator;

	public UIButton button;

	public GameObject highlightText;

	public UISprite icon;

	public UILabel titleLabel;

	public UILabel warningTitleLabel;

	public bool read;

	/// <summary>
	/// A null message empties the entry. It hides the root and clears read, and the list treats the
	/// entry as free.
	/// </summary>
	public void SetMessage(MPPopupMessage message, bool hasRead = false, bool showing = false)
	{
		data = message;
		if (data == null)
		{
			read = false;
			root.SetActive(false);
			return;
		}
		read = hasRead;
		root.SetActive(true);
		icon.spriteName = data.icon;
		titleLabel.text = data.title;
		warningTitleLabel.text = data.title;
		switch (data.popupType)
		{
		case PopupMessage.PopupType.Default:
			SetDefault();
			break;
		// Every popup type other than Default gets the warning animation.
		default:
			SetWarning();
			break;
		}
		SetDisplayText(showing);
	}

	public void SetDisplayText(bool showing)
	{
		// The non-short-circuit & gives the same result here as &&, because both operands are
		// plain bools.
		highlightText.SetActive(!read & showing);
		titleLabel.gameObject.SetActive(!read & showing);
	}

	public void FlashHighlight()
	{
		animator.SetTrigger("Warning");
	}

	public void SetDefault()
	{
		animator.SetTrigger("Default");
	}

	public void SetWarning()
	{
		animator.SetTrigger("WarningStop");
	}
}
