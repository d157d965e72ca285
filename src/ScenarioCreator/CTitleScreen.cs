/*
 * Sets up the title screen's version labels and routes its three buttons to overlays. Creating a
 * scenario asks for confirmation first when one already exists.
 */
using UnityEngine;

/// <summary>
/// Title screen setter. Handles all part of the UI for this screen. 
/// </summary>
public class CTitleScreen : CGameScreen
{

    public UILabel gameVersionNumber;
    public UILabel creatorVersionNumber;
    public UIButton createScenarioButton;
    public UIButton loadScenarioButton;
    public UIButton publishScenarioButton;


	public override void Initialise()
	{ 
		// Each label is the localised caption, then ": ", then the version held by
		// ScenarioCreatorAPI.
		gameVersionNumber.text = CLocalisationManager.GetText("UI_Meta_Game_Version_Number", false, "") + ": " + ScenarioCreatorAPI.m_mainGameVersionNumber;
		creatorVersionNumber.text = CLocalisationManager.GetText("UI_Meta_SC_Version_Number", false, "") + ": " + ScenarioCreatorAPI.m_VersionNumber;

        // Handlers are bound only here, so Initialise is expected to run once per screen.
        EventDelegate.Add(createScenarioButton.onClick, CreateScenario);
        EventDelegate.Add(loadScenarioButton.onClick, LoadScenario);
        EventDelegate.Add(publishScenarioButton.onClick, PublishScenario);
    }

    // Title Screen Buttons
    private void CreateScenario()
    {
        // An existing scenario would be lost, so the data-loss modal decides; its callback
        // receives true only for Yes.
        if (ScenarioCreatorAPI.Instance.scenarioCreated)
        {
            ConfirmationModal.ConfirmationCallback showDataLossModalCallback = new ConfirmationModal.ConfirmationCallback(CreateNewScenario);
            ConfirmationModal.Instance.ForceShow("UI_Warning_Data_Loss_Title", "UI_Warning_Data_Loss_Text", showDataLossModalCallback, "UI_Yes", "UI_No");
        }
        else
        {
            // With no scenario yet, the sidebar overlay is shown and the new-scenario overlay
            // follows straight away without asking.
            CUIManager.instance.ShowOverlay("Sidebar");
            CreateNewScenario(true);
        }
    }

    private void CreateNewScenario(bool didConfirm)
    {
        // Declining the data-loss warning leaves the current scenario and screen unchanged.
        if (!didConfirm)
            return;

        CUIManager.instance.ShowOverlay("New_Overlay");
    }

    private void LoadScenario()
    {
        CUIManager.instance.ShowOverlay("Load_Overlay");
    }

    private void PublishScenario()
    {
        CUIManager.instance.ShowOverlay("Publish_Overlay");
    }
}
