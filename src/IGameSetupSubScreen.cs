/*
 * Base for the game-setup sub-screens. Setup clears setupComplete and hides the info box and each
 * background-mode object. ChooseOption marks the step complete. The other virtuals default to
 * unlocked, previous allowed and zero progress, for subclasses to override.
 */
using UnityEngine;

public class IGameSetupSubScreen : IGameSubScreen
{
	public string title;

	public bool showTitle;

	public GameObject[] backgroundMode;

	public GameObject[] activeMode;

	public GameObject additionalInfoBox;

	public int screenIndex;

	public bool setupComplete;

	public bool progressBar;

	public string progressTitle;

	public override void Setup()
	{
		base.Setup();
		setupComplete = false;
		if ((bool)additionalInfoBox)
		{
			additionalInfoBox.gameObject.SetActive(false);
		}
		for (int i = 0; i < backgroundMode.Length; i++)
		{
			NGUITools.SetActive(backgroundMode[i], false);
		}
	}

	public virtual bool CheckScreenLocked()
	{
		return false;
	}

	public virtual bool ChooseOption()
	{
		setupComplete = true;
		return true;
	}

	public virtual bool CheckClickPrevious()
	{
		return true;
	}

	public virtual float GetProgress()
	{
		return 0f;
	}
}
