using System;
using UnityEngine;

public class StatusModal : ModalMessageBox {
	public UISlider progressBar;
	public UILabel uploadPercentLabel;

	public UIButton cancelButton;

    static StatusModal m_instance;
    public static StatusModal Instance
    {
        get {return m_instance;}
    }

    public override void Initialise() {
        base.Initialise();
        m_instance = this;
    }
    
    protected override void InitialiseBindings() {
        bool includeInactive = true;
        m_panel = GetComponentsInChildren<UIPanel>(includeInactive)[0];
        m_header = GUIUtils.GetFirstChildComponent<UILabel>("Text_Header", gameObject);
        // No buttons are bound here. cancelButton, progressBar and uploadPercentLabel come from
        // serialized fields and may be null.
        m_content = GUIUtils.GetFirstChildComponent<UILabel>("Text_Content", gameObject);
    }   

    protected override void HandleStatusMessageDispatched(string message, bool isErrorMessage)
    {
        // Error messages are ignored here; ErrorModal and MessageModal take those.
        if (isErrorMessage)
        {
            return;
        }
        m_header.text = CLocalisationManager.GetText("UI_Progress_Message_Status");
        m_content.text = CLocalisationManager.GetText(message);
    }
    
    public void ForceShow(string withHeader, string andContent, bool withProgress = false, Action onCancelButtonClick = null) {
        m_header.text = CLocalisationManager.GetText(withHeader);
        m_content.text = CLocalisationManager.GetText(andContent);
        EnableModal(true);

        if(onCancelButtonClick != null && cancelButton != null) {
            // Set replaces every earlier cancel handler. If onCancelButtonClick is null, the
            // previous handler stays.
            EventDelegate.Set(cancelButton.onClick, delegate ()
            {
                // Hiding first lets the callback reopen the modal without being hidden afterwards.
                ForceHide();
                onCancelButtonClick();
            });
        }
    }

    
    public void ForceHide() {
        EnableModal(false);
    }
	
	public void OnPublishFileProgressUpdate(double percentPublished, bool isPreview)
	{
		if(uploadPercentLabel != null && progressBar != null)
		{
			// Expects 0 to 100. For example, 42.5 shows "42.5%" and sets the slider to 0.425.
			uploadPercentLabel.text = percentPublished + "%";
			progressBar.value = (float)(percentPublished /100.0);
		}
	}
}
