using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of the overlays that list the local scenarios (Load, Save, Publish): the list, one
/// button a scenario, the selected scenario's file name and details, the settings tab of a
/// selected scenario (which offers to delete it) and the cancel buttons.
/// </summary>
public class BaseScenarioScreen : CGameScreen
{
	public UIButton[] m_cancelButton;
	public UITable m_scenarioListContainer;
	public GameObject m_scenarioDetails;
	public UILabel m_detailsTitle;
	public UILabel m_detailsDescription;
	public UIButton m_settingsTab;

	protected string m_filename = "";
	protected int m_timer;
	protected List<string> m_filelist = new List<string>();
	protected List<ScenarioListButton> buttons = new List<ScenarioListButton>();
	protected ScenarioListButton updatingButton;

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Add(m_settingsTab.onClick, OnSettingsTabClicked);
	}

	/// <summary>Fills the list with a button for each local scenario.</summary>
	public void PopulateScenarioList()
	{
		ClearScenarioList();
		m_filelist = ScenarioCreatorAPI.Instance.LocalList();
		foreach (string filename in m_filelist)
		{
			GameObject go = new GameObject(filename);
			go.transform.parent = m_scenarioListContainer.transform;
			go.AddComponent<UILabel>().text = filename;
			go.AddComponent<UIButton>();
			ScenarioListButton button = go.AddComponent<ScenarioListButton>();
			button.filename = filename;
			button.owner = this;
			buttons.Add(button);
		}
		m_scenarioListContainer.Reposition();
	}

	protected virtual void ClearScenarioList()
	{
		foreach (ScenarioListButton button in buttons)
		{
			Destroy(button.gameObject);
		}
		buttons.Clear();
	}

	/// <summary>A scenario of the list is chosen: its details show, and its button is the one a publish updates.</summary>
	public virtual void SelectScenario(string filename)
	{
		updatingButton = buttons.Find(b => b.filename == filename);
		OnScenarioItemClicked(filename);
	}

	/// <summary>Shows the chosen scenario's actions as its state allows.</summary>
	protected virtual void SetButtons()
	{
		m_settingsTab.gameObject.SetActive(!string.IsNullOrEmpty(m_filename));
	}

	/// <summary>While a request runs, the list and the overlay's buttons take no clicks.</summary>
	protected void LockUI()
	{
		SetUIEnabled(false);
	}

	protected void UnlockUI()
	{
		SetUIEnabled(true);
	}

	private void SetUIEnabled(bool enabled)
	{
		foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
		{
			button.isEnabled = enabled;
		}
	}

	/// <summary>A request has worked: the overlay takes clicks again and shows the scenario's new state.</summary>
	protected void HandleGeneric()
	{
		UnlockUI();
		SetButtons();
		if (updatingButton)
		{
			updatingButton.ForceUpdate();
		}
	}

	/// <summary>A request has failed and is not retried: the overlay takes clicks again.</summary>
	protected void HandlePublishFailed()
	{
		UnlockUI();
	}

	protected virtual void OnScenarioItemClicked(string filename)
	{
		m_filename = filename;
		EnableScenarioDetails(true);
		UpdateScenarioPreview(ScenarioCreatorAPI.Instance.LocalInformation(filename));
	}

	protected virtual void UpdateScenarioPreview(ScenarioInformation scenario)
	{
		m_detailsTitle.text = scenario != null ? scenario.scenTitle : "";
		m_detailsDescription.text = scenario != null ? scenario.scenDescription : "";
	}

	public void EnableScenarioDetails(bool b)
	{
		m_scenarioDetails.SetActive(b);
	}

	/// <summary>A click beside the list clears the choice.</summary>
	public override void OnUnhandledClick()
	{
		m_filename = "";
		EnableScenarioDetails(false);
	}

	private void OnSettingsTabClicked()
	{
		ConfirmationModal.Instance.ForceShow("UI_Confirm_Dialogue_Title", "UI_Confirm_Delete_Content", DoDelete, "UI_Yes", "UI_No");
	}

	/// <summary>Deletes the chosen local scenario once confirmed.</summary>
	protected virtual void DoDelete(bool didConfirm)
	{
		if (!didConfirm)
		{
			return;
		}
		ScenarioCreatorAPI.Instance.LocalDelete(m_filename);
		m_filename = "";
		EnableScenarioDetails(false);
		m_settingsTab.gameObject.SetActive(false);
		PopulateScenarioList();
	}

	public void CloseOverlay()
	{
		CUIManager.instance.HideOverlay(this);
	}
}
