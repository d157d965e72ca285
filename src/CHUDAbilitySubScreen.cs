/*
 * Shows a button for each ability the disease has unlocked and turns button presses into HUD
 * targeting modes. Buttons are kept in two places. The list order sets each button's keyboard slot
 * and the up/down navigation order, and the map keyed by type serves calls from game code. Clicks,
 * the three ability key actions and the up/down actions all end in StartAbility. StartAbility sets
 * the HUD mode, moves the highlight and records currentAbility. CHUDScreen.Default is used to
 * leave a mode, and AbilityExit clears the selection. The CheckAbilities coroutine re-lays the
 * grid, plays the show animation and refreshes costs.
 */
using BravoVel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Represents the ability screen that is visible during gamplay.
// Responsible for activating a Disease ability when its button is clicked on.

public class CHUDAbilitySubScreen : IGameSubScreen
{
	public UILabel title;

	public AbilityButton abilityTemplate;

	public UIGrid abilityParent;

	public UIButton abilityHelp;

	public Animator abilityAnimator;

	public CHUDNecroaSubScreen necroaSubscreen;

    /// <summary>
    /// True once the "Show" trigger has fired since the last Cleanup; later checks fire "ForceShow"
    /// instead.
    /// </summary>
    private bool mbHasAnimated;
	/// <summary>
	/// List index i is key slot i+1 and the position used for up/down navigation.
	/// </summary>
	private List<AbilityButton> abilityButtons = new List<AbilityButton>();
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so each type can be added only once until Cleanup
	/// clears the map.
	/// </summary>
	private Dictionary<EAbilityType, AbilityButton> abilitiesButtonMap = new Dictionary<EAbilityType, AbilityButton>();
	/// <summary>
	/// Button whose HUD mode is currently active, or null when none is selected.
	/// </summary>
	private AbilityButton currentAbility;
	public CHUDAbilitiesHelpSubScreen abilityHelpScreen;

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(this.abilityHelp.onClick, new EventDelegate.Callback(this.ShowHelp));
		// Each listener passes a fixed index from 0 to 2. A fourth or later button has no direct
		// key but can still be reached with up/down or a click.
		CActionManager.instance.AddListener("INPUT_ABILITY1", delegate(CActionManager.ActionType type)
		{
			this.ActionAbility(type, 0);
		}, base.gameObject, 0);
		CActionManager.instance.AddListener("INPUT_ABILITY2", delegate(CActionManager.ActionType type)
		{
			this.ActionAbility(type, 1);
		}, base.gameObject, 0);
		CActionManager.instance.AddListener("INPUT_ABILITY3", delegate(CActionManager.ActionType type)
		{
			this.ActionAbility(type, 2);
		}, base.gameObject, 0);
		CActionManager.instance.AddListener("SC_INPUT_AA_UP", new Action<CActionManager.ActionType>(this.ActionAbilityUp), base.gameObject, 0);
		CActionManager.instance.AddListener("SC_INPUT_AA_DOWN", new Action<CActionManager.ActionType>(this.ActionAbilityDown), base.gameObject, 0);
	}

	public override void Setup()
	{
		base.Setup();
		this.Cleanup();
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			base.StartCoroutine(this.CheckAbilities());
		}
	}

	public override void Refresh()
	{
		base.Refresh();
		base.StartCoroutine(this.CheckAbilities());
	}

	private IEnumerator CheckAbilities()
	{
		// Yields one frame, so layout and animation run on the next frame, after any buttons added
		// in the same frame.
		yield return null;
		// With no buttons, nothing happens and the animator is not triggered.
		if (this.abilityButtons.Count > 0)
		{
			this.abilityParent.Reposition();
			if (!this.mbHasAnimated)
			{
				this.mbHasAnimated = true;
				this.abilityAnimator.SetTrigger("Show");
			}
			else
			{
				this.abilityAnimator.SetTrigger("ForceShow");
			}
            
			bool controllerActive = CSteamControllerManager.instance.controllerActive;

			for (int i = 0; i < this.abilityButtons.Count; i++)
			{
				// Don't show the keyboard shortcut keys while a controller is in use
				this.abilityButtons[i].shortcutKey.gameObject.SetActive(!controllerActive);
				this.abilityButtons[i].keyBackground.gameObject.SetActive(!controllerActive);

                this.abilityButtons[i].RefreshCost();
			}
		}
	}

	public void AddAbility(EAbilityType type, ActiveAbility aa)
	{
		AbilityButton abilityButton = NGUITools.AddChild(this.abilityParent.gameObject, this.abilityTemplate.gameObject).GetComponent<AbilityButton>();
		// The count after adding is the 1-based slot. For example, the third button is named
		// "3.Action" and shows the key bound to INPUT_ABILITY3.
		this.abilityButtons.Add(abilityButton);
		this.abilitiesButtonMap.Add(type, abilityButton);
		this.abilityAnimator.SetTrigger("PlayHighlight");
		CSoundManager.instance.PlaySFX("aa_flourish", false, 1f);
		string text = this.abilityButtons.Count.ToString();
		abilityButton.name = text + ".Action";
        
		abilityButton.SetAbility(type, aa, 0f, CActionManager.FriendlyName(CActionManager.instance.ActionGetKey("INPUT_ABILITY" + text, false)));

		EventDelegate.Set(abilityButton.button.onClick, new EventDelegate.Callback(this.ClickAbility));
         
		// Unity cannot start a coroutine on an inactive object. SetActive(true) runs the check
		// later instead.
		if (base.gameObject.activeInHierarchy)
		{
			base.StartCoroutine(this.CheckAbilities());
		}
		// Once the player has unlocked the Investigation Team ability for their disease then the C11 tutorial will start
		if(CGameManager.gameType == IGame.GameType.CureTutorial && type == EAbilityType.investigation_team && BravoVel.TutorialSystem.IsModuleComplete("C10") && !TutorialSystem.IsModuleActive("C11"))
		{
            // The condition passed always returns true, so the C11 module is checked right away.
            BravoVel.TutorialSystem.CheckModule(() => true, "C11", false);
		}
    }

    private void ClickAbility()
	{
		// UIButton.current is the NGUI button whose click is being dispatched.
		if (UIButton.current != null)
		{
			this.StartAbility(UIButton.current.GetComponent<AbilityButton>());
		}
	}

    private void ActionAbilityUp(CActionManager.ActionType type)
    {
        // Only the press (Down) moves the selection; other action types are ignored.
        if (type != CActionManager.ActionType.Down)
        {
            return;
        }

        if (this.currentAbility == null)
        {
            // With nothing selected, moving up starts at the last button. Max with 0 gives index 0
            // for an empty list, and ActionAbility then rejects it.
            this.ActionAbility(type, Mathf.Max(this.abilityButtons.Count - 1, 0));
            return;
        }

        // If currentAbility is not found in the list, nothing happens.
        for (int i = 0; i < this.abilityButtons.Count; i++)
        {
            if (this.abilityButtons[i] == this.currentAbility)
            {
                int num = i - 1;
                if (num >= 0)
                {
                    this.ActionAbility(type, num);
                    return;
                }

                ((CHUDScreen)this.gameScreen).Default();
                return;
            }
        }
    }

	private void ActionAbilityDown(CActionManager.ActionType type)
	{
		if (type != CActionManager.ActionType.Down)
		{
			return;
		}
		// With nothing selected, moving down starts at the first button.
		if (currentAbility == null)
		{
            ActionAbility(type, 0);
			return;
		}

        for (int i = 0; i < this.abilityButtons.Count; i++)
		{
			if (this.abilityButtons[i] == this.currentAbility)
			{
				int num = i + 1;
				if (num < this.abilityButtons.Count)
				{
                    this.ActionAbility(type, num);
					return;
				}

				((CHUDScreen)this.gameScreen).Default();
				return;
			}
		}
	}
	
	private void ActionAbility(CActionManager.ActionType type, int id)
	{
		// Ids beyond the current buttons are ignored, so slot 3 does nothing while only two
		// abilities exist.
		if (id >= this.abilityButtons.Count)
		{
			return;
		}

        if (type == CActionManager.ActionType.Down)
		{   
            Disease disease = CGameManager.localPlayerInfo.disease;
			AbilityButton abilityButton = this.abilityButtons[id];
			// Buttons hidden in the hierarchy cannot be triggered from keys.
			if (abilityButton.gameObject.activeInHierarchy)
			{
				int activeAbilityCost = CGameManager.GetActiveAbilityCost(abilityButton.abilityType, CGameManager.localPlayerInfo.disease);
				// Unaffordable abilities only play the fail sound; the HUD mode is left unchanged.
				if (disease.evoPoints < activeAbilityCost)
				{
					CSoundManager.instance.PlaySFX("aafail", false, 1f);
					return;
				}

				// Pressing the key of the ability that is already selected toggles back to the
				// default mode.
				if (currentAbility != null && currentAbility.abilityType == abilityButton.abilityType)
				{
					((CHUDScreen)this.gameScreen).Default();
					return;
                }

                StartAbility(this.abilityButtons[id]);
			}
		}
	}

	public void StartAbility(AbilityButton button)
	{
		CHUDScreen chudscreen = (CHUDScreen)this.gameScreen;
		// Choosing the selected ability again, or choosing any ability after the game ended,
		// returns the HUD to default without changing the highlight.
		if (currentAbility != null && currentAbility.abilityType == button.abilityType)
		{
			chudscreen.Default();
			return;
		}
		if (World.instance.gameEnded)
		{
			chudscreen.Default();
			return;
		}
		// Maps each ability type to the HUD mode that waits for its target.
		switch (button.abilityType)
		{
		case EAbilityType.reanimate:
			chudscreen.HudInterfaceMode = EHudMode.Reanimate;
			break;
		case EAbilityType.zombie_horde:
			chudscreen.HudInterfaceMode = EHudMode.SelectHorde;
			break;
		case EAbilityType.move:
			chudscreen.HudInterfaceMode = EHudMode.SelectApeHorde;
			break;
		case EAbilityType.create_colony:
			chudscreen.HudInterfaceMode = EHudMode.ApeCreateColony;
			break;
		case EAbilityType.rampage:
			chudscreen.HudInterfaceMode = EHudMode.ApeRampage;
			break;
		case EAbilityType.unscheduled_flight:
			chudscreen.HudInterfaceMode = EHudMode.SelectUnscheduledFlight;
			break;
		case EAbilityType.immune_shock:
			chudscreen.HudInterfaceMode = EHudMode.ImmuneShock;
			break;
		case EAbilityType.benign_mimic:
			chudscreen.HudInterfaceMode = EHudMode.BenignMimic;
			break;
		case EAbilityType.infect_boost:
			chudscreen.HudInterfaceMode = EHudMode.InfectBoost;
			break;
		case EAbilityType.lethal_boost:
			chudscreen.HudInterfaceMode = EHudMode.LethalBoost;
			break;
		case EAbilityType.nuke:
			chudscreen.HudInterfaceMode = EHudMode.NukeStrike;
			break;
		case EAbilityType.bloodrage:
			chudscreen.HudInterfaceMode = EHudMode.BloodRage;
			break;
		case EAbilityType.vampiretravel:
			chudscreen.HudInterfaceMode = EHudMode.SelectVampire;
			break;
		case EAbilityType.castle:
			chudscreen.HudInterfaceMode = EHudMode.CreateCastle;
			break;
		case EAbilityType.investigation_team:
			chudscreen.HudInterfaceMode = EHudMode.SendInvestigationTeam;
			break;
		case EAbilityType.raise_priority:
			chudscreen.HudInterfaceMode = EHudMode.RaisePriority;
			break;
		case EAbilityType.economic_support:
			chudscreen.HudInterfaceMode = EHudMode.EconomicSupport;
			break;
		default:
			// An unmapped type clears the selection without changing the HUD mode or the
			// highlight.
			this.currentAbility = null;
			return;
		}
		// Only one button is highlighted at a time.
		if (currentAbility != null)
		{
			currentAbility.highlight.SetActive(false);
		}
		currentAbility = button;
		button.highlight.SetActive(true);
	}

	/// <summary>
	/// Runs the button's action if this type was added, then always returns the HUD to default.
	/// </summary>
	public void UseAbility(EAbilityType type)
	{
		if (this.abilitiesButtonMap.ContainsKey(type))
		{
			this.abilitiesButtonMap[type].DoAbility();
		}
		((CHUDScreen)this.gameScreen).Default();
	}

	public void SetAbilityState(EAbilityType type, bool state)
	{
		// Types that were never added are ignored.
		if (this.abilitiesButtonMap.ContainsKey(type))
		{
			abilitiesButtonMap[type].SetEnabled(state);
		}
	}

	public void AbilityExit()
	{
		// Clears every highlight rather than just the current one.
		for (int i = 0; i < this.abilityButtons.Count; i++)
		{
			this.abilityButtons[i].highlight.SetActive(false);
		}
		this.currentAbility = null;
	}

	public void ShowHelp()
	{
		((CHUDScreen)this.gameScreen).ClosePopup();
		// The game is paused only outside multiplayer, and pausePopup is set in both cases.
		CGameManager.pausePopup = true;
		if (!CGameManager.IsMultiplayerGame)
		{
			CGameManager.SetPaused(true, false);
		}
		// Assigned on every open, so the help screen's close always runs CloseHelp.
		this.abilityHelpScreen.onClose = new CHUDAbilitiesHelpSubScreen.OnClose(this.CloseHelp);
		this.gameScreen.SetActiveSubScreen(this.abilityHelpScreen);
	}

	public void CloseHelp()
	{
		CGameManager.pausePopup = false;
        // Unpauses in every mode, including multiplayer where ShowHelp did not pause.
        CGameManager.SetPaused(false, false);
	}

	public void Cleanup()
	{
		while (this.abilityButtons.Count > 0)
		{
			// Detaches the click handler before destroying, then removes the button from the front
			// of the list until none remain.
			EventDelegate.Remove(this.abilityButtons[0].button.onClick, new EventDelegate.Callback(this.ClickAbility));
			UnityEngine.Object.Destroy(this.abilityButtons[0].gameObject);
			this.abilityButtons.RemoveAt(0);
		}
		this.abilitiesButtonMap.Clear();
		// Reset so the next set of buttons plays the full "Show" animation again.
		this.mbHasAnimated = false;
	}

    private void Update()
    {
    }
}
