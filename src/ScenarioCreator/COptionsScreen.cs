/*
 * Options overlay that edits a working copy of the options (targetOptions) taken from
 * OptionsManager. Language, audio and the Elvotix upload toggle are applied to OptionsManager at
 * once. Resolution and fullscreen stay in the copy until Apply. Apply tries the new resolution,
 * then a confirmation modal either saves the copy or reloads the saved options and restores the
 * old resolution. The language and resolution dropdowns are filled a frame after enabling, and not
 * again once they are populated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class COptionsScreen : COverlayWithActions
{
	public UIDropdownPopupList languageList;

	public UIDropdownPopupList resolutionList;

	public ToggleSelector fullscreenToggle;

	public ToggleSelector audioToggle;

	public ToggleSelector allowElvotixUploadToggle;

	public UIButton[] close;

	public UIButton apply;

	/// <summary>
	/// Working copy, replaced by CopyOptions whenever the UI is filled or changes are declined.
	/// </summary>
	private OptionData targetOptions = new OptionData();

	/// <summary>
	/// Set only at the end of PopulateDropdown; until then, each OnEnable starts PopulateDropdown
	/// again.
	/// </summary>
	private bool resolutionsPopulated;

	public override void Initialise()
	{
		base.Initialise();
	}

	protected override void InitialiseUIFromData()
	{
		targetOptions = OptionsManager.instance.CopyOptions();
		// Resolution entries use "WIDTHxHEIGHT" values, such as "1920x1080", the same format
		// PopulateDropdown adds.
		resolutionList.SetByValue(targetOptions.screenWidth + "x" + targetOptions.screenHeight);
		fullscreenToggle.SetState(targetOptions.fullscreen);
		// Audio shows as on for any volume above zero.
		audioToggle.SetState(targetOptions.audioVolume > 0f);
		allowElvotixUploadToggle.SetState(targetOptions.allowElvotixScenarioUpload);
	}

	protected override void AddEventDelegates()
	{
		EventDelegate.Add(languageList.onSelect, LanguageChanged);
		EventDelegate.Add(resolutionList.onSelect, ResolutionChanged);
		UIButton[] closeButtons = close;
		for (int i = 0; i < closeButtons.Length; i++)
		{
			EventDelegate.Add(closeButtons[i].onClick, OnClickClose);
		}
		EventDelegate.Add(apply.onClick, OnClickApply);
		// ToggleSelector takes a single callback field, so assigning replaces any earlier handler,
		// and RemoveEventDelegates clears it with null.
		fullscreenToggle.selectionCallback = FullscreenChanged;
		audioToggle.selectionCallback = AudioChanged;
		allowElvotixUploadToggle.selectionCallback = ElvotixUploadChanged;
	}

	protected override void RemoveEventDelegates()
	{
		EventDelegate.Remove(languageList.onSelect, LanguageChanged);
		EventDelegate.Remove(resolutionList.onSelect, ResolutionChanged);
		UIButton[] closeButtons = close;
		for (int i = 0; i < closeButtons.Length; i++)
		{
			EventDelegate.Remove(closeButtons[i].onClick, OnClickClose);
		}
		EventDelegate.Remove(apply.onClick, OnClickApply);
		fullscreenToggle.selectionCallback = null;
		audioToggle.selectionCallback = null;
		allowElvotixUploadToggle.selectionCallback = null;
	}

	private void OnEnable()
	{
		if (!resolutionsPopulated)
		{
			StartCoroutine(PopulateDropdown());
		}
	}

	private void LanguageChanged()
	{
		OptionsManager.instance.SetLanguage(UIDropdownPopupList.current.Value);
		// The language takes effect at once, both in OptionsManager and in the active
		// localisation, without waiting for Apply.
		CLocalisationManager.ActiveLanguage = UIDropdownPopupList.current.Value;
	}

	private void ResolutionChanged()
	{
		// For example, "1280x720" gives 1280 and 720. A value that isn't two integers, or that
		// equals the current size, leaves targetOptions unchanged.
		string[] parts = UIDropdownPopupList.current.Value.Split('x');
		if (parts.Length == 2 && int.TryParse(parts[0], out int width) && int.TryParse(parts[1], out int height) && (width != targetOptions.screenWidth || height != targetOptions.screenHeight))
		{
			targetOptions.screenWidth = width;
			targetOptions.screenHeight = height;
		}
	}

	private void FullscreenChanged(bool b, string v)
	{
		targetOptions.fullscreen = b;
	}

	private void ElvotixUploadChanged(bool b, string v)
	{
		targetOptions.allowElvotixScenarioUpload = b;
		OptionsManager.instance.SetAllowElvotixScenarioUpload(b);
	}

	private void AudioChanged(bool b, string v)
	{
		// The volume is either 1 or 0, and the UI sound volume is set immediately.
		targetOptions.audioVolume = (b ? 1 : 0);
		OptionsManager.instance.SetUISoundVolume(targetOptions.audioVolume);
	}

	private void OnClickClose()
	{
		CUIManager.instance.HideOverlay(this);
	}

	private void OnClickApply()
	{
		// When CompairVideoOptions returns true, the resolution is applied before the modal, so
		// the user sees it while deciding whether to keep it.
		if (OptionsManager.instance.CompairVideoOptions(targetOptions))
		{
			Screen.SetResolution(targetOptions.screenWidth, targetOptions.screenHeight, targetOptions.fullscreen);
			ConfirmationModal.Instance.ForceShow("UI_Apply", "UI_Confirm_Changes", AcceptChanges, "UI_Yes", "UI_No");
		}
		// The overlay hides straight away; AcceptChanges handles the modal's answer afterwards.
		CUIManager.instance.HideOverlay(this);
	}

	private void AcceptChanges(bool didAccept)
	{
		if (didAccept)
		{
			OptionsManager.instance.SetOptions(targetOptions);
			return;
		}
		// Declining reloads the saved options and puts the screen back to their resolution and
		// fullscreen mode.
		targetOptions = OptionsManager.instance.CopyOptions();
		Screen.SetResolution(targetOptions.screenWidth, targetOptions.screenHeight, targetOptions.fullscreen);
	}

	private IEnumerator PopulateDropdown()
	{
		// Waits one frame before reading the language and resolution lists.
		yield return null;
		List<string> displayNames = new List<string>();
		List<string> languageNames = new List<string>();
		for (int i = 0; i < CLocalisationManager.GetLanguageNum(); i++)
		{
			string languageName = CLocalisationManager.GetLanguageName(i);
			languageNames.Add(languageName);
			displayNames.Add(CLocalisationManager.GetLocalisedLanguageName(languageName));
		}
		languageList.AddListElements((string)null, displayNames, languageNames, includeEmptyElement: false);
		languageList.SetByValue(CLocalisationManager.ActiveLanguage);
		Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
		string label = string.Empty;
		for (int j = 0; j < Screen.resolutions.Length; j++)
		{
			// Resolutions below 800 wide or 600 high are skipped.
			if (Screen.resolutions[j].height >= 600 && Screen.resolutions[j].width >= 800)
			{
				// The ratio is width/height times 100, truncated: 1920x1080 gives 177 (16:9),
				// 1680x1050 gives 160 (16:10), 1024x768 gives 133 (4:3), 1280x1024 gives 125
				// (5:4), and anything else is Other.
				int ratio = (int)(100f * (float)Screen.resolutions[j].width / (float)Screen.resolutions[j].height);
				string resolution = Screen.resolutions[j].width + "x" + Screen.resolutions[j].height;
				if (ratio >= 175 && ratio < 180)
				{
					label = "16:9";
				}
				else if (ratio >= 158 && ratio < 162)
				{
					label = "16:10";
				}
				else if (ratio >= 131 && ratio < 135)
				{
					label = "4:3";
				}
				else if (ratio >= 122 && ratio < 128)
				{
					label = "5:4";
				}
				else
				{
					label = "Other";
				}
				if (!dictionary.ContainsKey(label))
				{
					dictionary[label] = new List<string>();
				}
				dictionary[label].Add(resolution);
			}
		}
		// Adds one group per aspect label, each listing its resolutions in the order
		// Screen.resolutions gives them.
		foreach (KeyValuePair<string, List<string>> item in dictionary)
		{
			resolutionList.AddListElements(item.Key, item.Value, null, includeEmptyElement: false);
		}
		// The label variable is reused for the current size, which becomes both the selected value
		// and the dropdown title.
		label = targetOptions.screenWidth + "x" + targetOptions.screenHeight;
		resolutionList.SetByValue(label);
		resolutionList.titleLabel.text = label;
		resolutionList.Reposition();
		resolutionsPopulated = true;
	}
}
