using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommentModal : ModalMessageBox {
    public delegate void ConfirmationCommentCallback(bool didAccept, string comment);

    public UIButton m_acceptButton;
    public UIButton m_declineButton;

    public UILabel m_acceptButtonLabel;
    public UILabel m_declineButtonLabel;
    
    public UIInput m_input;


    /// <summary>
    /// Each show adds one callback. A single button click runs every callback queued before it, in
    /// order, with the same result and text.
    /// </summary>
    private Queue<ConfirmationCommentCallback> m_callbacks = new Queue<ConfirmationCommentCallback>();
    private bool m_requireInput;

    static CommentModal m_instance;
    public static CommentModal Instance
    {
        get {return m_instance;}
    }

    public override void Initialise() {
        base.Initialise();
        m_instance = this;
        
        // Decline visibility changes only here and in ForceShowRaw. ForceShow leaves it as it was
        // last set.
        m_declineButton.gameObject.SetActive(true);
    }
    
    protected override void InitialiseBindings() {
        bool includeInactive = true;
        // Inactive children are searched too. If there is no UIPanel underneath, indexing [0]
        // throws.
        m_panel = GetComponentsInChildren<UIPanel>(includeInactive)[0];
        m_header = GUIUtils.GetFirstChildComponent<UILabel>("Text_Header", gameObject);
        m_content = GUIUtils.GetFirstChildComponent<UILabel>("Text_Content", gameObject);
        // The buttons are rebound by child name over the serialized fields. The label fields and
        // m_input keep their serialized values.
        m_acceptButton = GUIUtils.GetFirstChildComponent<UIButton>("Button_Action_A", gameObject);
        m_declineButton = GUIUtils.GetFirstChildComponent<UIButton>("Button_Action_B", gameObject);
    }   
    
    protected override void AddHandlers() {
        base.AddHandlers();
        EventDelegate.Add(m_acceptButton.onClick, OnAcceptClicked);
        EventDelegate.Add(m_declineButton.onClick, OnDeclineClicked);
    }

    protected override void RemoveHandlers() 
    {
        base.RemoveHandlers();
        EventDelegate.Remove(m_acceptButton.onClick, OnAcceptClicked);
        EventDelegate.Remove(m_declineButton.onClick, OnDeclineClicked);
    }

    protected override void HandleStatusMessageDispatched(string message, bool isErrorMessage)
    {
        m_header.text = CLocalisationManager.GetText("UI_Confirm_Dialogue_Title");
        m_content.text = CLocalisationManager.GetText(message);
    }
    
    /// <summary>
    /// Header, content, placeholder and button labels are all localisation keys. The previous input
    /// is cleared on every show.
    /// </summary>
    public void ForceShow(string withHeader, string andContent, string labelText, ConfirmationCommentCallback andCallback, string acceptButtonText = "UI_Yes", string declineButtonText = "UI_No", bool requireInput = false) {
        m_header.text = CLocalisationManager.GetText(withHeader);
        m_content.text = CLocalisationManager.GetText(andContent);
        
        m_input.defaultText = CLocalisationManager.GetText(labelText);
        m_input.value = "";
        
        if(andCallback != null)
            m_callbacks.Enqueue(andCallback);

        m_requireInput = requireInput;
        
        EnableModal(true);
        
        m_acceptButtonLabel.text = CLocalisationManager.GetText(acceptButtonText);
        m_declineButtonLabel.text = CLocalisationManager.GetText(declineButtonText);
    }
    
    /// <summary>
    /// Header, content and placeholder are used as given, but button labels are still localised. A
    /// null or empty declineButtonText hides the decline button.
    /// </summary>
    public void ForceShowRaw(string withHeader, string andContent, string labelText, ConfirmationCommentCallback andCallback, string acceptButtonText = "UI_Yes", string declineButtonText = "UI_No", bool requireInput = false) {
        m_header.text = withHeader;
        m_content.text = andContent;
        m_input.value = "";
        m_input.defaultText = labelText;
        m_requireInput = requireInput;
        
        if(andCallback != null)
            m_callbacks.Enqueue(andCallback);
        
        EnableModal(true);
        
        m_acceptButtonLabel.text = CLocalisationManager.GetText(acceptButtonText);

        if (string.IsNullOrEmpty(declineButtonText))
        {
            m_declineButton.gameObject.SetActive(false);
        }
        else
        {
            m_declineButton.gameObject.SetActive(true);
            m_declineButtonLabel.text = CLocalisationManager.GetText(declineButtonText);
        }
    }
    
    public void ForceHide() {
        EnableModal(false);
    }
    
    private void OnAcceptClicked() {
        // With requireInput set, accept does nothing until something has been typed.
        if(!m_requireInput || !string.IsNullOrEmpty(m_input.value)) {
            EnableModal(false);
            DoCallbacks(true, m_input.text);
        }
    }
    
    private void OnDeclineClicked() {
        EnableModal(false);
        DoCallbacks(false, m_input.text);
    }
    
    /// <summary>
    /// Callbacks queued while this loop runs wait for the next button click.
    /// </summary>
    private void DoCallbacks(bool withResult, string text) {
        int count = m_callbacks.Count;
        while(count-- > 0)
            m_callbacks.Dequeue().Invoke(withResult, text);
    }

    public void Update()
    {
        // Runs every frame while active, so accept is enabled only once input exists, when input
        // is required.
        m_acceptButton.enabled = !m_requireInput || !string.IsNullOrEmpty(m_input.value);
    }
}
