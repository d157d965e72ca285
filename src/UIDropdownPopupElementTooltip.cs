/*
 * Dropdown popup entry that sets its label text, either through the auto-translating label or
 * directly. It shows a tooltip bound to a localisation tag only when one is given.
 */
using UnityEngine;

public class UIDropdownPopupElementTooltip : UIDropdownPopupElement
{
    // Reference to our tooltip
    public TooltipObject tooltipObject;

    public void SetNameTooltip(string name, string tooltip, bool autoTranslate = false, bool ignoreAutoTranslateError = false)
    {
        elementText = name;

        // make sure we're translating if needbe
        if (autoTranslateLabel != null)
        {
            autoTranslateLabel.enabled = autoTranslate;
            autoTranslateLabel.ignoreErrors = ignoreAutoTranslateError;
        }

        // Plain text is used when there is no translating label or translation is off.
        if (autoTranslateLabel != null && autoTranslate)
            autoTranslateLabel.SetInitialText(elementText);
        else
            nameLabel.text = elementText;

        // A null or empty tooltip hides the tooltip object, so stale tags from earlier use do not
        // show.
        if (!string.IsNullOrEmpty(tooltip))
        {
            tooltipObject.gameObject.SetActive(true);
            tooltipObject.localisationTag = tooltip;
        }
        else
        {
            // else we don't so just disable it
            tooltipObject.gameObject.SetActive(false);
        }
    }
}
