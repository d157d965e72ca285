/*
 * Draws one gene in a lobby player's plague summary. Refresh stores the gene, sets the localised
 * name and a background chosen per playerId, and picks the icon.
 */
using UnityEngine;

public class LobbyPlayerGeneItem : MonoBehaviour
{
    public UISprite bgSpr;
    public UISprite iconSpr;
    public UILabel nameLbl;

    public Gene gene { get; private set; }

    public void Refresh(Gene gene, int playerId)
    {
        this.gene = gene;
        nameLbl.text = CLocalisationManager.GetText(gene.geneName);
        bgSpr.spriteName = CGameManager.GetGeneBackgroundSprite(gene.id, false, playerId);
        // The "_empty" gene hides the icon and "_indev" uses a fixed sprite. Other genes use
        // geneGraphic without apostrophes plus "_0", with no locked variant.
        if (gene.id == "_empty")
        {
            iconSpr.gameObject.SetActive(false);
        }
        else
        {
            if (gene.id == "_indev")
            {
                iconSpr.spriteName = "gene_in_development_0";
                iconSpr.gameObject.SetActive(true);
            }
            else
            {
                iconSpr.spriteName = gene.geneGraphic.Replace("'", "") + "_0";
                iconSpr.gameObject.SetActive(true);
            }
        }
    }
}
