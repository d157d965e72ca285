/*
 * Runs the scenario creator's settings screen by binding UI widgets to
 * ScenarioCreatorAPI.Instance.ScenarioData, so each edit is written straight into the shared
 * scenario record or its metadata. Initialise collects the VariableSetter bindings and sets up the
 * two icon pickers. InitialiseUIFromData reads the record to set toggles, icons, start date,
 * difficulty, disease locks and start country. AddEventDelegates then wires callbacks that write
 * changes back, and RemoveEventDelegates detaches the ones it lists. Lockable sections follow one
 * pattern: switching a toggle off resets the matching record fields, and switching it on rebuilds
 * them from the widgets. Difficulty and disease-type lists are stored as comma-joined strings, the
 * start date as DateTime ticks with -1 for none, and start-country populations as absolute counts
 * that are edited as percentages.
 */
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using System.Linq;

public class CScenarioScreen : CGameScreen
{
	/// <summary>
	/// Every VariableSetter found under variableTable's direct children, inactive ones included.
	/// Filled once in Initialise, then initialised from the record, given callbacks and stripped of
	/// callbacks as a group.
	/// </summary>
	protected List<VariableSetter> m_dataBindings;
	public UITable variableTable;

    public List<ToggleSelector> difficultyToggles = new List<ToggleSelector>();
    /// <summary>
    /// Variable strings of the difficulty toggles that are on. It is the source each time
    /// scenDifficulty is rebuilt as a comma-joined list.
    /// </summary>
    HashSet<string> availableDifficulties = new HashSet<string>();

    public List<DiseaseUnlockHelper> diseaseToggleObjects = new List<DiseaseUnlockHelper>();
    /// <summary>
    /// Disease types the scenario allows. SetLockedDisease writes it out to scenPlagueType, and
    /// CheckZombieFields reads it when no current disease is set.
    /// </summary>
    HashSet<Disease.EDiseaseType> unlockedDiseaseTypes = new HashSet<Disease.EDiseaseType>();

    public List<BubbleIconSelection> BubbleIconSelectors = new List<BubbleIconSelection>();

	public UIInput scenarioMultiplier;

	[Header("Scenario Overview")]
	public IconSelection ScenarioIconSelection;
	public Texture2D defaultIconTexture;
	public UIInput privateEmail;
	public UIInput publicEmail;
	public UILabel privateEmailWarning;
	public UILabel publicEmailWarning;

	[Header("Scenario Start Date")]
	public GameObject StartDateItems;
	public UIInput startDay;
	public UILabel startDayLabel;
	public UIButton startMonth;
	public UIDropdownPopupList startMonthDropdown;
	public GameObject startMonthList;
	public UIInput startYear;
	public UIDropdownPopupList monthsList;

	[Header("Custom Victory Condition")]
	public GameObject victoryConditionItems;
	public UIDropdownPopupList customWinTechList;
	public VariableSetter[] customWinInputs;
	public IconSelection VictoryIconSelection;
	public Texture2D victoryDefaultIconTexture;
	public UIAtlas m_iconAtlas;
	public GameObject victoryInfo;

	[Header("Custom Country")]
	public GameObject startCountryItems;
	public UIDropdownPopupList startCountryList;
    public UIInput nexusInfected;
    public UIInput nexusDead;
    public UIInput nexusZombie;
    public List<GameObject> scenNexusObjects = new List<GameObject>();
    public VariableSetter countryListSetter;

	[Header("Lockable Sections")]
	public GameObject diseaseLockParent;
	public ToggleSelector diseaseDropdownToggle;
	public GameObject diseaseDropdownParent;
    public GameObject diseaseLockedText;
    public GameObject customWinDataParent;
    public GameObject customWinLockParent;
	public GameObject[] zombiesOnly;

	[Header("Game Start Popups")]
	public bool uploadingCustomIcon;
	public GameObject messageBoxOneOption;
	public GameObject messageBoxTwoOptions;

	[Header("Toggleable Sections")]
	public UIToggledObjectStates victoryToggleManager;
    public UIToggledObjectStates countryToggleManager;
    public UIToggledObjectStates difficultyToggleManager;
	public UIToggledObjectStates diseaseToggleManager;

    [Header("Creator Section Toggles")]
    public ToggleSelector dateToggle;
    public ToggleSelector eventsToggle;
    public ToggleSelector goverementToggle;
    public ToggleSelector victoryToggle;
    public ToggleSelector startCountryToggle;

    [Header("Advanced Settings")]
    public ToggleSelector difficultyLockToggle;
    public GameObject difficultyObjects;
    public ToggleSelector colourToggle;
    public GameObject colourObjects;
    public ToggleSelector bubbleToggle;
    public GameObject bubbleObjects;

    [Header("Localisation")]
    public UIButton customUITextEnable;
    public UIButton customUITextExport;
    public UIButton customUITextImport;
    public UIDropdownPopupList mainLanguageList;

    [Header("User Info")]
    public UILabel CreatorName;
    public UILabel VersionNumber;
    public UILabel CreationDay;
    public UILabel CreationMonth;
    public UILabel CreationYear;
    public UILabel ModifiedDay;
    public UILabel ModifiedMonth;
    public UILabel ModifiedYear;

    /// <summary>
    /// Last year accepted by CheckDate after clamping to 1..9000; it is used for the leap-year test
    /// and the stored date.
    /// </summary>
    int GameYear = 0;
    bool bWorldTweenOpen = false; 
    bool bDiseaseTweenOpen = false;

    /// <summary>
    /// Input last seen in Update, so the public-email warning pops up once per new selection rather
    /// than every frame.
    /// </summary>
    UIInput currentlySelectedInput = null;
    /// <summary>
    /// Set once the user keeps the public email through the warning popup; while true, Update skips
    /// its selection check entirely.
    /// </summary>
    bool acceptPublicEmail = false;

    /// <summary>
    /// Last accepted start-country percentages. Each setter clamps its own value against the other
    /// two, so the three stay at or below 100 in total when entered through the inputs.
    /// </summary>
    int infectedPercent;
    int deadPercent;
    int zombiePercent;

    /// <summary>
    /// Bindings are gathered here, before any data is loaded, so InitialiseUIFromData and the
    /// delegate methods can walk m_dataBindings. Only the children present at this point are
    /// collected.
    /// </summary>
    public override void Initialise()
	{
		base.Initialise();
        SetMonths();
		m_dataBindings = new List<VariableSetter>();
		for(int i = 0; i < variableTable.transform.childCount; i++)
		{
			GameObject child = variableTable.transform.GetChild(i).gameObject;
			VariableSetter[] items = child.GetComponentsInChildren<VariableSetter>(includeInactive: true);
			for (int j = 0; j < items.Length; j++)
			{
				m_dataBindings.Add(items[j]);
			}
        }
		// Each picker gets a select callback and an upload callback; the third argument is passed
		// as null.
		ScenarioIconSelection.Initialise(new EventDelegate.Callback(SelectIcon), new EventDelegate.Callback(OnUploadIconClicked), null);
		VictoryIconSelection.Initialise(new EventDelegate.Callback(SelectVictoryIcon), new EventDelegate.Callback(OnUploadVictoryIconClicked), null);
	}

	/// <summary>
	/// List.Find returns null when no selector has the given bonus type.
	/// </summary>
	IconSelection GetBubbleIconSelection(BonusIcon.EBonusIconType bonusType)
	{
		return BubbleIconSelectors.Find(a => a.identifier == bonusType);
	}

