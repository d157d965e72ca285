/*
 * Two-button confirmation dialog: title, body and button texts are set through properties, and the
 * callbacks are stored as delegates. CUIManager shows and hides it. Initialise binds the button
 * clicks and registers the INPUT_EXIT and INPUT_CONTINUE actions for this object, passing 10. The
 * base press handlers hide the overlay first and then run the callback, so a callback can open
 * another overlay. Update runs UpdateCallback every frame the component updates.
 */
using System.Collections.Generic;
using UnityEngine;

public class CConfirmOverlay : CGameOverlay {
	public delegate void PressDelegate ();

	public UIButton buttonA;
	public UIButton buttonB;

	public UILabel buttonAText;
	public UILabel buttonBText;

	public UILabel msgTitle;
	public UILabel msgText;

	public PressDelegate ACallback;
	public PressDelegate BCallback;
	public PressDelegate BufferCallback;
	public PressDelegate UpdateCallback;

	public UISlider progressBar;

    public bool IsEscapeable;
    public bool blockButtonA;
    public bool blockButtonB;

    public string Title
    {
        get
        {
            if(msgTitle != null)
            {
                return msgTitle.text;
            }
            else
            {
                // With no title label the getter returns "N/A" and the setter does nothing.
                return "N/A";
            }
        }
        set
        {
            if(msgTitle != null)
            {
                msgTitle.text = value;
            }
        }
    }

    public string Body
    {
        get
        {
            return msgText.text;
        }
        set
        {
            msgText.text = value;
        }
    }

    public string ButtonTextA
    {
        get
        {
            if(buttonA != null)
            {
                return buttonAText.text;
            }
            else
            {
                return "";
            }
        }
        set
        {
            if(buttonA != null)
            {
                // A null text hides the button and writes the placeholder "unset" into its label,
                // which the getter then returns.
                if(value == null)
                {
                    buttonAText.text = "unset";
                    buttonA.gameObject.SetActive(false);
                }
                else
                {
                    buttonAText.text = value;
                    buttonA.gameObject.SetActive(true);
                }
            }
        }
    }

    public string ButtonTextB
    {
        get
        {
            if(buttonB != null)
            {
                return buttonBText.text;
            }
            else
            {
                return "";
            }
        }
        set
        {
            if(buttonB != null)
            {
                if(value == null)
                {
                    buttonBText.text = "unset";
                    buttonB.gameObject.SetActive(false);
                }
                else
                {
                    buttonBText.text = value;
                    buttonB.gameObject.SetActive(true);
                }
            }
        }
    }

	public override void Initialise()
	{
        base.Initialise();

		if (buttonA != null) {
			EventDelegate.Set(buttonA.onClick, APressed);
            // The exit input hides the overlay only when IsEscapeable is set, and runs neither
            // callback.
            CActionManager.instance.AddListener("INPUT_EXIT", (CActionManager.ActionType a) =>
			{
                if (IsEscapeable)
				{
                    CUIManager.instance.HideOverlay(this);
				}
            }, gameObject, 10);
        }

		if (buttonB != null)
        {
            EventDelegate.Set(buttonB.onClick, BPressed);
            // The continue input goes through the ActionType overload, so only INPUT_ACTION
            // presses it.
            CActionManager.instance.AddListener("INPUT_CONTINUE", BPressed, gameObject, 10);
        }
	}

    /// <summary>
    /// Only INPUT_ACTION acts. If button A is hidden the press falls through to B, so a dialog with
    /// one visible button still answers the input; BPressed(type) mirrors this.
    /// </summary>
    protected void APressed(CActionManager.ActionType type)
    {
        if(type== CActionManager.ActionType.INPUT_ACTION)
        {
            if (buttonA.gameObject.activeSelf)
            {
                APressed();
            }
            else
            {
                BPressed();
            }
        }
    }

    protected virtual void APressed()
    {
        if (!blockButtonA)
        {
            // Hiding happens before the callback, and both are skipped when blockButtonA is set.
            CUIManager.instance.HideOverlay(this);

            if (ACallback != null)
            {
                ACallback();
            }
        }
    }

    protected void BPressed(CActionManager.ActionType type)
    {
        if (type == CActionManager.ActionType.INPUT_ACTION)
        {
            if (buttonB.gameObject.activeSelf)
            {
                BPressed();
            }
            else
            {
                APressed();
            }
        }
    }

    protected virtual void BPressed()
    {
        if (!blockButtonB)
        {
            CUIManager.instance.HideOverlay(this);

            if (BCallback != null)
            {
                BCallback();
            }
        }
    }

	public void Update () {
		if (UpdateCallback != null) {
			UpdateCallback();
		}
		
	}

    public void ShowLocalised(string title, string body, string buttonA = null, string buttonB = null, PressDelegate pressA = null, PressDelegate pressB = null, PressDelegate update = null, Dictionary<string, string> variables = null, bool isEscapeable = true, bool blockButtonA = false, bool blockButtonB = false)
    {
        Title = CLocalisationManager.GetLocalisedText(title, variables);
        Body = CLocalisationManager.GetLocalisedText(body, variables);
        // Title and body are localised with the variables; the button texts are looked up without
        // them.
        ButtonTextA = buttonA == null ? null : CLocalisationManager.GetText(buttonA, CLocalisationManager.ETextType.EAllText);
        ButtonTextB = buttonB == null ? null : CLocalisationManager.GetText(buttonB, CLocalisationManager.ETextType.EAllText);
        UpdateCallback = update;
        ACallback = pressA;
        BCallback = pressB;
        // These settings persist on the overlay until the next ShowLocalised; the subclass Show
        // does not reset them.
        IsEscapeable = isEscapeable;
        this.blockButtonA = blockButtonA;
        this.blockButtonB = blockButtonB;

        CUIManager.instance.ShowOverlay(this);
    }

    public void Hide()
    {
        CUIManager.instance.HideOverlay(this);
    }
}
