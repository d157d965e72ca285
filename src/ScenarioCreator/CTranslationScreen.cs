using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translation cScreen Handler + bindings. Bindings are handled manually and assigned with the Initialize from the PanelData.
/// </summary>
public class CTranslationScreen : CSimpleBindingScreen
{
    /// <summary>
    /// Keys must match, exactly as spelled, every id returned by CLocalisationManager.GetLanguages.
    /// A missing id throws KeyNotFoundException in Initialise, OnMasterLockClicked and
    /// CreateLanguageTable.
    /// </summary>
    private static Dictionary<string, string> localisedLanguageTagToggleNames = new Dictionary<string, string>()
    {
        {"English", "UI_Language_Button_English"},
        {"French","UI_Language_Button_French"}, 
        {"German","UI_Language_Button_German"}, 
        {"Spanish","UI_Language_Button_Spanish"}, 
        {"Italian","UI_Language_Button_Italian"}, 
        {"Japanese","UI_Language_Button_Japanese"}, 
        {"Norwegian","UI_Language_Button_Norwegian"}, 
        {"Polish","UI_Language_Button_Polish"}, 
        {"Portuges","UI_Language_Button_Portuguese"}, 
        {"Russian","UI_Language_Button_Russian"}, 
        {"Turkish","UI_Language_Button_Turkish"}, 
        {"Chinese Traditional","UI_Language_Button_Chinese_Traditional"}, 
        {"Chinese Simplified","UI_Language_Button_Chinese_Simplified"}, 
        {"Korean","UI_Language_Button_Korean"}, 
    };

    /// <summary>
    /// Hard coded limit, for the default language selector drop down. If more than this number are available, scrolling is enabled.
    /// </summary>
    public int defaultLanguageTableMaxNonScrollElements = 5;

    /// <summary>
    /// Object cotaining state for lockable or not
    /// </summary>
    public GameObject lockedLanguageObject;

    /// <summary>
    ///  Loaded language or configured main language
    /// </summary>
    public UILabel lockdLanguageName;

    /// <summary>
    /// Not Lockable object containing the list of languauges avaiable from which one can be set to the main one 
    /// </summary>
    public GameObject defaultListObject;

    /// <summary>
    /// Not Lockable info to display that no changes can be mad e anymore afther lock
    /// </summary>
    public GameObject exportInfoObject;

    /// <summary>
    /// Main drop down for editable master list
    /// </summary>
    public UIDropdownPopupList masterLanguageList;

    /// <summary>
    /// Default language selection for incomplete detectionand fallback values (Secondary Language at publishing/uploading) 
    /// </summary>
    public UIDropdownPopupList defaultLanguageList;

    /// <summary>
    /// Selction element state Locked -> Default list
    /// </summary>
    public UISprite defaultLanguageBackgroundSprite;

    /// <summary>
    /// Default language right bottom selection element
    /// </summary>
    public UIWidget languageElementSpriteBackgroundWidget;

    /// <summary>
    /// Master Save/lock button
    /// </summary>
    public UIButton masterLanguageLockButton;

    /// <summary>
    /// Language Selection elements in no locked and locked (but not selected language) state  
    /// </summary>
    public LanguageHelper languagePrefab;

    /// <summary>
    /// Current Main language  
    /// </summary>
    private string masterLanguage;

    /// <summary>
    /// Current Default language  
    /// </summary>
    private string defaultLanguage;

    /// <summary>
    /// Visibiltiy settng for the objects which define the publishable Langauges and the Main/master one  
    /// </summary>
    public GameObject[] languageTagSection;

    /// <summary>
    /// SC Layout grid to recalculate on state changes
    /// </summary>
    public UITable masterTable;

    /// <summary>
    /// States of the Language UI represnative grid
    /// </summary>
    public UITable languageTagTable;

    /// <summary>
    /// Prefabricate toggle language showcase (in publish UI)
    /// </summary>
    public GameObject languageTagTogglePrefab;

    public CTranslationScreen() :base()
    {
    }

    /// <summary>
    /// Holds the language buttons currently placed in variableTable, keyed by language.
    /// ClearLanguageTable recycles them and empties it.
    /// </summary>
    private Dictionary<string, LanguageHelper> buttonMap = new Dictionary<string, LanguageHelper>();
    /// <summary>
    /// One toggle per language, created once in Initialise. After that only visibility and value
    /// change.
    /// </summary>
    private Dictionary<string, LanguageTagToggle> languageTagToggles = new Dictionary<string, LanguageTagToggle>();

