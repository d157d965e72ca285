using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageModal : ModalMessageBox {
	private UIButton acceptButton;
    static MessageModal instance;
    public static MessageModal Instance
    {
        get { return instance; }
    }

	public override void Enter()
	{
		base.Enter();
	}

    public override void Initialise() {
        base.Initialise();
        // Releasing Back hides the overlay through the UI manager. The listener is registered with
        // this object as its owner.
        CActionManager.instance.AddListener("Back", Escape, gameObject);
        instance = this;

    }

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
        acceptButton = GUIUtils.GetFirstChildComponent<UIButton>("Button_Action_A", gameObject);
    }   
    
	
    protected override void AddHandlers() 
    {
        base.AddHandlers();
        EventDelegate.Add(acceptButton.onClick, OnAcceptClicked);
    }

    protected override void RemoveHandlers() 
    {
        base.RemoveHandlers();
        EventDelegate.Remove(acceptButton.onClick, OnAcceptClicked);
    }
    
    /// <summary>
    /// Non-error messages are ignored; error messages get the error title.
    /// </summary>
    protected override void HandleStatusMessageDispatched(string message, bool isErrorMessage)
    {
        if (!isErrorMessage)
        {
            return;
        }
        m_header.text = CLocalisationManager.GetText("UI_Error_Message_Title");
        m_content.text = CLocalisationManager.GetText(message);
    }
    
    public void ForceShow(string withHeader, string andContent, string acceptButtonText = "UI_OK") {
        m_header.text = CLocalisationManager.GetText(withHeader);
        m_content.text = CLocalisationManager.GetText(andContent);
        // When blockTaskbar is set, the taskbar blocker goes on here and off when accept is
        // clicked.
        if (blockTaskbar)
            ((CTaskbar)CUIManager.instance.GetOverlay("Taskbar")).SetBlocker(true);
        m_panel.alpha = 1;
        EnableModal(true);
        
        acceptButton.GetComponentInChildren<UILabel>().text = CLocalisationManager.GetText(acceptButtonText);
    }

    /// <summary>
    /// Text is used as given, and the taskbar blocker is not turned on.
    /// </summary>
    public void ForceShowNotLocalised(string withHeader, string andContent, string acceptButtonText = "OK")
    {
        m_header.text = withHeader;
        m_content.text = andContent;
        EnableModal(true);
        
        acceptButton.GetComponentInChildren<UILabel>().text = acceptButtonText;
    }
    
	    
    private void HandleOperationFailed(object sender,EventArgs e)
    {
        EnableModal(true);
    }

    private void OnAcceptClicked() {
		if(blockTaskbar)
			((CTaskbar)CUIManager.instance.GetOverlay("Taskbar")).SetBlocker(false);
        // The object is deactivated directly rather than through EnableModal, so the panel alpha
        // stays at 1.
        gameObject.SetActive(false);
    }

}
