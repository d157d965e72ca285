using UnityEngine;

/// <summary>
/// A bubble on the map (DNA, cure, a start country...): it can be clicked once, until it times
/// out or is blocked.
/// </summary>
public partial class BonusObject : MonoBehaviour
{
	public bool mbUnclickable;

	public bool mbBlocked;

	public bool mbClicked;

	public bool mbDead;

	public bool isVisible = true;

	public void SetUnclickable(bool unclickable)
	{
		mbUnclickable = unclickable;
	}
}
