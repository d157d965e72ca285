/*
 * Editor overlay for an existing scenario: four toggles switch the disease, world, government and
 * event labs on or off against ScenarioCreatorAPI's useDefault flags. Turning a lab on applies it
 * immediately. Turning off a lab that was active when the UI was filled asks for confirmation
 * first; otherwise it resets at once. Each ResetAndDisable method either puts the toggle back when
 * the user declines, or restores defaults, hides the sidebar section and leaves any screen
 * belonging to that lab. It reuses the base class's toggles, screens and sidebar but wires its own
 * delegates, with no create button.
 */
using UnityEngine;

public class CEditorOverlay : CNewScenarioOverlay
{
	public UIButton continueButton;

	/// <summary>
	/// The four message flags record which labs were active when the UI was filled; while a flag is
	/// true, switching that lab off needs confirmation. A completed reset clears it.
	/// </summary>
	private bool messageDisease;

	private bool messageWorld;

	private bool messageGovernment;

	private bool messageEvents;

	protected override void AddEventDelegates()
	{
		EventDelegate.Add(diseaseToggle.onChange, ToggleDiseaseEditor);
		EventDelegate.Add(worldToggle.onChange, ToggleWorldEditor);
		EventDelegate.Add(governmentToggle.onChange, ToggleGovernmentEditor);
		EventDelegate.Add(eventsToggle.onChange, ToggleEventEditor);
		UIButton[] array = exitButtons;
		for (int i = 0; i < array.Length; i++)
		{
			EventDelegate.Add(array[i].onClick, CloseOverlay);
		}
	}

	protected override void RemoveEventDelegates()
	{
		EventDelegate.Remove(diseaseToggle.onChange, ToggleDiseaseEditor);
		EventDelegate.Remove(worldToggle.onChange, ToggleWorldEditor);
		EventDelegate.Remove(governmentToggle.onChange, ToggleGovernmentEditor);
		EventDelegate.Remove(eventsToggle.onChange, ToggleEventEditor);
		UIButton[] array = exitButtons;
		for (int i = 0; i < array.Length; i++)
		{
			EventDelegate.Remove(array[i].onClick, CloseOverlay);
		}
	}

	protected override void InitialiseUIFromData()
	{
		// Flags are assigned before the toggles, so any handler run by the toggle assignments
		// below reads the current state.
		messageDisease = !ScenarioCreatorAPI.Instance.useDefaultDisease;
		messageWorld = !ScenarioCreatorAPI.Instance.useDefaultWorld;
		messageGovernment = !ScenarioCreatorAPI.Instance.useDefaultGovernmentActions;
		messageEvents = !ScenarioCreatorAPI.Instance.useDefaultEvents;
		diseaseToggle.value = messageDisease;
		worldToggle.value = messageWorld;
		governmentToggle.value = messageGovernment;
		eventsToggle.value = messageEvents;
	}

	protected override void ToggleDiseaseEditor()
	{
		// UIToggle.current is the toggle that fired; a true value means the lab is being switched
		// on.
		if (UIToggle.current.value)
		{
			// Enabling the disease lab always starts from BACTERIA, whatever disease was in use
			// before.
			ScenarioCreatorAPI.Instance.SetNewDiseaseType(Disease.EDiseaseType.BACTERIA);
			Disease currentDisease = ScenarioCreatorAPI.Instance.CurrentDisease;
			sidebarOverlay.SetActive(sidebarOverlay.diseaseSection, active: true);
			sidebarOverlay.SetGovernmentSections();
			// The scenario screen's own disease data group stays hidden while the lab is on;
			// ResetAndDisableDisease shows it again.
			scenarioScreen.SetDiseaseDataGroupActive(b: false);
			scenarioScreen.SetCustomWinDisease(currentDisease);
			diseaseScreen.SetDisease(currentDisease);
			foreach (GameEvent gameEvent in ScenarioCreatorAPI.Instance.GameEvents)
			{
				gameEvent.typeCondition.types.Clear();
				gameEvent.typeCondition.types.Add(currentDisease.diseaseType);
			}
			// An open event screen gets ResetAdvanced after the event conditions above change.
			CGameScreen currentScreen = CUIManager.instance.GetCurrentScreen();
			if (currentScreen.name == "Event_Standard")
			{
				((CEventScreen)currentScreen).ResetAdvanced();
			}
		}
		else if (messageDisease)
		{
			// The modal's answer is passed to ResetAndDisableDisease as isDisabled, so declining
			// restores the toggle instead of resetting.
			ConfirmationModal.Instance.ForceShow("UI_Plague_Editor_Deactivate_Title", "UI_Plague_Editor_Deactivate", ResetAndDisableDisease, "UI_Yes", "UI_No");
		}
		else
		{
			// A lab switched on and off again during this visit resets without asking.
			ResetAndDisableDisease(isDisabled: true);
		}
		// The labels are updated on every change, on or off, even while the modal is still
		// waiting.
		editorTitleLabel.text = CLocalisationManager.GetText("UI_Plague_Editor") + ": ";
		editorDescriptionLabel.text = CLocalisationManager.GetText("UI_Plague_Editor_Description") + ": ";
	}

