/*
 * Shows one disease in the plague editor grid. Init stores the disease type and fills the name
 * label and icon from CGameManager. UpdateState stores a state and fires the animator trigger for
 * it. DrawItems in the editor calls Init and then UpdateState on each pooled item, and nameLbl and
 * anim come from the base item class.
 */
using UnityEngine;

public class LobbyPlagueEditorDiseaseItem : LobbyPlagueEditorBaseItem
{
    public UISprite iconSpr;

    public CControllerCursorAnchor cursorAnchor;

    public EState state { get; private set; }
    public Disease.EDiseaseType diseaseType { get; private set; }

    public void Init(Disease.EDiseaseType diseaseType)
    {
        this.diseaseType = diseaseType;
        RefreshInfo();
    }

    public void UpdateState(EState state)
    {
        this.state = state;
        RefreshState();
    }

    private void RefreshInfo()
    {
        nameLbl.text = CGameManager.GetDiseaseNameLoc(diseaseType);
        iconSpr.spriteName = CGameManager.GetDiseaseSprite(diseaseType);
    }

    /// <summary>
    /// No trigger fires for any value outside the three cases, so the animator keeps its last
    /// state.
    /// </summary>
    private void RefreshState()
    {
        switch (state)
        {
            case EState.AVAILABLE:
                anim.SetTrigger("MP_Toggle_Content_Default");
                break;
            case EState.INSERTED:
                anim.SetTrigger("MP_Toggle_Content_Inserted");
                break;
            case EState.DISABLED:
                anim.SetTrigger("MP_Toggle_Content_Disabled");
                break;
        }
    }

    /// <summary>
    /// The editor's click handler reads this state at click time and passes it to the details
    /// panel, so the value set here decides what that panel offers.
    /// </summary>
    public enum EState : int
    {
        AVAILABLE, INSERTED, DISABLED
    }
}
