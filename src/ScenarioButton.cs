using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One scenario in the official scenarios list: its title, icon, stars (the highest difficulty
/// each objective was won on) and lock. The list screen handles its clicks (through its UIButton)
/// and reads scenario and IsLocked. Buttons are pooled, cure and other scenarios apart.
/// </summary>
public class ScenarioButton : MonoBehaviour
{
	private static List<ScenarioButton> mBuffer = new List<ScenarioButton>();
	private static List<ScenarioButton> mBufferCure = new List<ScenarioButton>();

	public UILabel titleLabel;

	public UISprite iconSprite;

	/// <summary>One sprite per objective (star).</summary>
	public UISprite[] starSprites;

	/// <summary>Shown on a locked scenario.</summary>
	public GameObject lockedObject;

	public CControllerCursorAnchor cursorAnchor;

	public ScenarioInformation scenario;

	private bool isLocked;

	public bool IsLocked
	{
		get { return isLocked; }
	}

	/// <summary>
	/// Takes a pooled button (of the cure pool or the other one), or instantiates the template when
	/// that pool is empty. The button comes inactive; the caller places and shows it.
	/// </summary>
	public static ScenarioButton Create(ScenarioButton template, bool isCure)
	{
		List<ScenarioButton> pool = isCure ? mBufferCure : mBuffer;
		ScenarioButton button = null;
		// Buttons destroyed while pooled (e.g. with their screen) are skipped.
		while (button == null && pool.Count > 0)
		{
			button = pool[0];
			pool.RemoveAt(0);
		}
		if (button == null && template != null)
		{
			button = Instantiate(template);
		}
		if (button != null)
		{
			button.gameObject.SetActive(false);
		}
		return button;
	}

	/// <summary>Hides the button and keeps it for reuse; null is ignored.</summary>
	public static void Recycle(ScenarioButton button, bool isCure)
	{
		if (button == null)
		{
			return;
		}
		button.gameObject.SetActive(false);
		List<ScenarioButton> pool = isCure ? mBufferCure : mBuffer;
		if (!pool.Contains(button))
		{
			pool.Add(button);
		}
	}

	/// <summary>
	/// Fills the button for a scenario and returns its completion rows: for each star, one per
	/// difficulty up to the highest it was won on (3 stars x 4 difficulties at most). selected sets
	/// its toggle, so a reused button does not keep an old selection.
	/// </summary>
	public int SetScenario(ScenarioInformation info, string title, bool locked, bool selected)
	{
		scenario = info;
		isLocked = locked;
		titleLabel.text = CLocalisationManager.GetText(title);
		if (iconSprite != null)
		{
			iconSprite.spriteName = info.scenIcon;
		}
		if (lockedObject != null)
		{
			lockedObject.SetActive(locked);
		}
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null)
		{
			toggle.value = selected;
		}

		int rows = 0;
		List<int> stars = CNetworkManager.network.LocalPlayerInfo.GetScenarioStars(info);
		for (int i = 0; i < stars.Count; i++)
		{
			rows += stars[i] + 1;
			if (starSprites != null && i < starSprites.Length)
			{
				starSprites[i].spriteName = CGameManager.GetDifficultyIcon(stars[i]);
			}
		}
		return rows;
	}
}