	protected override void ToggleWorldEditor()
	{
		if (UIToggle.current.value)
		{
			ScenarioCreatorAPI.Instance.useDefaultWorld = false;
			// This branch runs only when the toggle is on, so the world sections are always shown
			// here.
			sidebarOverlay.SetWorldActive(UIToggle.current.value);
		}
		else if (messageWorld)
		{
			ConfirmationModal.Instance.ForceShow("UI_World_Editor_Deactivate_Title", "UI_World_Editor_Deactivate", ResetAndDisableWorld, "UI_Yes", "UI_No");
		}
		else
		{
			ResetAndDisableWorld(isDisabled: true);
		}
		editorTitleLabel.text = CLocalisationManager.GetText("UI_World_Editor") + ": ";
		editorDescriptionLabel.text = CLocalisationManager.GetText("UI_World_Editor_Description") + ": ";
	}

	protected override void ToggleGovernmentEditor()
	{
		if (UIToggle.current.value)
		{
			ScenarioCreatorAPI.Instance.useDefaultGovernmentActions = false;
			sidebarOverlay.SetActive(sidebarOverlay.governmentSection, UIToggle.current.value);
			sidebarOverlay.SetGovernmentSections();
		}
		else if (messageGovernment)
		{
			ConfirmationModal.Instance.ForceShow("UI_Government_Action_Editor_Deactivate_Title", "UI_Government_Action_Editor_Deactivate", ResetAndDisableGovernment, "UI_Yes", "UI_No");
		}
		else
		{
			ResetAndDisableGovernment(isDisabled: true);
		}
		editorTitleLabel.text = CLocalisationManager.GetText("UI_Government_Editor") + ": ";
		editorDescriptionLabel.text = CLocalisationManager.GetText("UI_Government_Editor_Description") + ": ";
	}

	/// <summary>
	/// This is not an override of the base ToggleEventsEditor; this class's AddEventDelegates wires
	/// it in place of that method.
	/// </summary>
	private void ToggleEventEditor()
	{
		if (UIToggle.current.value)
		{
			ScenarioCreatorAPI.Instance.useDefaultEvents = false;
			sidebarOverlay.SetActive(sidebarOverlay.eventsSection, UIToggle.current.value);
		}
		else if (messageEvents)
		{
			ConfirmationModal.Instance.ForceShow("UI_Event_Editor_Deactivate_Title", "UI_Event_Editor_Deactivate", ResetAndDisableEvents, "UI_Yes", "UI_No");
		}
		else
		{
			ResetAndDisableEvents(isDisabled: true);
		}
		editorTitleLabel.text = CLocalisationManager.GetText("UI_Event_Editor") + ": ";
		editorDescriptionLabel.text = CLocalisationManager.GetText("UI_Event_Editor_Description") + ": ";
	}

	/// <summary>
	/// Serves both as the modal callback and as a direct call. When isDisabled is false (the user
	/// declined), the toggle is reset to whether the disease section is still shown in the sidebar,
	/// which undoes the uncheck.
	/// </summary>
	private void ResetAndDisableDisease(bool isDisabled)
	{
		if (!isDisabled)
		{
			diseaseToggle.value = sidebarOverlay.diseaseSection.activeInHierarchy;
			return;
		}
		messageDisease = false;
		CGameScreen currentScreen = CUIManager.instance.GetCurrentScreen();
		ScenarioCreatorAPI.Instance.ResetDiseaseTypes();
		scenarioScreen.SetDiseaseDataGroupActive(b: true);
		scenarioScreen.InitialiseCustomWin(null);
		sidebarOverlay.SetActive(sidebarOverlay.diseaseSection, active: false);
		sidebarOverlay.SetGovernmentSections();
		// Every event condition is widened back to all disease types; for example, a set holding
		// only NECROA again holds every EDiseaseType value.
		Disease.EDiseaseType[] array = (Disease.EDiseaseType[])System.Enum.GetValues(typeof(Disease.EDiseaseType));
		foreach (GameEvent gameEvent in ScenarioCreatorAPI.Instance.GameEvents)
		{
			gameEvent.typeCondition.types.Clear();
			gameEvent.typeCondition.types = new System.Collections.Generic.HashSet<Disease.EDiseaseType>(array);
		}
		// Disease-lab screens can't stay open once the lab is off, so the view returns to the
		// scenario screen and its sidebar button is selected.
		if (currentScreen.name == "Disease_Panel" || currentScreen.name == "Transmissions_Panel" || currentScreen.name == "Symptoms_Panel" || currentScreen.name == "Abilities_Panel")
		{
			CUIManager.instance.SetActiveScreen("Meta_Data_Panel");
			sidebarOverlay.scenarioButton.GetComponent<UIToggle>().value = true;
		}
		else if (currentScreen.name == "Event_Standard")
		{
			((CEventScreen)currentScreen).ResetAdvanced();
		}
	}

