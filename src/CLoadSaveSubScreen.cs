/*
 * Shows saved games as a list of pooled buttons, shows the details of the one the player picks,
 * and deletes saves after a confirm overlay. Each time the screen is activated, SetupButtons
 * rebuilds the list from CGameManager.saves: it reuses pooled buttons by index and swaps out any
 * whose cure kind no longer matches its save. A click goes through OnSelectGameButtonClicked to
 * SelectSave, which stores selectedButton and selectedSave, and OnClickDelete and DoDelete then
 * act on that stored save. The load action is left to subclasses through OnClickConfirm,
 * ConfirmSelection and OnDoubleClick, which are empty here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CLoadSaveSubScreen : CMainSubScreen
{
	/// <summary>
	/// Prefab for non-Cure saves; buttonPrefabCure on the next line is used for saves whose
	/// gameType is Cure.
	/// </summary>
	public CMainLoadGameButton		buttonPrefab;
	public CMainLoadGameButton      buttonPrefabCure;
	public UITable					buttonContainer;
	public UIButton					loadGameButton;
	public UIButton					loadGameButtonCure;
	public UIButton					deleteGameButton;
	public GameObject 				saveDescriptionPanel;
	public UITexture				picture;
	public UILabel					cureProgress;
	public UILabel					deathPercent;
	public UILabel					infectedPercent;
	public UILabel					difficulty;
	public UILabel					gameName;
	public UILabel					diseaseName;
	public UILabel					plagueType;
	public UILabel					gameType;
	/// <summary>
	/// Initialise replaces both confirm overlays with the red overlays from CUIManager; the cure
	/// variant is used when the selected save is a Cure game.
	/// </summary>
	public CConfirmOverlay 			mpConfirm;
	protected CConfirmOverlay 		mpConfirmCure;
	

	/// <summary>
	/// Pool of buttons in display order; after SetupButtons runs, buttons[i] is bound to saves[i].
	/// </summary>
	protected List<CMainLoadGameButton> buttons = new List<CMainLoadGameButton>();
	/// <summary>
	/// Save shown in the detail panel; it is null until a button is selected, and DoDelete resets
	/// it to null.
	/// </summary>
	protected ISaves.SaveMetaData	selectedSave;
	protected CMainLoadGameButton	selectedButton;

    public UIScrollBar scrollBar;
    public UIDraggablePanel dragPanel;

    //Safety Boxes
    public GameObject[] infoBG;
	/// <summary>
	/// These backgrounds are shown for Cure saves and infoBG for the others; SelectSave always sets
	/// the two arrays to opposite states.
	/// </summary>
	public GameObject[] infoBGCure;

    public override void Initialise()
	{
		base.Initialise();
		// Both load buttons call the same handler; SelectSave decides which of them is visible for
		// the chosen save.
		EventDelegate.Add(this.loadGameButton.onClick, OnClickConfirm);
		EventDelegate.Add(this.loadGameButtonCure.onClick, OnClickConfirm);	

        this.mpConfirm = CUIManager.instance.redConfirmOverlay;
        this.mpConfirmCure = CUIManager.instance.redConfirmOverlayCure;
	}

	public override void Setup()
	{
		base.Setup();
	}
	
	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if(b)
		{
			// Make sure the savegame load buttons can interact with the load screen
        
			CMainLoadGameButton.subScreen = this;
			// subScreen is static, so load buttons report to whichever load screen was activated
			// most recently.
			this.SetupButtons();
            StartCoroutine(SetScroll());
		}
	}

    private IEnumerator SetScroll()
    {
        // Waits one frame, after SetupButtons has repositioned the table, before the scrollbar is
        // reset to the top.
        yield return null;
        scrollBar.value = 0;    
    }

    /// <summary>
    /// Empty here; subclasses provide the load or save action.
    /// </summary>
    public virtual void OnClickConfirm()
	{
	}
	
	public virtual void ConfirmSelection()
	{
	}

	public virtual void OnDoubleClick()
	{
	}

	protected virtual void SetupButtons()
	{
		CMainLoadGameButton button;
		List<ISaves.SaveMetaData> saves = CGameManager.saves.GetSavedGames();

		int numButtonsNeeded = saves.Count;
        for (int i = 0; i < numButtonsNeeded; ++i)
        {

            bool isCure = false;

            if (saves[i].gameType == IGame.GameType.Cure)
		    {
			    isCure = true;
		    }
		
    		// Reuses the pooled button at this index, but recycles it and creates one from the
    		// matching prefab if its cure flag differs. Example: with a pool of [normal, cure] and
    		// saves [cure, cure], index 0 is replaced and index 1 is reused.
    		if(i < buttons.Count)
	    	{
		    	button = buttons[i];
			
			    if(button.isCure != isCure)
			    {
				    button.transform.parent = null;
				    CMainLoadGameButton.Recycle(button);			
				
				    button = CMainLoadGameButton.Create(isCure ? buttonPrefabCure : buttonPrefab);		
				
				    buttons[i] = button;
			    }
            }
		    else
		    {
			    // No pooled button exists at this index yet, so one is created and appended, which
			    // keeps buttons aligned with saves.
			    button = CMainLoadGameButton.Create(isCure ? buttonPrefabCure : buttonPrefab);
                buttons.Add(button);
            }

		    // The button is reparented under the table with its scale and position reset, so
		    // Reposition can lay it out.
		    button.transform.parent = this.buttonContainer.transform;
		    button.transform.localScale = Vector3.one;
		    button.transform.localPosition = Vector3.zero;
		
		    button.SetSave(saves[i]);
            // Fixed-width names count down from saves.Count: with 3 saves, indices 0, 1 and 2
            // become 000003.Save, 000002.Save and 000001.Save.
            button.name = (saves.Count - i).ToString("D6") + ".Save";		
		    button.gameObject.SetActive(true);

            button.cursorAnchor.panel = this.buttonContainer.mPanel;

            {
                // Routes double-clicks to this screen's OnDoubleClick; an existing UIButtonMessage
                // is reused so repeated setups don't add more components.
                UIButtonMessage l = button.gameObject.GetComponent<UIButtonMessage>();
                if (!l)
                {
                    l = button.gameObject.AddComponent<UIButtonMessage>();
                }

                l.trigger = UIButtonMessage.Trigger.OnDoubleClick;
                l.target = this.gameObject;
                l.functionName = "OnDoubleClick";
            }

        }

        // Delete remaining buttons that do not correspond to a save
        for (int i=numButtonsNeeded; i<this.buttons.Count; i--, i++)
		{
			// The loop's i--, i++ leaves i at numButtonsNeeded, so each RemoveAt shifts the next
			// surplus button into that index until the pool matches the save count. Example: with
			// 5 buttons and 3 saves, index 3 is removed twice.
			button = this.buttons[i];
			Debug.Log(i + " remove button: " + button.isCure);
			button.transform.parent = null;
			CMainLoadGameButton.Recycle(button);
			buttons.RemoveAt(i);
		}

		// The table is laid out again and the drag panel reset, because the set of buttons may
		// have changed.
		this.buttonContainer.Reposition();
		if(this.dragPanel)
		{
			this.dragPanel.ResetPosition();
		}
	}

	public void OnSelectGameButtonClicked(CMainLoadGameButton button)
	{
		this.SelectSave(button);
	}

	public void OnClickDelete()
	{
		// Does nothing when no save is selected.
		if(this.selectedSave != null)
		{
			CConfirmOverlay confirm = mpConfirm;		
			if(this.selectedSave.gameType == IGame.GameType.Cure)
			{
				confirm = mpConfirmCure;
			}

			// DoDelete is passed as the callback and acts on whatever selectedSave holds when it
			// runs.
			confirm.ShowLocalised("FE_Save_Game_Confirm_Title", "FE_Save_Game_Confirm_Text", 
								  "No", "Yes", null, DoDelete);
		}
	}
	
	protected void DoDelete()
	{
		// Deletes the slot from storage, then destroys every button bound to that slot; i is
		// stepped back after each RemoveAt so the element shifted into place is still checked.
		CGameManager.saves.DeleteGame(this.selectedSave.saveSlot);
		for(int i = 0 ; i < this.buttons.Count ; i++)
		{
			if(this.buttons[i].save != null && this.buttons[i].save.saveSlot == this.selectedSave.saveSlot)
			{
				Destroy(this.buttons[i].gameObject);
				this.buttons.RemoveAt(i);
				i--;
			}	
		}
		// Clears the selection and disables the delete button and both load buttons;
		// selectedButton keeps its old value.
		this.selectedSave = null;
		NGUITools.SetActive(this.saveDescriptionPanel, false);
		this.buttonContainer.Reposition();
		this.deleteGameButton.isEnabled = false;
		this.loadGameButton.isEnabled = false;
		this.loadGameButtonCure.isEnabled = false;
	}
	
	protected void SelectSave(CMainLoadGameButton button)
	{
		// The previous button is untoggled before the new one is toggled, so only one appears
		// selected.
		if(this.selectedButton)
		{
			selectedButton.toggle.Set(false);
		}
		
		button.toggle.Set(true);
				
		this.deleteGameButton.isEnabled = true;
		this.loadGameButton.isEnabled = true;
		this.loadGameButtonCure.isEnabled = true;
		this.selectedButton = button;
		// button.save may be null; in that case the backgrounds and load buttons follow the
		// current CGameManager game type and the description panel is hidden.
		this.selectedSave = button.save;
		if(this.selectedSave != null)
		{
			if(this.selectedSave.valid)
			{

                // Backgrounds and load buttons for Cure and non-Cure games are shown as opposites,
                // based on the save's game type.
                foreach(GameObject go in infoBG)
                    NGUITools.SetActive(go, selectedSave.gameType != IGame.GameType.Cure);
				
				foreach(GameObject go in infoBGCure)
                    NGUITools.SetActive(go, selectedSave.gameType == IGame.GameType.Cure);

                NGUITools.SetActive(loadGameButton.gameObject, selectedSave.gameType != IGame.GameType.Cure);
                NGUITools.SetActive(loadGameButtonCure.gameObject, selectedSave.gameType == IGame.GameType.Cure);

				NGUITools.SetActive(this.saveDescriptionPanel, true);
				

				// Example: slot 3 gives the localised Save text followed by " 3".
				this.gameName.text = CLocalisationManager.GetText("Save") + ' ' + this.selectedSave.saveSlot;
				this.gameType.text =  CLocalisationManager.GetText(CGameManager.GameTypeNames[this.selectedSave.gameType]);

                // For Cure saves, the shown type is derived from the scenario: scenario to cure
                // scenario type, then to disease type, then to a localised name, with the Disease
                // X text appended when the save is flagged.
                if (selectedSave.diseaseType == Disease.EDiseaseType.CURE)
                {
                    this.plagueType.text = CLocalisationManager.GetText(CGameManager.GetDiseaseName(CGameManager.GetCureDiseaseType(CGameManager.GetCureScenarioType(selectedSave.scenario))));
                    if(this.selectedSave.isDiseaseX)
                    {
                        this.plagueType.text += " "+CLocalisationManager.GetText("Disease X");
                    }
                }
                else
                {
                    // Other saves show GetDiseaseName's result without passing it through
                    // localisation.
                    this.plagueType.text = CGameManager.GetDiseaseName(this.selectedSave.diseaseType);
                }
 
                // convert difficulty to a string
                this.difficulty.text = CLocalisationManager.GetText(CGameManager.DifficultyNames[(uint)this.selectedSave.difficulty]);

                this.diseaseName.text = this.selectedSave.diseaseName;



                // Percentages are shown as stored, with a % suffix.
                this.cureProgress.text = this.selectedSave.curePercent + "%";
				this.deathPercent.text = this.selectedSave.deadPercent + "%";
				this.infectedPercent.text = this.selectedSave.infectedPercent + "%";
				
				Texture2D texture = CGameManager.saves.GetTexture(this.selectedSave.saveSlot);

				this.picture.mainTexture = texture;
		
			}
			else
			{
				// This save is corrupt, so delete it.
				IGame.GameType corruptGameType = this.selectedSave.gameType;
				// An invalid save is deleted at once without confirmation. Its gameType is read
				// first because DoDelete clears selectedSave, and that type chooses which overlay
				// reports the change.
				this.DoDelete();
				CConfirmOverlay overlay = mpConfirm;
				if(corruptGameType == IGame.GameType.Cure)
				{
					overlay = mpConfirmCure;
				}

				overlay.ShowLocalised("FE_Save_Game_Change_Title", "FE_Save_Game_Change_Text", null, "OK", null, null);
			}
		}
		else
		{
            foreach (GameObject go in infoBG)
                NGUITools.SetActive(go, CGameManager.gameType != IGame.GameType.Cure);

            foreach (GameObject go in infoBGCure)
                NGUITools.SetActive(go, CGameManager.IsCureGame);

            NGUITools.SetActive(loadGameButton.gameObject, CGameManager.gameType != IGame.GameType.Cure);
            NGUITools.SetActive(loadGameButtonCure.gameObject, CGameManager.IsCureGame);

            NGUITools.SetActive(this.saveDescriptionPanel, false);
        }
		
	}
}
