/*
 * Drives the gene-selection step of game setup: five category slots, a list of the genes in the
 * active category, and a detail panel for one viewed gene with insert and clear buttons. SetActive
 * picks the category set for the cure or disease mode, clears every slot, then restores each
 * slot's last gene from PlayerPrefs under a "CGSGene-<disease>-<category>" key. ChooseCategory
 * fills the list and calls ViewGene, which fills the panel; the insert and clear buttons lead
 * through ToggleGene to InsertGene or ClearGene. These keep the slot buttons, the owning
 * CGSScreen's chosen genes and PlayerPrefs in step. Tutorial modules detach and restore the button
 * handlers.
 */
using BravoVel;
using System.Collections.Generic;
using UnityEngine;

public class CGSGeneSubScreen : IGameSetupSubScreen, ITutorial
{
    public GeneTypeButton[] geneTypeButtons;
    public GeneSelectButton[] geneSelectButtons;
    public GeneTypeButton[] selectedGeneButtons;
    public UILabel geneCategoryLabel;
    public UILabel selectedGeneName;
    public UILabel selectedGeneDescription;
    public UISprite selectedGeneIcon;
    public UISprite selectedGeneBG;
    public UIButton insertGeneButtonIcon;
    public UIButton insertGeneButton;
    public UIButton clearGeneButton;
    public GameObject lockedGeneButton;
    public GameObject selectedGenePanel;
    public GameObject geneListPanel;

    /// <summary>
    /// Each category set has five entries, indexed in step with geneTypeButtons, so that array must
    /// not hold more than five buttons.
    /// </summary>
    private static Gene.EGeneCategory[] standardCategories = new Gene.EGeneCategory[]
    {

        Gene.EGeneCategory.dna,
        Gene.EGeneCategory.mutation,
        Gene.EGeneCategory.travel,
        Gene.EGeneCategory.environmental,
        Gene.EGeneCategory.evolve
    };

    private static Gene.EGeneCategory[] necroaCategories = new Gene.EGeneCategory[]
    {
        Gene.EGeneCategory.dna,
        Gene.EGeneCategory.mutation,
        Gene.EGeneCategory.travel,
        Gene.EGeneCategory.environmental,
        Gene.EGeneCategory.zombie
    };

    private static Gene.EGeneCategory[] simianCategories = new Gene.EGeneCategory[]
    {
        Gene.EGeneCategory.dna,
        Gene.EGeneCategory.simian1,
        Gene.EGeneCategory.travel,
        Gene.EGeneCategory.environmental,
        Gene.EGeneCategory.simian2
    };

    private static Gene.EGeneCategory[] vampireCategories = new Gene.EGeneCategory[]
    {
        Gene.EGeneCategory.blood,
        Gene.EGeneCategory.flight,
        Gene.EGeneCategory.travel,
        Gene.EGeneCategory.environmental,
        Gene.EGeneCategory.shadow
    };

    private static Gene.EGeneCategory[] cureCategories = new Gene.EGeneCategory[]
    {
        Gene.EGeneCategory.cure_abilities,
        Gene.EGeneCategory.cure_country,
        Gene.EGeneCategory.cure_operation,
        Gene.EGeneCategory.cure_quarantine,
        Gene.EGeneCategory.cure_transmission
    };

    /// <summary>
    /// Groups of three per art style, in the order Selected, Locked, Normal; ViewGene and
    /// InsertGene add 0, 1 or 2 to a group start of 0, 3, 6, 9, 12 or 15.
    /// </summary>
    private string[] spriteNames = new string[]
    {
        "Gene_Mod_Base_Selected",
        "Gene_Mod_Base_Locked",
        "Gene_Mod_Base_Normal",
        "Gene_Mod_Necroa_Selected",
        "Gene_Mod_Necroa_Locked",
        "Gene_Mod_Necroa_Normal",
        "Gene_Mod_Human_Selected",
        "Gene_Mod_Human_Locked",
        "Gene_Mod_Human_Normal",
        "Gene_Mod_Ape_Selected",
        "Gene_Mod_Ape_Locked",
        "Gene_Mod_Ape_Normal",
        "Gene_Mod_Vampire_Selected",
        "Gene_Mod_Vampire_Locked",
        "Gene_Mod_Vampire_Normal",
        "Gene_Mod_Cyan_Selected",
        "Gene_Mod_Cyan_Locked",
        "Gene_Mod_Cyan_Normal"
    };

