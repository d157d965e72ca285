/*
 * Shows a player's disease type, name and genes in the lobby. For playerId 1, the type icon gets a
 * "_P2" suffix, and the playerId is also passed to each gene item for its background.
 */
using UnityEngine;

public class LobbyPlayerPlagueDetailsUI : MonoBehaviour
{
    public UILabel diseaseNameLabel;
    public UILabel diseaseTypeLabel;
    public UISprite diseaseTypeIcon;

    public LobbyPlayerGeneItem[] geneItems;

    public void UpdatePlague(Disease.EDiseaseType diseaseType, string diseaseName, Gene[] genes, int playerId)
    {
        diseaseTypeLabel.text = CGameManager.GetDiseaseName(diseaseType);
        diseaseTypeIcon.spriteName = CGameManager.GetDiseaseSprite(diseaseType) + (playerId == 1 ? "_P2" : "");

        // An empty name leaves the label's previous text in place.
        if (diseaseName.Length > 0)
        {
            diseaseNameLabel.text = diseaseName;
        }

        for (int i = 0; i < geneItems.Length; i++)
        {
            // Gene items are filled from genes in order. If genes is shorter than geneItems, the
            // remaining items keep their old content and an error is logged for each one.
            if (i < genes.Length)
            {
                geneItems[i].Refresh(genes[i], playerId);
            }
            else
            {
                Debug.LogError("we don't have enough genes to display");
            }
        }
    }
}
