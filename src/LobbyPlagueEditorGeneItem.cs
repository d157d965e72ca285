/*
 * Shows one gene in the plague editor grid for a given slot. Init stores the slot and gene and
 * draws the name and sprites. UpdateState stores a state, redraws the sprites that depend on it,
 * and fires the animator trigger for that state. The editor's click handler reads back the stored
 * slotId, gene and state and hands them to the details panel.
 */
using UnityEngine;

public class LobbyPlagueEditorGeneItem : LobbyPlagueEditorBaseItem
{
    public UISprite bgSpr;
    public UISprite iconSpr;
    public CControllerCursorAnchor cursorAnchor;

    public EState state { get; private set; }
    public Gene gene { get; private set; }
    public int slotId { get; private set; }

    /// <summary>
    /// RefreshInfo reads the current state to choose the locked sprites; DrawItems calls
    /// UpdateState after Init, which draws them again for the new state.
    /// </summary>
    public void Init(int slotId, Gene gene)
    {
        this.gene = gene;
        this.slotId = slotId;
        RefreshInfo();
    }

    public void UpdateState(EState state)
    {
        this.state = state;
        // The gene check guards RefreshInfo, which dereferences gene. The redraw is needed because
        // the background and icon change when the state becomes or stops being DISABLED.
        if (gene != null)
        {
            RefreshInfo();
        }
        RefreshState();
    }

    private void RefreshInfo()
    {
        nameLbl.text = CLocalisationManager.GetText(gene.geneName);
        // The second argument selects the locked background variant.
        bgSpr.spriteName = CGameManager.GetGeneBackgroundSprite(gene.id, state == EState.DISABLED);

        if (gene.id == "_empty")
        {
            iconSpr.gameObject.SetActive(false);
        }
        else
        {
            // The "_indev" gene uses a fixed sprite whatever the state. Real genes drop the "_0"
            // suffix only when DISABLED.
            if (gene.id == "_indev")
            {
                iconSpr.spriteName = "gene_in_development_0";
                iconSpr.gameObject.SetActive(true);
            }
            else
            {
                if (state == EState.DISABLED)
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

    private void RefreshState()
    {
        switch (state)
        {
            case EState.AVAILABLE:
                anim.SetTrigger("MP_Toggle_Content_Default");
                break;
            case EState.USED:
                anim.SetTrigger("MP_Toggle_Content_Used");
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
    /// USED marks a gene held in another slot. The editor tests INSERTED first, so the gene in the
    /// slot being edited shows INSERTED rather than USED.
    /// </summary>
    public enum EState : int
    {
        AVAILABLE, USED, INSERTED, DISABLED
    }
}