    CGSScreen gameSetupScreen;

    /// <summary>
    /// When the setup parameters lock all genes, the current selection is replaced by the default
    /// genes through InsertGene, which also saves each one to PlayerPrefs, and true tells the
    /// caller this step is locked.
    /// </summary>
    public override bool CheckScreenLocked()
    {
        if (CGameManager.game.SetupParameters.lockAllGenes)
        {
            List<Gene> lockedGenes = CGameManager.game.SetupParameters.defaultGenes;
            gameSetupScreen.SelectedGenes.Clear();

            for (int i = 0; i < lockedGenes.Count; ++i)
            {
                InsertGene(lockedGenes[i]);
            }
            return true;
        }
        return false;
    }

    public override void Initialise()
    {
        base.Initialise();

        gameSetupScreen = gameScreen as CGSScreen;

        EventDelegate.Set(insertGeneButtonIcon.onClick, OnClickInsertGene);
        EventDelegate.Set(insertGeneButton.onClick, OnClickInsertGene);
        EventDelegate.Set(clearGeneButton.onClick, OnClickClearGene);

        TutorialSystem.RegisterInterface(this);
    }

    /// <summary>
    /// Empties the screen's chosen genes and every selected-gene slot button so that no earlier
    /// setup leaks into a new one.
    /// </summary>
    public override void Setup()
    {
        base.Setup();

        gameSetupScreen.SelectedGenes.Clear();
        for (int i = 0; i < selectedGeneButtons.Length; ++i)
        {
            selectedGeneButtons[i].ChooseGene(null);
        }
    }

