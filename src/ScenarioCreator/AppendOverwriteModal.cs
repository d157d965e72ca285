using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Three-button confirmation dialog. A button press hides it and answers every callback queued
/// since the last press.
/// </summary>
public class AppendOverwriteModal : ModalMessageBox
{
    public UIButton buttonA;
    public UIButton buttonB;
    public UIButton buttonC;
    public UILabel buttonALabel;
    public UILabel buttonBLabel;
    public UILabel buttonCLabel;
    public delegate void ButtonClickCallback(bool buttonA, bool buttonB, bool buttonC);

    static AppendOverwriteModal instance;
    public static AppendOverwriteModal Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Callbacks pile up across repeated ForceShow calls until a button is pressed. ForceHide does
    /// not clear them, so they wait for the next press.
    /// </summary>
    Queue<ButtonClickCallback> callbacks = new Queue<ButtonClickCallback>();

    public override void Initialise()
    {
        base.Initialise();

        // Instance stays null until Initialise has run.
        instance = this;

        buttonB.gameObject.SetActive(true);
    }

    protected override void InitialiseBindings()
    {
        m_panel = GetComponentsInChildren<UIPanel>(true)[0];

        m_header = GUIUtils.GetFirstChildComponent<UILabel>("Text_Header", gameObject);
        m_content = GUIUtils.GetFirstChildComponent<UILabel>("Text_Content", gameObject);

        // Only buttons A and B are looked up by name. buttonC and the three labels must already be
        // set, or AddHandlers and ForceShow throw.
        buttonA = GUIUtils.GetFirstChildComponent<UIButton>("Button_Action_A", gameObject);
        buttonB = GUIUtils.GetFirstChildComponent<UIButton>("Button_Action_B", gameObject);
    }

    protected override void AddHandlers()
    {
        base.AddHandlers();

        EventDelegate.Add(buttonA.onClick, OnButtonAClicked);
        EventDelegate.Add(buttonB.onClick, OnButtonBClicked);
        EventDelegate.Add(buttonC.onClick, OnButtonCClicked);
    }

    protected override void RemoveHandlers()
    {
        base.RemoveHandlers();

        EventDelegate.Remove(buttonA.onClick, OnButtonAClicked);
        EventDelegate.Remove(buttonB.onClick, OnButtonBClicked);
        EventDelegate.Remove(buttonC.onClick, OnButtonCClicked);
    }

    protected override void HandleStatusMessageDispatched(string message, bool isErrorMessage)
    {
        m_header.text = CLocalisationManager.GetText("UI_Confirm_Dialogue_Title");
        m_content.text = CLocalisationManager.GetText(message);
    }

    /// <summary>
    /// Header and content are localisation keys here; ForceShowRaw shows them as given. Button
    /// texts are always localised. A null callback is not queued.
    /// </summary>
    public void ForceShow(string withHeader, string andContent, ButtonClickCallback andCallback, string buttonAText = "", string buttonBText = "", string buttonCText = "")
    {
        m_header.text = CLocalisationManager.GetText(withHeader);
        m_content.text = CLocalisationManager.GetText(andContent);

        if (andCallback != null)
        {
            callbacks.Enqueue(andCallback);
        }

        EnableModal(true);

        buttonALabel.text = CLocalisationManager.GetText(buttonAText);
        buttonBLabel.text = CLocalisationManager.GetText(buttonBText);
        buttonCLabel.text = CLocalisationManager.GetText(buttonCText);
    }

    public void ForceShowRaw(string withHeader, string andContent, ButtonClickCallback andCallback, string buttonAText = "", string buttonBText = "", string buttonCText = "")
    {
        m_header.text = withHeader;
        m_content.text = andContent;

        if (andCallback != null)
        {
            callbacks.Enqueue(andCallback);
        }

        EnableModal(true);

        buttonALabel.text = CLocalisationManager.GetText(buttonAText);
        buttonBLabel.text = CLocalisationManager.GetText(buttonBText);
        buttonCLabel.text = CLocalisationManager.GetText(buttonCText);
    }

    public void ForceHide()
    {
        EnableModal(false);
    }

    void OnButtonAClicked()
    {
        EnableModal(false);
        DoCallbacks(true, false, false);
    }

    void OnButtonBClicked()
    {
        EnableModal(false);
        DoCallbacks(false, true, false);
    }
    
    void OnButtonCClicked()
    {
        EnableModal(false);
        DoCallbacks(false, false, true);
    }

    /// <summary>
    /// Answers the callbacks queued before the press, so each runs once with the same answer, and
    /// exactly one flag is true. Callbacks queued meanwhile wait for the next press.
    /// </summary>
    void DoCallbacks(bool buttonA, bool buttonB, bool buttonC)
    {
        int pending = callbacks.Count;
        while (pending-- > 0)
        {
            callbacks.Dequeue()(buttonA, buttonB, buttonC);
        }
    }
}
