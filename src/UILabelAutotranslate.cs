using UnityEngine;

/// <summary>
/// Shows the label's text through the localisation: the text the label starts with (or is given
/// with SetInitialText) is the key, and the label shows that key's string in the active language
/// each time it is enabled or AutoTranslate runs.
/// </summary>
public class UILabelAutotranslate : MonoBehaviour
{
	public bool ignoreErrors;

	private UILabel label;

	private string initialText;

	private bool translate = true;

	/// <summary>Set by SetInitialText(eatFirstResetEvent: true); the next OnEnable keeps the text.</summary>
	private bool eatResetEvent;

	/// <summary>The language the text was last applied in.</summary>
	private string appliedLanguage;

	protected virtual void Awake()
	{
		label = GetComponent<UILabel>();
		if (initialText == null)
		{
			CaptureInitialText();
		}
	}

	/// <summary>
	/// Enabling resets the label to its key's text, unless SetInitialText asked to eat this reset
	/// and the language is still the one the text was applied in.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (eatResetEvent)
		{
			eatResetEvent = false;
			if (appliedLanguage == CLocalisationManager.ActiveLanguage)
			{
				return;
			}
		}
		AutoTranslate();
	}

	/// <summary>Takes the label's current text as the key.</summary>
	public void CaptureInitialText()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}
		initialText = label != null ? label.text : null;
		translate = true;
	}

	/// <summary>
	/// Sets the label's text and shows it at once. replace: the text is a key, replaced by its text
	/// in the active language each time the label resets (is enabled or AutoTranslate runs); false
	/// shows the text as it is (e.g. a key binding's name). eatFirstResetEvent: the label is being
	/// filled while hidden (a dropdown's rows, its title), so its first reset keeps the text as
	/// shown now, with anything other components did to it since, unless the language changed.
	/// </summary>
	public void SetInitialText(string text, bool replace = true, bool eatFirstResetEvent = false)
	{
		initialText = text;
		translate = replace;
		if (string.IsNullOrEmpty(text))
		{
			// An empty text blanks the label (AutoTranslate leaves labels without a key alone).
			if (label == null)
			{
				label = GetComponent<UILabel>();
			}
			if (label != null)
			{
				label.text = string.Empty;
			}
		}
		AutoTranslate();
		eatResetEvent = eatFirstResetEvent;
	}

	/// <summary>AutoTranslate as a handler of an event that passes its sender and arguments.</summary>
	public void AutoTranslate(object sender, System.EventArgs e)
	{
		AutoTranslate();
	}

	public void AutoTranslate()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}
		if (label == null || string.IsNullOrEmpty(initialText))
		{
			return;
		}
		label.text = translate ? CLocalisationManager.GetText(initialText) : initialText;
		appliedLanguage = CLocalisationManager.ActiveLanguage;
	}
}
