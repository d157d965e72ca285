/*
 * New-scenario overlay: the user chooses which labs (disease, world, government, events) to
 * enable, then creates the scenario. The toggle handlers only preview the choice by showing or
 * hiding sidebar sections. CreateScenario reads the four toggles, loads defaults into
 * ScenarioCreatorAPI, sets the useDefault flags, finalises the scenario and switches to the
 * scenario screen with the sidebar. Update tracks the hovered lab to show its description, and the
 * Enter action flips that lab's toggle. CEditorOverlay derives from this class and reuses its
 * fields and Initialise.
 */
using Steamworks;
using UnityEngine;

public class CNewScenarioOverlay : COverlayWithActions
{
	[Header("Editor Toggles")]
	public UIToggle diseaseToggle;

	public UIToggle worldToggle;

	public UIToggle governmentToggle;

	public UIToggle eventsToggle;

	[Header("UI Elements")]
	public GameObject[] arrows;

	public UIButton createScenarioButton;

	public UIButton[] exitButtons;

	public UILabel editorTitleLabel;

	public UILabel editorDescriptionLabel;

	protected CScenarioScreen scenarioScreen;

	protected CDiseaseScreen diseaseScreen;

	protected CSideBar sidebarOverlay;

	/// <summary>
	/// The last lab toggle under the pointer that had a LabEditorHelper. It stays set after the
	/// pointer moves away, so Enter still acts on it.
	/// </summary>
	private UIToggle lastSelectedLab;

	public override void Initialise()
	{
		base.Initialise();
		scenarioScreen = (CScenarioScreen)CUIManager.instance.GetScreen("Meta_Data_Panel");
		sidebarOverlay = (CSideBar)CUIManager.instance.GetOverlay("Sidebar");
		diseaseScreen = (CDiseaseScreen)CUIManager.instance.GetScreen("Disease_Panel");
		// Hooks the "Enter" action to ToggleLab so the hovered lab can be switched from the
		// keyboard.
		CActionManager.instance.AddListener("Enter", ToggleLab, base.gameObject);
	}

	public override void Enter()
	{
		base.Enter();
		// Every lab starts off on each opening, so choices from an earlier visit are not carried
		// over.
		diseaseToggle.value = false;
		worldToggle.value = false;
		governmentToggle.value = false;
		eventsToggle.value = false;
		editorTitleLabel.text = CLocalisationManager.GetText("UI_Scenario_Info_Editor") + ": ";
		editorDescriptionLabel.text = CLocalisationManager.GetText("UI_Scenario_Info_Editor_Description");
	}

	protected override void AddEventDelegates()
	{
		EventDelegate.Add(diseaseToggle.onChange, ToggleDiseaseEditor);
		EventDelegate.Add(worldToggle.onChange, ToggleWorldEditor);
		EventDelegate.Add(governmentToggle.onChange, ToggleGovernmentEditor);
		EventDelegate.Add(eventsToggle.onChange, ToggleEventsEditor);
		EventDelegate.Add(createScenarioButton.onClick, CreateScenario);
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
		EventDelegate.Remove(eventsToggle.onChange, ToggleEventsEditor);
		EventDelegate.Remove(createScenarioButton.onClick, CreateScenario);
		UIButton[] array = exitButtons;
		for (int i = 0; i < array.Length; i++)
		{
			EventDelegate.Remove(array[i].onClick, CloseOverlay);
		}
	}

	protected virtual void ToggleDiseaseEditor()
	{
		// The scenario screen's disease data group is shown exactly when the disease lab is off.
		scenarioScreen.SetDiseaseDataGroupActive(!UIToggle.current.value);
		sidebarOverlay.SetActive(sidebarOverlay.diseaseSection, UIToggle.current.value);
	}

	protected virtual void ToggleWorldEditor()
	{
		sidebarOverlay.SetWorldActive(UIToggle.current.value);
	}

	protected virtual void ToggleGovernmentEditor()
	{
		sidebarOverlay.SetActive(sidebarOverlay.governmentSection, UIToggle.current.value);
	}

	protected virtual void ToggleEventsEditor()
	{
		sidebarOverlay.SetActive(sidebarOverlay.eventsSection, UIToggle.current.value);
	}

	protected virtual void CloseOverlay()
	{
		CUIManager.instance.HideOverlay("New_Overlay");
	}

	protected void Update()
	{
		if (UICamera.hoveredObject != null)
		{
			// Only objects carrying a LabEditorHelper count; hovering anything else keeps the
			// previous description and lastSelectedLab.
			LabEditorHelper component = UICamera.hoveredObject.GetComponent<LabEditorHelper>();
			if (component != null)
			{
				// This is null if the hovered object has no UIToggle; ToggleLab checks for that.
				lastSelectedLab = UICamera.hoveredObject.GetComponent<UIToggle>();
				SetEditorDescription(component.title, component.text, component.arrow);
			}
		}
	}