    public override void Initialise()
    {
        base.Initialise();

        string[] languages = CLocalisationManager.GetLanguages();

        // Add all possible languages to the Selctors for Master and Default to the dropdown lists
        foreach (var lang in languages)
        {
            // Both dropdowns show the localised name but carry the language id as value, so
            // selections read back ids.
            masterLanguageList.AddElement(CLocalisationManager.GetLocalisedLanguageName(lang), true, lang);
            defaultLanguageList.AddElement(CLocalisationManager.GetLocalisedLanguageName(lang), true, lang);
        }

        // Generate the language lsit for the publish section to determine what to publish 
        // Compare the feature set as a listland make the publish field changesable
        foreach (string language in languages)
        {
            // Toggles start hidden. InitialiseUIFromData, DoMasterLock and OnLanguageImported
            // decide which ones show.
            GameObject go = Instantiate(languageTagTogglePrefab);
            go.name = language;
            go.transform.parent = languageTagTable.transform;
            go.transform.localScale = Vector3.one;
            LanguageTagToggle tagtoggle = go.GetComponent<LanguageTagToggle>();
            tagtoggle.tagNameLabel.text = CLocalisationManager.GetText(localisedLanguageTagToggleNames[language], false);
            tagtoggle.tagName = language;
            // Set replaces any existing onChange delegate, so each toggle reports only to
            // OnLanguageTagToggle.
            EventDelegate.Set(tagtoggle.toggle.onChange, OnLanguageTagToggle);
            go.SetActive(false);
            // Add throws if GetLanguages returns the same id twice.
            languageTagToggles.Add(language, tagtoggle);
        }

        // Event binding to the tables for autopositin after state changes
        languageTagTable.repositionNow = true;
        // The reposition chain runs outward: tag table, then variable table, then master table, so
        // nested size changes reach the outer layout. Assigning onReposition replaces the previous
        // handler, so repeating this block elsewhere does not stack handlers.
        languageTagTable.onReposition = delegate { this.variableTable.repositionNow = true; };
        variableTable.onReposition = delegate { this.masterTable.repositionNow = true; };

        // Initial State is default in scenario creator --> State after Add callback is called
        SetMasterLocked(false);
    }


    protected override void InitialiseUIFromData()
    {
        base.InitialiseUIFromData();

        ScenarioInformation data = ScenarioCreatorAPI.Instance.ScenarioData;

        foreach (var setter in variableSetters)
        {
            setter.Initialise(data);
        }

        // Ensure correct state setting for master and default language
        if( string.IsNullOrEmpty(data.scenMainLanguage))
        {
            masterLanguage = "English";
            masterLanguageList.SetByValue(masterLanguage);
            SetMasterLocked(false);
            
            foreach(GameObject obj in languageTagSection)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            // Data hat been set before
            masterLanguage = data.scenMainLanguage;
            // A stored main language means the lock was done before, so the screen opens locked
            // with publish sections visible.
            defaultLanguage = data.scenDefaultLanguage;
            SetMasterLocked(true);
            
            foreach (GameObject obj in languageTagSection)
            {
                obj.SetActive(true);
            }
        }

        // A toggle is shown and ticked if its language has import data or is the main language.
        // All others are hidden and unticked.
        foreach (var language in CLocalisationManager.GetLanguages())
        {
            bool hasData = ScenarioCreatorAPI.Instance.ExportPublishData.HasImportData(language);

            LanguageTagToggle tagToggle = this.languageTagToggles[language];

            tagToggle.transform.gameObject.SetActive(hasData || language == masterLanguage);
            tagToggle.toggle.value = hasData || language == masterLanguage;
        }

        // Event binding to the tables for autopositin after state changes
        languageTagTable.repositionNow = true;
        languageTagTable.onReposition = delegate { this.variableTable.repositionNow = true; };
        variableTable.onReposition = delegate { this.masterTable.repositionNow = true; };

        CreateDefaultTable();
    }
    public override void Enter()
    {
        base.Enter();

        // Ticks every language already listed for publishing. Languages not listed keep their
        // current value. A tag that is not a known language id throws here.
        foreach (var language in ScenarioCreatorAPI.Instance.ExportPublishData.languageTags)
        {
            languageTagToggles[language].toggle.value = true;
        }
    }

    protected override void AddEventDelegates()
    {
        base.AddEventDelegates();

        EventDelegate.Add(masterLanguageList.onSelect, OnMasterSelected);
        EventDelegate.Add(masterLanguageLockButton.onClick, OnMasterLockClicked);
        EventDelegate.Add(defaultLanguageList.onSelect, OnDefaultSelected);
    }

