/*
 * One choosable entry of a dropdown popup list, holding a display text and a value; the owning
 * list clones it from a prefab, then sets its name, value, active state and list, and its clicks
 * reach that list only while active.
 */
using UnityEngine;

public class UIDropdownPopupElement : MonoBehaviour
{
	internal UIDropdownPopupList list;

	/// <summary>The list this element belongs to.</summary>
	public UIDropdownPopupList List
	{
		get { return list; }
	}

	public UILabel nameLabel;

	public UILabelAutotranslate autoTranslateLabel;

	internal bool isActive;

	internal string value;

	public string Value
	{
		get { return value; }
	}

	[Tooltip("Only used when there's no label.")]
	public string elementText;

	private UIButton _button;

	public UIButton Button
	{
		get { return button; }
	}

	private UIButton button
	{
		get
		{
			// Fetched once on first use and cached.
			if (_button == null)
			{
				_button = GetComponent<UIButton>();
			}
			return _button;
		}
	}

	public void SetName(string name, bool autoTranslate = false, bool ignoreAutoTranslateError = false)
	{
		elementText = name;
		if (autoTranslateLabel != null)
		{
			autoTranslateLabel.enabled = autoTranslate;
			autoTranslateLabel.ignoreErrors = ignoreAutoTranslateError;
		}
		// Text goes to the translator only when one exists and translation is asked for; otherwise
		// the label shows it unchanged.
		if (autoTranslateLabel != null && autoTranslate)
		{
			autoTranslateLabel.SetInitialText(elementText, eatFirstResetEvent: true);
		}
		else
		{
			nameLabel.text = elementText;
		}
	}

	public void SetValue(string val)
	{
		value = val;
	}

	public void SetActive(bool b)
	{
		isActive = b;
		button.enabled = b;
	}

	public void OnClick()
	{
		if (isActive)
		{
			list.OnSelectElement(this);
		}
	}
}
