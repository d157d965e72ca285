/*
 * Confirmation overlay with an optional accept toggle, whose value is written to the options
 * manager each time it changes. Show fills in the texts and callbacks and displays it. The button
 * handlers here only run the callbacks and never hide the overlay, so callers must hide it
 * themselves.
 */
using UnityEngine;

public class CConfirmLocalisationOverlay : CConfirmOverlay {
	public UIToggle acceptToggle;
	public UILabel acceptLabel;

	public override void Initialise()
	{
        base.Initialise();

        EventDelegate.Add(acceptToggle.onChange, ToggleAccept);
	}

	void ToggleAccept () {
		COptionsManager.instance.SetLocalisationAccepted(UIToggle.current.value);
	}

    /// <summary>
    /// Unlike the base, this ignores blockButtonA and does not call HideOverlay.
    /// </summary>
    protected override void APressed()
    {
        if (ACallback != null)
        {
            ACallback();
        }
    }

    protected override void BPressed()
    {
        if (BCallback != null)
        {
            BCallback();
        }
    }

	public void Show (string title, string body, string buttonA = null, string buttonB = null, string toggle = null, PressDelegate pressA = null, PressDelegate pressB = null, PressDelegate update = null) {
		// A null or empty toggle text hides both the toggle and its label.
		if (string.IsNullOrEmpty(toggle)) {
			acceptToggle.gameObject.SetActive(false);
			acceptLabel.gameObject.SetActive(false);
		} else {
			acceptToggle.gameObject.SetActive(true);
			acceptLabel.gameObject.SetActive(true);

			acceptLabel.text = toggle;
		}

		Title = title;
		Body = body;
		// A null button text hides that button, through the ButtonTextA and ButtonTextB setters.
		ButtonTextA = buttonA == null ? null : buttonA;
		ButtonTextB = buttonB == null ? null : buttonB;
        UpdateCallback = update;
		ACallback = pressA;
		BCallback = pressB;

		CUIManager.instance.ShowOverlay(this);
	}
}
