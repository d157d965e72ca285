/*
 * Details panel for one gene in one slot. UpdateContent stores the slot, gene and state, fills the
 * texts and sprites, and enables the confirm button only for AVAILABLE. Init wires the button to
 * DoConfirm, which raises onGeneConfirmed with the stored slot and gene. ForceConfirm does the
 * same for a double click, but only in AVAILABLE state. Until UpdateContent runs, the stored slot
 * is 0 and the gene is null.
 */
using UnityEngine;

public class LobbyPlagueEditorGeneDetailsUI : MonoBehaviour
{
    /// <summary>
    /// The editor handles this event by storing the gene in the slot, or by resetting the slot if
    /// that gene is already there.
    /// </summary>
    public System.Action<int, Gene> onGeneConfirmed;
    public UISprite bgSpr;
    public UISprite iconSpr;
    public UILabel titleLbl;
    public UILabel descriptionLbl;
    public UIButton confirmBtn;
    public UILabel confirmBtnLbl;
    public UILabel unlockLbl;

    private LobbyPlagueEditorGeneItem.EState state;
    private int slotId;
    private Gene gene;

    public void Init()
    {
        EventDelegate.Set(confirmBtn.onClick, () =>
        {
            DoConfirm();
        });
    }

    private void DoConfirm()
    {
        if (onGeneConfirmed != null)
        {
            onGeneConfirmed(slotId, gene);
        }
    }

    public void ForceConfirm()
    {
        // The double-click path bypasses the button's enabled flag, so this state test is what
        // keeps locked, used or inserted genes from being confirmed.
        if (state == LobbyPlagueEditorGeneItem.EState.AVAILABLE)
        {
            DoConfirm();
        }
    }

    public void UpdateContent(int slotId, Gene gene, LobbyPlagueEditorGeneItem.EState state)
    {
        this.slotId = slotId;
        this.gene = gene;
        this.state = state;
        titleLbl.text = CLocalisationManager.GetText(gene.geneName);
        descriptionLbl.text = CLocalisationManager.GetText(gene.geneDescription);
        // The background sprite depends on the gene id and on whether the gene is locked; locked
        // genes get the DISABLED variant.
        bgSpr.spriteName = CGameManager.GetGeneBackgroundSprite(gene.id, state == LobbyPlagueEditorGeneItem.EState.DISABLED);
        confirmBtn.gameObject.SetActive(true);

        var unlockText = CLocalisationManager.GetText("MP_Unlock_Gene_Guide_Message_Text");
        // %gamemode in the localised guide text is replaced with the localised name of the lobby's
        // current game type. The label is shown only for locked genes.
        unlockLbl.text = unlockText.Replace("%gamemode", CLocalisationManager.GetText(CGameManager.GetGameModeName(MultiplayerLobbyScreen.instance.gameType)));

        unlockLbl.gameObject.SetActive(state == LobbyPlagueEditorGeneItem.EState.DISABLED);

        // Only AVAILABLE leaves the button clickable. The other three states disable it and change
        // only its caption.
        switch (state)
        {
            case LobbyPlagueEditorGeneItem.EState.AVAILABLE:
                confirmBtn.isEnabled = true;
                confirmBtnLbl.text = CLocalisationManager.GetText("MP_Insert_Gene");
                break;
            case LobbyPlagueEditorGeneItem.EState.DISABLED:
                confirmBtn.isEnabled = false;
                confirmBtnLbl.text = CLocalisationManager.GetText("MP_Gene_Locked");
                break;
            case LobbyPlagueEditorGeneItem.EState.USED:
                confirmBtn.isEnabled = false;
                confirmBtnLbl.text = CLocalisationManager.GetText("MP_Gene_Used");
                break;
            case LobbyPlagueEditorGeneItem.EState.INSERTED:
                confirmBtn.isEnabled = false;
                confirmBtnLbl.text = CLocalisationManager.GetText("MP_Gene_Inserted");
                break;
        }

        // The "_empty" gene has no icon. Other genes use geneGraphic with apostrophes removed,
        // plus "_0" unless the gene is locked, so a locked gene shows the sprite without the
        // suffix.
        if (gene.id == "_empty")
        {
            iconSpr.gameObject.SetActive(false);
        }
        else
        {
            if (state == LobbyPlagueEditorGeneItem.EState.DISABLED)
            {
                iconSpr.spriteName = gene.geneGraphic.Replace("'", "");
            }
            else
            {
                iconSpr.spriteName = gene.geneGraphic.Replace("'", "") + "_0";
            }
            iconSpr.gameObject.SetActive(true);
        }
    }
}