    /// <summary>
    /// Shows or hides every zombiesOnly object. With a current disease, they show only for NECROA.
    /// Without one, they show when no types are unlocked or NECROA is among them, so an empty set
    /// counts as all types allowed.
    /// </summary>
    void CheckZombieFields()
	{
		Disease d = ScenarioCreatorAPI.Instance.CurrentDisease;
		bool active = false;
		if(d == null)
		{
			active = unlockedDiseaseTypes.Count == 0 || unlockedDiseaseTypes.Contains(Disease.EDiseaseType.NECROA);
		}
		else
		{
			active = d.diseaseType == Disease.EDiseaseType.NECROA;
		}

		for (int i = 0; i < zombiesOnly.Length; i++)
		{
			zombiesOnly[i].SetActive(active);
		}
	}

	/// <summary>
	/// Re-applies each advanced-settings toggle's own current state, then starts the table
	/// reposition coroutine.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
        difficultyLockToggle.SetState(difficultyLockToggle.GetState());
        colourToggle.SetState(colourToggle.GetState());

        StartCoroutine(RepositionTable());
    }

    /// <summary>
    /// Polls NGUI's global selection each frame. When the newly focused input sits under the object
    /// named "01AAAAA_Public_Email", it raises the warning modal with RejectEmail as its answer
    /// callback.
    /// </summary>
    public void Update()
    {
        if (UIInput.selection != null && UIInput.selection != currentlySelectedInput && !acceptPublicEmail)
		{
            currentlySelectedInput = UIInput.selection;
            if (UIInput.selection.transform.parent.name == "01AAAAA_Public_Email")
			{
				RejectionModal.Instance.ForceShow("UI_Email_Warning _Popup_Title", "UI_Email_Warning _Popup_Text", RejectEmail, "UI_Email_Warning _Popup_OK", "UI_Email_Warning _Popup_Remove");
            }
        }
    }

    /// <summary>
    /// Callback for the public-email warning. Rejecting clears focus, the field and the PublicEmail
    /// metadata. Keeping it sets acceptPublicEmail, which stops Update from warning again.
    /// </summary>
    private void RejectEmail(bool isRejected)
	{
		if (isRejected)
		{
			acceptPublicEmail = false;
            UIInput.selection = null;
            publicEmail.value = "";
            ScenarioCreatorAPI.Instance.SetMetaDataValue(MetaKeyType.PublicEmail, "");
        }
		else
		{
            acceptPublicEmail = true;
        }

	}

    public override void Exit()
    {
        base.Exit();
    }

	/// <summary>
	/// Yields one frame between steps, so the dropdown and the second table reposition each run on
	/// a later frame than the layout change before them.
	/// </summary>
	IEnumerator RepositionTable()
	{
		variableTable.Reposition();
		yield return null;
		customWinTechList.Reposition();
		yield return null;
		variableTable.Reposition();
	}

	/// <summary>
	/// Rebuilds the whole screen from the scenario record and the API's current disease. Later
	/// steps can override earlier ones: for example, SetDiseaseLockActive runs once from the
	/// default-plague comparison and again from the plague-type count.
	/// </summary>
	protected override void InitialiseUIFromData()
	{
		ScenarioInformation scenarioData = ScenarioCreatorAPI.Instance.ScenarioData;
        CheckZombieFields();
        InitialiseCustomWin(ScenarioCreatorAPI.Instance.CurrentDisease);

        SetDiseaseDataGroupActive(ScenarioCreatorAPI.Instance.useDefaultDisease);
		// Locks the disease section only when a plague list is stored and it differs from the
		// API's default list.
		bool lockToggled = !string.IsNullOrEmpty(scenarioData.scenPlagueType) && scenarioData.scenPlagueType != ScenarioCreatorAPI.Instance.GetDefaultPlagueTypes();
		SetDiseaseLockActive(lockToggled, string.Empty);

		SetColourDataGroupActive(scenarioData.scenUseCustomColour, string.Empty);
		colourToggle.SetState(scenarioData.scenUseCustomColour);

		// Icon lookup order: an icon already held in ExportData, then a sprite in m_iconAtlas,
		// otherwise the default icon followed by an attempt to load the named image from the
		// scenario's folder, which reports back through SetExportIcon.
		string iconName = ScenarioCreatorAPI.Instance.ScenarioData.scenIcon;
		if(ScenarioCreatorAPI.Instance.ExportData.HasUserDefinedIcon(iconName))
		{
			// Already available
			SetExportIcon(iconName, ScenarioCreatorAPI.Instance.ExportData.TryGetUserUploadedIcon(iconName));
		}
		else if(this.m_iconAtlas.GetSprite(iconName) != null)
		{
			SetExportIcon(iconName, GUIUtils.GetTextureFromAtlasSprite(m_iconAtlas, iconName));
		}
		else
		{
			SetExportIconDefault();
			if (!String.IsNullOrEmpty(iconName))
			{
				ScenarioCreatorAPI.Instance.GetLocalImageFromFile(scenarioData.filePath, iconName, SetExportIcon);
			}
		}

		// Same lookup order as the scenario icon, with victory-specific setters.
		string victoryIconName = ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageImage;
		if (ScenarioCreatorAPI.Instance.ExportData.HasUserDefinedIcon(victoryIconName))
		{
			// Already available
			SetVictoryIcon(victoryIconName, ScenarioCreatorAPI.Instance.ExportData.TryGetUserUploadedIcon(victoryIconName));
		}
		else if(this.m_iconAtlas.GetSprite(victoryIconName) != null)
		{
            SetVictoryIcon(victoryIconName, GUIUtils.GetTextureFromAtlasSprite(m_iconAtlas, victoryIconName));
		}
		else
		{
			SetVictoryIconDefault();
			if (!String.IsNullOrEmpty(victoryIconName))
			{
				ScenarioCreatorAPI.Instance.GetLocalImageFromFile(scenarioData.filePath, victoryIconName, SetVictoryIcon);
			}
		}

        // Resets the month title before any stored date may overwrite it through SetDate.
        startMonthDropdown.titleLabel.text = "January";

        // -1 is the "no start date" marker that SetDateGroup and CheckDate also write.
        if (scenarioData.scenStartDate != -1)
		{
            // The stored value is DateTime ticks, as written by CheckDate, so it converts straight
            // back to a date.
            DateTime date = new DateTime(scenarioData.scenStartDate);
			SetDate(date.Day, date.Month, date.Year);		
			StartDateItems.SetActive(true);
            dateToggle.SetState(true);
        }
        else
		{
            StartDateItems.SetActive(false);
            dateToggle.SetState(false);
        }

        // The custom-win section is switched on if any of these four text fields is set;
        // InitialiseCustomWin also checks the end-message image.
        if (!string.IsNullOrEmpty(scenarioData.scenGameWinTech) || !string.IsNullOrEmpty(scenarioData.scenEndMessageTitle) || !string.IsNullOrEmpty(scenarioData.scenEndMessageText) || !string.IsNullOrEmpty(scenarioData.scenEndGameTagline))
        {
            customWinLockParent.GetComponent<ToggleSelector>().SetState(true);
            customWinDataParent.SetActive(true);
        }
        else
        {
            customWinLockParent.GetComponent<ToggleSelector>().SetState(false);
            customWinDataParent.SetActive(false);
        }
        Disease currentDisease = ScenarioCreatorAPI.Instance.CurrentDisease;
        // The info panel shows for NECROA or when there is no current disease, the opposite of
        // where custom-win applies.
        bool active = currentDisease != null && currentDisease.diseaseType != Disease.EDiseaseType.NECROA;
        victoryInfo.SetActive(!active);

        availableDifficulties.Clear();
		if(!string.IsNullOrEmpty(scenarioData.scenDifficulty))
		{
			// Empty entries, such as one from a trailing comma, are skipped for the set but still
			// count in diffs.Length below.
			string[] diffs = scenarioData.scenDifficulty.Split(new char[] { ',' });

			for(int i = 0; i < diffs.Length; i++)
			{
				if(!string.IsNullOrEmpty(diffs[i]))
				{
					availableDifficulties.Add(diffs[i]);
				}
			}

			for(int i = 0; i < difficultyToggles.Count; i++)
			{
				difficultyToggles[i].SetState(availableDifficulties.Contains(difficultyToggles[i].variable));
			}

            // Four entries leave the lock off and clear scenDifficulty through SetDifficultyGroup.
            // Fewer entries turn the lock on and rebuild the list from the toggles just set. For
            // example, "casual,normal" gives 2 entries, so the lock turns on and the list is
            // rebuilt from those two toggles.
            if (diffs.Length == 4)
            {
                difficultyLockToggle.SetState(false);
                SetDifficultyGroup(false, "");
            }
            else if (diffs.Length < 4)
            {
                difficultyLockToggle.SetState(true);
                SetDifficultyGroup(true, "");
            }
        }

        if (!string.IsNullOrEmpty(scenarioData.scenIcon))
        {
            ScenarioIconSelection.Selected = scenarioData.scenIcon;
            ScenarioIconSelection.Close();
        }
        if (!string.IsNullOrEmpty(scenarioData.scenEndMessageImage))
        {
            VictoryIconSelection.Selected = scenarioData.scenEndMessageImage;
        }

        unlockedDiseaseTypes.Clear();
        if(!string.IsNullOrEmpty(scenarioData.scenPlagueType))
		{
			string[] diseaseTypeStrings = scenarioData.scenPlagueType.Split(new char[] { ',' });
            
			// The lock stays off only when the stored list has as many entries as
			// Disease.EDiseaseType has names.
			bool lockSectionActive = System.Enum.GetNames(typeof(Disease.EDiseaseType)).Length != diseaseTypeStrings.Length;
            SetDiseaseLockActive(lockSectionActive, string.Empty);
            diseaseDropdownToggle.SetState(lockSectionActive);

            for (int i = 0; i < diseaseTypeStrings.Length; i++)
			{
                // Enum.Parse throws if an entry is not an exact enum name, including an empty
                // entry from a stray comma.
                unlockedDiseaseTypes.Add((Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), diseaseTypeStrings[i]));
			}
		}
		else
		{
			// UPDATE default is empty, means we have to active the disease unlock
			SetDiseaseLockActive(false, string.Empty);
            diseaseDropdownToggle.SetState(false);
		}

		// Each toggle is set from the parsed set, so every toggle is off when scenPlagueType was
		// empty.
		for (int i = 0; i < diseaseToggleObjects.Count; i++)
		{
            diseaseToggleObjects[i].SetState(unlockedDiseaseTypes.Contains(diseaseToggleObjects[i].buttonDiseaseType));
        }

        InitialseCustomCountry(scenarioData.scenNexus);
        RefreshCustomUITextButtons();

        // Generic bindings are initialised last, after the hand-written sections above have set
        // their own fields.
        foreach (VariableSetter setter in m_dataBindings)
		{
			setter.Initialise(scenarioData);
		}

		variableTable.Reposition();
	}

	/// <summary>
	/// Wires every screen callback. It also calls SetUserInfo, which stamps the edited date into
	/// the record each time this runs.
	/// </summary>
	protected override void AddEventDelegates()
	{
		ScenarioIconSelection.AddDelegates();
		VictoryIconSelection.AddDelegates();
		foreach (ToggleSelector toggle in difficultyToggles)
		{
			toggle.selectionCallback = SetDifficultyState;
		}
        for (int i = 0; i < diseaseToggleObjects.Count; i++)
        {
            diseaseToggleObjects[i].AddCallback(SetLockedDisease);
        }

        // Called here, not in InitialiseUIFromData, so creation and edit dates are written when
        // callbacks are wired.
        SetUserInfo();

        dateToggle.selectionCallback = SetDateGroup;
        victoryToggle.selectionCallback = SetCustomWinVars;
        startCountryToggle.selectionCallback = SetStartCountryGroup;
        difficultyLockToggle.selectionCallback = SetDifficultyGroup;
        // Toggle callbacks receive (state, variable); the lock handlers ignore the string.
        diseaseDropdownToggle.selectionCallback = SetDiseaseLockActive;
        colourToggle.selectionCallback = SetColourDataGroupActive;

        EventDelegate.Add(customUITextEnable.onClick, OnClickEnableCustomUIText);
        EventDelegate.Add(customUITextExport.onClick, OnClickExportCustomUIText);
        EventDelegate.Add(customUITextImport.onClick, OnClickImportCustomUIText);

        EventDelegate.Add(startDay.onChange, CheckDate);
        EventDelegate.Add(startYear.onChange, CheckDate);

        EventDelegate.Add(privateEmail.onChange, ChangePrivateEmail);
        EventDelegate.Add(publicEmail.onChange, ChangePublicEmail);

        EventDelegate.Add(startCountryList.onSelect, OnSelectStartCountry);
		EventDelegate.Add(nexusInfected.onChange, SetNexusInfected);
		EventDelegate.Add(nexusDead.onChange, SetNexusDead);
		EventDelegate.Add(nexusZombie.onChange, SetNexusZombie);

		EventDelegate.Add(scenarioMultiplier.onChange, ScenarioMultiplerSetter);

		foreach (VariableSetter setter in m_dataBindings)
        {
            setter.AddCallbacks();
        }
	}

	protected override void RemoveEventDelegates()
	{
		ScenarioIconSelection.RemoveDelegates();
        VictoryIconSelection.RemoveDelegates();
        foreach (ToggleSelector toggle in difficultyToggles)
        {
            toggle.selectionCallback = null;
        }
        for (int i = 0; i < diseaseToggleObjects.Count; i++)
        {
            diseaseToggleObjects[i].RemoveCallback();
        }

        dateToggle.selectionCallback = null;
        difficultyLockToggle.selectionCallback = null;
        colourToggle.selectionCallback = null;

        EventDelegate.Remove(startDay.onChange, CheckDate);
        EventDelegate.Remove(startYear.onChange, CheckDate);

        EventDelegate.Remove(privateEmail.onChange, ChangePrivateEmail);
        EventDelegate.Remove(publicEmail.onChange, ChangePublicEmail);

        EventDelegate.Remove(startCountryList.onSelect, OnSelectStartCountry);
		EventDelegate.Remove(nexusInfected.onChange, SetNexusInfected);
		EventDelegate.Remove(nexusDead.onChange, SetNexusDead);
		EventDelegate.Remove(nexusZombie.onChange, SetNexusZombie);

		EventDelegate.Remove(customUITextEnable.onClick, OnClickEnableCustomUIText);
        EventDelegate.Remove(customUITextExport.onClick, OnClickExportCustomUIText);
        EventDelegate.Remove(customUITextImport.onClick, OnClickImportCustomUIText);
		EventDelegate.Remove(scenarioMultiplier.onChange, ScenarioMultiplerSetter);

		foreach (VariableSetter setter in m_dataBindings)
        {
            setter.RemoveCallbacks();
        }
	}

    /// <summary>
    /// An invalid address blanks the stored PrivateEmail metadata and shows the warning; a valid
    /// one stores it and hides the warning.
    /// </summary>
    private void ChangePrivateEmail()
    {
        if (IsValidEmail(privateEmail.value))
        {
            privateEmailWarning.gameObject.SetActive(false);
            ScenarioCreatorAPI.Instance.SetMetaDataValue(MetaKeyType.PrivateEmail, privateEmail.value);
        }
        else
        {
            ScenarioCreatorAPI.Instance.SetMetaDataValue(MetaKeyType.PrivateEmail, "");
            privateEmailWarning.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same rule as ChangePrivateEmail, applied to the public address and its warning label.
    /// </summary>
    private void ChangePublicEmail()
    {

        if (IsValidEmail(publicEmail.value))
        {
            publicEmailWarning.gameObject.SetActive(false);
            ScenarioCreatorAPI.Instance.SetMetaDataValue(MetaKeyType.PublicEmail, publicEmail.value);
        }
        else
        {
            ScenarioCreatorAPI.Instance.SetMetaDataValue(MetaKeyType.PublicEmail, "");
            publicEmailWarning.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Maps IDs 0 to 3 to difficulty keys; any other value gives an empty string.
    /// </summary>
    string GetDifficultyFromID(int d)
	{
		switch(d)
		{
			case 0: return "casual";
			case 1: return "normal";
			case 2: return "brutal";
			case 3: return "mega-brutal";
			default: return "";
		}
	}

	/// <summary>
	/// Reads the multiplier field, clamps it to the range -0.99 to 99, and rewrites the field when
	/// clamped. A failed parse leaves score at 0. For example, typing 150 stores 99 and the field
	/// shows 99.
	/// </summary>
	private void ScenarioMultiplerSetter()
	{
		float score;
		float.TryParse(UIInput.current.value, out score);
		if (score < -0.99f)
		{
			score = -0.99f;
			UIInput.current.value = score.ToString();
        }
		else if (score > 99f)
		{
			score = 99f;
			UIInput.current.value = score.ToString();
        }
		ScenarioCreatorAPI.Instance.ScenarioData.scenScoreMultiplier = score;

    }

    /// <summary>
    /// Shows the localised text whose tag sits on the clicked button's "TooltipDetector" child.
    /// </summary>
    private void SetToolTip() //Called from the UI
    {
        UITooltip.ShowText(CLocalisationManager.GetText(UIButton.current.transform.Find("TooltipDetector").GetComponent<TooltipObject>().localisationTag));
    }

    /// <summary>
    /// Turning the date on validates and stores the current day, month and year at once. Turning it
    /// off marks the record as having no start date.
    /// </summary>
    private void SetDateGroup(bool b, string v = null) {

        StartDateItems.SetActive(b);

        if (b) {
            CheckDate();
            // Notifies parent objects that the year field's tab was selected; no receiver is
            // required.
            startYear.gameObject.SendMessageUpwards("OnTabSelected", startYear.gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else {
            ScenarioCreatorAPI.Instance.ScenarioData.scenStartDate = -1;
        }
        variableTable.Reposition();
    }

    /// <summary>
    /// Repopulates the country list and syncs the toggle with whether a nexus is stored. Stored
    /// populations become rounded percentages of that country's original population. With no nexus,
    /// all three counts and fields are zeroed.
    /// </summary>
    private void InitialseCustomCountry(string nexus) {
        ScenarioInformation scenarioData = ScenarioCreatorAPI.Instance.ScenarioData;
        bool activeBubble = !string.IsNullOrEmpty(nexus);
        SetCountries();
        startCountryToggle.SetState(activeBubble);
        countryToggleManager.SetObjectState(startCountryItems, activeBubble);
        if (activeBubble) {
            nexusInfected.value = ValueToPercentage(ScenarioCreatorAPI.Instance.ScenarioData.scenNexusPopInfected).ToString();
            nexusDead.value = ValueToPercentage(ScenarioCreatorAPI.Instance.ScenarioData.scenNexusPopDead).ToString();
            nexusZombie.value = ValueToPercentage(ScenarioCreatorAPI.Instance.ScenarioData.scenNexusPopZombie).ToString();

		}
		else
		{
            scenarioData.scenNexusPopInfected = 0;
            scenarioData.scenNexusPopDead = 0;
            scenarioData.scenNexusPopZombie = 0;
            nexusInfected.value = "0";
            nexusDead.value = "0";
            nexusZombie.value = "0";
        }
        
    }

    /// <summary>
    /// On, refills the list and re-selects the stored nexus. Off, clears the selection and zeroes
    /// all three population counts and their fields.
    /// </summary>
    private void SetStartCountryGroup(bool b, string v = null) {
		ScenarioInformation scenarioData = ScenarioCreatorAPI.Instance.ScenarioData;
		if(b)
		{
			SetCountries();
            countryListSetter.SetState(scenarioData.scenNexus);
        }

		countryToggleManager.SetObjectState(startCountryItems, b);

		if(!b)
		{
			countryListSetter.SetState("");
            scenarioData.scenNexusPopInfected = 0;
            nexusInfected.value = scenarioData.scenNexusPopInfected.ToString();
            scenarioData.scenNexusPopDead = 0;
            nexusDead.value = scenarioData.scenNexusPopDead.ToString();
            scenarioData.scenNexusPopZombie = 0;
            nexusZombie.value = scenarioData.scenNexusPopZombie.ToString();
        }
		variableTable.Reposition();
    }

	/// <summary>
	/// Showing the disease lock group first resets every type to unlocked; the locked-text object
	/// shows only while the group is hidden.
	/// </summary>
	public void SetDiseaseDataGroupActive(bool b)
	{
		if(b)
		{
			ResetDiseaseLocks();
		}
        diseaseToggleManager.SetObjectState(diseaseLockedText, !b);
        diseaseToggleManager.SetObjectState(diseaseLockParent, b);
        variableTable.Reposition();
		CheckZombieFields();
    }

	/// <summary>
	/// Unlocking resets every disease toggle to on. The API's disease types are reset only while
	/// the default disease is in use.
	/// </summary>
	public void SetDiseaseLockActive(bool b, string v)
	{
		if(!b)
		{
			ResetDiseaseLocks();
			if(ScenarioCreatorAPI.Instance.useDefaultDisease) // UPDATE, if no custom disease is selected, reset the disease types on unlockage (this was causing a bug if you had custom disease selected and then deselect the use of custom disease)
			{
				ScenarioCreatorAPI.Instance.ResetDiseaseTypes();
			}

		}
		diseaseDropdownParent.SetActive(b);
        variableTable.Reposition();
		CheckZombieFields();
	}

	/// <summary>
	/// Unhooks each toggle's callback before forcing it on, so SetLockedDisease is not fired once
	/// per toggle. The callbacks are hooked again one frame later by SetDiseaseToggleCallbacks.
	/// scenPlagueType itself is not rewritten here.
	/// </summary>
	void ResetDiseaseLocks()
	{
        unlockedDiseaseTypes.Clear();

        for (int i = 0; i < diseaseToggleObjects.Count; i++)
		{
			diseaseToggleObjects[i].RemoveCallback();
			diseaseToggleObjects[i].SetState(true);
            unlockedDiseaseTypes.Add(diseaseToggleObjects[i].buttonDiseaseType);
        }
        if(gameObject.activeInHierarchy) //Its in a coroutine so if the game object is not active it errors
            StartCoroutine(SetDiseaseToggleCallbacks());
    }

    /// <summary>
    /// Stores the custom-colour flag in the record and shows the colour controls to match.
    /// </summary>
    public void SetColourDataGroupActive(bool b, string v)
    {
        ScenarioCreatorAPI.Instance.ScenarioData.scenUseCustomColour = b;
        colourObjects.SetActive(b);
        variableTable.Reposition();
    }

    /// <summary>
    /// The enable button shows only while default UI strings are in use; export and import show
    /// only once custom strings are on.
    /// </summary>
    private void RefreshCustomUITextButtons() {
        customUITextEnable.gameObject.SetActive(ScenarioCreatorAPI.Instance.useDefaultUIStrings);
        customUITextExport.gameObject.SetActive(!ScenarioCreatorAPI.Instance.useDefaultUIStrings);
        customUITextImport.gameObject.SetActive(!ScenarioCreatorAPI.Instance.useDefaultUIStrings);
        variableTable.Reposition();
    }

    private void OnClickEnableCustomUIText() {
        // ForceShowRaw takes the already localised title and text, then the callback and the two
        // button keys.
        ConfirmationModal confirmationModal = (ConfirmationModal)CUIManager.instance.GetOverlay("Confirmation_Modal");
        String title = CLocalisationManager.GetText("UI_Enable_Custom_UI_Confirmation_Title");
        String text = CLocalisationManager.GetText("UI_Enable_Custom_UI_Confirmation_Text");
        confirmationModal.ForceShowRaw(title, text, ConfirmEnableCustomUIText, "UI_Language_Enable_Confirmation_Cancel_Button", "UI_Language_Enable_Confirmation_Now_Button");
    }

    /// <summary>
    /// The answer arrives as false for the confirming choice, so this path switches to custom
    /// strings and goes straight to the export dialog.
    /// </summary>
    private void ConfirmEnableCustomUIText(bool b) {
        if (!b) {
            // They confirmed it
            ScenarioCreatorAPI.Instance.useDefaultUIStrings = false;
            OnClickExportCustomUIText();
        }
	}

    /// <summary>
    /// Opens a save dialog for the custom UI text. The default name is the scenario file name plus
    /// "_custom_ui_text_" and the short date, with slashes replaced by underscores. The blocker
    /// modal is hidden when the window closes.
    /// </summary>
    private void OnClickExportCustomUIText() {
        BlockerModal.Instance.Show();
        ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
        string dateString = DateTime.Now.ToShortDateString().Replace("/", "_");
        String dateTimeString = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        string scenarioName = api.currentlyEditingScenarioFileName;
        UniFileBrowser.use.defaultFileName = scenarioName + "_custom_ui_text_" + dateString;
        UniFileBrowser.use.SetFileExtensions(new string[] { ".txt" });

        UniFileBrowser.use.SendWindowCloseMessage(() => {
            BlockerModal.Instance.Hide();
        });
        UniFileBrowser.use.SaveFileWindow((string pathToFile) => {
            // The scenario's main language is used; if none is set, the active game language is
            // used instead.
            string selectedLanguage = api.ScenarioData.scenMainLanguage;
            if(string.IsNullOrEmpty(selectedLanguage))
			{
                selectedLanguage = CLocalisationManager.ActiveLanguage;
            }

            // Always export the full strings
            string uiForExport = CLocalisationManager.LanguagePairsToData(selectedLanguage, api.UiStringReplacement);
            // Add txt extension on if it doesn't exist (Most likely due to the user not using an explorer on windows)
            if(!pathToFile.EndsWith(".txt")) {
                pathToFile = pathToFile + ".txt";
            }
            // After writing, a message shows the saved path in place of "%location", and the
            // buttons are refreshed.
            CLocalisationManager.ExportLanguageFile(uiForExport, pathToFile);
            ErrorModal errorModal = (ErrorModal)CUIManager.instance.GetOverlay("Error_Modal");
            var header = CLocalisationManager.GetText("UI_Custom_UI_Exported_Confirmed_Title");
            var message = CLocalisationManager.GetText("UI_Custom_UI_Exported_Confirmed_Text");
            message = message.Replace("%location", pathToFile);
            errorModal.ForceShowRaw(header, message, CLocalisationManager.GetText("UI_OK"));
            RefreshCustomUITextButtons();
        });
    }

    /// <summary>
    /// Opens a .txt file and passes it to ImportUIStringReplacement. Success shows a confirmation
    /// and refreshes the buttons. Failure asks whether to open the save overlay.
    /// </summary>
    private void OnClickImportCustomUIText() {
        BlockerModal.Instance.Show();
        UniFileBrowser.use.SetFileExtensions(new string[] { ".txt" });

        UniFileBrowser.use.SendWindowCloseMessage(() => {
            BlockerModal.Instance.Hide();
        });

        UniFileBrowser.use.OpenFileWindow((string pathToFile) => {
            // Attempt to import
            if (ScenarioCreatorAPI.Instance.ImportUIStringReplacement(pathToFile)) {
                ErrorModal errorModal = (ErrorModal)CUIManager.instance.GetOverlay("Error_Modal");
                var header = CLocalisationManager.GetText("UI_Custom_UI_Imported_Confirmed_Title");
                var message = CLocalisationManager.GetText("UI_Custom_UI_Imported_Confirmed_Text");
                errorModal.ForceShowRaw(header, message, CLocalisationManager.GetText("UI_OK"));
                RefreshCustomUITextButtons();
            } else {
                ConfirmationModal confirmationModal = (ConfirmationModal)CUIManager.instance.GetOverlay("Confirmation_Modal");
                confirmationModal.ForceShow("UI_Import_Error_Title", "UI_Import_Error_Text",
                    (bool b) => {
                        if (b) {
                            // They confirmed it, take them to save
                            CUIManager.instance.ShowOverlay("Save_Overlay");
                        }
                    }, "UI_Yes", "UI_No");
            }
        });
    }

    /// <summary>
    /// Waits one frame so SetState calls made by ResetDiseaseLocks are done before SetLockedDisease
    /// is hooked again.
    /// </summary>
    IEnumerator SetDiseaseToggleCallbacks()
    {
        yield return null;
        for (int i = 0; i < diseaseToggleObjects.Count; i++)
        {
            diseaseToggleObjects[i].AddCallback(SetLockedDisease);
        }
    }

    /// <summary>
    /// Adds or removes one difficulty, then rewrites scenDifficulty from the whole set, joined with
    /// commas. The order follows HashSet enumeration. A toggle with an empty variable is ignored.
    /// </summary>
    private void SetDifficultyState(bool b, string v)
    {
        if(string.IsNullOrEmpty(v))
        {
            return;
        }

        if(b)
        {
			availableDifficulties.Add(v);
		}
		else
		{
			availableDifficulties.Remove(v);
        }
		string d = "";
		int c = 0;
		foreach (string I in availableDifficulties)
		{
			if (!string.IsNullOrEmpty(I))
			{
				d = string.Concat(d, c > 0 ? "," : "", I);
				c++;
			}
		}
		ScenarioCreatorAPI.Instance.ScenarioData.scenDifficulty = d;
	}

    /// <summary>
    /// Off clears the set and stores an empty difficulty string. On rebuilds the set from each
    /// toggle's current state, so toggles switched while locked are picked up.
    /// </summary>
    private void SetDifficultyGroup(bool b, string s)
    {
        difficultyToggleManager.SetObjectState(difficultyObjects, b);
        if (!b)
        {
            ScenarioCreatorAPI.Instance.ScenarioData.scenDifficulty = "";
            availableDifficulties.Clear();
        }
        else
        {
            availableDifficulties.Clear();

            foreach (ToggleSelector t in difficultyToggles)
            {
                if (t.GetState())
                {
                    availableDifficulties.Add(t.variable);
                }
            }
            string toSend = "";
			int count = 0;
            foreach (string d in availableDifficulties)
			{
                if (!string.IsNullOrEmpty(d))
                {
                    toSend = toSend + ((count > 0) ? "," : "") + d;
                    count++;
                }
            }
			ScenarioCreatorAPI.Instance.ScenarioData.scenDifficulty = toSend;
        }
        // Requests a reposition on the table's next update instead of calling Reposition directly.
        variableTable.repositionNow = true;
    }

    /// <summary>
    /// Lists technologies only for a non-NECROA disease. The victory toggle is on if any of five
    /// end-game fields is set. When inactive, the custom-win sections hide and the victory icon
    /// reverts to its default texture.
    /// </summary>
    public void InitialiseCustomWin(Disease d)
    {
        bool active = d != null && d.diseaseType != Disease.EDiseaseType.NECROA;
        customWinTechList.Clear();
        if (active)
        {
            for (int i = 0; i < d.technologies.Count; i++)
            {
                customWinTechList.AddElement(d.technologies[i].name, true, d.technologies[i].id);
            }
        }
		if(!string.IsNullOrEmpty(ScenarioCreatorAPI.Instance.ScenarioData.scenGameWinTech) || !string.IsNullOrEmpty(ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageTitle)
		|| !string.IsNullOrEmpty(ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageText) || !string.IsNullOrEmpty(ScenarioCreatorAPI.Instance.ScenarioData.scenEndGameTagline) || !string.IsNullOrEmpty(ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageImage))
		{
			victoryToggle.SetState(true);
		}
		else
		{
			victoryToggle.SetState(false);
		}
        victoryToggleManager.SetObjectState(victoryConditionItems, active);
		victoryToggleManager.SetObjectState(customWinLockParent, active);

		victoryInfo.SetActive(!active);
		if(!active)
		{
			VictoryIconSelection.Selected = victoryDefaultIconTexture.name;
			VictoryIconSelection.preview.mainTexture = victoryDefaultIconTexture;
        }

        variableTable.repositionNow = true;
    }

    /// <summary>
    /// Unlike InitialiseCustomWin, this fills the list for any non-null disease, NECROA included,
    /// but still disables the group for NECROA.
    /// </summary>
    public void SetCustomWinDisease(Disease d)
    {
        customWinTechList.Clear();
        if (d != null)
        {
            for (int i = 0; i < d.technologies.Count; i++)
            {
                customWinTechList.AddElement(d.technologies[i].name, true, d.technologies[i].id);
            }
        }
        bool b = d != null && d.diseaseType != Disease.EDiseaseType.NECROA;
        SetCustomWinGroup(b);
    }

    /// <summary>
    /// Disabling also runs SetCustomWinVars(false), which clears the icon and inputs before the
    /// lock parent hides.
    /// </summary>
    public void SetCustomWinGroup(bool active)
    {
        
        if (!active)
        {
            SetCustomWinVars(false, null);
        }
        victoryToggleManager.SetObjectState(customWinLockParent, active);
        victoryInfo.SetActive(!active);
        variableTable.Reposition();
    }

    /// <summary>
    /// Switching off resets the victory icon to the default and blanks every custom-win input
    /// through SetState("").
    /// </summary>
    private void SetCustomWinVars(bool b, string v = null)
    {
        victoryToggleManager.SetObjectState(victoryConditionItems, b);

		if(!b)
		{
			VictoryIconSelection.Selected = victoryDefaultIconTexture.name;
			VictoryIconSelection.preview.mainTexture = victoryDefaultIconTexture;

            for (int i = 0; i < customWinInputs.Length; i++)
            {
                customWinInputs[i].SetState("");
            }
		}
		if(gameObject.activeInHierarchy) // UPDATE, this coroutine was throwing errors when the active scenario details table was being toggled. Since its not currently active, the toggle callback will just need to deactivate the table and thats fine
		{
			StartCoroutine(this.RepositionTable());
		}
    }

	/// <summary>
	/// Clamps the infected share so the three together stay at or below 100. For example, with dead
	/// 30 and zombie 20, typing 80 becomes 50. The field is always rewritten, and a failed parse
	/// gives 0.
	/// </summary>
	private void SetNexusInfected()
	{
        int.TryParse(UIInput.current.value, out infectedPercent);

		if(infectedPercent > 100)
		{
			infectedPercent = 100 - (deadPercent + zombiePercent);
			UIInput.current.value = infectedPercent.ToString();
        }
		else if(infectedPercent > (100 - (deadPercent + zombiePercent)))
		{
            infectedPercent = 100 - (deadPercent + zombiePercent);
			UIInput.current.value = infectedPercent.ToString();
        }
		else
		{
            UIInput.current.value = infectedPercent.ToString();
        }

        // Converts all three current percentages, not just this one, into counts for the stored
        // nexus.
        PercentageToValue();
	}

    /// <summary>
    /// Same clamp as SetNexusInfected, applied to the dead share against infected and zombie.
    /// </summary>
    private void SetNexusDead()
    {
        int.TryParse(UIInput.current.value, out deadPercent);

		if(deadPercent > 100)
		{
			deadPercent = 100 - (infectedPercent + zombiePercent);
			UIInput.current.value = deadPercent.ToString();
        }
		else if(deadPercent > (100 - (infectedPercent + zombiePercent)))
		{
            deadPercent = 100 - (infectedPercent + zombiePercent);
            UIInput.current.value = deadPercent.ToString();
        }
		else
		{
            UIInput.current.value = deadPercent.ToString();
        }

        PercentageToValue();
    }

    /// <summary>
    /// Same clamp as SetNexusInfected, applied to the zombie share against dead and infected.
    /// </summary>
    private void SetNexusZombie()
    {
        int.TryParse(UIInput.current.value, out zombiePercent);

		if(zombiePercent > 100)
		{
			zombiePercent = 100 - (deadPercent + infectedPercent);
			UIInput.current.value = zombiePercent.ToString();
        }
		else if(zombiePercent > (100 - (deadPercent + infectedPercent)))
		{
            zombiePercent = 100 - (deadPercent + infectedPercent);
            UIInput.current.value = zombiePercent.ToString();
        }
		else
		{
            UIInput.current.value = zombiePercent.ToString();
        }

        PercentageToValue();
    }

	/// <summary>
	/// Finds the country whose id matches scenNexus, and does nothing if none does. Each count is
	/// the population divided by 100 in integer arithmetic, times the percent. For example,
	/// 1,234,567 and 10% give 12,345 times 10, which is 123,450.
	/// </summary>
	private void PercentageToValue()
	{
		int result = ScenarioCreatorAPI.Instance.Countries.FindIndex(delegate (Country g) {
			return g.id == ScenarioCreatorAPI.Instance.ScenarioData.scenNexus;
		});

		if(result == -1)
		{
			return;
		}

		Country c = ScenarioCreatorAPI.Instance.Countries[result];

        ScenarioCreatorAPI.Instance.ScenarioData.scenNexusPopDead = (c.originalPopulation / 100) * deadPercent;
        ScenarioCreatorAPI.Instance.ScenarioData.scenNexusPopInfected = (c.originalPopulation / 100) * infectedPercent;
        ScenarioCreatorAPI.Instance.ScenarioData.scenNexusPopZombie = (c.originalPopulation / 100) * zombiePercent;
	}

	/// <summary>
	/// Inverse of PercentageToValue, rounded to the nearest whole percent. For example, 250,000 of
	/// 1,000,000 gives 25. Returns 0 when no country matches the nexus.
	/// </summary>
	private int ValueToPercentage(long value)
	{

        int result = ScenarioCreatorAPI.Instance.Countries.FindIndex(delegate (Country g) {
            return g.id == ScenarioCreatorAPI.Instance.ScenarioData.scenNexus;
        });

        if (result == -1)
        {
            return 0;
        }

        Country c = ScenarioCreatorAPI.Instance.Countries[result];

        return (int)Mathf.RoundToInt((((float)value / (float)c.originalPopulation)) * 100);
    }

    private void SelectStartCountryByName(string cname = null)
    {
		Debug.Log("SEELCT START COUNTRY: " + cname);
        ScenarioCreatorAPI.Instance.ScenarioData.scenNexus = cname;
    }

    /// <summary>
    /// The dropdown's current Value is stored as scenNexus, which the percentage conversions match
    /// against Country.id.
    /// </summary>
    private void OnSelectStartCountry()
    {
        SelectStartCountryByName(UIDropdownPopupList.current.Value);
    }

    /// <summary>
    /// Updates the unlocked set only when the state actually changes, then always rewrites
    /// scenPlagueType as comma-joined enum names. Afterwards it re-checks the zombie fields and
    /// refreshes the sidebar's government sections.
    /// </summary>
    public void SetLockedDisease(Disease.EDiseaseType diseaseType, bool bDiseaseEnabled)
	{
		if(bDiseaseEnabled != unlockedDiseaseTypes.Contains(diseaseType))
		{
			if(bDiseaseEnabled)
			{
				this.unlockedDiseaseTypes.Add(diseaseType);
			}
			else
			{
				this.unlockedDiseaseTypes.Remove(diseaseType);
			}
		}

        string toSend = "";
		int count = 0;
		foreach(Disease.EDiseaseType d in unlockedDiseaseTypes)
		{
			toSend = toSend + ((count>0) ? "," : "") + d;
			count++;
		}
		Debug.Log("SETTING LOCKED DISEASE: " + toSend);
		ScenarioCreatorAPI.Instance.ScenarioData.scenPlagueType = toSend;
        CheckZombieFields();
        CSideBar.instance.SetGovernmentSections();
	}

	private void ClearIcon(GameObject go)
	{
		this.SetExportIconDefault();
	}

	/// <summary>
	/// Reacts only to a toggle turning on, and not during a custom upload. The icon name comes from
	/// the sprite on the toggle's "Scenario_Icon_Picture_ON" child.
	/// </summary>
	void SelectIcon()
	{
		if (!UIToggle.current.value)
		{
			return;
		}
		if(uploadingCustomIcon)
		{
			return;
		}

		string iconName = UIToggle.current.transform.Find("Scenario_Icon_Picture_ON").GetComponent<UISprite>().spriteName;
		this.SetExportIcon(iconName, GUIUtils.GetTextureFromAtlasSprite(this.m_iconAtlas, iconName));
	}

	/// <summary>
	/// Same rules as SelectIcon, but it writes the victory icon.
	/// </summary>
	void SelectVictoryIcon()
	{
		if (!UIToggle.current.value)
		{
			return;
		}
		if(uploadingCustomIcon)
		{
			return;
		}

        string iconName = UIToggle.current.transform.Find("Scenario_Icon_Picture_ON").GetComponent<UISprite>().spriteName;
        this.SetVictoryIcon(iconName, GUIUtils.GetTextureFromAtlasSprite(this.m_iconAtlas, iconName));
	}

    /// <summary>
    /// Sets the creator name from the Steam persona. A missing version is filled with the current
    /// version number. A missing creation date is set to today as "day.month.year" with a numeric
    /// month. The edited date is always restamped to today.
    /// </summary>
    private void SetUserInfo()
    {
        CreatorName.text = SteamFriends.GetPersonaName();
        VersionNumber.text = "Version " + ScenarioCreatorAPI.m_VersionNumber;

        if(ScenarioCreatorAPI.Instance.ScenarioData.scenVersion == null)
        {
            ScenarioCreatorAPI.Instance.ScenarioData.scenVersion = ScenarioCreatorAPI.m_VersionNumber.ToString();
        }
        else
        {
            VersionNumber.text = ScenarioCreatorAPI.Instance.ScenarioData.scenVersion;
        }

        if(ScenarioCreatorAPI.Instance.ScenarioData.scenCreatedDate == null)
        {
            CreationDay.text = DateTime.Today.Day.ToString();
            CreationMonth.text = CGameManager.instance.Months[DateTime.Today.Month];

            CreationYear.text = DateTime.Today.Year.ToString();

            ScenarioCreatorAPI.Instance.ScenarioData.scenCreatedDate = CreationDay.text + "." + DateTime.Today.Month + "." + CreationYear.text;
        }
        else
        {
            // Each part goes through int.Parse, which throws on non-numeric text; SetDateUserInfo
            // only turns the month number into its name.
            string[] splitString = ScenarioCreatorAPI.Instance.ScenarioData.scenCreatedDate.Split(new char[] { '.' });

            if(splitString.Length >= 3)
            {
                string date = SetDateUserInfo(int.Parse(splitString[0]), int.Parse(splitString[1]), int.Parse(splitString[2]));

                CreationDay.text = splitString[0];
                CreationMonth.text = date;
                CreationYear.text = splitString[2];
            }
        }



        ModifiedDay.text = DateTime.Today.Day.ToString();
        ModifiedMonth.text = CGameManager.instance.Months[DateTime.Today.Month];

        ModifiedYear.text = DateTime.Today.Year.ToString();

        ScenarioCreatorAPI.Instance.ScenarioData.scenEditedDate = ModifiedDay.text + "." + DateTime.Today.Month + "." + ModifiedYear.text;
    }

    /// <summary>
    /// Writes the day and year labels and selects the month in the dropdown by its English name.
    /// Returns that name, or null for a month outside 1 to 12.
    /// </summary>
    public string SetDate(int day, int month, int year)
    {
        startDayLabel.text = day.ToString();
        startYear.label.text = year.ToString();

        string monthString = "";
        switch(month)
        {
		    case 1:
			    monthString = "January";
			    break;
		    case 2:
                monthString = "February";
			    break;
		    case 3:
                monthString = "March";
			    break;
		    case 4:
                monthString = "April";
			    break;
		    case 5:
				monthString = "May";
			    break;
		    case 6:
				monthString = "June";
			    break;
		    case 7:
                monthString = "July";
			    break;
		    case 8:
                monthString = "August";
			    break;
		    case 9:
                monthString = "September";
			    break;
		    case 10:
                monthString = "October";
			    break;
		    case 11:
                monthString = "November";
			    break;
		    case 12:
                monthString = "December";
			    break;
		    default:
                Debug.Log("Invalid Month");
			    return null;
        }

        startMonthDropdown.SetByValue(monthString);

        return monthString;
    }

    /// <summary>
    /// Converts 1 to 12 to an English month name, or null otherwise. The day and year arguments are
    /// not read.
    /// </summary>
    public string SetDateUserInfo(int day, int month, int year)
    {
        string monthString = "";
        switch (month)
        {
            case 1:
                monthString = "January";
                break;
            case 2:
                monthString = "February";
                break;
            case 3:
                monthString = "March";
                break;
            case 4:
                monthString = "April";
                break;
            case 5:
                monthString = "May";
                break;
            case 6:
                monthString = "June";
                break;
            case 7:
                monthString = "July";
                break;
            case 8:
                monthString = "August";
                break;
            case 9:
                monthString = "September";
                break;
            case 10:
                monthString = "October";
                break;
            case 11:
                monthString = "November";
                break;
            case 12:
                monthString = "December";
                break;
            default:
                Debug.Log("Invalid Month");
                return null;
        }

        return monthString;
    }

    /// <summary>
    /// Validates the start-date widgets and stores the result as ticks. An unknown month label or
    /// an unparsable year stores -1. The year is clamped to 1..9000, and the day to 1..the month's
    /// length. For example, February in a leap year caps a typed 31 at 29.
    /// </summary>
    public void CheckDate()
    {
        // The month is read from the start-month button's label, so it must match the English
        // names SetMonths and SetDate use.
        string month = startMonth.GetComponentInChildren<UILabel>().text;

        int maxDaysInMonth;
        int monthNumber = 1;

        switch (month)
        {
            case "January":
                monthNumber = 1;
                break;
            case "February":
                monthNumber = 2;
                break;
            case "March":
                monthNumber = 3;
                break;
            case "April":
                monthNumber = 4;
                break;
            case "May":
                monthNumber = 5;
                break;
            case "June":
                monthNumber = 6;
                break;
            case "July":
                monthNumber = 7;
                break;
			case "August":
                monthNumber = 8;
                break;
            case "September":
                monthNumber = 9;
                break;
            case "October":
                monthNumber = 10;
                break;
            case "November":
                monthNumber = 11;
                break;
            case "December":
                monthNumber = 12;
                break;
            default:
				ScenarioCreatorAPI.Instance.ScenarioData.scenStartDate = -1;
                Debug.Log("Invalid Month");
				return;
        }

        int year;
        if (!int.TryParse(startYear.label.text, out year))
        {
            ScenarioCreatorAPI.Instance.ScenarioData.scenStartDate = -1;
            return;
        }

		if(year < 1)
		{
			year = 1;
			startYear.value = "1";
		}
		if(year > 9000)
		{
			year = 9000;
			startYear.value = "9000";
		}

        GameYear = year;

        if (month == "April" || month == "June" || month == "September" || month == "November")
        {
            maxDaysInMonth = 30;
        }
        else if (month == "February")
        {
            if (System.DateTime.IsLeapYear(GameYear))
            {
                maxDaysInMonth = 29;
            }
            else
            {
                maxDaysInMonth = 28;
            }
        }
        else
        {
            maxDaysInMonth = 31;
        }

        int day;
        // An unparsable day returns without storing, leaving the previous scenStartDate in place.
        if (!int.TryParse(startDayLabel.text, out day))
        {
			day = maxDaysInMonth;
			return;
        }
		else

		if(day < 1)
		{
			day = 1;
			startDay.value = "1";
        }
		else if(day > maxDaysInMonth)
		{
			day = maxDaysInMonth;
			startDay.value = maxDaysInMonth.ToString();
        }
		else
		{
			startDay.value = day.ToString();
		}

        // The label is synced to the clamped input value before the date is built.
        startDayLabel.text = startDay.value;

        DateTime startDate = new DateTime(GameYear, monthNumber, day);
        ScenarioCreatorAPI.Instance.ScenarioData.scenStartDate = startDate.Ticks;
    }

	/// <summary>
	/// Rebuilds the start-country dropdown with country names as display text and country ids as
	/// keys, with translation errors ignored on the list and its title.
	/// </summary>
	private void SetCountries()
    {
        startCountryList.Clear();
        startCountryList.ignoreAutoTranslateError = true;
        startCountryList.titleLabelTranslate.ignoreErrors = true;
        List<Country> countries = ScenarioCreatorAPI.Instance.Countries;
        List<string> keys = new List<string>();
        List<string> names = new List<string>();
        for (int i = 0; i < countries.Count; ++i)
        {
            Country country = countries[i];
            keys.Add(country.id);
            names.Add(country.name);

        }
        startCountryList.AddListElements("", names, keys);
    }

    /// <summary>
    /// Fills the month dropdown with the twelve English names that CheckDate and SetDate match on.
    /// </summary>
    private void SetMonths()
    {
        List<string> strings = new List<string> { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        monthsList.AddListElements(null, strings, null, false, true);
    }

	/// <summary>
	/// Opens a PNG picker and loads the chosen file at 184 by 184 ARGB32 into SetExportIcon.
	/// uploadingCustomIcon is held true while the selection is cleared, so SelectIcon returns early
	/// for any toggle change this triggers.
	/// </summary>
	void OnUploadIconClicked()
	{
		BlockerModal.Instance.Show();
		UniFileBrowser.use.SetFileExtensions(new string[] { ".png" });

		UniFileBrowser.use.SendWindowCloseMessage(() =>
		{
			BlockerModal.Instance.Hide();
		});
		UniFileBrowser.use.OpenFileWindow((string pathToFile) =>
		{
			BlockerModal.Instance.Hide();
			PNGLoader.instance.LocalLoadPNG(Path.GetFileName(pathToFile), Path.GetDirectoryName(pathToFile), SetExportIcon, 184, 184, TextureFormat.ARGB32);
		});
        uploadingCustomIcon = true;
        ScenarioIconSelection.Selected = null;
        uploadingCustomIcon = false;
	}

    /// <summary>
    /// Same flow as OnUploadIconClicked, with the loaded image going to SetVictoryIcon.
    /// </summary>
    void OnUploadVictoryIconClicked()
    {
        BlockerModal.Instance.Show();
        UniFileBrowser.use.SetFileExtensions(new string[] { ".png" });

        UniFileBrowser.use.SendWindowCloseMessage(() =>
        {
            BlockerModal.Instance.Hide();
        });
        UniFileBrowser.use.OpenFileWindow((string pathToFile) =>
        {
            BlockerModal.Instance.Hide();
            PNGLoader.instance.LocalLoadPNG(Path.GetFileName(pathToFile), Path.GetDirectoryName(pathToFile), SetVictoryIcon, 184, 184, TextureFormat.ARGB32);
        });
        uploadingCustomIcon = true;
        VictoryIconSelection.Selected = null;
        uploadingCustomIcon = false;
    }

    public void TriggerWorldTween() {
        bWorldTweenOpen = !bWorldTweenOpen;
    }

    public void TriggerDiseaseTween() {
        bDiseaseTweenOpen = !bDiseaseTweenOpen;
    }

	/// <summary>
	/// A null texture is ignored without a message. Otherwise, the previous victory icon is dropped
	/// from ExportData before the new one is shown, stored and registered.
	/// </summary>
	void SetVictoryIcon(string texName, Texture2D tex)
	{
        if (tex == null)
        {
            return;
        }

        TryRemoveExistingIcon(ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageImage);

		this.VictoryIconSelection.preview.mainTexture = tex;
		ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageImage = texName;
		ScenarioCreatorAPI.Instance.ExportData.AddUserUploadedIcon(texName, tex);
	}

	/// <summary>
	/// Drops the previous victory icon from ExportData and shows the default texture; an empty name
	/// in the record means no custom victory image.
	/// </summary>
	void SetVictoryIconDefault()
	{
        TryRemoveExistingIcon(ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageImage);

        this.VictoryIconSelection.preview.mainTexture = this.victoryDefaultIconTexture;
		ScenarioCreatorAPI.Instance.ScenarioData.scenEndMessageImage = "";
	}

	/// <summary>
	/// A null texture, for example a failed PNG load, shows an error and keeps the current icon.
	/// Otherwise, the old icon is removed before the new one is registered.
	/// </summary>
	void SetExportIcon(string texName, Texture2D tex)
	{
		if(tex == null)
		{
			ErrorModal.Instance.ForceShow("UI_Icon_Warning_Title", "UI_Custom_Scenario_Icon_Warning", "UI_OK");
			return;
		}
        TryRemoveExistingIcon(ScenarioCreatorAPI.Instance.ScenarioData.scenIcon);

        this.ScenarioIconSelection.preview.mainTexture = tex;
		ScenarioCreatorAPI.Instance.ScenarioData.scenIcon = texName;
		ScenarioCreatorAPI.Instance.ExportData.AddUserUploadedIcon(texName, tex);
	}

	/// <summary>
	/// Unlike the victory default, this registers the default texture under "scenario_DEFAULT" so
	/// the record always names an exported icon.
	/// </summary>
	void SetExportIconDefault()
	{
        TryRemoveExistingIcon(ScenarioCreatorAPI.Instance.ScenarioData.scenIcon);

        this.ScenarioIconSelection.preview.mainTexture = this.defaultIconTexture;
		ScenarioCreatorAPI.Instance.ScenarioData.scenIcon = "scenario_DEFAULT";
		ScenarioCreatorAPI.Instance.ExportData.AddUserUploadedIcon("scenario_DEFAULT", this.defaultIconTexture);
	}

	/// <summary>
	/// Removes the icon from ExportData only if it was registered there.
	/// </summary>
	void TryRemoveExistingIcon(string prevIcon)
	{
        if (ScenarioCreatorAPI.Instance.ExportData.HasUserDefinedIcon(prevIcon))
        {
            ScenarioCreatorAPI.Instance.ExportData.RemoveUserUploadedIcon(prevIcon);
        }
    }

	/// <summary>
	/// Destroys the object two levels above the clicked button.
	/// </summary>
	private void DestoryMessageBox()
	{
		UIButton uiButton = UIButton.current;
		Destroy(uiButton.transform.parent.parent.gameObject);
	}



    static bool IsValidEmail(string email)
    {
        return Regex.IsMatch(email,
               @"\A[A-Za-z0-9]+([-._][A-Za-z0-9]+)*@([A-Za-z0-9]+(-[A-Za-z0-9]+)*\.)+[A-Za-z]{2,4}\z")
               && Regex.IsMatch(email, @"^(?=.{1,64}@.{4,64}$)(?=.{6,100}$).*");

    }
}