    protected override void RemoveEventDelegates()
    {
        base.RemoveEventDelegates();
        EventDelegate.Remove(masterLanguageList.onSelect, OnMasterSelected);
        EventDelegate.Remove(masterLanguageLockButton.onClick, OnMasterLockClicked);
        EventDelegate.Remove(defaultLanguageList.onSelect, OnDefaultSelected);
    }

    private void OnMasterSelected()
    {
        // Only records the choice. Nothing is saved until the lock is confirmed.
        this.masterLanguage = UIDropdownPopupList.current.Value;
    }

    private void OnDefaultSelected()
    {
        // Unlike the main language, the default language is written to scenario data at once.
        defaultLanguage = UIDropdownPopupList.current.Value;

        ScenarioInformation scenData = ScenarioCreatorAPI.Instance.ScenarioData;
        scenData.scenDefaultLanguage = defaultLanguage;
    }

    private void OnMasterLockClicked()
    {
        ConfirmationModal modal = (ConfirmationModal)CUIManager.instance.GetOverlay("Confirmation_Modal");

        // Locking needs a saved file. The button labels here are passed in the reverse order from
        // the title screen, and the save overlay opens on a false result. Keep labels and check
        // together.
        if (string.IsNullOrEmpty(ScenarioCreatorAPI.Instance.currentlyEditingScenarioFileName))
        {
            modal.ForceShow("UI_Message_Save_Needed_Title", "UI_Message_Save_Needed_Text", (confirmed) => { if (!confirmed) CUIManager.instance.ShowOverlay("Save_Overlay"); }, "UI_No", "UI_Yes");
        }
        else
        {
            string langText = CLocalisationManager.GetText("UI_Selected_Main_Language_Text", false, "");
            string gameLang = CLocalisationManager.GetText(localisedLanguageTagToggleNames[masterLanguage], false, "");

            // Same pattern: DoMasterLock performs the lock on a false result, paired with this
            // Cancel/Confirm label order.
            modal.ForceShowRaw(
                CLocalisationManager.GetText("UI_Selected_Main_Language_Title", false, ""),
                langText.Replace("%language", gameLang),
                DoMasterLock, "UI_Selected_Main_Language_Button_Cancel", "UI_Selected_Main_Language_Button_Confirm");
        }
    }

    /// <summary>
    /// b == false performs the lock, matching the button order passed in OnMasterLockClicked.
    /// </summary>
    private void DoMasterLock(bool b)
    {
        if (!b)
        {
            Dictionary<string, string> pair = ScenarioCreatorAPI.Instance.GetCustomLanguagePairs(masterLanguage);
            string mainLanguageData = CLocalisationManager.LanguagePairsToData(masterLanguage, pair);

            CLocalisationManager.SetMainCustomLanguage(masterLanguage, pair);
            ScenarioCreatorAPI.Instance.SetMainCustomLanguage(masterLanguage, mainLanguageData);

            ScenarioInformation data = ScenarioCreatorAPI.Instance.ScenarioData;
            // Both language fields are set before LocalSaveEditing, so the save runs with the
            // locked values in ScenarioData.
            data.scenMainLanguage = masterLanguage;
            data.scenDefaultLanguage = defaultLanguage;
            
            // Lock UI
            SetMasterLocked(true);

            ScenarioCreatorAPI.Instance.LocalSaveEditing();

            // Generate the publish section and set te master to active
            CreateLanguageTable();
            CreateDefaultTable();

            foreach (GameObject obj in languageTagSection)
            {
                obj.SetActive(true);
            }

            // The main language's toggle is shown even when it has no import data.
            languageTagToggles[masterLanguage].transform.gameObject.SetActive(true);

            // Event binding to the tables for autopositin after state changes
            languageTagTable.repositionNow = true;
            languageTagTable.onReposition = delegate { this.variableTable.repositionNow = true; };
            variableTable.onReposition = delegate { this.masterTable.repositionNow = true; };
        }
    }

    /// <summary>
    /// Locked shows the locked name, default list and export info and hides the main dropdown and
    /// lock button. Unlocked is the inverse and recycles the language buttons.
    /// </summary>
    private void SetMasterLocked(bool isLocked)
    {
        lockedLanguageObject.SetActive(isLocked);
        defaultListObject.SetActive(isLocked);
        exportInfoObject.SetActive(isLocked);

        masterLanguageList.gameObject.SetActive(!isLocked);
        masterLanguageLockButton.gameObject.SetActive(!isLocked);

        if (isLocked)
        {
            // Shows the raw language id, not a localised name.
            lockdLanguageName.text = masterLanguage;
            CreateLanguageTable();
        }
        else
        {
            ClearLanguageTable();
        }
    }

