/*
 * Sets a dropdown popup's title, as plain label text or through the autotranslate component, which
 * is enabled only when translation is requested.
 */
using UnityEngine;

public class UIDropdownPopupHeader : MonoBehaviour
{
	public UILabel nameLabel;

	public UILabelAutotranslate autoTranslateLabel;

	public void SetTitle(string str, bool autoTranslate = false)
	{
		if (autoTranslateLabel != null)
		{
			autoTranslateLabel.enabled = autoTranslate;
		}
		if (autoTranslateLabel == null || !autoTranslate)
		{
			nameLabel.text = str;
		}
		else
		{
			autoTranslateLabel.SetInitialText(str, replace: true);
		}
	}
}
