using System.Collections;
using UnityEngine;

public abstract class ModalMessageBox : CGameScreen {
    protected UIPanel m_panel;
    protected UILabel m_header;
    protected UILabel m_content;


    public float timeMultiplier;

    public string Title {
        get {return m_header.text;}
        set { m_header.text = value; }
    }

    public string Content {
        get {return m_content.text;}
        set { m_content.text = value; }
    }

    /// <summary>
    /// Bindings must resolve first. AddHandlers uses the bound buttons, and the alpha line needs
    /// m_panel.
    /// </summary>
    public override void Initialise() {
        InitialiseBindings();
        AddHandlers();
        m_panel.alpha = 0;
        
        // Every modal starts hidden until EnableModal(true).
        NGUITools.SetActiveSelf(gameObject, false);
    }

    /// <summary>
    /// Removes the onClick handlers added in AddHandlers.
    /// </summary>
    protected virtual void OnDestroy()
    {
        RemoveHandlers();
    }

    protected virtual void AddHandlers()
    {
    }

    protected virtual void RemoveHandlers()
    {
    }

    protected abstract void HandleStatusMessageDispatched(string message, bool isErrorMessage);

    protected abstract void InitialiseBindings();

    /// <summary>
    /// Showing and hiding are instant: the alpha jumps straight to 1 or 0.
    /// </summary>
    protected virtual void EnableModal(bool state) {
        // Activate the message box and show/hide it accordingly
        gameObject.SetActive(state);
        // Stops any running coroutine so it cannot overwrite the alpha set here.
        StopAllCoroutines();
        if(state)
            m_panel.alpha = 1;
        else
            m_panel.alpha = 0;
    }
    
    private IEnumerator FadePanelAlphaTo(UIPanel panel, float targetAlpha) {
        float delta = targetAlpha - panel.alpha;

        while (Mathf.Abs(targetAlpha - panel.alpha) > 0f) {
            panel.alpha += Time.deltaTime * delta * timeMultiplier;
            yield return null;
        }

        // Disable entirely if it this modal becomes transparent
        if (targetAlpha == 0)
            NGUITools.SetActive(panel.gameObject, false);
        else if (targetAlpha == 1)
            NGUITools.SetActive(panel.gameObject, true);
    }
    
}
