/*
 * Represents one difficulty choice. A click hands this button and the controller-navigation flag
 * to its sub-screen, and SetSelected keeps the button's highlight and isSelected in step.
 */
using UnityEngine;

public class DifficultySelectButton : MonoBehaviour
{
	public UIImageButton button;

	internal CGSDifficultySubScreen subScreen;

	public int difficulty;

	private bool _isSelected;

	private void Awake()
	{
		button = GetComponent<UIImageButton>();
	}

	public bool isSelected
	{
		get
		{
			return _isSelected;
		}
		private set
		{
			_isSelected = value;
		}
	}

	public void SetSelected(bool isActive)
	{
		// Awake may not have run yet, so the button is fetched here as well.
		if (!button)
		{
			button = GetComponent<UIImageButton>();
		}
		button.OnSelected(isActive);
		isSelected = isActive;
	}

	public void OnButtonClick()
	{
		subScreen.ChooseDifficulty(this, CSteamControllerManager.instance.controllerNavActive);
	}

	public void SetEnabled(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}
}
