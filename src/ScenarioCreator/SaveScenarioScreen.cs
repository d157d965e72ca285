/*
 * Save-as overlay for the scenario being edited. On entry it lists the saved scenarios and fills
 * the filename box with the current scenario title. Typing in the box, clicking a row or clicking
 * elsewhere then updates m_filename, the name the save will use. Saving first estimates the size
 * of the custom icons as PNGs and refuses when the estimate is too large. It then asks for
 * confirmation before overwriting an existing file, saves locally and returns to the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveScenarioScreen : BaseScenarioScreen
{
    public UIInput m_filenameInput;
    public UIButton m_saveButton;

    protected string m_currentlyEditingFilename;

    public override void Enter()
    {
        base.Enter();

        m_currentlyEditingFilename = null;

        PopulateScenarioList();

        SelectCurrentScenario();
    }

    /// <summary>
    /// Both branches end by reading m_filename back from the input, so the name used for saving is
    /// whatever the input accepted. The empty title and description are filled with localised
    /// defaults only after m_filename was taken. An untitled scenario therefore still leaves the
    /// box empty and the save button disabled.
    /// </summary>
    private void SelectCurrentScenario()
    {
        ScenarioInformation info = ScenarioCreatorAPI.Instance.ScenarioData;

        m_filename = (info == null) ? string.Empty : ScenarioCreatorAPI.Instance.ScenarioData.scenTitle;
        if (string.IsNullOrEmpty(m_filename))
        {
            m_filename = (info == null) ? string.Empty : info.scenTitle;
            m_filenameInput.value = m_filename;

            m_filename = m_filenameInput.value;
        }
        else
        {
            m_filenameInput.value = m_filename;
            m_filename = m_filenameInput.value;
        }

        if (info != null && string.IsNullOrEmpty(info.scenTitle))
        {
            info.scenTitle = CLocalisationManager.GetText("UI_Untitled_Scenario");
        }

        if (info != null && string.IsNullOrEmpty(info.scenDescription))
        {
            info.scenDescription = CLocalisationManager.GetText("UI_Scene_Default_Description");
        }

        m_saveButton.isEnabled = string.IsNullOrEmpty(m_filename) == false;

        EnableScenarioDetails(true);

        UpdateScenarioPreview(ScenarioCreatorAPI.Instance.ScenarioData);
    }

    protected override void AddEventDelegates()
    {
        for (int i = 0; i < m_cancelButton.Length; i++)
            EventDelegate.Add(m_cancelButton[i].onClick, CloseOverlay);

        EventDelegate.Add(m_filenameInput.onChange, OnFilenameInputChanged);
        EventDelegate.Add(m_saveButton.onClick, OnSaveScenarioClicked);
    }

    protected override void RemoveEventDelegates()
    {
        for (int i = 0; i < m_cancelButton.Length; i++)
            EventDelegate.Remove(m_cancelButton[i].onClick, CloseOverlay);

        EventDelegate.Remove(m_filenameInput.onChange, OnFilenameInputChanged);
        EventDelegate.Remove(m_saveButton.onClick, OnSaveScenarioClicked);
    }

    protected override void UpdateScenarioPreview(ScenarioInformation scenario)
    {
        base.UpdateScenarioPreview(scenario);
    }

    protected override void DoDelete(bool didConfirm)
    {
        base.DoDelete(didConfirm);
        m_filenameInput.value = string.Empty;
    }

    protected override void OnScenarioItemClicked(string filename)
    {
        base.OnScenarioItemClicked(filename);
        m_filenameInput.value = filename;
    }

    /// <summary>
    /// A click outside any row reverts the selection to the scenario being edited.
    /// </summary>
    public override void OnUnhandledClick()
    {
        SelectCurrentScenario();
    }

    /// <summary>
    /// Save is enabled for any non-empty name. The settings tab appears only when a file with that
    /// name already exists.
    /// </summary>
    protected void OnFilenameInputChanged()
    {
        m_filename = UIInput.current.value;
        bool exists = ScenarioCreatorAPI.Instance.LocalExists(m_filename);

        m_saveButton.isEnabled = string.IsNullOrEmpty(m_filename) == false;
        m_settingsTab.gameObject.SetActive(exists);
    }

    /// <summary>
    /// Adds up the PNG-encoded byte length of every custom icon, divides by 3 GiB, multiplies by
    /// 100 and clamps the result to 0.1–999.99. For example, 1 GiB of PNG data gives about 33.3 and
    /// passes. Anything over 3 GiB gives a value above 100 and is rejected, with that value
    /// inserted into the warning text.
    /// </summary>
    protected void OnSaveScenarioClicked()
    {
        float fileSize = 0;
        int count = 0;
        foreach (Texture2D tex in ScenarioCreatorAPI.Instance.ExportData.GetCustomIcons().Values)
        {
            count = tex.EncodeToPNG().Length;
            fileSize += count;
        }

        float gigabyte = fileSize / (float)(1024f * 1024f * 1024f * 3);
        gigabyte = Mathf.Clamp(gigabyte * 100, 0.1f, 999.99f);

        if (gigabyte > 100)
        {
            ErrorModal.Instance.ForceShowRaw(CLocalisationManager.GetText("UI_File_Size_Warning"), CLocalisationManager.GetText("UI_File Size_Text").Replace("%s", gigabyte.ToString("###.#")),
                CLocalisationManager.GetText("UI_OK"));
            return;
        }

        if (ScenarioCreatorAPI.Instance.LocalExists(m_filename))
        {
            ConfirmationModal.Instance.ForceShow(
                "UI_Confirm_Dialogue_Title",
                "UI_Confirm_Overwrite_Content", DoSave, "UI_Yes", "UI_No");
        }
        else
        {
            DoSave(true);
        }
    }

    /// <summary>
    /// Callback for the overwrite confirmation. It is also called directly with true when the name
    /// is new. Declining saves nothing.
    /// </summary>
    protected void DoSave(bool didConfirm)
    {
        if (didConfirm == false)
        {
            return;
        }

        ScenarioCreatorAPI.Instance.LocalSaveCurrent(m_filename);

        // go back to editor
        CloseOverlay();

        // show message about saving
        ErrorModal.Instance.ForceShow("UI_Save_Successful_Title", "UI_Save_Successful_Text", "UI_OK");
    }
}
