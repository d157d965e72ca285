/*
 * Manages one language row of the scenario creator's translation screen. It shows either an enable
 * button or import and export buttons, depending on whether the language has export or import
 * records. Export writes the language's strings to a text file chosen in a file browser, and
 * import reads an edited file back. Each export or import stamps a dd/MM/yyyy HH:mm:ss time into
 * the shared publish data and saves it, and the row's tooltips and export label are then rebuilt
 * from those records. SetLanguage has to run before the button handlers, because they all use the
 * stored language name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class LanguageHelper : RecycleHelper
{
    /// <summary>
    /// Key used for every publish-data lookup and localisation call; SetLanguage sets it.
    /// </summary>
    string languageName;
    string tagName;

    [SerializeField]
    public UILabelAutotranslate languageLabel;
    [SerializeField]
    public UILabelAutotranslate exportLabelTranslate;
    [SerializeField]
    public UIButton enableButton;
    [SerializeField]
    public UIButton importButton;
    [SerializeField]
    public UIButton exportButton;
    [SerializeField]
    public UISprite exportSprite;
    [SerializeField]
    public TooltipObject helpTooltip;
    [SerializeField]
    public TooltipObject helpTooltipImport;

    private Action<bool, string> onLanguageToggled;

    /// <summary>
    /// lan is the language key used for data lookups; loc is the text shown on the row's label.
    /// </summary>
    public void SetLanguage(string lan, string loc)
    {
        ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;

        languageName = lan;
        languageLabel.SetInitialText(loc);
        bool hasExportData = api.ExportPublishData.HasExportData(languageName);
        bool hasImportData = api.ExportPublishData.HasImportData(languageName);

        // An export record or an import record is enough for the row to show import and export
        // instead of enable.
        LanguageEnabled(hasExportData || hasImportData);
        SetTooltipInfo();
    }

    public void AddDelegates()
    {
        EventDelegate.Add(enableButton.onClick, OnClickEnable);
        EventDelegate.Add(exportButton.onClick, OnClickExport);
        EventDelegate.Add(importButton.onClick, OnClickImport);
    }

    public void RemoveDelegates()
    {
        EventDelegate.Remove(enableButton.onClick, OnClickEnable);
        EventDelegate.Remove(exportButton.onClick, OnClickExport);
        EventDelegate.Remove(importButton.onClick, OnClickImport);
    }

    public void LanguageEnabled(bool isActive)
    {
        // The enable button and the import and export controls are never shown at the same time.
        enableButton.gameObject.SetActive(!isActive);
        importButton.gameObject.SetActive(isActive);
        exportButton.gameObject.SetActive(isActive);
        helpTooltipImport.gameObject.SetActive(isActive);
    }

    private void SetTooltipInfo()
    {
        ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;

        bool hasExportData = api.ExportPublishData.HasExportData(languageName);
        bool hasImportData = api.ExportPublishData.HasImportData(languageName);
        string exportDate = api.ExportPublishData.GetExportDate(languageName);
        string importDate = api.ExportPublishData.GetImportDate(languageName);

        // A record with no stored time counts as absent, so the tooltip never shows an empty date.
        if (string.IsNullOrEmpty(exportDate))
            hasExportData = false;

        if (string.IsNullOrEmpty(importDate))
            hasImportData = false;

        // Picks one of three tooltip texts: nothing exported, exported but not imported (%date is
        // the export time), or both (%date is the export time, %date2 the import time).
        if (!hasExportData && !hasImportData)
        {
            helpTooltip.localisationTag = "Help_Translations_No_Exported";
            exportLabelTranslate.SetInitialText("UI_Export");
        }
        else if (!hasImportData)
        {
            helpTooltip.localisationTag = "Help_Translations_Last_Export_No_Import";
            helpTooltip.SetParameters(new string[] { "%date" }, new string[] { exportDate.Trim() });
        }
        else
        {
            helpTooltip.localisationTag = "Help_Translations_Last_Exported";
            helpTooltip.SetParameters(new string[] { "%date", "%date2" }, new string[] { exportDate.Trim(), importDate.Trim() });
        }

        bool importRequired = false;
        if (hasExportData && hasImportData)
        {
            DateTime exportDateTime = GetDateTimeFromString(exportDate);
            DateTime importDateTime = GetDateTimeFromString(importDate);

            importRequired = DateTime.Compare(importDateTime, exportDateTime) >= 0;

            helpTooltipImport.localisationTag = "UI_Language_Needs_Importing";
        }

        // The import hint shows only when both records exist and the import time is earlier than
        // the export time.
        helpTooltipImport.gameObject.SetActive(hasImportData && hasExportData && !importRequired);

        // The export button reads UI_Export until an export record exists and UI_Re_Export after
        // that.
        if (!hasExportData)
        {
            exportLabelTranslate.SetInitialText("UI_Export");
            return;
        }

        exportLabelTranslate.SetInitialText("UI_Re_Export");
    }

    private void OnClickEnable()
    {
        // Asks for confirmation before the first export, with the translated language name put in
        // place of %language.
        var confirmOverlay = ((ConfirmationModal)CUIManager.instance.GetOverlay("Confirmation_Modal"));

        string langName = CLocalisationManager.GetText(languageName);
        string title = CLocalisationManager.GetText("UI_Language_Enable_Confirmation_Title");
        string message = CLocalisationManager.GetText("UI_Language_Enable_Confirmation_Text");

        message = message.Replace("%language", langName);

        confirmOverlay.ForceShowRaw(title, message, ConfirmEnable, "UI_Language_Enable_Confirmation_Cancel_Button", "UI_Language_Enable_Confirmation_Now_Button");
    }

    /// <summary>
    /// Only a false answer from the modal starts the export; a true answer does nothing.
    /// </summary>
    private void ConfirmEnable(bool b)
    {
        if (!b)
            OnClickExport();
    }

    private void OnClickExport()
    {
        // The blocker stays up until the file browser reports that its window has closed.
        BlockerModal.Instance.Show();

        ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
        // The culture's short date, with slashes turned into underscores, goes only into the
        // suggested file name; the invariant full timestamp is what gets stored.
        string dateNow = DateTime.Now.ToShortDateString().Replace("/", "_");
        string fulldate = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        string currentScenarioFile = api.currentlyEditingScenarioFileName;

        UniFileBrowser.use.defaultFileName = currentScenarioFile + "_" + languageName + "_" + dateNow;
        UniFileBrowser.use.SetFileExtensions(new string[] { ".txt" });
        UniFileBrowser.use.SendWindowCloseMessage(() => BlockerModal.Instance.Hide());
        UniFileBrowser.use.SaveFileWindow((string pathToFile) =>
        {
            bool hasExportData = api.ExportPublishData.HasExportData(languageName);
            bool hasImportData = api.ExportPublishData.HasImportData(languageName);

            // The first export switches the row to its enabled layout.
            if (!hasExportData && !hasImportData)
                LanguageEnabled(true);

            bool isBaseLanguage = languageName == CLocalisationManager.mainLanguage;

            var LocalisationStrings = CLocalisationManager.GetImportedLanguagePairs(languageName);
            var customLanguagePairs = api.GetCustomLanguagePairs(languageName, isBaseLanguage);

            // For a non-main language with default UI strings turned off, each non-empty replaced
            // UI tag is put, lower-cased, into the custom pairs with a single space before
            // culling.
            if (!api.useDefaultUIStrings && !isBaseLanguage)
            {
                foreach (var tagReplacements in api.UiStringReplacement)
                {
                    var tag = tagReplacements.Key;

                    if (!string.IsNullOrEmpty(tag))
                    {
                        var lowerTag = tag.ToLower();
                        customLanguagePairs[lowerTag] = " ";
                    }
                }
            }

            // Both dictionaries are passed by reference, so the versions left after culling are
            // the ones written out.
            api.CullLanguagePairs(ref LocalisationStrings, ref customLanguagePairs);

            var langData = CLocalisationManager.LanguagePairsToData(languageName, LocalisationStrings, customLanguagePairs);

            // Adds the extension when the chosen path lacks it, so out becomes out.txt.
            if (!pathToFile.EndsWith(".txt"))
                pathToFile += ".txt";

            CLocalisationManager.ExportLanguageFile(langData, pathToFile);

            // The export time is recorded and saved before the tooltip refresh below reads it.
            api.ExportPublishData.AddExportData(languageName, fulldate);
            api.LocalSaveEditingPublish();

			ErrorModal errorModal = (ErrorModal)CUIManager.instance.GetOverlay("Error_Modal");
			string langName = CLocalisationManager.GetText(languageName);
            string title = CLocalisationManager.GetText("UI_Language_Exported_Confirmed_Title");
            string message = CLocalisationManager.GetText("UI_Language_Exported_Confirmed_Text");

            message = message.Replace("%language", langName);
            // The confirmation shows the translated language name and the full file path.
            message = message.Replace("%location", pathToFile);

            errorModal.ForceShowRaw(title, message, CLocalisationManager.GetText("UI_OK"));

            SetTooltipInfo();
        });
    }

    private void OnClickImport()
    {
        BlockerModal.Instance.Show();
        UniFileBrowser.use.SetFileExtensions(new string[] { ".txt" });
        UniFileBrowser.use.SendWindowCloseMessage(() => BlockerModal.Instance.Hide());
        UniFileBrowser.use.OpenFileWindow((string pathToFile) =>
        {
            ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
            // The chosen file is imported into a file under the scenario's data folder, named by
            // language code, e.g. <data>/<scenario>/<code>.txt.
            string localisationdataPath = Path.Combine(api.GetScenarioDataPath(), api.currentlyEditingScenarioFileName);
            localisationdataPath = Path.Combine(localisationdataPath, CLocalisationManager.GetLanguageCode(languageName) + ".txt");

            if (CLocalisationManager.ImportCustomLanguageFile(languageName, localisationdataPath, pathToFile))
            {
                // On success, the import time is recorded, hasPublished is reset to 0 and the
                // publish data is saved before the tooltip and the translation table are
                // refreshed.
                string dateNow = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

                api.ExportPublishData.AddImportData(languageName, dateNow);
                api.ExportPublishData.hasPublished = 0;
                api.LocalSaveEditingPublish();

				ErrorModal errorModal = (ErrorModal)CUIManager.instance.GetOverlay("Error_Modal");
				string langName = CLocalisationManager.GetText(languageName);
                string title = CLocalisationManager.GetText("UI_Language_Imported_Confirmed_Title");
                string message = CLocalisationManager.GetText("UI_Language_Imported_Confirmed_Text");

                message = message.Replace("%language", langName);

                errorModal.ForceShowRaw(title, message, CLocalisationManager.GetText("UI_OK"));

                SetTooltipInfo();

				//refresh
				var translation = (CTranslationScreen)CUIManager.instance.GetScreen("Translations_Panel");
				// Rebuilds the translation table, then tells it which language was imported.
				translation.CreateDefaultTable();
				translation.OnLanguageImported(languageName);
            }
            else
            {
				var confirmOverlay = ((ConfirmationModal)CUIManager.instance.GetOverlay("Confirmation_Modal"));

                // On failure, a yes answer opens Save_Overlay; a no answer leads to nothing
                // further here.
                confirmOverlay.ForceShow("UI_Import_Error_Title", "UI_Import_Error_Text", b =>
                {
                    if (b)
                    {
                        CUIManager.instance.ShowOverlay("Save_Overlay", -1);
                    }

                }, "UI_Yes", "UI_No");
            }
        });
    }

    /// <summary>
    /// Formatted as dd/MM/yyyy HH:mm:ss
    /// </summary>
    private DateTime GetDateTimeFromString(string s)
    {
        // Expects the date and the time to be separated by one space; dateSplit holds day, month
        // and year, and timeSplit holds hours, minutes and seconds.
        string[] split = s.Split(' ');
        string[] dateSplit = split[0].Split('/');
        string[] timeSplit = split[1].Split(':');

        // A failure inside the try, such as non-numeric text or an out-of-range day, returns
        // DateTime.Now instead.
        try
        {
            return new DateTime(int.Parse(dateSplit[2]), int.Parse(dateSplit[1]), int.Parse(dateSplit[0]), int.Parse(timeSplit[0]), int.Parse(timeSplit[1]), int.Parse(timeSplit[2]));
        }
        catch { }

        return DateTime.Now;
    }
}