	protected void SetEditorDescription(string title, string desc, GameObject arrow)
	{
		GameObject[] array = arrows;
		foreach (GameObject gameObject in array)
		{
			// Only the arrow passed in is shown; null or an arrow not in the array hides them all.
			gameObject.SetActive(gameObject == arrow);
		}
		editorTitleLabel.text = CLocalisationManager.GetText(title) + ": ";
		editorDescriptionLabel.text = CLocalisationManager.GetText(desc);
	}

	private void CreateScenario()
	{
		// Defaults are loaded first, so the lab choices below are applied over default data.
		ScenarioCreatorAPI.Instance.LoadDefaults();
		CEventScreen cEventScreen = (CEventScreen)CUIManager.instance.GetScreen("Event_Standard");
		if (diseaseToggle.value)
		{
			// With the disease lab on, the scenario starts from BACTERIA; with it off, the disease
			// types are reset.
			ScenarioCreatorAPI.Instance.SetNewDiseaseType(Disease.EDiseaseType.BACTERIA);
			diseaseScreen.SetDisease(ScenarioCreatorAPI.Instance.CurrentDisease);
		}
		else
		{
			ScenarioCreatorAPI.Instance.ResetDiseaseTypes();
		}
		cEventScreen.CreatedNewScenario();
		ScenarioCreatorAPI.Instance.scenarioCreated = true;
		// The author name is the Steam persona name of the signed-in user.
		ScenarioCreatorAPI.Instance.ScenarioData.scenAuthorName = SteamFriends.GetPersonaName();
		// Each useDefault flag is the inverse of its toggle: a checked lab means custom data.
		ScenarioCreatorAPI.Instance.useDefaultWorld = !worldToggle.value;
		ScenarioCreatorAPI.Instance.useDefaultGovernmentActions = !governmentToggle.value;
		ScenarioCreatorAPI.Instance.useDefaultEvents = !eventsToggle.value;
		ScenarioCreatorAPI.Instance.FinialiseNewScenario();
		CUIManager.instance.SetActiveScreen(scenarioScreen);
		CUIManager.instance.ShowOverlay(sidebarOverlay);
		CUIManager.instance.HideOverlay(this);
		// The sidebar sections follow the toggles once the sidebar has been shown.
		sidebarOverlay.SetActive(sidebarOverlay.diseaseSection, diseaseToggle.value);
		sidebarOverlay.SetActive(sidebarOverlay.worldSection, worldToggle.value);
		sidebarOverlay.SetActive(sidebarOverlay.governmentSection, governmentToggle.value);
		sidebarOverlay.SetActive(sidebarOverlay.eventsSection, eventsToggle.value);
		CSideBar.instance.SetGovernmentSections();
		Analytics.scenarioCreatedOrLoaded = true;
		ScenarioCreatorAPI instance = ScenarioCreatorAPI.Instance;
		// At most one of the three disease/world events is sent, and none when both use defaults.
		// The events and government events below are sent independently.
		if (!instance.useDefaultDisease && instance.useDefaultWorld)
		{
			Analytics.Event("Disease lab selected under scenario selection screen");
		}
		else if (!instance.useDefaultWorld && instance.useDefaultDisease)
		{
			Analytics.Event("World lab selected under scenario selection screen");
		}
		else if (!instance.useDefaultDisease && !instance.useDefaultWorld)
		{
			Analytics.Event("Disease and world lab selected under scenario selection screen");
		}
		if (!instance.useDefaultEvents)
		{
			Analytics.Event("Event lab selected under scenario selection screen");
		}
		if (!instance.useDefaultGovernmentActions)
		{
			Analytics.Event("Government actions lab selected under scenario selection screen");
		}
		Analytics.Event("Scenario Created");
	}

	private void ToggleLab(CActionManager.ActionType type)
	{
		if (type == CActionManager.ActionType.Enter && lastSelectedLab != null)
		{
			// Flips the hovered lab's toggle, as a click on it would.
			lastSelectedLab.value = !lastSelectedLab.value;
		}
	}

	private void OnComingSoonButtonClick()
	{
		Analytics.Event("Coming soon button clicked under scenario creation screen");
		ConfirmationModal.Instance.ForceShow("IG_Early_Access_Warning_Title_Generic", "IG_Early_Access_Warning_Text_Generic", ComingSoonCallBack, "IG_Early_Access_Warning_Text_Generic_Link_Button", "OK");
	}

	private void ComingSoonCallBack(bool didConfirm)
	{
		// Opens the early-access page only on a true result.
		if (didConfirm)
		{
			Application.OpenURL("http://www.ndemiccreations.com/en/31-plague-inc-evolved-early-access");
		}
	}
}
