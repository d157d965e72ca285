/*
 * Builds and drives the disease list on the game setup screen. Initialise spawns one select button
 * per entry of allDiseases between two spacers, Setup locks or hides each one from the setup
 * screen's unlocked set and the setup parameters, and SetActive fills in completion marks and
 * restores the last chosen type. Clicks, hover while controller navigation is on, and the up/down
 * actions all end in SelectDisease, which updates the header, scrolls the panel onto the button
 * and, for unlocked buttons, calls SetDiseaseType. SetDiseaseType stores the choice on the setup
 * screen and in PlayerPrefs, then swaps the background model at once or through the
 * TransitionGeometry coroutine, with customModelType replacing the selected type when a loaded
 * scenario supplies one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CGSDiseaseSubScreen : IGameSetupSubScreen {
	[Header("Prefabs")]
	public CGSDiseaseSelectButton diseaseSelectButtonPrefab;
	public CGSDiseaseSelectButton diseaseSelectButtonPrefabNecroa;
	public CGSDiseaseSelectButton diseaseSelectButtonPrefabNeurax;
	public CGSDiseaseSelectButton diseaseSelectButtonPrefabSimian;
	public CGSDiseaseSelectButton diseaseSelectButtonPrefabVampire;
	public GameObject diseaseSpacer;

	[Header("Containers")]
	public UITable diseaseTable;
	public UIDraggablePanel scrollPanel;

	[Header("Currently Selected")]
	public UILabel diseaseSelectedName;
	public UISprite diseaseSelectedSprite;
	public UITexture diseaseRenderTarget;
	public Animation[] diseaseGeometryUIAnimations;

	[Header("Misc")]
	public CGSGeneSubScreen geneSubScreen;
	public List<IPlagueInfoPanel> plagueInfoPanels;

	public CControllerCursorAnchor continueButtonCursorAnchor;

	/// <summary>
	/// Initialise builds the buttons from whichever list this returns, so isCureScreen has to be
	/// set before Initialise runs. GetProgress also reads this list, so changing the flag later
	/// leaves buttons built from the other list.
	/// </summary>
	public Disease.EDiseaseType[] allDiseases {
		get {
			if (isCureScreen) {
				return CGameManager.ActiveDiseases_Cure;
			} else {
				return CGameManager.ActiveDiseases;
			}
		}
	}

	/// <summary>
	/// Holds the buttons in allDiseases order, without the spacers. Controller navigation indexes
	/// this list, so a spacer can never become the selection.
	/// </summary>
	private List<CGSDiseaseSelectButton> buttons = new List<CGSDiseaseSelectButton>();
	public bool isCureScreen = false; // This screen is used for both classic and cure, this variable is used to determine which game we are setting up.

	private CGSScreen gameSetupScreen;
	/// <summary>
	/// Initialise sets this and nothing clears it, so SetActive runs RepositionTable on every
	/// activation.
	/// </summary>
	private bool repositionMe;


	/// <summary>
	/// When the setup parameters lock the disease type, the type is chosen without showing the list
	/// and true reports the screen as locked. A CURE default is replaced by the cure scenario's
	/// disease type. overrideLock true sends InitSelectDisease straight to SetDiseaseType, so the
	/// button's lock state is ignored.
	/// </summary>
	public override bool CheckScreenLocked() {
		if(CGameManager.game.SetupParameters.lockDiseaseType) {
			if(CGameManager.game.SetupParameters.defaultDiseaseType != Disease.EDiseaseType.CURE) {
				InitSelectDisease(CGameManager.game.SetupParameters.defaultDiseaseType, true);
				CGameManager.RecordGameTimeStart(CGameManager.game.SetupParameters.defaultDiseaseType);
			} else {
				InitSelectDisease(CGameManager.game.SetupParameters.cureScenarioDiseaseType, true);
				CGameManager.RecordGameTimeStart(CGameManager.game.SetupParameters.cureScenarioDiseaseType);
			}

			return true;
		}

		return false;
	}

	public override void Initialise() {
		base.Initialise();
		gameSetupScreen = gameScreen as CGSScreen;

		int i;

		for(i=0; i<plagueInfoPanels.Count; i++) {
			plagueInfoPanels[i].Initialise();
		}

		// Child names carry a six-digit counter so that their string order matches creation order:
		// this spacer is 000000 and the first disease button is 000001.
		GameObject spacer = NGUITools.AddChild(diseaseTable.gameObject, diseaseSpacer); spacer.name = "000000.Space"; // add space at the top of menu so we can see first button at the end of the animation

		// Disease numbering starts at 1 because the top spacer took 000000.
		i = 1;
		for (int j = 0; j < allDiseases.Length; j++) {
			// The generic prefab is the default; only the four types checked below get their own
			// prefab.
			CGSDiseaseSelectButton prefab = diseaseSelectButtonPrefab;
			if(allDiseases[j] == Disease.EDiseaseType.NECROA) {
				prefab = diseaseSelectButtonPrefabNecroa;
			}
			if(allDiseases[j] == Disease.EDiseaseType.NEURAX) {
				prefab = diseaseSelectButtonPrefabNeurax;
			}
			if(allDiseases[j] == Disease.EDiseaseType.SIMIAN_FLU) {
				prefab = diseaseSelectButtonPrefabSimian;
			}
			if(allDiseases[j] == Disease.EDiseaseType.VAMPIRE) {
				prefab = diseaseSelectButtonPrefabVampire;
			}

			GameObject obj = NGUITools.AddChild(diseaseTable.gameObject, prefab.gameObject); obj.name = (i++).ToString("D6") + ".Disease Select button - " + allDiseases[j];
			CGSDiseaseSelectButton selectButton = obj.GetComponent<CGSDiseaseSelectButton>();
			selectButton.SetDisease(allDiseases[j]);
			// Every button starts locked. Setup unlocks each one from the setup screen's unlocked
			// set.
			selectButton.SetLocked(true);
			selectButton.scrollPanel = scrollPanel;
			selectButton.cursorAnchor.panel = scrollPanel.GetComponent<UIPanel>();
			// From any disease button, moving the controller cursor right goes to the continue
			// button.
			selectButton.cursorAnchor.right = continueButtonCursorAnchor;
			if(allDiseases[j] == Disease.EDiseaseType.BACTERIA) {
				// Only the bacteria button gets cursor anchor priority 2. The other buttons keep
				// the prefab's value.
				selectButton.cursorAnchor.priority = 2;
			}
			
			buttons.Add(selectButton);
			// ClickDisease finds the clicked button through UIButton.current, so one handler
			// serves all buttons.
			EventDelegate.Add(selectButton.uiButton.onClick, ClickDisease);
		}

		// The bottom spacer takes the next counter value. With eight diseases it is named
		// 000009.Space.
		GameObject spacer2 = NGUITools.AddChild(diseaseTable.gameObject, diseaseSpacer); spacer2.name = (i++).ToString("D6") + ".Space"; // add space at the bottom of menu so we can select last disease when we scroll down as far as we can

		// The layout waits until SetActive, where RepositionTable clears and reapplies the button
		// scales around it.
		repositionMe = true;

		// The render target stays hidden until SetBackgroundGeometry first shows a model.
		diseaseRenderTarget.gameObject.SetActive(false);
	
		// Both handlers act only when the action type is DOWN.
		CActionManager.instance.AddListener("INPUT_UP", PrevSelection, gameObject, 0);
		CActionManager.instance.AddListener("INPUT_DOWN", NextSelection, gameObject, 0);


	}

	public override void SetActive(bool b) {
		base.SetActive(b);

		if(b) {
			// Opening this screen turns Disease X mode off. The Disease X subscreen's SetActive
			// and ClickDisease both return early on this flag.
			CGameManager.usingDiseaseX = false;

			//Show scenario complete for each infection
			Scenario tutorialScenario = null;
			// In official games every button, locked or not, shows stars for the loaded scenario.
			// Other game types show completion only on unlocked buttons.
			if(CGameManager.gameType == IGame.GameType.Official) {
				tutorialScenario = CGameManager.game.CurrentLoadedScenario;
			} 

			for (int j = 0; j < buttons.Count; j++) {
				if(CGameManager.gameType == IGame.GameType.Official) {
					buttons[j].SetScenarioCompletion(CNetworkManager.network.LocalPlayerInfo.GetScenarioStars(tutorialScenario.scenarioInformation, buttons[j].diseaseType));
				} else {
					// -1 stays for locked buttons and for game types other than cure, classic and
					// speed run.
					int completion = -1;
					if(!buttons[j].locked) {

						// Cure games look up completion by the cure scenario type mapped from each
						// button's disease type.
						if (CGameManager.IsCureGame) {
							completion = CNetworkManager.network.LocalPlayerInfo.GetCureCompletion(CGameManager.GetCureScenarioType(buttons[j].diseaseType));
						} else if (CGameManager.gameType == IGame.GameType.Classic) {
							completion = CNetworkManager.network.LocalPlayerInfo.GetDiseaseCompletion(buttons[j].diseaseType);
						} else if (CGameManager.gameType == IGame.GameType.SpeedRun) {
							completion = CNetworkManager.network.LocalPlayerInfo.GetDiseaseCompletion(buttons[j].diseaseType);
						} 
					}
					buttons[j].SetCompletion(completion);
				}
			}

			if(repositionMe) {
				RepositionTable();
			}

			// lastChosen comes from Setup (bacteria, or the saved unlocked type) or from the last
			// SetDiseaseType call. It is reselected with an instant scroll and an instant model
			// swap.
			InitSelectDisease(lastChosen, false);
			SetDiseaseInfoPanels(lastChosen);

			//Check for new unlock popup
			CheckUnlockPopups();

		} else {

			// Passing no type hides every info panel.
			SetDiseaseInfoPanels();

		}
	}

	/// <summary>
	/// Each unlocked type gets its popup only once per PlayerPrefs key. Classic and speed run share
	/// the UnlockPopupShown key, while cure games use a CureUnlockPopupShown key. Bacteria and
	/// Disease X never get a popup.
	/// </summary>
	private void CheckUnlockPopups() {

		// In scenarios and the tutorials every type is open to play: only the player's own unlocks are announced.
		if (CGameManager.gameType != IGame.GameType.Classic && CGameManager.gameType != IGame.GameType.SpeedRun && CGameManager.gameType != IGame.GameType.Cure) {
			return;
		}
		foreach (Disease.EDiseaseType d in allDiseases) {
			if (gameSetupScreen.DiseaseTypesUnlocked.Contains(d)) {
				string unlockPlayerPrefsString = string.Format("UnlockPopupShown-{0}", d);
				if (CGameManager.IsCureGame) {
					unlockPlayerPrefsString = string.Format("CureUnlockPopupShown-{0}", d);
				}

				// A stored value below 1 means not yet shown; a missing key reads as 0. The key is
				// set to 1 before the popup is requested.
				if (d != Disease.EDiseaseType.DISEASEX 
					&& d != Disease.EDiseaseType.BACTERIA 
					&& PlayerPrefs.GetInt(unlockPlayerPrefsString, 0) < 1) {

					PlayerPrefs.SetInt(unlockPlayerPrefsString, 1);

					CUIManager.Unlock unlock = new CUIManager.Unlock() { disease = d, gameType = IGame.GameType.Classic };
					if (CGameManager.IsCureGame) {
						unlock.gameType = IGame.GameType.Cure;
					}

					CUIManager.instance.ShowUnlockPopup(unlock);
				}

			}
		}
	}

	/// <summary>
	/// With overrideLock the button's lock and the header update are skipped and only the type is
	/// set, instantly. A type with no button, such as one missing from allDiseases, still becomes
	/// the selection: its localised name goes in the header and its model is shown at once.
	/// </summary>
	private void InitSelectDisease(Disease.EDiseaseType type, bool overrideLock = false) {
		if(GetButton(type) != null) {
			if(overrideLock) {
				SetDiseaseType(type, true);
			} else {
				SelectDisease(GetButton(type), true, overrideLock);
			}
		} else {
			// Button doesn't exist
			selectedType = type;
			diseaseSelectedName.text = CLocalisationManager.GetText(CGameManager.GetDiseaseName(selectedType), CLocalisationManager.ETextType.EAllText);
			gameSetupScreen.DiseaseType = selectedType;
			SetBackgroundGeometry();
		}
	}

	/// <summary>
	/// Scales are cleared first so the table lays the buttons out at that cleared scale.
	/// UpdateScale(true) then reapplies them at the new positions.
	/// </summary>
	public void RepositionTable() {
		for (int i = 0; i < buttons.Count; i++) {
			buttons[i].ClearScale();
		}
		diseaseTable.Reposition();
		for (int i = 0; i < buttons.Count; i++) {
			buttons[i].UpdateScale(true);
		}
	}

	/// <summary>
	/// Returns the first button with this type, or null when allDiseases has no such type.
	/// </summary>
	private CGSDiseaseSelectButton GetButton(Disease.EDiseaseType type) {
		return buttons.Find(a => a.diseaseType == type);
	}

	public override void Setup() {
		base.Setup();

		int i;

		for(i=0; i<plagueInfoPanels.Count; i++) {
			plagueInfoPanels[i].Setup();
		}

		// Drops the previous selection and any scenario model override before the new game's
		// values are read.
		selected = null;
		customModelType = null;

		// Bacteria is the fallback when the saved type is locked or has no button.
		lastChosen = Disease.EDiseaseType.BACTERIA;

		if(CGameManager.game == null) {
			return;
		}

		IGame.GameSetupParameters setup = CGameManager.game.SetupParameters;
		for(i=0; i<buttons.Count; i++) {

			// A button is locked unless its type is in the setup screen's unlocked set.
			bool locked = !gameSetupScreen.DiseaseTypesUnlocked.Contains(buttons[i].diseaseType);

			// Types outside allowedDiseaseTypes are hidden as well as locked. A null list allows
			// every type.
			if(setup.allowedDiseaseTypes != null && !setup.allowedDiseaseTypes.Contains(buttons[i].diseaseType)) {
				locked = true;
				if(buttons[i] != null) {
					buttons[i].gameObject.SetActive(false);
					buttons[i].SetLocked(locked);
				}
			} else {
				buttons[i].gameObject.SetActive(true);
				buttons[i].SetLocked(locked);
			}
			// The saved type is compared by enum name and restored only if it is unlocked. Hidden
			// buttons are always locked, so they never qualify.
			if(buttons[i].diseaseType.ToString() == PlayerPrefs.GetString("CGSDisease-last", Disease.EDiseaseType.BACTERIA.ToString()) && !locked) {
				lastChosen = buttons[i].diseaseType;
			}
		}

		// A scenario with its own disease data may name a model type. A name that fails to parse
		// is logged and leaves customModelType null, so the selected type's model is used.
		if(CGameManager.game.CurrentLoadedScenario != null && !string.IsNullOrEmpty(CGameManager.game.CurrentLoadedScenario.diseaseData)) {
			Disease svDisease = CGameManager.ImportDisease(CGameManager.game.CurrentLoadedScenario.diseaseData, false, CGameManager.game.CurrentLoadedScenario);
			if(!string.IsNullOrEmpty(svDisease.diseaseModelType)) {
				try {
					customModelType = (Disease.EDiseaseType)System.Enum.Parse(typeof(Disease.EDiseaseType), svDisease.diseaseModelType);
				} catch(System.Exception e) {
					customModelType = null;
					Debug.LogError("Unable to parse diseaseModelType '" + svDisease.diseaseModelType + "' "+e);
				}
			}
		}

		diseaseTable.Reposition();

	}
	#region CONTROLLER

	private void NextSelection(CActionManager.ActionType actionType) {
		if(actionType == CActionManager.ActionType.DOWN) {


			// Both directions wrap at the ends and skip hidden buttons. With nothing selected,
			// Down starts at the first visible button and Up at the last.
			if(selected == null) {
				SelectDisease(GetActiveButton(0, 1), false, true);
				return;
			}
		
			for (int i=0; i<buttons.Count; i++) {
				if (selected == buttons[i]) {
					// Moves to the next index and wraps to 0 past the end. GetActiveButton then
					// skips hidden buttons. If selected is not in the list, nothing happens.
					// overrideLock true lets locked buttons be reached without the fail sound.
					int index = i + 1;
					if (index < buttons.Count) {
						SelectDisease(GetActiveButton(index, 1), false, true);
						break;
					} else {
						SelectDisease(GetActiveButton(0, 1), false, true);
						break;
					}
				}
			}

		}
	}

	private void PrevSelection(CActionManager.ActionType actionType) {
		if (actionType == CActionManager.ActionType.DOWN) {

			if (selected == null) {
				SelectDisease(GetActiveButton(buttons.Count - 1, -1), false, true);
				return;
			}

			for (int i = 0; i < buttons.Count; i++) {
				if (selected == buttons[i]) {
					// Mirrors NextSelection: a step back from index 0 wraps to the last button and
					// searches backwards.
					int index = i - 1;
					if (index >= 0) {
						SelectDisease(GetActiveButton(index, -1), false, true);
						break;
					} else {
						SelectDisease(GetActiveButton(buttons.Count - 1, -1), false, true);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Tries at most buttons.Count positions from start, stepping by step and wrapping both ways.
	/// The double modulo keeps negative values in range: with 5 buttons, start 0 and step -1, n=1
	/// gives (-1 % 5 + 5) % 5 = 4. Returns null when the list is empty or every button is hidden.
	/// </summary>
	private CGSDiseaseSelectButton GetActiveButton(int start, int step) {
		for (int n = 0; n < buttons.Count; n++) {
			int index = ((start + step * n) % buttons.Count + buttons.Count) % buttons.Count;
			if (buttons[index].gameObject.activeSelf) {
				return buttons[index];
			}
		}
		return null;
	}

	/// <summary>
	/// Commits selectedType, which only unlocked selections change. Highlighting a locked button
	/// and continuing therefore keeps the last unlocked type. The gene screen is set up after the
	/// type is stored.
	/// </summary>
	public override bool ChooseOption() {
		
		gameSetupScreen.DiseaseType = selectedType;
		geneSubScreen.Setup();

		gameSetupScreen.AllScreensSeen = false;
		
		return base.ChooseOption();
	}


	#endregion

	/// <summary>
	/// The disease button currently under the pointer; its expanded text stays on until hover
	/// leaves it.
	/// </summary>
	private CGSDiseaseSelectButton hoverDiseaseButton = null;
	private void Update() {
		if(CUIManager.instance.IsHovering()) {
			// The hovered object may not be a disease button. GetComponent then returns null,
			// which clears the previous hover.
			CGSDiseaseSelectButton button = CUIManager.instance.GetHover().GetComponent<CGSDiseaseSelectButton>();
			if(button != hoverDiseaseButton) {
				if(hoverDiseaseButton != null) {
					hoverDiseaseButton.SetButtonText(false);
					hoverDiseaseButton = null;
				}
				if(button != null) {
					hoverDiseaseButton = button;
					hoverDiseaseButton.SetButtonText(true);
					// While controller navigation is active, hovering a button also selects it and
					// shows its info panel.
					if(CSteamControllerManager.instance.controllerNavActive) {
						SelectDisease(hoverDiseaseButton, false, false);
						SetDiseaseInfoPanels(selectedType);
					}
				}
			}
		} else {
			if(hoverDiseaseButton != null) {
				hoverDiseaseButton.SetButtonText(false);
				hoverDiseaseButton = null;
			}
		}
	}

	/// <summary>
	/// Fraction of offered types that are unlocked: 3 unlocked of 12 gives 0.25. The 1.0f factor
	/// avoids integer division.
	/// </summary>
	public override float GetProgress() {
		return 1.0f * gameSetupScreen.DiseaseTypesUnlocked.Count / allDiseases.Length;
	}
		

	private void ClickDisease() {
		SelectDisease(UIButton.current.GetComponent<CGSDiseaseSelectButton>(), false, false);
		SetDiseaseInfoPanels(selectedType);

		// With a controller, a click both selects the disease and advances to the next screen.
		if(CSteamControllerManager.instance.controllerActive) {
			gameSetupScreen.OnClickNext();
		}
	}


	/// <summary>
	/// The choice is saved under the key that Setup reads back as lastChosen.
	/// </summary>
	public void SetDiseaseType(Disease.EDiseaseType type, bool instant = false) {
		selectedType = type;
		gameSetupScreen.DiseaseType = selectedType;

		lastChosen = selectedType;
		PlayerPrefs.SetString("CGSDisease-last", lastChosen.ToString());

		// instant swaps the model at once. Otherwise UpdateBackgroundGeometry animates the swap,
		// but only when the model actually changes.
		if(instant) {
			SetBackgroundGeometry();
		} else {
			UpdateBackgroundGeometry();
		}
	}
		
	/// <summary>
	/// The highlighted button, which may be locked. selectedType holds only unlocked or forced
	/// choices.
	/// </summary>
	private CGSDiseaseSelectButton selected;
	/// <summary>
	/// The model type the background last received. It is null until the first swap.
	/// </summary>
	private Disease.EDiseaseType? backgroundType;
	private Disease.EDiseaseType? customModelType;
	private Disease.EDiseaseType selectedType;
	private Disease.EDiseaseType lastChosen;

	/// <summary>
	/// A null button does nothing. An unlocked button restarts the game time record when the type
	/// changes and becomes the selected type. A locked button only updates the header, its info
	/// panel and the highlight, and plays the fail sound unless overrideLock is set. In both cases
	/// the scroll panel springs to the negated button y, which brings that button into the panel's
	/// view; strength 1000 is used when instant and 10 otherwise.
	/// </summary>
	public void SelectDisease(CGSDiseaseSelectButton button, bool instant = false, bool overrideLock = false) {

		if(button == null) {
			return;
		}

		if(!button.locked) {
			if(selectedType != button.diseaseType) {
				CGameManager.RecordGameTimeEnd();
				CGameManager.RecordGameTimeStart(button.diseaseType);
			}

			diseaseSelectedName.text = button.diseaseName.text;
			diseaseSelectedSprite.spriteName = button.diseaseSprite.spriteName;
			if(selected != null && selected != button) {
				selected.SetSelected(false);
				// The focus sound plays only when the selection moves between two unlocked
				// buttons.
				CSoundManager.instance.PlaySFX("Microscope_Focus");
			}
			selected = button;
			selected.SetSelected(true);
			SetDiseaseType(button.diseaseType, instant);
		} else {
            if(!overrideLock)
                CSoundManager.instance.PlaySFX("aafail", false, 0.3f);
		
			SetDiseaseInfoPanels(button.diseaseType);
			diseaseSelectedName.text = button.diseaseName.text;
            diseaseSelectedSprite.spriteName = button.diseaseSprite.spriteName;
            if(selected != null && selected != button) {
                selected.SetSelected(false);
            }
            button.SetSelected(true);
			selected = button;
		}

		Vector3 pos = scrollPanel.transform.localPosition;
		pos.y = -button.transform.localPosition.y;
		
		SpringPanel.Begin(scrollPanel.gameObject, pos, instant ? 1000 : 10, false);
	}

	private void UpdateBackgroundGeometry() {
		// The coroutine is started only while the object is active in the hierarchy, because Unity
		// cannot start one on an inactive object. If it is inactive, no swap happens.
		if(gameObject.activeInHierarchy) {
            Disease.EDiseaseType t = selectedType;
            if (customModelType != null)
            {
                t = customModelType.Value;
            }

            if (!backgroundType.HasValue || backgroundType.Value != t) {
				// Stops a transition still in progress so that rapid changes leave only the newest
				// one running.
				StopAllCoroutines();
				StartCoroutine(TransitionGeometry());
			}
		}
	}

	private void SetBackgroundGeometry() {
		Disease.EDiseaseType t = selectedType;
		if(customModelType != null) {
			t = customModelType.Value;
		}

		CInterfaceManager.instance.SetDiseaseGeometry(t);
		// Applies the model immediately, resets creation progress to 0 and shows the render target
		// at full alpha.
		CInterfaceManager.instance.SetDiseaseCreationProgress(0);	

		backgroundType = t;
		diseaseRenderTarget.alpha = 1;
		diseaseRenderTarget.gameObject.SetActive(true);
	}

	private IEnumerator TransitionGeometry() {
		// Takes the clip length from the first non-null interface animation and restarts every one
		// of them. UI animations restart only if they are not already playing. After half the
		// clip, the model is swapped, so the change lands mid-animation. With no animations the
		// length is 0 and the swap happens next frame.
		float length = 0;
		for(int i=0; i<CInterfaceManager.instance.diseaseGeometryAnimations.Length; i++) {
			if(CInterfaceManager.instance.diseaseGeometryAnimations[i]) {
				if(length == 0) {
					length = CInterfaceManager.instance.diseaseGeometryAnimations[i].clip.length;
				}
				CInterfaceManager.instance.diseaseGeometryAnimations[i].Stop();
				CInterfaceManager.instance.diseaseGeometryAnimations[i].Rewind();
				CInterfaceManager.instance.diseaseGeometryAnimations[i].Play();
			}
		}

		for(int i=0; i<diseaseGeometryUIAnimations.Length; i++) {
			if(diseaseGeometryUIAnimations[i] && !diseaseGeometryUIAnimations[i].GetComponent<Animation>().isPlaying) {
				diseaseGeometryUIAnimations[i].Stop();
				diseaseGeometryUIAnimations[i].Rewind();
				diseaseGeometryUIAnimations[i].Play();
			}
		}

		yield return new WaitForSeconds(length / 2);

		// selectedType is read after the wait, so the swap uses the latest selection.
		Disease.EDiseaseType t = selectedType;
		if(customModelType != null) {
			t = customModelType.Value;
		}

		CInterfaceManager.instance.SetDiseaseGeometry(t);
		CInterfaceManager.instance.SetDiseaseCreationProgress(0);

		backgroundType = t;
	}

	/// <summary>
	/// Same transition, but the model type is passed in; it is used by the Disease X screen. A
	/// scenario's customModelType still takes precedence. The coroutine runs on whichever component
	/// starts it, so that caller's StopAllCoroutines cancels it.
	/// </summary>
	public IEnumerator TransitionGeometry(Disease.EDiseaseType type) {
		float length = 0;
		for (int i = 0; i < CInterfaceManager.instance.diseaseGeometryAnimations.Length; i++) {
			if (CInterfaceManager.instance.diseaseGeometryAnimations[i]) {
				if (length == 0) {
					length = CInterfaceManager.instance.diseaseGeometryAnimations[i].clip.length;
				}
				CInterfaceManager.instance.diseaseGeometryAnimations[i].Stop();
				CInterfaceManager.instance.diseaseGeometryAnimations[i].Rewind();
				CInterfaceManager.instance.diseaseGeometryAnimations[i].Play();
			}
		}

		for (int i = 0; i < diseaseGeometryUIAnimations.Length; i++) {
			if (diseaseGeometryUIAnimations[i] && !diseaseGeometryUIAnimations[i].GetComponent<Animation>().isPlaying) {
				diseaseGeometryUIAnimations[i].Stop();
				diseaseGeometryUIAnimations[i].Rewind();
				diseaseGeometryUIAnimations[i].Play();
			}
		}

		yield return new WaitForSeconds(length / 2);

        Disease.EDiseaseType t = type;
        if(customModelType != null) {
            t = customModelType.Value;
        }

        CInterfaceManager.instance.SetDiseaseGeometry(t);
        CInterfaceManager.instance.SetDiseaseCreationProgress(0);

        backgroundType = t;

    }

	/// <summary>
	/// Shows only the panels whose type equals diseaseType. A null type hides all of them.
	/// </summary>
	public void SetDiseaseInfoPanels(Disease.EDiseaseType? diseaseType = null) {
		for(int i=0; i<plagueInfoPanels.Count; i++) {
			plagueInfoPanels[i].SetActive(diseaseType != null && diseaseType == plagueInfoPanels[i].diseaseType);
		}
	}
}
