using System;
using System.Collections.Generic;
using UnityEngine;
public class ErrorModal : ModalMessageBox {
	private UIButton m_acceptButton;
    static ErrorModal m_instance;
    public static ErrorModal Instance
    {
        get {return m_instance;}
    }
    public override void Initialise() {
        base.Initialise();

        // Releasing Back hides the overlay through the UI manager. The listener is registered with
        // this object as its owner.
        CActionManager.instance.AddListener("Back", Escape, gameObject);

        m_instance = this;

    }

    /// <summary>
    /// Only the release closes the dialog, so pressing and holding Back does not.
    /// </summary>
    void Escape(CActionManager.ActionType type)
    {
        if (type == CActionManager.ActionType.RELEASE)
        {
            CUIManager.instance.HideOverlay(this);
        }
    }
    
    protected override void InitialiseBindings() {
        bool includeInactive = true;
        m_panel = GetComponentsInChildren<UIPanel>(includeInactive)[0];
        m_header = GUIUtils.GetFirstChildComponent<UILabel>("Text_Header", gameObject);
        m_content = GUIUtils.GetFirstChildComponent<UILabel>("Text_Content", gameObject);
        m_acceptButton = GUIUtils.GetFirstChildComponent<UIButton>("Button_Action_A", gameObject);
    }   
    
    
    protected override void AddHandlers() 
    {
        base.AddHandlers();
        EventDelegate.Add(m_acceptButton.onClick, OnAcceptClicked);
    }

    protected override void RemoveHandlers() 
    {
        base.RemoveHandlers();
        EventDelegate.Remove(m_acceptButton.onClick, OnAcceptClicked);
    }
    
    protected override void HandleStatusMessageDispatched(string message, bool isErrorMessage)
    {
        // Only error messages are shown here; StatusModal takes the non-error ones.
        if (!isErrorMessage)
        {
            return;
        }
        m_header.text = CLocalisationManager.GetText("UI_Error_Message_Title");
        m_content.text = CLocalisationManager.GetText(message);
    }
    
    public void ForceShow(string withHeader, string andContent, string acceptButtonText = "UI_Yes") {
        // A null or empty key gives blank text and is not looked up.
        m_header.text = string.IsNullOrEmpty(withHeader) ? "" : CLocalisationManager.GetText(withHeader);
        m_content.text = string.IsNullOrEmpty(andContent) ? "" : CLocalisationManager.GetText(andContent);
        EnableModal(true);
        
        // The label is found as the first UILabel under the accept button on every show.
        m_acceptButton.GetComponentInChildren<UILabel>().text = CLocalisationManager.GetText(acceptButtonText);
    }
    
    /// <summary>
    /// Every string is used as given, including the button label; the default "Yes" is never
    /// localised.
    /// </summary>
    public void ForceShowRaw(string withHeader, string andContent, string acceptButtonText = "Yes") {
        m_header.text = withHeader;
        m_content.text = andContent;
        EnableModal(true);
        
        m_acceptButton.GetComponentInChildren<UILabel>().text = acceptButtonText;
    }
    
    
	    
    private void HandleOperationFailed(object sender,EventArgs e)
    {
        EnableModal(true);
    }

    /// <summary>
    /// Accept only hides the dialog; this modal takes no callback.
    /// </summary>
    private void OnAcceptClicked() {
        EnableModal(false);
    }
}
