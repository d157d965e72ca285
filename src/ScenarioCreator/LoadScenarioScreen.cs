using UnityEngine;

/// <summary>
/// Overlay for choosing a saved local scenario by name and opening it in the editor.
/// </summary>
public class LoadScenarioScreen : BaseScenarioScreen
{
	public UIInput m_filenameInput;			// The input field for the overlay
	public UIButton m_loadButton;			// The confirm button on the overlay

	/*
     * (Unity event)  Called when the overlay is opened.
     * Override to initialise the overlay
     */
	public override void Enter()
	{
		base.Enter();
		
		EnableScenarioDetails(false);
		PopulateScenarioList();

		m_filenameInput.value = CLocalisationManager.GetText("UI_Select_File_To_Load");
		// Cleared so loading does nothing until a name is picked or typed.
		m_filename = "";
		m_timer = 0;
	}
	
	/// <summary>
	/// Must stay paired with RemoveEventDelegates, delegate for delegate, or handlers pile up on
	/// re-entry.
	/// </summary>
	protected override void AddEventDelegates()
	{
        // Add event delegates for the overlay buttons
		for (int i = 0; i < m_cancelButton.Length; ++i) {
			EventDelegate.Add (m_cancelButton [i].onClick, CloseOverlay);
		}
        EventDelegate.Add(m_filenameInput.onChange, OnFilenameInputChanged);
		EventDelegate.Add(m_loadButton.onClick, OnLoadScenarioClicked);
	}
	
	protected override void RemoveEventDelegates()
	{
		// Remove event delegates for the overlay buttons
		for (int i = 0; i < m_cancelButton.Length; ++i) {
			EventDelegate.Remove (m_cancelButton [i].onClick, CloseOverlay);
		}
		EventDelegate.Remove(m_filenameInput.onChange, OnFilenameInputChanged);
		EventDelegate.Remove(m_loadButton.onClick, OnLoadScenarioClicked);
	}
	
	/*
     * Called when a scenario entry is clicked (default behaviour is to highlight)
    */
	protected override void OnScenarioItemClicked(string filename)
	{
		base.OnScenarioItemClicked(filename);
		m_filenameInput.value = filename;
	}
	
	/*
     * Called when the user clicks somewhere on the screen that the overlay doesn't occupy
     */
	public override void OnUnhandledClick()
	{
        base.OnUnhandledClick();
		m_filenameInput.value = "";
	}
	
	/*
     * Called when the user modifies the filename text field
     */
	protected void OnFilenameInputChanged()
	{
		// Update the m_filename to the current value of the text field
		m_filename = UIInput.current.value;
		
		// Enable the confirm button, if we already have a scenario with this name
		bool enableButton = ScenarioCreatorAPI.Instance.LocalExists (m_filename);
		m_loadButton.isEnabled = enableButton;
		// The settings tab is shown only for a name that already exists locally.
		m_settingsTab.gameObject.SetActive (enableButton);
	}
	
	/*
     * Called when the user attempts to load a scenario
     */
	private void OnLoadScenarioClicked()
	{
		if(!string.IsNullOrEmpty(m_filename)) // Check the user has entered a filename
		{
			// Import the file and store the filename
			ExportData export = ScenarioCreatorAPI.Instance.LocalImport(m_filename);
			// Name is recorded after import, even when the import yields no data.
			ScenarioCreatorAPI.Instance.currentlyEditingScenarioFileName = m_filename;

			// Set up the sidebar to only allow certain sections based on what is in the imported file
			CSideBar sidebar = ((CSideBar)CUIManager.instance.GetOverlay("Sidebar"));
			// Each section is enabled only when the export carries its data text; null means the
			// scenario has none.
			sidebar.SetActive (sidebar.diseaseSection, (export.diseaseDataText != null));
			sidebar.SetWorldActive ((export.countryDataText != null));
			// The government section is shown if any kind of government data is present
			bool govVisible = (export.governmentActionsDataText != null ||
				export.govNecroaDataText != null ||
				export.govNeuraxDataText != null ||
				export.govVampireDataText != null ||
				export.govSimianDataText != null);
			sidebar.SetGovernmentActive (govVisible);
			sidebar.SetActive (sidebar.eventsSection, (export.eventDataText != null));

			// Overlay closes before the sidebar and meta data screen are shown.
			this.CloseOverlay ();
			
			// Show the sidebar and default screen
			CUIManager.instance.ShowOverlay(sidebar);
			CUIManager.instance.SetActiveScreen("Meta_Data_Panel");
			ScenarioCreatorAPI.Instance.scenarioCreated = true;
			Analytics.scenarioCreatedOrLoaded = true;
		}
	}
}
