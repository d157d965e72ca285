using System.Collections.Generic;
using UnityEngine;

public class RejectionModal : ModalMessageBox {
    public delegate void ConfirmationCallback(bool didAccept);

    public UIButton m_acceptButton;
    public UIButton m_declineButton;

    public UILabel m_acceptButtonLabel;
    public UILabel m_declineButtonLabel;

    /// <summary>
    /// Every callback queued before a click runs on that click and leaves the queue.
    /// </summary>
    private Queue<ConfirmationCallback> m_callbacks = new Queue<ConfirmationCallback>();

    static RejectionModal m_instance;
    public static RejectionModal Instance
    {
        get {return m_instance;}
    }

    public override void Initialise() {
        base.Initialise();
        m_instance = this;

        // Nothing in this class hides the decline button; it is shown once here.
        m_declineButton.gameObject.SetActive(true);
    }
    
    protected override void InitialiseBindings() {
        bool includeInactive = true;
        // Inactive children are searched too. If there is no UIPanel underneath, indexing [0]
        // throws.
        m_panel = GetComponentsInChildren<UIPanel>(includeInactive)[0];
        m_header = GUIUtils.GetFirstChildComponent<UILabel>("Text_Header", gameObject);
        m_content = GUIUtils.GetFirstChildComponent<UILabel>("Text_Content", gameObject);
        // The buttons are rebound by child name over the serialized fields. The label fields keep
        // their serialized values.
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
    /// All strings are localisation keys. A null callback just shows the dialog and adds nothing to
    /// the queue.
    /// </summary>
    public void ForceShow(string withHeader, string andContent, ConfirmationCallback andCallback, string acceptButtonText = "UI_Yes", string declineButtonText = "UI_No") {
        m_header.text = CLocalisationManager.GetText(withHeader);
        m_content.text = CLocalisationManager.GetText(andContent);
        
        if(andCallback != null)
            m_callbacks.Enqueue(andCallback);
        
        EnableModal(true);

        m_acceptButtonLabel.text = CLocalisationManager.GetText(acceptButtonText);
        m_declineButtonLabel.text = CLocalisationManager.GetText(declineButtonText);
    }
    
    /// <summary>
    /// Header and content are used as given, but button labels are still localised.
    /// </summary>
    public void ForceShowRaw(string withHeader, string andContent, ConfirmationCallback andCallback, string acceptButtonText = "UI_Yes", string declineButtonText = "UI_No") {
        m_header.text = withHeader;
        m_content.text = andContent;
        
        if(andCallback != null)
            m_callbacks.Enqueue(andCallback);
        
        EnableModal(true);
        
        m_acceptButtonLabel.text = CLocalisationManager.GetText(acceptButtonText);
        m_declineButtonLabel.text = CLocalisationManager.GetText(declineButtonText);
    }
    
    public void ForceHide() {
        EnableModal(false);
    }
    
    /// <summary>
    /// Accept passes false and decline passes true, the reverse of ConfirmationModal.
    /// </summary>
    private void OnAcceptClicked() {
        EnableModal(false);
        DoCallbacks(false);
    }
    
    private void OnDeclineClicked() {
        EnableModal(false);
        DoCallbacks(true);
    }
    
    /// <summary>
    /// Callbacks queued while this loop runs wait for the next click.
    /// </summary>
    private void DoCallbacks(bool withResult) {
        int count = m_callbacks.Count;
        while(count-- > 0)
            m_callbacks.Dequeue().Invoke(withResult);
    }
}
