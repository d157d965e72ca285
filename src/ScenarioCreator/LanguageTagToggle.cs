using UnityEngine;

/// <summary>
/// Language tag toggle.
/// Used to store/return the data for which language this scenario is intended for.
/// </summary>
public class LanguageTagToggle : MonoBehaviour {
	/// <summary>
	/// Only tagName identifies the language; the label is for display.
	/// </summary>
	public string tagName; // the machine name for the language tag e.g. "french".
	public UILabel tagNameLabel; // the pretty name for the language toggle e.g. "French".
	public UIToggle toggle; // the NGUI toggle.
}
