/*
 * Menu tab showing the current pick for one editor slot. The disease overload sets the name and
 * icon; the gene overload sets the name, the unlocked background and the icon. Unlike the grid
 * items, the empty gene here gets a visible "gene_empty_0" icon instead of a hidden one.
 */
using UnityEngine;

public class LobbyPlagueEditorMenuItem : MonoBehaviour
{
    public UILabel nameLbl;
    public UIToggle mainTgl;
    public UISprite bgSpr;
    public UISprite iconSpr;

    public void UpdateContent(Disease.EDiseaseType diseaseType)
    {
        nameLbl.text = CGameManager.GetDiseaseNameLoc(diseaseType);
        iconSpr.spriteName = CGameManager.GetDiseaseSprite(diseaseType);
    }

    public void UpdateContent(Gene gene)
    {
        nameLbl.text = CLocalisationManager.GetText(gene.geneName);
        bgSpr.spriteName = CGameManager.GetGeneBackgroundSprite(gene.id, false);
        iconSpr.gameObject.SetActive(true);
        if(gene.id == "_empty")
        {
            iconSpr.spriteName = "gene_empty_0";
        }
        else
        {
            iconSpr.spriteName = gene.geneGraphic.Replace("'", "") + "_0";
        }
    }
}
