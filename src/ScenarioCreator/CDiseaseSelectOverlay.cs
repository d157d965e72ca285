/*
 * Lets the user pick a disease type for the scenario being edited. Each toggle reports to
 * SelectPlague, which only remembers the type and shows its name and description. Nothing changes
 * until the select button's confirmation modal returns true. On confirmation, the new type is
 * written to ScenarioCreatorAPI and then pushed to the disease screen, the scenario screen, the
 * sidebar and every game event's type condition, so they all follow one disease. Initialise must
 * run before Enter or the confirm path, because it wires the buttons and caches both screens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CDiseaseSelectOverlay : COverlayWithActions
{
	/// <summary>
	/// Each helper reports its disease type and on/off state to SelectPlague through the callback
	/// added in Initialise.
	/// </summary>
	public List<DiseaseUnlockHelper> diseaseSelectToggles;

	public List<UIButton> comingSoonPlagues = new List<UIButton>();

	public UIButton cancelButton;

	public UIButton exitButton;

	public UIButton selectPlagueButton;

	public UILabel diseaseName;

	public UILabel diseaseDescription;

	/// <summary>
	/// Pending choice: the type from the last toggle turned on, applied to the scenario only in
	/// CreatePlagueCallBack.
	/// </summary>
	private Disease.EDiseaseType selectedDiseaseType;

	private CDiseaseScreen diseaseScreen;

	private CScenarioScreen scenarioScreen;

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Add(this.selectPlagueButton.onClick, new EventDelegate.Callback(this.CreatePlague));
		EventDelegate.Add(this.cancelButton.onClick, new EventDelegate.Callback(this.CloseOverlay));
		EventDelegate.Add(this.exitButton.onClick, new EventDelegate.Callback(this.CloseOverlay));
		foreach (DiseaseUnlockHelper diseaseSelectToggle in this.diseaseSelectToggles)
		{
			diseaseSelectToggle.AddCallback(new DiseaseUnlockHelper.DiseaseCallback(this.SelectPlague));
		}
		foreach (UIButton comingSoonPlague in this.comingSoonPlagues)
		{
			EventDelegate.Add(comingSoonPlague.onClick, new EventDelegate.Callback(this.ComingSoonPlagueMessage));
		}
		// Screens are looked up by name and cast, so these names must match screens CUIManager
		// holds.
		diseaseScreen = (CDiseaseScreen)CUIManager.instance.GetScreen("Disease_Panel");
		scenarioScreen = (CScenarioScreen)CUIManager.instance.GetScreen("Meta_Data_Panel");
	}

	public override void Enter()
	{
		if (blockTaskbar)
		{
			CTaskbar overlay = (CTaskbar)CUIManager.instance.GetOverlay("Taskbar");
			overlay.SetBlocker(true);
		}
		base.RunWithoutEvents(new Action(InitialiseUIFromData));
		foreach (DiseaseUnlockHelper diseaseUnlockHelper in diseaseSelectToggles)
		{
			// Pre-selects the toggle whose type matches the disease already in use.
			if (diseaseUnlockHelper.buttonDiseaseType == ScenarioCreatorAPI.Instance.CurrentDisease.diseaseType)
			{
				diseaseUnlockHelper.toggle.value = true;
			}
		}
	}

	private void SelectPlague(Disease.EDiseaseType d, bool b)
	{
		// Calls with b false come from a toggle turning off and are ignored, so the last type
		// turned on stays selected.
		if (!b)
		{
			return;
		}
		selectedDiseaseType = d;
		diseaseName.text = CGameManager.GetDiseaseName(selectedDiseaseType) + ":";
		diseaseDescription.text = ScenarioCreatorAPI.Instance.GetDiseaseDescription(selectedDiseaseType);
	}

	private void CreatePlague()
	{
		ConfirmationModal.Instance.ForceShow("UI_Confirm_Title", "UI_Confirm_Change_Disease", CreatePlagueCallBack, "UI_Yes", "UI_No");
	}

	private void CreatePlagueCallBack(bool didConfirm)
	{
		if (didConfirm)
		{
			ScenarioCreatorAPI.Instance.SetNewDiseaseType(selectedDiseaseType);
			Disease currentDisease = ScenarioCreatorAPI.Instance.CurrentDisease;
			diseaseScreen.SetDisease(currentDisease);
			scenarioScreen.SetCustomWinDisease(currentDisease);
			// The custom win group is on for every type except NECROA, and off when there is no
			// current disease.
			scenarioScreen.SetCustomWinGroup(currentDisease != null && currentDisease.diseaseType != Disease.EDiseaseType.NECROA);
			CloseOverlay();
			CSideBar.instance.SetGovernmentSections();
			// Every event's type condition is narrowed to exactly the new type; for example, a set
			// holding BACTERIA and VIRUS ends up holding only the chosen type.
			foreach (GameEvent gameEvent in ScenarioCreatorAPI.Instance.GameEvents)
			{
				gameEvent.typeCondition.types.Clear();
				gameEvent.typeCondition.types.Add(currentDisease.diseaseType);
			}
		}
	}

	private void ComingSoonPlagueMessage()
	{
		ConfirmationModal.Instance.ForceShow("IG_Early_Access_Warning_Title_Generic", "IG_Early_Access_Warning_Text_Generic", ComingSoonCallBack, "FE_Early_Access_Okay", "IG_Early_Access_Warning_Text_Generic_Link_Button");
	}

	/// <summary>
	/// Opens the early-access page only on a false result; the labels are passed in the reverse
	/// order from the editor overlays, which open it on true.
	/// </summary>
	private void ComingSoonCallBack(bool didConfirm)
	{
		if (!didConfirm)
		{
			Application.OpenURL("http://www.ndemiccreations.com/en/31-plague-inc-evolved-early-access");
		}
	}

	private void CloseOverlay()
	{
		CUIManager.instance.HideOverlay(this);
	}
}
