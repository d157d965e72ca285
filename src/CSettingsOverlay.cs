/*
 * Two-button message overlay with a countdown. Pressing A or B, by click or controller, or letting
 * the timer run out hides the overlay and then calls the matching callback if one is set.
 */
using UnityEngine;

public class CSettingsOverlay : CGameOverlay
{
    public UIButton buttonA;
    public UIButton buttonB;

    public UILabel buttonAText;
    public UILabel buttonBText;

    public UILabel msgTitle;

    public UILabel msgText;

    public UILabel msgCountdown;

    public delegate void ADelegate();

    public ADelegate ACallback;

    public delegate void BDelegate();

    public BDelegate BCallback;

    public delegate void TDelegate();

    public TDelegate TCallback;

    /// <summary>
    /// Seconds left before the timeout; ResetCountdown replaces it, and Update lowers it by the
    /// frame time.
    /// </summary>
    private float mfCurrent = 5f; //sets it to 5 secs by default when there's no reset

    public override void Initialise()
    {
        base.Initialise();

        if (buttonA != null)
        {
            // Controller input is only listened for when the matching button exists.
            EventDelegate.Set(buttonA.onClick, APressed);

            // Listen for controller input
            CActionManager.instance.AddListener("INPUT_CONTINUE", APressed, gameObject, 10);
        }

        if (buttonB != null)
        {
            EventDelegate.Set(buttonB.onClick, BPressed);

            // Listen for controller input
            CActionManager.instance.AddListener("INPUT_EXIT", BPressed, gameObject, 10);
        }
    }

    void APressed(CActionManager.ActionType type)
    {
        if (type == CActionManager.ActionType.Pressed)
        {
            APressed();
        }
    }

    void APressed()
    {
        // Hidden before the callback runs, so the callback sees the overlay already dismissed.
        CUIManager.instance.HideOverlay(this);

        if (ACallback != null)
        {
            ACallback();
        }
    }

    void BPressed(CActionManager.ActionType type)
    {
        if (type == CActionManager.ActionType.Pressed)
        {
            BPressed();
        }
    }

    void BPressed()
    {
        CUIManager.instance.HideOverlay(this);

        if (BCallback != null)
        {
            BCallback();
        }
    }

    public void SetText(string title, string text)
    {
        msgTitle.text = title;
        msgText.text = text;
    }

    public void SetButtonText(string aText, string bText)
    {
        // Passing null hides a button, while an empty string keeps it visible with blank text.
        if (aText == null)
        {
            buttonA.gameObject.SetActive(false);
        }
        else
        {
            buttonAText.text = aText;
            buttonA.gameObject.SetActive(true);
        }

        if (bText == null)
        {
            buttonB.gameObject.SetActive(false);
        }
        else
        {
            buttonBText.text = bText;
            buttonB.gameObject.SetActive(true);
        }
    }

    public void ResetCountdown(float waitTime)
    {
        mfCurrent = waitTime;
    }

    void Update()
    {
        mfCurrent -= Time.deltaTime;
        string s = CLocalisationManager.GetText("FE_Options_Screen_Resolution_Timer", CLocalisationManager.ETextType.EAllText);
        // Shows the nearest whole second. Example: 4.6 seconds left shows 5; Mathf.RoundToInt
        // sends 2.5 to 2.
        this.msgCountdown.text = s.Replace("%s", Mathf.RoundToInt(this.mfCurrent).ToString());

        // At zero or below the overlay hides and TCallback runs as the timeout choice.
        if (this.mfCurrent <= 0.0f)
        {
            CUIManager.instance.HideOverlay(this);

            if (this.TCallback != null)
            {
                this.TCallback();
            }
        }
    }
}
