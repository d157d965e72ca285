using BravoVel.UGC;
using UnityEngine;

/// <summary>
/// The publish overlay's choice of a published scenario's visibility on the workshop: public,
/// friends only or private (hidden from everyone else); cancel keeps it as it is.
/// </summary>
public class ChangeVisibilityModal : MonoBehaviour
{
	public UIButton publicButton;
	public UIButton friendsOnlyButton;
	public UIButton privateButton;
	public UIButton cancelButton;

	private void Awake()
	{
		EventDelegate.Add(publicButton.onClick, () => Choose(VisibilityStatus.Public));
		EventDelegate.Add(friendsOnlyButton.onClick, () => Choose(VisibilityStatus.FriendsOnly));
		EventDelegate.Add(privateButton.onClick, () => Choose(VisibilityStatus.Private));
		EventDelegate.Add(cancelButton.onClick, () => SetActive(false));
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	private void Choose(VisibilityStatus status)
	{
		SetActive(false);
		GetComponentInParent<PublishScenarioScreen>(true).OnVisibilitySelected(status);
	}
}
