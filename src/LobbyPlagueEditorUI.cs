/*
 * Controls the plague editor. Init loads the saved disease and gene picks from PlayerPrefs, builds
 * fixed pools of grid items and wires the four menu toggles to UpdateState. UpdateState switches
 * between the disease tab and three gene slot tabs, and DrawItems refills the grid from the pools
 * with each item's state taken from unlock data and the current picks. Clicks go to
 * SelectDiseaseItem or SelectGeneItem, which either show the details panel or confirm on a quick
 * second click. Confirmations come back through the details panels' events, change
 * insertedDiseaseType or insertedGenes, and trigger a redraw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LobbyPlagueEditorUI : MonoBehaviour
{
    [Header("Prefabs")]
    public LobbyPlagueEditorDiseaseItem diseaseItemPfb;

    public LobbyPlagueEditorGeneItem geneItemPfb;

    [Header("UI")]
    public LobbyPlagueEditorDiseaseDetailsUI diseaseDetailsUI;

    public LobbyPlagueEditorGeneDetailsUI geneDetailsUI;

    public UIButton acceptChangesBtn;

    public LobbyPlagueEditorMenuItem menuDiseaseItem;

    public LobbyPlagueEditorMenuItem menuGene1Item;

    public LobbyPlagueEditorMenuItem menuGene2Item;

    public LobbyPlagueEditorMenuItem menuGene3Item;

    public UILabel titleLabel;
    public UILabel unlockedLabel;
    public UILabel unlockedPerLabel;
    public UISprite unlockedProgressBar;

    public UIGrid itemGrid;
    public UIDraggablePanel itemDragPanel;

    public Animator anim;

    public EState state { get; private set; }
    public Disease.EDiseaseType insertedDiseaseType { get; private set; }
    /// <summary>
    /// Holds three entries, one per gene slot, set in Init. Slot i matches EState.GENE_(i+1) and
    /// menuGene(i+1)Item.
    /// </summary>
    public Gene[] insertedGenes { get; private set; }

    /// <summary>
    /// DrawItems indexes these pools by list position, so at most 10 disease types and 30 genes can
    /// be drawn; a longer list throws IndexOutOfRangeException.
    /// </summary>
    private LobbyPlagueEditorDiseaseItem[] diseasePrefabPool;
    private LobbyPlagueEditorGeneItem[] genePrefabPool;
    private Transform poolHolder;

    private List<Disease.EDiseaseType> availableDiseaseTypes;
    private List<Gene> availableGenes;
    /// <summary>
    /// Items currently placed in the grid. RemoveItems moves them back under poolHolder.
    /// </summary>
    private List<LobbyPlagueEditorBaseItem> gridItemList = new List<LobbyPlagueEditorBaseItem>();

    /// <summary>
    /// A second click on the same disease, or on the same gene in the same slot, confirms when it
    /// comes less than 0.5 s after the previous click. Example: clicks at 3.0 s and 3.4 s differ by
    /// 0.4 s, so the second one confirms.
    /// </summary>
    private const float DOUBLE_CLICK_TIME = 0.5f;
    float lastItemSelectionMark;
    Disease.EDiseaseType lastDiseaseTypeItemSelection;
    Gene lastGeneItemSelection;
    int lastGeneSlotIdItemSelection;

    private bool isActive, isCheatUnlockAll;

    private IGame.GameType gameType;

    #region Publics

    public void Init(IGame.GameType gameType, List<Disease.EDiseaseType> diseaseTypes, List<Gene> availableGenes)
    {
        this.gameType = gameType;
        availableDiseaseTypes = diseaseTypes;
        // The "Coop_" part of the key keeps co-op and versus picks separate. With no saved value,
        // the current insertedDiseaseType is kept.
        insertedDiseaseType = (Disease.EDiseaseType)PlayerPrefs.GetInt("MP_" + (gameType == IGame.GameType.CoopMP ? "Coop_" : "") + "Last_Disease_Selected", (int)insertedDiseaseType);
        this.availableGenes = new List<Gene>();
        this.availableGenes.AddRange(availableGenes);
        // Every slot starts at availableGenes[0], the value OnGeneConfirmed also uses to clear a
        // slot, so the list must not be empty. A saved id that matches no available gene leaves
        // its slot at that default. Slot keys are numbered 1 to 3.
        insertedGenes = new Gene[] { this.availableGenes[0], this.availableGenes[0], this.availableGenes[0] };
        for (int i = 0; i < insertedGenes.Length; i++)
        {
            string geneID = PlayerPrefs.GetString("MP_" + (gameType == IGame.GameType.CoopMP ? "Coop_" : "") + "Last_Gene_Selected_" + (1 + i), "");
            for (int j = 0; j < this.availableGenes.Count; j++)
            {
                if (geneID == this.availableGenes[j].id)
                {
                    insertedGenes[i] = this.availableGenes[j];
                    break;
                }
            }
        }

        // Pooled items sit inactive under this child object while they are not in the grid.
        poolHolder = new GameObject("_PrefabPool").transform;
        poolHolder.parent = transform;

        diseasePrefabPool = new LobbyPlagueEditorDiseaseItem[10];
        for (int i = 0; i < diseasePrefabPool.Length; i++)
        {
            diseasePrefabPool[i] = Instantiate(diseaseItemPfb);
            diseasePrefabPool[i].gameObject.SetActive(false);
            diseasePrefabPool[i].transform.parent = poolHolder;
            // The cursor anchor of each pooled item is bound to the scroll panel once, here.
            diseasePrefabPool[i].cursorAnchor.panel = itemDragPanel.GetComponent<UIPanel>();
        }

        genePrefabPool = new LobbyPlagueEditorGeneItem[30];
        for (int i = 0; i < genePrefabPool.Length; i++)
        {
            genePrefabPool[i] = Instantiate(geneItemPfb);
            genePrefabPool[i].gameObject.SetActive(false);
            genePrefabPool[i].transform.parent = poolHolder;
            genePrefabPool[i].cursorAnchor.panel = itemDragPanel.GetComponent<UIPanel>();
        }

        // Each handler acts only when its toggle turns on, so the toggle being switched off does
        // not change the state again.
        EventDelegate.Add(menuDiseaseItem.mainTgl.onChange, () =>
        {
            if (menuDiseaseItem.mainTgl.value)
            {
                UpdateState(EState.DISEASE);
            }
        });

        EventDelegate.Add(menuGene1Item.mainTgl.onChange, () =>
        {
            if (menuGene1Item.mainTgl.value)
            {
                UpdateState(EState.GENE_1);
            }
        });

        EventDelegate.Add(menuGene2Item.mainTgl.onChange, () =>
        {
            if (menuGene2Item.mainTgl.value)
            {
                UpdateState(EState.GENE_2);
            }
        });

        EventDelegate.Add(menuGene3Item.mainTgl.onChange, () =>
        {
            if (menuGene3Item.mainTgl.value)
            {
                UpdateState(EState.GENE_3);
            }
        });

        // The details panels wire their buttons here. Their confirm events are connected in
        // OnEnable.
        diseaseDetailsUI.Init();
        geneDetailsUI.Init();
    }

    private void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so confirmations act only while the
        // editor object is active.
        diseaseDetailsUI.onDiseaseConfirmed += OnDiseaseConfirmed;
        geneDetailsUI.onGeneConfirmed += OnGeneConfirmed;
    }

    private void OnDisable()
    {
        diseaseDetailsUI.onDiseaseConfirmed -= OnDiseaseConfirmed;
        geneDetailsUI.onGeneConfirmed -= OnGeneConfirmed;
    }

    public void SetToDefaults()
    {
        gameObject.SetActive(false);
        menuDiseaseItem.mainTgl.value = true;
        menuGene1Item.mainTgl.value = false;
        menuGene2Item.mainTgl.value = false;
        menuGene3Item.mainTgl.value = false;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // The first Show on a device plays the tutorial animation and sets the flag without
        // calling UpdateState. Later Shows redraw the last tab, or the disease tab if no tab has
        // been chosen yet.
        string key = "MP_Seen_Plague4";
        if (PlayerPrefs.GetInt(key, 0) == 0)
        {
            anim.SetTrigger("MP_Plague_Editor_Tutorial");
            PlayerPrefs.SetInt(key, 1);
        }
        else if (state == EState.NONE)
        {
            UpdateState(EState.DISEASE);
        }
        else
        {
            UpdateState(state);
        }

        isActive = true;
    }

    public void Hide()
    {
        isActive = false;
        gameObject.SetActive(false);
    }

    private void OnDiseaseConfirmed(Disease.EDiseaseType diseaseType)
    {
        // Storing the disease and redrawing makes the grid mark it INSERTED.
        insertedDiseaseType = diseaseType;

        RefreshMenuItems();
        DrawItems();
    }

    private void OnGeneConfirmed(int slotId, Gene gene)
    {
        // If the confirmed gene is already in this slot, the slot is reset to availableGenes[0];
        // otherwise the gene replaces the slot's current one.
        if (insertedGenes[slotId] == gene)
        {
            insertedGenes[slotId] = availableGenes[0];
        }
        else
        {
            insertedGenes[slotId] = gene;
        }

        RefreshMenuItems();
        DrawItems();
    }

    private void RefreshMenuItems()
    {
        menuDiseaseItem.UpdateContent(insertedDiseaseType);
        menuGene1Item.UpdateContent(insertedGenes[0]);
        menuGene2Item.UpdateContent(insertedGenes[1]);
        menuGene3Item.UpdateContent(insertedGenes[2]);
    }

    #endregion

    private void Update()
    {
    }

    /// <summary>
    /// Every state change refreshes the menu tabs, resets the editor animator and redraws the whole
    /// grid. The details panel shown matches the tab, and NONE hides both panels.
    /// </summary>
    public void UpdateState(EState state)
    {
        this.state = state;
        RefreshMenuItems();
        anim.SetTrigger("MP_Plague_Editor_Default");
        diseaseDetailsUI.gameObject.SetActive(state == EState.DISEASE);
        geneDetailsUI.gameObject.SetActive(state == EState.GENE_1 || state == EState.GENE_2 || state == EState.GENE_3);
        DrawItems();
    }

    #region Art

    private void DrawItems()
    {
        Debug.LogWarning("DrawItems---gridItemList.Count:" + gridItemList.Count);
        RemoveItems();
        if (state == EState.DISEASE)
        {
            int totalUnlocked = 0;
            LobbyPlagueEditorDiseaseItem selectedItem = null;
            for (int i = 0; i < availableDiseaseTypes.Count; i++)
            {
                Disease.EDiseaseType diseaseType = availableDiseaseTypes[i];

                // Pool slot i is reused for the i-th disease type, so the grid order follows
                // availableDiseaseTypes.
                LobbyPlagueEditorDiseaseItem item = diseasePrefabPool[i];
                item.gameObject.SetActive(true);
                item.Init(diseaseType);
                // Unlocks come from the co-op or the versus data depending on gameType. A saved
                // disease that is locked shows DISABLED but is still marked as selected.
                bool isAvailable = (isCheatUnlockAll || (gameType == IGame.GameType.CoopMP ? CNetworkManager.network.LocalPlayerInfo.GetMP_Coop_DiseaseUnlocked(diseaseType) : CNetworkManager.network.LocalPlayerInfo.GetMP_VS_DiseaseUnlocked(diseaseType)));
                bool isSelected = (insertedDiseaseType == diseaseType);

                if (isAvailable) totalUnlocked++;
                item.UpdateState(isAvailable ? (isSelected ? LobbyPlagueEditorDiseaseItem.EState.INSERTED : LobbyPlagueEditorDiseaseItem.EState.AVAILABLE) : LobbyPlagueEditorDiseaseItem.EState.DISABLED);
                item.UpdateSelectedState(isSelected);
                if (isSelected) selectedItem = item;

                item.transform.parent = itemGrid.transform;
                item.transform.SetAsLastSibling();
                item.transform.localScale = Vector3.one;
                item.cursorAnchor.panel = itemDragPanel.GetComponent<UIPanel>();

                // EventDelegate.Set replaces any earlier handler, so reused pool items do not pile
                // up click handlers across redraws. The lambda reads the item's fields at click
                // time, so it passes the latest state.
                EventDelegate.Set(item.coreBtn.onClick, () =>
                {
                    SelectDiseaseItem(item.diseaseType, item.state);
                });

                gridItemList.Add(item);
            }

            for (int i = 0; i < gridItemList.Count; i++)
            {
                gridItemList[i].UpdateSelectedState(selectedItem == gridItemList[i]);
            }

            titleLabel.text = CLocalisationManager.GetText("MP_Select_Disease");
            unlockedLabel.text = CLocalisationManager.GetText("MP_Disease_Progress").Replace("%amount", totalUnlocked.ToString()).Replace("%total", availableDiseaseTypes.Count.ToString());
            // Example: 3 of 8 unlocked gives 0.375, the label "38%" and a bar 96 of 256 units
            // wide. With none unlocked, the bar is hidden.
            float progress = (float)totalUnlocked / (float)availableDiseaseTypes.Count;
            unlockedPerLabel.text = (Mathf.RoundToInt(progress * 100.0f)).ToString() + "%";
            unlockedProgressBar.gameObject.SetActive(totalUnlocked > 0);
            unlockedProgressBar.width = Mathf.RoundToInt(256 * progress);

            // On each redraw the panel opens on the inserted disease, not the last one clicked.
            diseaseDetailsUI.UpdateContent(insertedDiseaseType, LobbyPlagueEditorDiseaseItem.EState.INSERTED);
        }
        else if (state == EState.GENE_1 || state == EState.GENE_2 || state == EState.GENE_3)
        {
            // Maps tabs GENE_1 to GENE_3 onto insertedGenes indices 0 to 2.
            int slotId = 0;

            if (state == EState.GENE_1) slotId = 0;
            if (state == EState.GENE_2) slotId = 1;
            if (state == EState.GENE_3) slotId = 2;

            int totalUnlocked = 0;

            for (int i = 0; i < availableGenes.Count; i++)
            {
                Gene gene = availableGenes[i];

                LobbyPlagueEditorGeneItem item = genePrefabPool[i];
                item.gameObject.SetActive(true);
                item.Init(slotId, gene);
                // The "_empty" and "_indev" genes always count as available.
                bool isAvailable =
                    isCheatUnlockAll ||
                   (gameType == IGame.GameType.CoopMP ? CNetworkManager.network.LocalPlayerInfo.GetMP_Coop_GeneUnlocked(availableGenes[i]) : CNetworkManager.network.LocalPlayerInfo.GetGeneUnlocked(availableGenes[i])) ||
                    gene.id == "_empty" ||
                    gene.id == "_indev";
                bool isSelected = (insertedGenes[slotId] == gene);

                // Locked genes are DISABLED. Of the rest, the gene in this slot is INSERTED, a
                // gene held in another slot is USED, and all others are AVAILABLE.
                item.UpdateState(isAvailable ? (isSelected ? LobbyPlagueEditorGeneItem.EState.INSERTED : (IsGeneUsed(availableGenes[i]) ? LobbyPlagueEditorGeneItem.EState.USED : LobbyPlagueEditorGeneItem.EState.AVAILABLE)) : LobbyPlagueEditorGeneItem.EState.DISABLED);
                item.UpdateSelectedState(isSelected);

                // "_empty" is not counted here, and totalAvailable subtracts one entry for it.
                // Example: 12 genes with 6 unlocked besides the empty one gives 6 / 11, about
                // 0.545, the label "55%" and a bar 140 units wide.
                if (isAvailable && gene.id != "_empty")
                {
                    totalUnlocked++;
                }

                item.transform.parent = itemGrid.transform;
                item.transform.SetAsLastSibling();
                item.transform.localScale = Vector3.one;

                EventDelegate.Set(item.coreBtn.onClick, () =>
                {
                    SelectGeneItem(item.slotId, item.gene, item.state);
                });

                gridItemList.Add(item);
            }

            int totalAvailable = availableGenes.Count - 1;// empty

            titleLabel.text = CLocalisationManager.GetText("MP_Select_A_Gene");
            unlockedLabel.text = CLocalisationManager.GetText("MP_Gene_Progress").Replace("%amount", totalUnlocked.ToString()).Replace("%total", totalAvailable.ToString());
            float progress = (float)totalUnlocked / (float)totalAvailable;
            unlockedPerLabel.text = (Mathf.RoundToInt(progress * 100.0f)).ToString() + "%";
            unlockedProgressBar.gameObject.SetActive(totalUnlocked > 0);
            unlockedProgressBar.width = Mathf.RoundToInt(256 * progress);

            geneDetailsUI.UpdateContent(slotId, insertedGenes[slotId], LobbyPlagueEditorGeneItem.EState.INSERTED);
        }

        // After the grid lays out again, the scroll panel returns to its start.
        itemGrid.ForceRefresh(() =>
        {
            itemDragPanel.ResetPosition();
        });
    }

    private void RemoveItems()
    {
        // Deselects, hides and reparents each item back under poolHolder. Items are taken from the
        // front until the list is empty.
        while (gridItemList.Count > 0)
        {
            gridItemList[0].UpdateSelectedState(false);
            gridItemList[0].gameObject.SetActive(false);
            gridItemList[0].transform.parent = poolHolder;
            gridItemList.RemoveAt(0);
        }
        itemGrid.ForceRefresh(() =>
        {
            itemDragPanel.ResetPosition();
        });
    }

    private void SelectDiseaseItem(Disease.EDiseaseType diseaseType, LobbyPlagueEditorDiseaseItem.EState state)
    {
        // Within DOUBLE_CLICK_TIME on the same disease, the click confirms through ForceConfirm,
        // which acts only for AVAILABLE. Any other click shows the disease in the details panel.
        if (Time.time - lastItemSelectionMark < DOUBLE_CLICK_TIME && lastDiseaseTypeItemSelection == diseaseType)
        {
            diseaseDetailsUI.ForceConfirm();
        }
        else
        {
            diseaseDetailsUI.UpdateContent(diseaseType, state);
        }
        lastDiseaseTypeItemSelection = diseaseType;
        lastItemSelectionMark = Time.time;
    }

    private void SelectGeneItem(int slotId, Gene gene, LobbyPlagueEditorGeneItem.EState state)
    {
        // A gene double click must also match the slot, so the same gene clicked in another tab
        // does not confirm.
        if (Time.time - lastItemSelectionMark < DOUBLE_CLICK_TIME && lastGeneItemSelection == gene && lastGeneSlotIdItemSelection == slotId)
        {
            geneDetailsUI.ForceConfirm();
        }
        else
        {
            geneDetailsUI.UpdateContent(slotId, gene, state);
        }
        lastGeneItemSelection = gene;
        lastGeneSlotIdItemSelection = slotId;
        lastItemSelectionMark = Time.time;
    }

    #endregion

    #region InsertedQuerys

    /// <summary>
    /// Returns true when the gene is in any of the three slots, including the one being edited.
    /// "_empty" is never counted as used, so it may fill several slots.
    /// </summary>
    public bool IsGeneUsed(Gene gene)
    {
        if (gene.id == "_empty")
        {
            return false;
        }

        for (int i = 0; i < insertedGenes.Length; i++)
        {
            if (insertedGenes[i] == gene)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsGeneInserted(Gene gene, int slotId)
    {
        return insertedGenes[slotId] == gene;
    }

    /// <summary>
    /// Returns the picked genes in slot order with "_empty" slots dropped, so the result holds 0 to
    /// 3 genes.
    /// </summary>
    public Gene[] GetConvertedGenes()
    {
        List<Gene> converted = new List<Gene>();
        for (int i = 0; i < insertedGenes.Length; i++)
        {
            if (insertedGenes[i].id != "_empty")
            {
                converted.Add(insertedGenes[i]);
            }
        }
        return converted.ToArray();
    }

    #endregion

    public enum EState : int
    {
        NONE, DISEASE, GENE_1, GENE_2, GENE_3
    }
}