	private void ResetAndDisableWorld(bool isDisabled)
	{
		if (!isDisabled)
		{
			// When the user declines, the toggle follows the sidebar's world section, which is
			// still active.
			worldToggle.value = sidebarOverlay.worldSection.activeInHierarchy;
			return;
		}
		messageWorld = false;
		CGameScreen currentScreen = CUIManager.instance.GetCurrentScreen();
		// Country and route screens belong to the world lab and are left for the scenario screen
		// before the world data reverts to default.
		if (currentScreen.name == "Country_Data_Panel" || currentScreen.name == "Sea_Routes_Panel" || currentScreen.name == "Air_Routes_Panel")
		{
			CUIManager.instance.SetActiveScreen("Meta_Data_Panel");
			sidebarOverlay.scenarioButton.GetComponent<UIToggle>().value = true;
		}
		ScenarioCreatorAPI.Instance.useDefaultWorld = true;
		sidebarOverlay.SetWorldActive(b: false);
	}

	private void ResetAndDisableGovernment(bool isDisabled)
	{
		GameObject governmentSection = sidebarOverlay.governmentSection;
		if (!isDisabled)
		{
			governmentToggle.value = governmentSection.activeInHierarchy;
			return;
		}
		messageGovernment = false;
		CGameScreen currentScreen = CUIManager.instance.GetCurrentScreen();
		// Each of the four government action screen variants is closed in favour of the scenario
		// screen.
		if (currentScreen.name == "Gov_Actions_Necroa" || currentScreen.name == "Gov_Actions_Neurax" || currentScreen.name == "Gov_Actions_Simian" || currentScreen.name == "Gov_Actions_Standard")
		{
			CUIManager.instance.SetActiveScreen("Meta_Data_Panel");
			sidebarOverlay.scenarioButton.GetComponent<UIToggle>().value = true;
		}
		ScenarioCreatorAPI.Instance.useDefaultGovernmentActions = true;
		sidebarOverlay.SetActive(governmentSection, active: false);
	}

	private void ResetAndDisableEvents(bool isDisabled)
	{
		GameObject eventsSection = sidebarOverlay.eventsSection;
		if (!isDisabled)
		{
			eventsToggle.value = eventsSection.activeInHierarchy;
			return;
		}
		messageEvents = false;
		// The event screen is reset only if it is the one open; otherwise CEventScreen is left as
		// it is.
		if (CUIManager.instance.GetCurrentScreen().name == "Event_Standard")
		{
			CUIManager.instance.SetActiveScreen("Meta_Data_Panel");
			sidebarOverlay.scenarioButton.GetComponent<UIToggle>().value = true;
			CEventScreen.instance.Reset();
		}
		ScenarioCreatorAPI.Instance.useDefaultEvents = true;
		sidebarOverlay.SetActive(eventsSection, active: false);
	}

	private void ComingSoonEditorMessage()
	{
		ConfirmationModal.Instance.ForceShow("IG_Early_Access_Warning_Title_Generic", "IG_Early_Access_Warning_Text_Generic", ComingSoonCallBack, "IG_Early_Access_Warning_Text_Generic_Link_Button", "OK");
	}

	/// <summary>
	/// Opens the early-access page on a true result; here the link label is passed as the first
	/// button.
	/// </summary>
	private void ComingSoonCallBack(bool didConfirm)
	{
		if (didConfirm)
		{
			Application.OpenURL("http://www.ndemiccreations.com/en/31-plague-inc-evolved-early-access");
		}
	}

	protected override void CloseOverlay()
	{
		// Hides the overlay by the name "Editor_Overlay" instead of the base class's
		// "New_Overlay".
		CUIManager.instance.HideOverlay("Editor_Overlay");
	}
}
