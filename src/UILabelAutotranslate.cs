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

	protected virtual void Awake()
	{
		label = GetComponent<UILabel>();
		if (initialText == null)
		{
			CaptureInitialText();
		}
	}

	protected virtual void OnEnable()
	{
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

	public void SetInitialText(string text)
	{
		SetInitialText(text, true);
	}

	/// <summary>Sets the key; with translate false the text is shown as it is.</summary>
	public void SetInitialText(string text, bool translate)
	{
		initialText = text;
		this.translate = translate;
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
	}
}