    public override void SetActive(bool isActive)
    {
        base.SetActive(isActive);

        if (isActive)
        {
            PIETutorialSystem tutorial = (PIETutorialSystem)TutorialSystem.Instance;
            // Runs only on the first visit after the tutorial was just played; the flag is set
            // straight after, so the gene tutorial module is started once.
            if (tutorial != null && tutorial.JustPlayedTutorial && !tutorial.CompletedGeneTutorial)
            {
                geneListPanel.SetActive(false);

                // Hides the gene list and starts module "34A". CompletedGeneTutorial is then set
                // true.
                TutorialSystem.CheckModule(() => true, "34A", true);
                tutorial.CompletedGeneTutorial = true;
            }

            selectedGene = null;

            Disease.EDiseaseType diseaseType = (gameScreen as CGSScreen).DiseaseType;

            // First pass: give each slot its category for the current mode, clear its button and
            // drop whatever the screen had chosen for that category, so the restore pass below
            // starts from empty.
            for (int i = 0; i < geneTypeButtons.Length; ++i)
            {
                if (CGameManager.IsCureGame)
                    geneTypeButtons[i].category = cureCategories[i];
                else if (diseaseType == Disease.EDiseaseType.NECROA)
                    geneTypeButtons[i].category = necroaCategories[i];
                else if (diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
                    geneTypeButtons[i].category = simianCategories[i];
                else if (diseaseType == Disease.EDiseaseType.VAMPIRE)
                    geneTypeButtons[i].category = vampireCategories[i];
                else
                    geneTypeButtons[i].category = standardCategories[i];

                geneTypeButtons[i].subScreen = this;
                geneTypeButtons[i].Clear();

                gameSetupScreen.ClearGene(geneTypeButtons[i].category);
            }

            for (int i = 0; i < geneTypeButtons.Length; ++i)
            {
                // Example key: disease type NECROA and category zombie give
                // "CGSGene-NECROA-zombie". A stored id adds the gene only if it is still in
                // AllGenes and unlocked; otherwise the slot stays empty from the first pass.
                string lastGene = PlayerPrefs.GetString("CGSGene-" + gameSetupScreen.DiseaseType.ToString() + "-" + geneTypeButtons[i].category.ToString(), null);

                if (!string.IsNullOrEmpty(lastGene))
                {
                    Gene lastActiveGene = gameSetupScreen.AllGenes.Find(a => a.id == lastGene);

                    if (lastActiveGene != null)
                    {
                        if (gameSetupScreen.UnlockedGenes.Contains(lastActiveGene))
                            PrefsGeneAdd(geneTypeButtons[i], lastActiveGene);
                    }
                }
                else
                {
                    PrefsGeneRemove(geneTypeButtons[i]);
                }
            }

            // Closes any open category and the detail panel; ChooseCategory does nothing while the
            // tutorial's "Genes" section is active.
            ChooseCategory(Gene.EGeneCategory.NONE);
            ViewGene(null);

            CheckUnlockPopups();
        }
    }

    /// <summary>
    /// Shows at most one unlock popup per call, because of the break. The
    /// "UnlockPopupGeneShown-&lt;id&gt;" flag is written before showing, so each gene's popup
    /// appears once. Genes of the other mode (cure versus non-cure, by isCureUIElement) are skipped
    /// without being flagged, so they can still show later on the matching screen.
    /// </summary>
    void CheckUnlockPopups()
    {
        foreach (Gene unlockedGene in gameSetupScreen.UnlockedGenes)
        {
            if (gameSetupScreen.AllGenes.Contains(unlockedGene))
            {
                if (PlayerPrefs.GetInt("UnlockPopupGeneShown-" + unlockedGene.id, 0) < 1)
                {
                    IGame.GameType geneType = unlockedGene.GetGameType();

                    if (geneType == IGame.GameType.Cure && !isCureUIElement)
                        continue;

                    if (geneType != IGame.GameType.Cure && isCureUIElement)
                        continue;

                    PlayerPrefs.SetInt("UnlockPopupGeneShown-" + unlockedGene.id, 1);
                    CUIManager.Unlock unlock = new CUIManager.Unlock();
                    unlock.gene = unlockedGene;
                    unlock.gameType = geneType;
                    CUIManager.instance.ShowUnlockPopup(unlock);
                    break;
                }
            }
        }
    }

    /// <summary>The gene categories that the slots offer for the disease type, in the current game's mode.</summary>
    public static Gene.EGeneCategory[] GetCategories(Disease.EDiseaseType diseaseType)
    {
        if (CGameManager.IsCureGame)
            return cureCategories;
        else if (diseaseType == Disease.EDiseaseType.NECROA)
            return necroaCategories;
        else if (diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
            return simianCategories;
        else if (diseaseType == Disease.EDiseaseType.VAMPIRE)
            return vampireCategories;
        else
            return standardCategories;
    }

    /// <summary>
    /// Fraction of the current mode's genes that are unlocked. Example: 12 unlocked out of 40 genes
    /// in these categories gives 0.3. If no gene is in these categories the float division is 0/0
    /// and gives NaN.
    /// </summary>
    public override float GetProgress()
    {
        Gene.EGeneCategory[] currentCategories = GetCategories((gameScreen as CGSScreen).DiseaseType);

        List<Gene.EGeneCategory> categoryList = new List<Gene.EGeneCategory>(currentCategories);

        return (1.0f * gameSetupScreen.UnlockedGenes.FindAll(a => categoryList.Contains(a.geneCategory)).Count / gameSetupScreen.AllGenes.FindAll(a => categoryList.Contains(a.geneCategory)).Count);
    }

    /// <summary>
    /// Ignored during the tutorial's "Genes" section and when the category is already open. NONE
    /// closes the list: no genes, no selected category button, and the list panel is hidden at the
    /// end.
    /// </summary>
    public void ChooseCategory(Gene.EGeneCategory category)
    {
        if (TutorialSystem.IsModuleSectionActive("Genes"))
        {
            return;
        }

        if (selectedCategoryButton != null && category == selectedCategoryButton.category)
        {
            return;
        }

        if (selectedCategoryButton != null)
            selectedCategoryButton.SetSelected(false);

        List<Gene> genes;

        if (category == Gene.EGeneCategory.NONE)
        {
            genes = new List<Gene>();
            selectedCategoryButton = null;
        }
        else
        {
            genes = gameSetupScreen.AllGenes.FindAll(a=> a.geneCategory == category);
            // Only the first slot button with a matching category is highlighted.
            for (int i = 0; i < geneTypeButtons.Length; ++i)
            {
                if (geneTypeButtons[i].category == category)
                {
                    selectedCategoryButton = geneTypeButtons[i];
                    selectedCategoryButton.SetSelected(true);
                    break;
                }
            }           

            geneCategoryLabel.text = CLocalisationManager.GetText(CGameManager.GeneCategoryNames[category], CLocalisationManager.ETextType.EAllText);
        }

        NGUITools.SetActive(selectedGenePanel, false);

        // Each list button shows the gene at its index; when there are fewer genes than buttons
        // the extra buttons are hidden, and genes beyond the button count are not shown at all.
        for (int i = 0; i < geneSelectButtons.Length; ++i)
        {
            geneSelectButtons[i].subScreen = this;
            if (genes.Count > i)
            {
                geneSelectButtons[i].SetGene(genes[i]);
                geneSelectButtons[i].SetActive(true);
                geneSelectButtons[i].SetLocked(!gameSetupScreen.UnlockedGenes.Contains(genes[i]));
            }
            else
                geneSelectButtons[i].SetActive(false);
        }

        // If this category already has a chosen gene it is shown in the detail panel straight
        // away; otherwise the panel stays closed.
        if (gameSetupScreen.SelectedGenes.ContainsKey(category))
            ViewGene(gameSetupScreen.SelectedGenes[category]);
        else
            ViewGene(null);

        geneListPanel.SetActive(category != Gene.EGeneCategory.NONE);
    }

    /// <summary>
    /// The gene in the detail panel; the insert button and Update read it.
    /// </summary>
    Gene selectedGene;

    public bool IsGeneSelected()
    {
        return selectedGene != null;
    }

    /// <summary>
    /// A null gene hides the panel and clears every list highlight. Otherwise the matching list
    /// button is highlighted and the panel is filled.
    /// </summary>
    public void ViewGene(Gene gene)
    {
        if (gene == null)
        {
            NGUITools.SetActive(selectedGenePanel, false);

            for (int i = 0; i < geneSelectButtons.Length; ++i)
            {
                geneSelectButtons[i].SetSelected(false);
            }

            selectedGene = null;
            return;
        }
        else
        {
            selectedGene = gene;

            for (int i = 0; i < geneSelectButtons.Length; ++i)
            {
                geneSelectButtons[i].SetSelected(gene != null && geneSelectButtons[i].gene == gene);
            }
        }

        if (gene != null)
        {
            // Picks the sprite group: cure screens always use 15, whatever the category.
            // Categories not listed, such as dna or travel, use the base group at 0.
            int offset = 0;
            if (isCureUIElement)
                offset = 15;
            else if (gene.geneCategory == Gene.EGeneCategory.zombie)
                offset = 3;
            else if (gene.geneCategory == Gene.EGeneCategory.simian1)
                offset = 6;
            else if (gene.geneCategory == Gene.EGeneCategory.simian2)
                offset = 9;
            else if (gene.geneCategory == Gene.EGeneCategory.blood ||
                     gene.geneCategory == Gene.EGeneCategory.flight ||
                     gene.geneCategory == Gene.EGeneCategory.shadow)
                offset = 12;

            selectedGeneName.text = CLocalisationManager.GetText(gene.geneName, CLocalisationManager.ETextType.EAllText);

            mCurrentDescription = gene.geneDescription;
            selectedGeneDescription.text = CLocalisationManager.GetText(mCurrentDescription, CLocalisationManager.ETextType.EAllText);

            bool geneUnlocked = gameSetupScreen.UnlockedGenes.Contains(gene);
            // Apostrophes are removed from the graphic name before it is used as a sprite name; a
            // "_0" suffix marks the icon variant for a gene already chosen.
            string geneSprite = gene.geneGraphic.Replace("'", "");

            if (gameSetupScreen.GetSelectedGene(gene.geneCategory) == gene)
            {
                selectedGeneIcon.spriteName = geneSprite + "_0";

                NGUITools.SetActive(clearGeneButton.gameObject, true);
                NGUITools.SetActive(insertGeneButton.gameObject, false);
                NGUITools.SetActive(lockedGeneButton, false);

                selectedGeneIcon.alpha = 1;
                // Example: a slotted simian2 gene uses index 9, "Gene_Mod_Ape_Selected". If it is
                // not slotted, index 11 ("Normal") is used when unlocked and 10 ("Locked") when
                // locked.
                selectedGeneBG.spriteName = spriteNames[offset];
            }
            else
            {
                selectedGeneIcon.spriteName = geneSprite;

                NGUITools.SetActive(clearGeneButton.gameObject, false);
                // A gene that is not slotted shows either the insert button (unlocked) or the
                // locked marker (locked), never both; a slotted gene shows only the clear button.
                NGUITools.SetActive(insertGeneButton.gameObject, geneUnlocked);
                NGUITools.SetActive(lockedGeneButton, !geneUnlocked);

                selectedGeneIcon.alpha = geneUnlocked ? 1 : 0.5f;
                selectedGeneBG.spriteName = spriteNames[offset + (geneUnlocked ? 2 : 1)];
            }

            NGUITools.SetActive(selectedGenePanel, true);
        }
        else
        {
            NGUITools.SetActive(selectedGenePanel, false);
        }
    }

    public void OnClickInsertGene()
    {
        ToggleGene(selectedGene);
    }

    private void OnClickClearGene()
    {
        // ClearGene dereferences selectedCategoryButton, so it is called only while a category is
        // open.
        if (selectedCategoryButton != null)
            ClearGene();
    }

    /// <summary>
    /// Does nothing unless g is unlocked. If any slot button already holds the viewed gene, the
    /// call clears it through ClearGene, which acts on the open category's button; otherwise the
    /// gene is inserted.
    /// </summary>
    public void ToggleGene(Gene g = null)
    {
        if (!gameSetupScreen.UnlockedGenes.Contains(g))
            return;

        if (g != null)
        {
            selectedGene = g;
        }
        for (int i = 0; i < geneTypeButtons.Length; ++i)
        {
            if (geneTypeButtons[i].selected == selectedGene)
            {
                ClearGene();
                return;
            }
        }

        InsertGene(selectedGene);
    }



    /// <summary>
    /// Removes the saved choice, empties the open category's slot and the screen's choice, then
    /// redraws the panel so it shows the insert or locked state again.
    /// </summary>
    public void ClearGene()
    {
        PlayerPrefs.DeleteKey("CGSGene-" + gameSetupScreen.DiseaseType.ToString() + "-" + selectedCategoryButton.category.ToString());

        selectedCategoryButton.ChooseGene(null);
        gameSetupScreen.ClearGene(selectedCategoryButton.category);

        ViewGene(selectedGene);
    }

    /// <summary>
    /// Used when restoring from PlayerPrefs: it sets the slot and the screen's choice but writes
    /// nothing back to PlayerPrefs. The parameter hides the field of the same name.
    /// </summary>
    public void PrefsGeneAdd(GeneTypeButton selectedCategoryButton, Gene gene)
    {
        if (!gameSetupScreen.UnlockedGenes.Contains(gene))
            return;

        selectedCategoryButton.ChooseGene(gene);
        gameSetupScreen.ChooseGene(gene);
    }

    public void PrefsGeneRemove(GeneTypeButton selectedCategoryButton)
    {
        selectedCategoryButton.ChooseGene(null);
        gameSetupScreen.ClearGene(selectedCategoryButton.category);
    }

    /// <summary>
    /// Records the gene on the screen, saves its id under the disease and category key, and sets
    /// the first slot button and the first selected-gene button whose category matches.
    /// </summary>
    public void InsertGene(Gene gene)
    {
        gameSetupScreen.ChooseGene(gene);

        PlayerPrefs.SetString("CGSGene-" + gameSetupScreen.DiseaseType.ToString() + "-" + gene.geneCategory.ToString(), gene.id);


        for (int i = 0; i < geneTypeButtons.Length; ++i)
        {
            if (geneTypeButtons[i].category == gene.geneCategory)
            {
                geneTypeButtons[i].ChooseGene(gene);
                break;
            }
        }

        for (int i = 0; i < selectedGeneButtons.Length; ++i)
        {
            if (selectedGeneButtons[i].category == gene.geneCategory)
            {
                selectedGeneButtons[i].ChooseGene(gene);
                break;
            }
        }

        // Patches the open detail panel in place, without calling ViewGene; the check stops a
        // second "_0" from being added on a repeated insert.
        if (!selectedGeneIcon.spriteName.EndsWith("_0"))
            selectedGeneIcon.spriteName += "_0";


        // The same group offsets as ViewGene, without the cure case. Example: a blood gene gives
        // 12, "Gene_Mod_Vampire_Selected".
        int offset = 0;
        if (gene.geneCategory == Gene.EGeneCategory.zombie)
            offset = 3;
        if (gene.geneCategory == Gene.EGeneCategory.simian1)
            offset = 6;
        if (gene.geneCategory == Gene.EGeneCategory.simian2)
            offset = 9;
        if (gene.geneCategory == Gene.EGeneCategory.blood ||
                     gene.geneCategory == Gene.EGeneCategory.flight ||
                     gene.geneCategory == Gene.EGeneCategory.shadow)
            offset = 12;
        selectedGeneBG.spriteName = spriteNames[offset];


        NGUITools.SetActive(clearGeneButton.gameObject, true);
        NGUITools.SetActive(insertGeneButton.gameObject, false);
    }

    /// <summary>
    /// Every frame, hovering the locked marker swaps the description for a locked-gene message
    /// (cure or standard wording) while the viewed gene is locked; otherwise the stored description
    /// is shown again.
    /// </summary>
    private void Update()
    {
        if (CUIManager.instance.GetHover() == lockedGeneButton)
        {
            if (gameSetupScreen.UnlockedGenes.Contains(selectedGene))
                selectedGeneDescription.text = CLocalisationManager.GetText(mCurrentDescription, CLocalisationManager.ETextType.EAllText);
            else
            {
                if (isCureUIElement)
                    selectedGeneDescription.text = CLocalisationManager.GetText("Unlock an advisor everytime you beat a disease in Cure Mode.", CLocalisationManager.ETextType.EAllText);
                else
                    selectedGeneDescription.text = CLocalisationManager.GetText("FE_Disease_Gene_Locked_Message", CLocalisationManager.ETextType.EAllText);
            }
        }
        else
            selectedGeneDescription.text = CLocalisationManager.GetText(mCurrentDescription, CLocalisationManager.ETextType.EAllText);

        // fallthrough, deselect gene on background click
        if (Input.GetMouseButtonDown(0) || CSteamControllerManager.instance.GetActionDown(CSteamControllerManager.instance.currentSelectAction))
        {
            RaycastHit hit;
            // A click or controller select that hits nothing on layerMask within 1,000,000 units
            // of the UI camera ray counts as a click on the background and closes the open
            // category.
            if (!Physics.Raycast(CUIManager.instance.NGUICamera.ScreenPointToRay(Input.mousePosition), out hit, 1000000f, layerMask))
            {
                ChooseCategory(Gene.EGeneCategory.NONE);
            }
        }
    }

    /// <summary>
    /// Localisation key of the viewed gene's description, kept so Update can restore it after the
    /// hover message.
    /// </summary>
    private string mCurrentDescription;

    private GeneTypeButton selectedCategoryButton;
    public LayerMask layerMask;

    /// <summary>
    /// While module "34A" runs, the insert and clear buttons lose their handlers, so clicks cannot
    /// change the selection.
    /// </summary>
    public void OnTutorialBegin(Tutorial.Module withModule)
    {
        string name = withModule.Name;
        if (name == "34A")
        {
            EventDelegate.Remove(insertGeneButtonIcon.onClick, OnClickInsertGene);
            EventDelegate.Remove(insertGeneButton.onClick, OnClickInsertGene);
            EventDelegate.Remove(clearGeneButton.onClick, OnClickClearGene);
        }
    }

    /// <summary>
    /// Handlers come back when "34D" completes or tutorial mode exits; EventDelegate.Set replaces
    /// the list, so the handlers are not duplicated.
    /// </summary>
    public void OnTutorialComplete(Tutorial.Module completedModule)
    {
        string name = completedModule.Name;
        if (name == "34D")
        {
            EventDelegate.Set(insertGeneButtonIcon.onClick, OnClickInsertGene);
            EventDelegate.Set(insertGeneButton.onClick, OnClickInsertGene);
            EventDelegate.Set(clearGeneButton.onClick, OnClickClearGene);
        }
    }

    public void OnTutorialSkip(Tutorial.Module skippedModule)
    {

    }

    public void OnTutorialModeExit(Tutorial.Module currentModule)
    {
        EventDelegate.Set(insertGeneButtonIcon.onClick, OnClickInsertGene);
        EventDelegate.Set(insertGeneButton.onClick, OnClickInsertGene);
        EventDelegate.Set(clearGeneButton.onClick, OnClickClearGene);
    }

    public void OnTutorialSuspend(Tutorial.Module currentModule)
    {

    }

    public void OnTutorialResume(Tutorial.Module currentModule)
    {

    }

    /// <summary>
    /// Switches this instance to cure behaviour: popup filtering, sprite group 15 and the cure
    /// locked message.
    /// </summary>
    public bool isCureUIElement = false;
}