    private void CreateLanguageTable()
    {
        ClearLanguageTable();

        string[] languages = CLocalisationManager.GetLanguages();

        // i counts only non-main languages and is written with two digits. The third one becomes
        // "03_Language_" plus its id. Past 99 the prefix grows to three digits.
        int i = 1;
        foreach (var language in languages)
        {
            if (language != masterLanguage)
            {
                // Buttons come from RecycleHelper and are handed back through Recycle in
                // ClearLanguageTable.
                LanguageHelper button = RecycleHelper.InstanciatePrefab<LanguageHelper>(languagePrefab.gameObject, null).GetComponent<LanguageHelper>();
                buttonMap[language] = button;
                button.SetLanguage(language, localisedLanguageTagToggleNames[language]);

                button.transform.parent = variableTable.transform;
                button.transform.localPosition = Vector3.zero;
                button.transform.localScale = Vector3.one;
                button.name = i.ToString("00") + "_Language_" + language;
                button.AddDelegates();
                i++;
            }
        }

        variableTable.Reposition();
    }

    private void ClearLanguageTable()
    {
        foreach (var button in buttonMap.Values)
        {
            button.Recycle();
        }
        buttonMap.Clear();
    }

    public void CreateDefaultTable()
    {
        // Rebuilt from scratch. Only imported languages appear, labelled with their raw id.
        defaultLanguageList.Clear();

        int count = 0;
        foreach (var language in CLocalisationManager.GetLanguages())
        {
            if (CLocalisationManager.HasImportedLanguage(language))
            {
                count++;
                defaultLanguageList.AddElement(language, true, language);
            }
        }

        // Below the scroll limit, the background fits the entries: element height × count + 4.
        // Three entries of height 30 give 94. At or above the limit, or with none, the size is
        // left unchanged.
        if (count > 0 && count < defaultLanguageTableMaxNonScrollElements)
        {
            int offset = 4;
            defaultLanguageBackgroundSprite.SetDimensions(defaultLanguageBackgroundSprite.width, (int)languageElementSpriteBackgroundWidget.height * count + offset);
        }

        defaultLanguageList.SetByValue(ScenarioCreatorAPI.Instance.ScenarioData.scenDefaultLanguage);

        // A choice is possible only with at least two imported languages.
        defaultLanguageList.toggleButton.isEnabled = count > 1;
    }

    private void OnLanguageTagToggle()
    {
        LanguageTagToggle tagToggle = UIToggle.current.transform.GetComponent<LanguageTagToggle>();

        PublishData data = ScenarioCreatorAPI.Instance.ExportPublishData;
        bool wasFound = false;
        // Unticking removes the first matching tag. Ticking a tag already listed leaves the list
        // as is. Ticking an unlisted tag adds it below.
        for (int i = 0; i < data.languageTags.Count; i++)
        {
            if (data.languageTags[i] == tagToggle.tagName)
            {
                if (!UIToggle.current.value)
                {
                    data.languageTags.RemoveAt(i);
                }

                wasFound = true;
                break;
            }
        }

        if (!wasFound)
        {
            if (UIToggle.current.value)
            {
                data.languageTags.Add(tagToggle.tagName);
            }
            else
            {
                data.languageTags.Remove(tagToggle.tagName);
            }
        }

        // The changed data is written back through the property.
        ScenarioCreatorAPI.Instance.ExportPublishData = data;

        Debug.Log(tagToggle.tagName + ":" + tagToggle.toggle.value.ToString());
    }

    /// <summary>
    /// Unlike InitialiseUIFromData, visibility here depends only on import data, not on being the
    /// main language.
    /// </summary>
    public void OnLanguageImported(string languageName)
    {
        bool hasData = ScenarioCreatorAPI.Instance.ExportPublishData.HasImportData(languageName);
        LanguageTagToggle tagToggle = this.languageTagToggles[languageName];
        tagToggle.transform.gameObject.SetActive(hasData);
        tagToggle.toggle.value = hasData;

        languageTagTable.repositionNow = true;
        languageTagTable.onReposition = delegate { this.variableTable.repositionNow = true; };
        variableTable.onReposition = delegate { this.masterTable.repositionNow = true; };
    }
}
