/*
 * Shows the details of one disease type in the lobby plague editor and reports a confirmed choice
 * through onDiseaseConfirmed. Init must run once to wire the confirm button to DoConfirm.
 * UpdateContent stores the type and state, fills the icon, title and description, and sets the
 * button and its label by state. ForceConfirm confirms without a click, but only for the AVAILABLE
 * state.
 */
using UnityEngine;

public class LobbyPlagueEditorDiseaseDetailsUI : MonoBehaviour
{
    public System.Action<Disease.EDiseaseType> onDiseaseConfirmed;

    public UISprite iconSpr;
    public UILabel titleLbl;
    public UILabel descriptionLbl;

    public UIButton confirmBtn;
    public UILabel confirmBtnLbl;

    public UILabel unlockLbl;

    /// <summary>
    /// Last values passed to UpdateContent; DoConfirm reports this type and ForceConfirm checks
    /// this state.
    /// </summary>
    Disease.EDiseaseType diseaseType;
    LobbyPlagueEditorDiseaseItem.EState state;

    public void Init()
    {
        // EventDelegate.Set replaces any existing click handlers, so calling Init again does not
        // add a second confirm.
        EventDelegate.Set(confirmBtn.onClick, () =>
        {
            DoConfirm();
        });
    }

    void DoConfirm()
    {
        // With no listener attached a confirm does nothing.
        if (onDiseaseConfirmed != null)
            onDiseaseConfirmed(diseaseType);
    }

    public void ForceConfirm()
    {
        if (state == LobbyPlagueEditorDiseaseItem.EState.AVAILABLE)
            DoConfirm();
    }

    public void UpdateContent(Disease.EDiseaseType diseaseType, LobbyPlagueEditorDiseaseItem.EState state)
    {
        this.diseaseType = diseaseType;
        this.state = state;

        iconSpr.spriteName = CGameManager.GetDiseaseSprite(diseaseType);
        titleLbl.text = CGameManager.GetDiseaseNameLoc(diseaseType);
        descriptionLbl.text = CGameManager.GetDiseaseDescriptionMPLoc(diseaseType);

        // A state other than these three leaves the button and its label as the previous content
        // set them.
        switch (state)
        {
            case LobbyPlagueEditorDiseaseItem.EState.AVAILABLE:
                confirmBtn.isEnabled = true;
                confirmBtnLbl.text = CLocalisationManager.GetText("FE_Options_Controls_Select", CLocalisationManager.ETextType.EAllText);
                break;
            case LobbyPlagueEditorDiseaseItem.EState.DISABLED:
                confirmBtn.isEnabled = false;
                confirmBtnLbl.text = CLocalisationManager.GetText("MP_Gene_Locked", CLocalisationManager.ETextType.EAllText);
                break;
            case LobbyPlagueEditorDiseaseItem.EState.INSERTED:
                confirmBtn.isEnabled = false;
                confirmBtnLbl.text = CLocalisationManager.GetText("MP_Selected", CLocalisationManager.ETextType.EAllText);
                break;
        }

        string unlockText = CLocalisationManager.GetText("MP_Unlock_Disease_Guide_Message_Text", CLocalisationManager.ETextType.EAllText);
        // The "%gamemode" placeholder is replaced with the localised name of the lobby's current
        // game mode.
        unlockLbl.text = unlockText.Replace("%gamemode", CLocalisationManager.GetText(CGameManager.GetGameModeName(MultiplayerLobbyScreen.instance.gameType), CLocalisationManager.ETextType.EAllText));
        // The unlock hint is shown only for a disabled disease.
        unlockLbl.gameObject.SetActive(state == LobbyPlagueEditorDiseaseItem.EState.DISABLED);
    }
}
