/*
 * Drives a scenario-creator screen for editing the technology hex grid of the currently selected
 * disease. Choosing a hex in the TechTree goes through SetTechInfo, which loads that hex's
 * Technology into m_currentTech and fills the sidebar. Edits to requirements, background, start
 * point and icons then write straight back into that Technology and redraw selectedHex. Initialise
 * builds variableSetters and registers the context menus, and AddEventDelegates depends on that
 * setter list. Icons come either from the shared atlas or from PNG files loaded by a coroutine and
 * stored in the scenario export data, and right-click actions work on contextHex instead of the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class TechManagementScreen : BaseDiseaseScreen
{
	/// <summary>
	/// Callback signature getIcon uses to hand over a texture that passed the size and format
	/// check, together with the bare file name taken from its path.
	/// </summary>
	protected delegate void WriteIconToScenarioData(Texture2D icon, string fileName);

	#region Initialise
	public IconSelection BaseIconSelection;
	public IconSelection OverlayIconSelection;
	public IconSelection NumericalIconSelection;
	/// <summary>
	/// Preview sprite shown for the numeric overlay; it is hidden whenever the technology has no
	/// number or has "tech_0".
	/// </summary>
	public UISprite m_numericIconPreview;  // this is the icon's preview image - not the checkbox.
	public UIAtlas iconAtlas;
	
	public UIInput TechGrid;
	
	public UIButton AddTechHexButton;
	public UIButton RemoveTechHexButton;
	public GameObject sidebarDefaultTechContainer;
	public UIButton clearButton;
	public UIButton defaultButton;
	
	public StringSetter techName;
	public StringSetter techDescription;
	public IntSetter techCost;
	
	public GameObject AbilitiesVariables;
	public GameObject noTraitSelectedObject;
	public UIScrollView containerScrollView;
	/// <summary>
	/// Hex whose technology the sidebar currently edits; add, remove and icon handlers all act on
	/// it and assume it is set.
	/// </summary>
	public TechHex selectedHex;
	/// <summary>
	/// Indexed by UpdateTechBackgroundFromData in hex-type order: GENERAL, NECROA, NEURAX, YELLOW,
	/// GREEN, VAMP, VAMP_WHITE.
	/// </summary>
	public List<HexBackgroundHelper> techBackgrounds;

	public GameObject cantDevolveObject;
	public GameObject preloadObject;
	public GameObject startingPointObject;
	public List<UIToggle> TechToggles;
		
    /// <summary>
    /// The three alternative (OR) and three required (AND) prerequisite dropdowns; a dropdown's
    /// position in its list is the slot index into requiredTechOR or requiredTechAND.
    /// </summary>
    public List<UIDropdownPopupList> orRequirements;
    public List<UIDropdownPopupList> andRequirements;
    public List<UIButton> techRemoveButtons = new List<UIButton>();
    public List<UIButton> aaRemoveButtons = new List<UIButton>();


    public UIScrollBar scrollBar;

    public TabMenu contextAddMenu;
    public TabMenu contextDeleteMenu;

    public UIDropdownPopupList contextDefaultTechList;
    public UIDropdownPopupList sidebarDefaultTechList;

    public BoolSetter techCantDevolve;

    public GameObject techDevolveCostObject;

    
    protected float alpha = 1f;
	
	/// <summary>
	/// Technology shown in the sidebar, taken from selectedHex.tech in SetTechInfo; null means the
	/// selected hex is empty.
	/// </summary>
	protected Technology m_currentTech;

    protected int index;
	
	/// <summary>
	/// Raised only while an uploader clears its selection, so icon callbacks fired during that
	/// reset return early and do not overwrite the technology's graphic.
	/// </summary>
	bool uploadingCustomIcon = false;
	
	List<Technology> Abilities; 
    
    public GameObject startTechTrueObject;
    public GameObject startTechFalseObject;

    public TechTree techTree;

    /// <summary>
    /// Hex the right-click menu was opened on; CloseContextMenu resets it to null.
    /// </summary>
    public TechHex contextHex;

    public List<DiseaseObject> diseaseObjects;

    public UILabel TechSelectedName;

	protected char pathChar = '/';
			
	//=================================================
	// Initialize the state of the screen
	// Should be called after content is loaded
	//=================================================
	public override void Initialise()
	{
		// The base setup runs first; after it, icon pickers are wired, and the numeric picker gets
		// no uploader because numbers can only come from the atlas.
		base.Initialise ();
		
		BaseIconSelection.Initialise (new EventDelegate.Callback (OnBaseIconSelected), new EventDelegate.Callback (BaseIconUploader), new EventDelegate.Callback (BaseIconRemover));
		OverlayIconSelection.Initialise (new EventDelegate.Callback(OnOverlayIconSelected), new EventDelegate.Callback(OverlayIconUploader), new EventDelegate.Callback(OverlayIconRemover));
		NumericalIconSelection.Initialise(new EventDelegate.Callback(OnNumeralIconSelected), null, new EventDelegate.Callback(NumeralIconRemover));

		variableSetters = new List<VariableSetter>();
		// Takes only the first VariableSetter under each row of the variable table. Inactive rows
		// are searched too, so the list covers every row, whether or not it is currently shown.
		for (int i = 0; i < variableTable.transform.childCount; i++)
		{
			var child = variableTable.transform.GetChild(i).gameObject;
			var setters = child.GetComponentsInChildren<VariableSetter>(true);
			if (setters.Length > 0)
			{
				variableSetters.Add(setters[0]);
			}
		}

        if (contextDefaultTechList)
        {
            contextDefaultTechList.onShow.AddListener(PopulateTechList);
        }
        if (sidebarDefaultTechList)
        {
            sidebarDefaultTechList.onShow.AddListener(PopulateTechList);
        }
        // The sidebar list shows the chosen element, not a fixed title, so its title labels are
        // detached.
        sidebarDefaultTechList.titleLabel = null;
        sidebarDefaultTechList.titleLabelTranslate = null;

        techTree = GetComponent<TechTree>();

        // Menu ids come from this GameObject's name, so each screen instance registers its own
        // pair with TabManager.
        contextAddMenu.id = name + " CONTEXT ADD";
        TabManager.instance.RegisterTabMenu(contextAddMenu.id, contextAddMenu);
        contextDeleteMenu.id = name + " CONTEXT DELETE";
        TabManager.instance.RegisterTabMenu(contextDeleteMenu.id, contextDeleteMenu);


    }
	#endregion //Initialise

    /// <summary>
    /// Fills a default-tech dropdown with the disease's own technologies first, then any template
    /// from allTechs whose id is not already listed, so an id never appears twice.
    /// </summary>
    private void PopulateTechList(UIDropdownPopupList list)
    {
        list.Clear();
        foreach (Technology tech in GetCurrentlySelectedDisease().technologies)
        {
            Debug.Log("TECH: " + tech.name + " / " + tech.id);
            list.AddElement(tech.name, true, tech.id, true, false);
        }
        foreach (Technology tech in ScenarioCreatorAPI.Instance.allTechs.Values)
        {
            if (!list.ContainsValue(tech.id))
            {
                list.AddElement(tech.name, true, tech.id, true, false);
            }
        }
    }

	#region Enter
	public override void Enter()
	{
		base.Enter();
		
		// Hide the abilities and evolutions fields until we have data to populate them.
		AbilitiesVariables.SetActive( false );
		noTraitSelectedObject.SetActive( true );

        techTree.ClearSelection();

        // The grid is rebuilt from the disease data each time the screen is entered, so hexes
        // always match the current disease.
        techTree.ClearHexes();
        techTree.SetHexes(GetCurrentlySelectedDisease());

        // The add, default-tech and remove controls stay hidden until a hex is chosen; SetTechInfo
        // then shows the ones that fit.
        NGUITools.SetActive(AddTechHexButton.gameObject, false);
        NGUITools.SetActive(sidebarDefaultTechContainer.gameObject, false);
        NGUITools.SetActive(RemoveTechHexButton.gameObject, false);

		containerScrollView.UpdateScrollbars();
        scrollBar.value = 0f;

        contextHex = null;

        HashSet<Disease.EDiseaseType> types = ScenarioCreatorAPI.Instance.ScenarioData.GetDiseaseTypes();

        foreach(DiseaseObject o in diseaseObjects)
        {
            // An object marked allTypes is always shown; any other is shown only when it supports
            // at least one disease type in the scenario.
            o.IsActive = o.allTypes || o.HasTypes(types);
        }

        variableTable.Reposition();
	}
	#endregion //Enter

    #region Exit

    public override void Exit()
    {
        TechSelectedName.text = string.Empty;
        base.Exit();
    }

    #endregion
    /// <summary>
    /// Sets the initial values for the editable variable fields on this screen
    /// </summary>
    /// <param name="from"></param>
    private void InitialiseBindings(Disease from)
	{
		foreach (var setter in variableSetters)
		{
			if (setter.gameObject.activeSelf)
			{
				setter.Initialise(from);
			}
		}
	}

    /// <summary>
    /// Hides every variable-table row whose name contains "BodyScan" if the scenario includes any
    /// of the four listed disease types, and shows those rows otherwise; the table is then flagged
    /// to re-lay-out.
    /// </summary>
    void UpdateBodyScanState()
    {
        bool enabled = true;

        foreach(Disease.EDiseaseType d in ScenarioCreatorAPI.Instance.ScenarioData.GetDiseaseTypes())
        {
            if (d == Disease.EDiseaseType.NECROA || d == Disease.EDiseaseType.SIMIAN_FLU || d == Disease.EDiseaseType.NEURAX || d == Disease.EDiseaseType.VAMPIRE)
            {
                enabled = false;
                break;
            }
        }

        for (int i = 0; i < variableTable.transform.childCount; i++)
        {
            Transform child = variableTable.transform.GetChild(i);

            if(child.name.Contains("BodyScan"))
            {
                child.gameObject.SetActive(enabled);
            }
        }

        variableTable.repositionNow = true;
    }

    private void Update()
    {
    }
	
	//=================================================
	// Adds listener callbacks
	// Should be called after loading content
	//=================================================
	protected override void AddEventDelegates()
	{
		base.AddEventDelegates ();
		
		EventDelegate.Add (TechGrid.onSubmit, OnTechGridIndexSubmitted);
		EventDelegate.Add (AddTechHexButton.onClick, OnAddTechHexClicked);
		EventDelegate.Add(RemoveTechHexButton.onClick, OnRemoveTechHexClicked);
		EventDelegate.Add(clearButton.onClick, OnClearClicked);
		EventDelegate.Add(defaultButton.onClick, OnDefaultClicked);

        EventDelegate.Add(contextDefaultTechList.onSelect, OnContextAddDefaultTechChosen);
        EventDelegate.Add(sidebarDefaultTechList.onSelect, OnAddDefaultTechChosen);

        // The devolve toggle uses a plain callback field, not an EventDelegate list, so it is
        // assigned here and set back to null on removal.
        techCantDevolve.onToggle = ToggleCantDevolve;

		BaseIconSelection.AddDelegates();
		OverlayIconSelection.AddDelegates();
		NumericalIconSelection.AddDelegates();
		
		foreach(HexBackgroundHelper item in techBackgrounds)
		{
			item.AddCallbacks(OnTechBackgroundChanged);
		}
		
		foreach (var toggle in TechToggles)
		{
			EventDelegate.Add(toggle.onChange, OnTechTogglesChanged);
		}
		
		foreach (var button in techRemoveButtons)
		{
			EventDelegate.Add(button.onClick, OnRequirementRemovedClicked);
		}
		
		foreach(UIDropdownPopupList dropdown in andRequirements)
		{
			EventDelegate.Add(dropdown.onSelect, OnAndRequirementSelected);
		}
		
		foreach(UIDropdownPopupList dropdown in orRequirements)
		{
			EventDelegate.Add(dropdown.onSelect, OnOrRequirementSelected);
		}

		// Only setters on active rows get callbacks, matching the rows that
		// InitialiseLabelBindings fills in.
		foreach (var setter in variableSetters)
		{
			if (setter.gameObject.activeSelf)
			{
				setter.AddCallbacks();
			}
		}
		
		foreach (var button in aaRemoveButtons)
		{
			EventDelegate.Add(button.onClick, ResetAADropdown);
		}
	}
	
	//=================================================
	// Removes listener callbacks
	// Should be called after loading content
	//=================================================
	protected override void RemoveEventDelegates()
	{
		base.RemoveEventDelegates ();
		
		EventDelegate.Remove (TechGrid.onSubmit, OnTechGridIndexSubmitted);
		EventDelegate.Remove (AddTechHexButton.onClick, OnAddTechHexClicked);
		EventDelegate.Remove(RemoveTechHexButton.onClick, OnRemoveTechHexClicked);
		EventDelegate.Remove(clearButton.onClick, techTree.ClearHexes);
		EventDelegate.Remove(defaultButton.onClick, OnDefaultClicked);

        EventDelegate.Remove(contextDefaultTechList.onSelect, OnContextAddDefaultTechChosen);
        EventDelegate.Remove(sidebarDefaultTechList.onSelect, OnAddDefaultTechChosen);

        techCantDevolve.onToggle = null;

		BaseIconSelection.RemoveDelegates();
		OverlayIconSelection.RemoveDelegates();
		NumericalIconSelection.RemoveDelegates();
		
		foreach(HexBackgroundHelper item in techBackgrounds)
		{
			item.RemoveCallbacks();
		}
		
		foreach (var toggle in TechToggles)
		{
			EventDelegate.Remove(toggle.onChange, OnTechTogglesChanged);
		}
		
		foreach (var button in techRemoveButtons)
		{
			EventDelegate.Remove(button.onClick, OnRequirementRemovedClicked);
		}
		
		foreach(UIDropdownPopupList dropdown in andRequirements)
		{
			EventDelegate.Remove(dropdown.onSelect, OnAndRequirementSelected);
		}
		
		foreach(UIDropdownPopupList dropdown in orRequirements)
		{
			EventDelegate.Remove(dropdown.onSelect, OnOrRequirementSelected);
		}

		// Removal covers every setter, active or not.
		foreach (var setter in variableSetters)
		{
			setter.RemoveCallbacks();
		}
		
		foreach (var button in aaRemoveButtons)
		{
			EventDelegate.Remove(button.onClick, ResetAADropdown);
		}
	}

    protected override void UpdateUIFromLoadedDisease(Disease selected)
    {
    }

	/// <summary>
	/// Writes the chosen technology id into the OR slot matching the changed dropdown. The list is
	/// first padded with localised "UI_None" entries so that slot exists. The list is then
	/// re-encoded, compacted and shown again.
	/// </summary>
	protected void OnOrRequirementSelected()
	{
		if(UIDropdownPopupList.current)
		{
            string id = FindTechID(UIDropdownPopupList.current.Value);
			
			// Slot index is the dropdown's position in orRequirements, for example 1 for the
			// second alternative dropdown.
			int techIndex = orRequirements.IndexOf(UIDropdownPopupList.current.List);

			if(techIndex < orRequirements.Count)
			{
				while(m_currentTech.requiredTechOR.Count <= techIndex)
				{
					m_currentTech.requiredTechOR.Add(CLocalisationManager.GetText("UI_None"));
				}
			}

			m_currentTech.requiredTechOR[techIndex] = id;

            m_currentTech.techRequirementOr = RequiredTechArrayToString(m_currentTech.requiredTechOR);

            Debug.Log("REQUIREMENTS: " + m_currentTech.techRequirementOr);

			sortList(m_currentTech.requiredTechOR);
			UpdateRequirementsFromData(m_currentTech);
		}
	}

	/// <summary>
	/// Same flow as the OR handler, applied to the AND slots, and it also re-runs the
	/// row-visibility coroutine for the AND dropdowns.
	/// </summary>
	protected void OnAndRequirementSelected()
	{
		if(UIDropdownPopupList.current)
		{
            string id = FindTechID(UIDropdownPopupList.current.Value);
			
			int techIndex = andRequirements.IndexOf(UIDropdownPopupList.current.List);
			
			if(techIndex < andRequirements.Count)
			{
				while(m_currentTech.requiredTechAND.Count <= techIndex)
				{
					m_currentTech.requiredTechAND.Add(CLocalisationManager.GetText("UI_None"));
				}
			}
			m_currentTech.requiredTechAND[techIndex] = id;


			m_currentTech.techRequirementAnd = RequiredTechArrayToString(m_currentTech.requiredTechAND);
			
			sortList(m_currentTech.requiredTechAND);
			UpdateRequirementsFromData(m_currentTech);
			
			StartCoroutine(SetRequirementObjects(andRequirements));
		}
	}

    protected void OnTechBackgroundChanged(Technology.EHexType hexType)
    {
        m_currentTech.techHexType = hexType;
        selectedHex.UpdateBackground();
    }

    /// <summary>
    /// Shows the devolve-cost row only when the current technology can devolve, then re-lays-out
    /// the table.
    /// </summary>
    protected void ToggleCantDevolve(bool b)
    {
        techDevolveCostObject.SetActive(!m_currentTech.cantDevolve);
        variableTable.Reposition();
    }

	protected void OnTechTogglesChanged()
	{
		// Toggles in a group also report being switched off; only the toggle turning on is
		// handled, so each choice is processed once.
		if (!UIToggle.current.value)
		{
			return;
		}
		
		string parentName = UIToggle.current.transform.parent.parent.name;
		
		// Only the starting-point Yes/No pair is handled: Yes sets startPoint to 1, any other
		// toggle in that row sets it to 0.
		if (parentName == "04_Tech_Select_Starting")
		{
			if (UIToggle.current.name == "Toggle_Yes")
			{
				m_currentTech.startPoint =  1;
				variableTable.repositionNow = true;
				return;
			}
			else
			{
				m_currentTech.startPoint = 0;
				startTechFalseObject.GetComponent<UITable>().repositionNow = true;
				variableTable.repositionNow = true;
			}
		}
	}
	
	/// <summary>
	/// Called when a RequirementRemove button is clicked
	/// </summary>
	/// <param name="">This method uses the UIButton.current to determine which button was clicked</param>
	protected void OnRequirementRemovedClicked()
	{
		int item = -1;
		
		// The clicked button's grandparent row name tells which slot to clear. Names 53–55 map to
		// AND slots 0–2, and names 57–59 map to OR slots 0–2.
		string name = UIButton.current.transform.parent.parent.name;

		if (name == "53_Primary_Tech_Requirement")
		{
			item = 0;
		}
		else if (name == "54_Secondary_Tech_Requirement")
		{
			item = 1;
		}
		else if (name == "55_Tertiary_Tech_Requirement")
		{
			item = 2;
		}
		if (item != -1)
		{
			// The slot is emptied instead of removed, then sortList pushes the gap to the end so
			// filled requirements stay at the front.
			m_currentTech.requiredTechAND[item] = string.Empty;
			m_currentTech.techRequirementAnd = RequiredTechArrayToString(m_currentTech.requiredTechAND);
			sortList(m_currentTech.requiredTechAND);
			UpdateRequirementsFromData(m_currentTech);
			
			StartCoroutine(SetRequirementObjects(andRequirements));
			
			return;
		}
		
		if (name == "57_Primary_Alternative_Tech_Requirement")
		{
			item = 0;
		}
		else if (name == "58_Secondary_Alternative_Tech_Requirement")
		{
			item = 1;
		}
		else if (name == "59_Tertiary_Alternative_Tech_Requirement")
		{
			item = 2;
		}
		if (item != -1)
		{
			m_currentTech.requiredTechOR[item] = string.Empty;
			m_currentTech.techRequirementOr = RequiredTechArrayToString(m_currentTech.requiredTechOR);
			sortList(m_currentTech.requiredTechOR);
			UpdateRequirementsFromData(m_currentTech);
			return;
		}
	}
	
	/// <summary>
	/// Moves empty or null requirement entries towards the end of the list while keeping its
	/// length. For each empty index recorded in the first pass, it removes that element and appends
	/// an empty string. For example, ["", "a", "b"] becomes ["a", "b", ""].
	/// </summary>
	protected void sortList(List<string> requirementList)
	{
		//Let's move the none's to the back end.
		List<int> itemsToChange = new List<int>();
		int itemIndex = 0;
		foreach (string requirement in requirementList)
		{
			if (requirement == string.Empty || requirement == null)
			{
				itemsToChange.Add(itemIndex);
			}
			++itemIndex;
		}
		
		for (int index = 0; index < itemsToChange.Count; ++index)
		{
			requirementList.RemoveAt(itemsToChange[index]);
			requirementList.Add(string.Empty);
		}
	}
	
	/// <summary>
	/// Shows prerequisite rows one by one. If the first dropdown shows "UI_None", the second and
	/// third rows are hidden. If only the second shows "UI_None", the second row is shown and the
	/// third is hidden. Otherwise all three are shown.
	/// </summary>
	protected IEnumerator SetRequirementObjects(List<UIDropdownPopupList> currentRequirementLists)
	{
		// wait until the update has finished because we apparently need a full frame 
		// to perform the resize.....
		yield return new WaitForFixedUpdate();
		
		// Runs after a fixed-update wait so the dropdown title labels already hold the values
		// UpdateRequirementsFromData just set.
		if (currentRequirementLists[0].titleLabel.text == CLocalisationManager.GetText("UI_None"))
		{
			currentRequirementLists[1].transform.parent.gameObject.SetActive(false);
			currentRequirementLists[2].transform.parent.gameObject.SetActive(false);
		}
		else if (currentRequirementLists[1].titleLabel.text == CLocalisationManager.GetText("UI_None"))
		{
			currentRequirementLists[1].transform.parent.gameObject.SetActive(true);
			currentRequirementLists[2].transform.parent.gameObject.SetActive(false);
		}
		else
		{
			currentRequirementLists[1].transform.parent.gameObject.SetActive(true);
			currentRequirementLists[2].transform.parent.gameObject.SetActive(true);
		}
		
		startTechFalseObject.GetComponent<UITable>().repositionNow = true;
		variableTable.repositionNow = true;
	}
	
	protected void ResetAADropdown()
	{
		// Resets the StringListSetter on the clicked button's grandparent row to the value "0".
		UIButton.current.transform.parent.parent.GetComponent<StringListSetter>().list.SetByValue("0");
	}

	#region OnIconSelect
	protected void OnBaseIconSelected()
	{
		if(uploadingCustomIcon)
			return;
			
		if(!UIToggle.current.value)
			return;

		// The chosen name is the sprite on the toggle's "Tech_Icon_ON" child, and the same name is
		// used to look up the atlas texture.
		string selection = UIToggle.current.transform.Find("Tech_Icon_ON").GetComponent<UISprite>().spriteName;
		
		// The previous graphic is removed from the user-uploaded icons first, so replacing an
		// uploaded icon with an atlas one does not leave it in the export data.
		TryRemoveExistingIcon(m_currentTech.baseGraphic);

		m_currentTech.baseGraphic = selection;

		UITexture hexIcon = selectedHex.icon;
        // Atlas icons are passed with store false because they are not uploaded files and are not
        // added to the export data.
        SetExportIcon(
			BaseIconSelection, 
			hexIcon, 
			selection,
			GUIUtils.GetTextureFromAtlasSprite(iconAtlas, selection),
			false);

		// Re-submitting the grid field re-applies the hex position after the icon change.
		OnTechGridIndexSubmitted();
	}
	
	protected void OnOverlayIconSelected()
	{
		if(uploadingCustomIcon)
			return;
			
		if(!UIToggle.current.value)
			return;

		string selection = UIToggle.current.transform.Find("Overlay_Icon_Picture_ON").GetComponent<UISprite>().spriteName;

		TryRemoveExistingIcon(m_currentTech.graphicOverlay);

		m_currentTech.graphicOverlay = selection;
		OverlayIconSelection.Selected = selection;

		UITexture hexIcon = selectedHex.overlay;
        SetExportIcon(
			OverlayIconSelection, 
			hexIcon, 
			selection,
			GUIUtils.GetTextureFromAtlasSprite(iconAtlas, selection),
			false);

		OnTechGridIndexSubmitted();
	}
	
	protected void OnNumeralIconSelected()
	{
		if(!UIToggle.current.value)
			return;

		string selection = UIToggle.current.transform.Find("Overlay_Icon_Picture_OFF").GetComponent<UISprite>().spriteName;

		int selectionValue;
		// The last two characters of the sprite name give the number; for example, a name ending
		// "_07" parses to 7 and becomes overlay "tech_7". A name whose ending does not parse is
		// logged and ignored.
		if(int.TryParse(selection.Substring(selection.Length-2), out selectionValue) == false)
		{
			Debug.Log("Tech Icon - Int parse fail");
			return;
		}

		string techOverlay = "tech_" + selectionValue.ToString();

		// The number is written through the disease's technology looked up by id, not through
		// m_currentTech.
		ScenarioCreatorAPI.Instance.CurrentDisease.GetTechnology( m_currentTech.id ).techOverlay = techOverlay;		
		selectedHex.number.spriteName = techOverlay;
		m_numericIconPreview.spriteName = selection;
		m_numericIconPreview.gameObject.SetActive(true);
        selectedHex.number.gameObject.SetActive(true);
		NumericalIconSelection.Removable = true;
		
		OnTechGridIndexSubmitted();
	}
	#endregion

	#region Uploaders
	protected void BaseIconUploader()
	{
        // The blocker stays up while the file window is open and is hidden whether the window
        // closes or a file is picked.
        BlockerModal.Instance.Show ();
        UniFileBrowser.use.SetFileExtensions(new string[] { ".png" });
		UniFileBrowser.use.SendWindowCloseMessage(() => {
			BlockerModal.Instance.Hide ();
		}); 
		// Loading runs as a coroutine after a file is picked; OnBaseIconUploaded receives the
		// result only if the image passes the size and format check.
		UniFileBrowser.use.OpenFileWindow((pathToFile) => {
			BlockerModal.Instance.Hide ();
			StartCoroutine(getIcon(pathToFile, BaseIconSelection, OnBaseIconUploaded));
		});

		// This runs right after the window opens, not after a file is picked. The flag only covers
		// clearing the current selection, so it is already false when the upload callback runs
		// later.
		uploadingCustomIcon = true;
		BaseIconSelection.Selected = null;
		uploadingCustomIcon = false;
	}

	protected void OverlayIconUploader()
	{
        BlockerModal.Instance.Show();
        UniFileBrowser.use.SetFileExtensions(new string[] { ".png" });
		UniFileBrowser.use.SendWindowCloseMessage(() => {
            BlockerModal.Instance.Hide ();
		}); 
		UniFileBrowser.use.OpenFileWindow((pathToFile) => {
			BlockerModal.Instance.Hide ();
			StartCoroutine(getIcon(pathToFile, OverlayIconSelection, OnOverlayIconUploaded));
		});

		uploadingCustomIcon = true;
		OverlayIconSelection.Selected = null;
		uploadingCustomIcon = false;
	}

	IEnumerator getIcon(
		string filePath, 
		IconSelection selection, 
		WriteIconToScenarioData onComplete, 
		int maxWidth = 78, 
		int maxHeight = 78, 
		TextureFormat format = TextureFormat.ARGB32)
	{
		WWW newTexture = new WWW("file:///" + filePath);
		yield return newTexture;
		
		if(newTexture.texture != null)
		{
			// The file name is whatever follows the last platform separator or the last backslash.
			// For example, "C:\icons\virus.png" gives "virus.png", and a path with no separator
			// gives the whole string.
			char pathChar = '/';
			pathChar = '\\';

			// Get the filename only from the path (after this system's separator or Windows')
			int last = filePath.LastIndexOfAny(new[] { System.IO.Path.DirectorySeparatorChar, pathChar });
			string fileName = filePath.Substring(last + 1, filePath.Length - last - 1);

			// Images wider or taller than the limit (78 by 78 by default) or not in the requested
			// format are rejected with an error modal, and no callback runs; smaller images are
			// accepted.
			if(newTexture.texture.width > maxWidth || 
				newTexture.texture.height > maxHeight || 
				newTexture.texture.format != format)
			{
				Debug.Log("Error loading Image - Not correct format (78x78 ARGB32)");
				ErrorModal.Instance.ForceShow("UI_Icon_Warning_Title", "UI_Icon_Warning_Text_Disease", "UI_OK");
			}
			else
			{
				onComplete(newTexture.texture, fileName);
				selection.preview.mainTexture = newTexture.texture;
			}
		}

		// The WWW object is disposed on every path, including when no texture was returned.
		newTexture.Dispose();
	}
	
	/// <summary>
	/// Stores an uploaded PNG as the base graphic under its file name. With the default store
	/// argument, SetExportIcon also adds the texture to the export data's uploaded icons.
	/// </summary>
	protected void OnBaseIconUploaded (Texture2D icon, string fileName)
	{
		if(uploadingCustomIcon)
			return;
		TryRemoveExistingIcon(m_currentTech.baseGraphic);

		m_currentTech.baseGraphic = fileName;

		UITexture hexIcon = selectedHex.icon;
		SetExportIcon(BaseIconSelection, hexIcon, fileName, icon);
		OnTechGridIndexSubmitted();
	}
	
	protected void OnOverlayIconUploaded (Texture2D icon, string fileName)
	{
		if(uploadingCustomIcon)
			return;
			
		TryRemoveExistingIcon(m_currentTech.graphicOverlay);

		m_currentTech.graphicOverlay = fileName;

		UITexture hexIcon = selectedHex.overlay;
		OverlayIconSelection.Selected = fileName;
		SetExportIcon(OverlayIconSelection, hexIcon, fileName, icon);
		OnTechGridIndexSubmitted();
	}
	#endregion Uploaders
	
	/// <summary>
	/// Removes the named icon from the export data's user-uploaded icons; handlers call it before a
	/// graphic is replaced or cleared.
	/// </summary>
	private static void TryRemoveExistingIcon( string prevIcon )
	{
		ScenarioCreatorAPI.Instance.ExportData.RemoveUserUploadedIcon( prevIcon );
	}
	#region Add/Remove Tech
	/// <summary>
	/// Creates a placeholder technology on the selected (empty) hex. It gets a fresh GUID id, empty
	/// prerequisite lists, and the hex's grid type and position, so it lands where it was
	/// requested.
	/// </summary>
	public void OnAddTechHexClicked()
    {
        Technology tech = new Technology();
        tech.name = CLocalisationManager.GetText("UI_Disease_Tech_Default_Name");
        tech.description = "Lorem ipsum dolor sit amet...";
        tech.techHexType = Technology.EHexType.GENERAL;
        tech.id = System.Guid.NewGuid().ToString();

        tech.requiredTechAND = new List<string>();
        tech.requiredTechOR = new List<string>();

        TechHex hex = selectedHex;

        tech.gridType = hex.techScreen.technologyType;
        tech.gridPosition = hex.gridID;

        GetCurrentlySelectedDisease().technologies.Add(tech);

        selectedHex.tech = tech;

        // SetTechInfo runs after the hex receives the technology, so the sidebar switches from the
        // empty-hex view to the editor.
        SetTechInfo(selectedHex);

        selectedHex.UpdateBackground();
    }

    /// <summary>
    /// Looks up the chosen id among the disease's own technologies first and falls back to a
    /// template. If a technology is found, the right-clicked hex becomes the selection before the
    /// copy is placed. The menu closes either way.
    /// </summary>
    public void OnContextAddDefaultTechChosen()
    {
        string id = UIDropdownPopupList.current.Value;
        Technology tech = GetCurrentlySelectedDisease().technologies.Find(t => t.id == id);

        if (tech == null)
        {
            tech = ScenarioCreatorAPI.Instance.GetTemplateTech(id);
        }

        if (tech != null)
        {
            if (selectedHex)
            {
                selectedHex.SetSelected(false);
            }

            SelectHex(contextHex);
            contextHex.SetSelected(true);

            AddDefaultTech(tech);
        }

        CloseContextMenu();
    }

    public void OnAddDefaultTechChosen()
    {
        string id = UIDropdownPopupList.current.Value;
        Technology tech = GetCurrentlySelectedDisease().technologies.Find(t => t.id == id);

        if (tech == null)
        {
            tech = ScenarioCreatorAPI.Instance.GetTemplateTech(id);
        }

        if (tech != null)
        {
            AddDefaultTech(tech);
        }
    }

	/// <summary>
	/// Places a copy of the given technology on selectedHex. The copy gets a new GUID and empty
	/// prerequisite lists, so it never shares an id with its source and does not carry over its
	/// requirements.
	/// </summary>
	private void AddDefaultTech(Technology tech)
	{
		Technology abil = tech.Clone();

        TechHex hex;

        // An overlay already named "tech_N" is treated as a number and moved to techOverlay.
        // Otherwise a numeric suffix on the source id gives the number, for example an id ending
        // "_10" gives "tech_10", and an id ending "_3" gives "tech_3".
        if (!string.IsNullOrEmpty(abil.graphicOverlay) && abil.graphicOverlay.StartsWith("tech_"))
        {
            abil.techOverlay = abil.graphicOverlay;
            abil.graphicOverlay = "";
	    }
        else
        {
            for(int i = 1; i <= 10; i++)
            {
                if(tech.id.EndsWith("_" + i))
                {
                    abil.techOverlay = "tech_" + i;
                    break;
                }
            }
        }

        abil.requiredTechAND = new List<string>();
		abil.requiredTechOR = new List<string>();

		abil.id = System.Guid.NewGuid().ToString();

		hex = selectedHex;

        abil.gridType = hex.techScreen.technologyType;
        abil.gridPosition = hex.gridID;

        GetCurrentlySelectedDisease().technologies.Add(abil);

        selectedHex.SetTech(null, abil, true, true);

        // m_currentTech is set before SetTechInfo, so that call does not treat this as a fresh
        // selection; the scroll bar is reset explicitly at the end instead.
        m_currentTech = abil;

		SetTechInfo(selectedHex);

        selectedHex.UpdateBackground();

		scrollBar.value = 0f;
    }

	/// <summary>
	/// Removes the selected technology from the disease, empties its hex and refreshes the sidebar,
	/// which then shows the empty-hex controls.
	/// </summary>
	public void OnRemoveTechHexClicked()
    {
        GetCurrentlySelectedDisease().technologies.Remove(m_currentTech);

        selectedHex.Clear();
        SetTechInfo(selectedHex);
    }

    public void ContextRemoveTech()
    {
        if (contextHex != null)
        {
            if(contextHex.tech != null)
            {
                GetCurrentlySelectedDisease().technologies.Remove(contextHex.tech);
            }

            contextHex.Clear();

            // The sidebar is refreshed only when the removed hex is the one being edited.
            if(contextHex == selectedHex)
            {
                SetTechInfo(selectedHex);
            }

            CloseContextMenu();
        }
    }

    /// <summary>
    /// Moves the selection to the right-clicked hex, then reuses the normal add handler, which
    /// works on selectedHex.
    /// </summary>
    public void ContextAddEmptyTech()
    {
        if (contextHex != null)
        {
            if (selectedHex)
            {
                selectedHex.SetSelected(false);
            }

            SelectHex(contextHex);
            contextHex.SetSelected(true);

            OnAddTechHexClicked();

            CloseContextMenu();
        }
    }

    public void CloseContextMenu()
    {
        contextHex = null;
        TabManager.instance.CloseAllTabMenus();
    }

    protected void OnClearClicked()
    {
        ConfirmationModal.Instance.ForceShow("UI_Confirm_Title", "UI_Evolution_Clear_Confirm_Text", ClearTech, "UI_Yes", "UI_No");
    }

    /// <summary>
    /// Keeps only technologies from other grid types, so clearing one tree leaves the others
    /// intact, and then rebuilds the hexes.
    /// </summary>
    protected void ClearTech(bool didAccept)
    {
        if (didAccept == false)
            return;

        AbilitiesVariables.SetActive(false);
        noTraitSelectedObject.SetActive(true);

        List<Technology> newTechs = new List<Technology>();
        Technology.ETechType type = techTree.technologyType;
        
        Disease disease = GetCurrentlySelectedDisease();

        foreach (var tech in disease.technologies)
        {
            if(tech.gridType != type)
            {
                newTechs.Add(tech);
            }
        }

        disease.technologies = newTechs;

        techTree.ClearHexes();
        techTree.SetHexes(disease);
    }

    protected void OnDefaultClicked()
    {
        ConfirmationModal.Instance.ForceShow("UI_Confirm_Title", "UI_Evolution_Reset_Confirm_Text", DefaultTech, "UI_Yes", "UI_No");
    }

    /// <summary>
    /// Keeps this disease's technologies from other grid types. It then reads the selected disease
    /// again after SetNewDiseaseType and adds that disease's technologies of the current grid type.
    /// The combined list becomes the disease's technologies.
    /// </summary>
    protected void DefaultTech(bool didAccept)
    {
        if (didAccept == false)
            return;

        List<Technology> newTechs = new List<Technology>();

        Technology.ETechType type = techTree.technologyType;
        
        Disease disease = GetCurrentlySelectedDisease();
        
        foreach (var tech in disease.technologies)
        {
            if (tech.gridType != type)
            {
                newTechs.Add(tech);
            }
        }

        ScenarioCreatorAPI.Instance.SetNewDiseaseType(disease.diseaseType);
        disease = GetCurrentlySelectedDisease();

        foreach (var tech in disease.technologies)
        {
            if (tech.gridType == type)
            {
                newTechs.Add(tech);
            }
        }
        
        disease.technologies = newTechs;

        techTree.ClearHexes();
        techTree.SetHexes(disease);
    }

    #endregion

    /// <summary>
    /// Refreshes only the name, description, grid position and cost fields from m_currentTech,
    /// without changing the selection or the other controls.
    /// </summary>
    public void SetTechInfoLite(TechHex hex)
    {
        if (m_currentTech != null)
        {
            techName.SetState(m_currentTech.name);
            techDescription.SetState(m_currentTech.description);
            TechGrid.value = m_currentTech.gridPosition.ToString();
            techCost.SetState(m_currentTech.cost);
        }
    }

    private void SelectHex(TechHex hex)
    {
        selectedHex = hex;
        techTree.SetCurrentHex(hex);
    }

    /// <summary>
    /// Makes the hex the selection and loads its technology into every sidebar control. An empty
    /// hex shows the add options instead.
    /// </summary>
    public void SetTechInfo(TechHex hex)
    {
        SelectHex(hex);

        // The scroll view is moved back to the top at the end only when nothing was being edited
        // before this call.
        bool reset = m_currentTech == null;

        m_currentTech = selectedHex.tech;
        if (m_currentTech == null)
        {
            AbilitiesVariables.SetActive(false);
            noTraitSelectedObject.SetActive(true);
            containerScrollView.UpdateScrollbars();
            scrollBar.value = 0f;
            NGUITools.SetActive(AddTechHexButton.gameObject, true);
            NGUITools.SetActive(sidebarDefaultTechContainer.gameObject, true);
            NGUITools.SetActive(RemoveTechHexButton.gameObject, false);

            TechSelectedName.text = "";

            return;
        }

        AbilitiesVariables.SetActive(true);
        noTraitSelectedObject.SetActive(false);

		NGUITools.SetActive(AddTechHexButton.gameObject, false);
		NGUITools.SetActive(sidebarDefaultTechContainer.gameObject, false);
        NGUITools.SetActive(RemoveTechHexButton.gameObject, true);

		// The setters are initialised from the technology inside RunWithoutEvents.
		RunWithoutEvents(() => { InitialiseLabelBindings(m_currentTech); });

        TechSelectedName.text = m_currentTech.name;
        techName.SetState(CLocalisationManager.GetText( m_currentTech.name, true, "" ));
        techDescription.SetState(CLocalisationManager.GetText( m_currentTech.description, true, "" ));
        TechGrid.value = m_currentTech.gridPosition.ToString();
        techCost.SetState(m_currentTech.cost);

        UpdateRequirementsFromData (m_currentTech);

        UpdateTechBackgroundFromData(m_currentTech);

        updateIcon(BaseIconSelection, m_currentTech.baseGraphic, selectedHex.icon);
        updateIcon(OverlayIconSelection, m_currentTech.GetOverlay(), selectedHex.overlay);
       
        string stringNumber = m_currentTech.GetNumber();
        // An empty number or "tech_0" means the technology has no numeric overlay.
        if (string.IsNullOrEmpty(stringNumber) || stringNumber == "tech_0")
        {
            m_numericIconPreview.gameObject.SetActive(false);

        	NumericalIconSelection.Selected = null;
        }
        else            
        {                   
            m_numericIconPreview.gameObject.SetActive(true);

            string iconActive = GetLargeNumericIcon(stringNumber);
            m_numericIconPreview.spriteName = iconActive;

            NumericalIconSelection.Selected = iconActive;
        }

        // Dropdowns are rebuilt for this technology, and then requirements are applied again so
        // the values match the new entries.
        PopulateRequirementDropdowns (GetCurrentlySelectedDisease ());

        UpdateRequirementsFromData (m_currentTech);

        UpdateBodyScanState();

        // The toggle and label refresh runs through UpdateUI, which detaches the handlers while
        // the controls change.
        StartCoroutine( UpdateUI() );

        if (reset)
        {
            containerScrollView.UpdateScrollbars();
            scrollBar.value = 0f;
        }
    }

    /// <summary>
    /// An empty hex opens the add menu and an occupied hex opens the delete menu; either menu is
    /// placed at the hex's position.
    /// </summary>
    public void ShowContextMenu(TechHex hex, Vector3 pos)
    {
        contextHex = hex;

        if (contextHex.tech == null)
        {
            TabManager.instance.OpenTabMenu(contextAddMenu.id, false);
            contextAddMenu.transform.position = hex.transform.position;
        }
        else
        {
            TabManager.instance.OpenTabMenu(contextDeleteMenu.id, false);
            contextDeleteMenu.transform.position = hex.transform.position;
        }
    }

    public void OnExpandBaseIconGrid()
    {
        if(UIToggle.current.value)
            StartCoroutine(ExpandBaseIconGrid());
    }

    private IEnumerator ExpandBaseIconGrid()
    {
        // Waits one frame after the picker toggle opens before marking the current icon in it.
        yield return null;
        
		if(selectedHex != null)
			updateIcon(BaseIconSelection, m_currentTech.baseGraphic, selectedHex.icon);
    }

    public void OnExpandOverlayIconGrid()
    {
        if(UIToggle.current.value)
            StartCoroutine(ExpandOverlayIconGrid());
    }

    private IEnumerator ExpandOverlayIconGrid()
    {
        yield return null;
        
		if(selectedHex != null)
			updateIcon(OverlayIconSelection, m_currentTech.GetOverlay(), selectedHex.overlay);
    }

    public void OnExpandNumberIconGrid()
    {
        if(UIToggle.current.value)
            StartCoroutine(ExpandNumberIconGrid());
    }

    private IEnumerator ExpandNumberIconGrid()
	{
        yield return null;

        if(selectedHex != null)
		{
			string selectedIcon = selectedHex.number.spriteName;
			// "tech_0" means no number, so the preview is hidden.
			if(selectedIcon == "tech_0")
			{
				m_numericIconPreview.gameObject.SetActive(false);
			}
			else
			{
				selectedIcon = GetLargeNumericIcon(selectedIcon);
				
				if(string.IsNullOrEmpty(selectedIcon))
				{
					m_numericIconPreview.gameObject.SetActive(false);
				}
				else
					m_numericIconPreview.spriteName = selectedIcon;
			}
			
			NumericalIconSelection.Selected = selectedIcon;
		}
	}

    /// <summary>
    /// Turns an overlay name such as "tech_5" into the large numeric sprite "Tech_Number_05" using
    /// the text after the first underscore. If that text is not a number, it logs and returns an
    /// empty string.
    /// </summary>
    private string GetLargeNumericIcon(string icon)
    {
		int item;
		if(int.TryParse(icon.Split('_')[1], out item))
		{
			return string.Format("Tech_Number_{0:00}", item);
		}
		else
		{
			Debug.Log(string.Format("Could not parse '{0}' as a numeric icon.", icon));
			return "";
		}
	}
	
	/// <summary>
	/// NOTE: string should be the filename of the target icon
	/// </summary>
	private void updateIcon(IconSelection selection, string iconFilename, UITexture hexIcon)
	{	
		// "tech_2" and "tech_3" clear the preview for any picker, and "tech_1" does so only for
		// the overlay picker; these return before Selected is updated.
		if ((selection.preview == OverlayIconSelection.preview && iconFilename == "tech_1")
			|| iconFilename == "tech_2" || iconFilename == "tech_3")
		{
			selection.preview.mainTexture = null;
			return;
		}

		// Sources are tried in order: first a user-uploaded icon with this name, then an atlas
		// sprite, then the default frame. None of them is stored again.
		if(ScenarioCreatorAPI.Instance.ExportData.HasUserDefinedIcon(iconFilename))
		{
            SetExportIcon(
				selection,
				hexIcon,
				iconFilename,
				ScenarioCreatorAPI.Instance.ExportData.TryGetUserUploadedIcon(iconFilename), 
				false);
        }
        else if(iconAtlas.GetSprite(iconFilename) != null)
		{
            SetExportIcon(
				selection,
				hexIcon, 
				iconFilename,
				GUIUtils.GetTextureFromAtlasSprite( iconAtlas, iconFilename ),
				false);
        }
        else
        {
            SetExportIconDefault(selection, hexIcon);
        }

        selection.Selected = iconFilename;
    }

    private void InitialiseLabelBindings(Technology from)
    {
	    foreach (var setter in variableSetters)
	    {   
		    if (setter.gameObject.activeSelf)
		    {
			    setter.Initialise(from);
		    }
        }
    }

    /// <summary>
    /// Handlers are detached while toggles and labels are refreshed and reattached after the
    /// end-of-frame wait, so the refresh does not write back into the technology.
    /// </summary>
    protected IEnumerator UpdateUI()
    {
        RemoveEventDelegates();

        yield return new WaitForEndOfFrame();

        UpdateTogglesFromData();
        UpdateLabelsFromData();

        AddEventDelegates();
    }

    protected void OnTechNameChanged()
    {
        if (m_currentTech == null)
        {
            return;
        }
        m_currentTech.name = UIInput.current.value;
    }

    protected void OnTechDescriptionChanged()
    {
        m_currentTech.description = UIInput.current.value;
    }

    protected void OnTechCostChanged()
    {
        // Parses the cost field as an integer.
        m_currentTech.cost = int.Parse( UIInput.current.value );
    }

    #region Remove Icons
    protected void BaseIconRemover()
    {
        // Clears both the graphic name and the custom texture, shows the default frame and removes
        // the uploaded icon stored under the previously selected name.
        selectedHex.tech.baseGraphic = "";
        selectedHex.tech.customGraphic = null;
        SetExportIconDefault(BaseIconSelection, selectedHex.icon);
		TryRemoveExistingIcon(BaseIconSelection.Selected);
		BaseIconSelection.Selected = null;
		NumericalIconSelection.Close();
	}

	protected void OverlayIconRemover()
	{
        variableTable.repositionNow = true;
        selectedHex.tech.graphicOverlay = "";
        selectedHex.tech.customOverlay = null;
        SetExportIconDefault(OverlayIconSelection, selectedHex.overlay);
		TryRemoveExistingIcon(OverlayIconSelection.Selected);
		OverlayIconSelection.Selected = null;
		NumericalIconSelection.Close();
	}

    protected void NumeralIconRemover()
    {
        // "tech_0" is the marker for "no number" that SetTechInfo and ExpandNumberIconGrid check.
        selectedHex.tech.techOverlay = "tech_0";
        selectedHex.number.gameObject.SetActive(false);
        m_numericIconPreview.gameObject.SetActive(false);

        NumericalIconSelection.Selected = null;

        NumericalIconSelection.Close();
    }
    #endregion //Remove Icons

    /// <summary>
    /// Moves hexes into empty spaces when changed from a space that already has an item in it, like with dagger icons.
    /// </summary>
    protected void OnTechGridIndexSubmitted()
    {
        // The typed position is limited to the range 0 to TechTree.HEXES_IN_GRID; for example, -3
        // becomes 0. SwitchHexesByID then moves the selected hex to that position.
        int val = int.Parse(TechGrid.value);

        if (val < 0)
        {
            Debug.Log("TODO: popup - this position is outside the range of the grid");
            val = 0;
        }
        else if (val > TechTree.HEXES_IN_GRID)
        {
            Debug.Log("TODO: popup - this position is outside the range of the grid");
            val = TechTree.HEXES_IN_GRID;
        }

        techTree.SwitchHexesByID(selectedHex.gridID, val);
    }

    protected void UpdateLabelsFromData()
    {
    }
	
	protected void UpdateTogglesFromData()
	{
		variableTable.repositionNow = true;
	}

    #region Set Icons
    #region SetExportIcon

    /// <summary>
    /// Shows the icon on both the picker preview and the hex. With store true, the texture is also
    /// added to the export data's uploaded icons under texName.
    /// </summary>
    private void SetExportIcon(IconSelection selection, UITexture hexIcon, string texName, Texture2D tex, bool store = true)
    {
        NGUITools.SetActive(hexIcon.gameObject, true);
        selection.preview.mainTexture = tex;
        hexIcon.mainTexture = tex;
		if(store)
			ScenarioCreatorAPI.Instance.ExportData.AddUserUploadedIcon(texName, tex);
    }

    /// <summary>
    /// The picker shows the atlas "Picture_Frame" sprite, while the hex icon gets no texture.
    /// </summary>
    private void SetExportIconDefault(IconSelection selection, UITexture hexIcon)
    {
        string picture = "Picture_Frame";

        Texture2D defaultTex = GUIUtils.GetTextureFromAtlasSprite(iconAtlas, picture);
        selection.preview.mainTexture = defaultTex;
        hexIcon.mainTexture = null;
    }
    #endregion //SetExportIcon
    #endregion set icons

    #region UpdateRequirements
    /// <summary>
    /// Adds items to prereq dropdown selectors
    /// </summary>
    private void PopulateRequirementDropdowns( Disease fromDisease )
    {
        Disease disease = GetCurrentlySelectedDisease();

        List<Technology> allowedTechs = new List<Technology>();

        // The technology being edited is left out, so it can never be offered as its own
        // prerequisite.
        foreach(Technology t in disease.technologies)
        {
            if(m_currentTech == null || t.id != m_currentTech.id)
                allowedTechs.Add(t);
        }

        if (fromDisease != null)
        {
            foreach (UIDropdownPopupList dropdown in andRequirements)
            {
                dropdown.Clear();

                // Each dropdown starts with a localised "UI_None" entry whose value is null,
                // followed by one entry per allowed technology, keyed by id.
                dropdown.AddElement(CLocalisationManager.GetText("UI_None"), true, null, false, true);
                foreach(Technology t in allowedTechs)
                {
                    dropdown.AddElement(CLocalisationManager.GetText(t.name, true, ""), true, t.id, false, true);
                }
            }

            foreach (UIDropdownPopupList dropdown in orRequirements)
            {
                dropdown.Clear();
                dropdown.AddElement(CLocalisationManager.GetText("UI_None"), true, null, false, true);

                foreach (Technology t in allowedTechs)
                {
                    dropdown.AddElement(CLocalisationManager.GetText(t.name, true, ""), true, t.id, false, true);
                }
            }
        }
    }

	private void UpdateRequirementsFromData(Technology techData)
	{
		
		// The loop covers the longer of the data list and the dropdown list. A missing or empty
		// slot shows localised "UI_None" and hides its remove button.
		for (int i = 0; i < techData.requiredTechAND.Count || i < andRequirements.Count; i++)
		{
			string text;
            
			if (i >= techData.requiredTechAND.Count || string.IsNullOrEmpty(techData.requiredTechAND[i]))
            {
                text = CLocalisationManager.GetText("UI_None");
                andRequirements[i].transform.Find("Remove_Button").gameObject.SetActive(false);
            }
			else
			{
				text = techData.requiredTechAND[i];
				andRequirements[i].transform.Find("Remove_Button").gameObject.SetActive(true);
			}
			// SetByValue is called only when the dropdown's current value differs from the target
			// text.
			if (!andRequirements[i].thisCurrent || andRequirements[i].thisCurrent.Value != text)
			{
				andRequirements[i].SetByValue(text);
			}
        }

		for (int i = 0; i < techData.requiredTechOR.Count || i < orRequirements.Count; i++)
		{
			string text;
			if (i >= techData.requiredTechOR.Count || string.IsNullOrEmpty(techData.requiredTechOR[i]))
            {
                text = CLocalisationManager.GetText("UI_None");
                orRequirements[i].transform.Find("Remove_Button").gameObject.SetActive(false);
			}
			else
			{
				text = techData.requiredTechOR[i];
				orRequirements[i].transform.Find("Remove_Button").gameObject.SetActive(true);
			}
			if (!orRequirements[i].thisCurrent || orRequirements[i].thisCurrent.Value != text)
			{
				orRequirements[i].SetByValue(text);
            }
		}

        StartCoroutine(SetRequirementObjects(andRequirements));
        StartCoroutine(SetRequirementObjects(orRequirements));
    }
    #endregion

    #region Update Evolution Specific
    /// <summary>
    /// Selects the background toggle for the technology's hex type; a type outside the seven listed
    /// leaves the toggles unchanged.
    /// </summary>
    private void UpdateTechBackgroundFromData(Technology techData)
    {
        int newIndex = -1;
        switch (techData.techHexType)
        {
            case Technology.EHexType.GENERAL:
                newIndex = 0;
                break;
            case Technology.EHexType.NECROA:
                newIndex = 1;
                break;
            case Technology.EHexType.NEURAX:
                newIndex = 2;
                break;
            case Technology.EHexType.YELLOW:
                newIndex = 3;
                break;
            case Technology.EHexType.GREEN:
                newIndex = 4;
                break;
            case Technology.EHexType.VAMP:
                newIndex = 5;
                break;
            case Technology.EHexType.VAMP_WHITE:
                newIndex = 6;
                break;
        }

        if (newIndex == -1)
            return;

        techBackgrounds[newIndex].SetToggle(true);
    }

    /// <summary>
    /// Convert the unlock list to a string for the ini format
    /// </summary>
    /// <param name="requiredTechArray"></param>
    /// <returns></returns>
    private string RequiredTechArrayToString(List<string> requiredTechArray)
    {
        string result = string.Empty;

        for (int i = 0; i < requiredTechArray.Count; ++i)
        {
            if (!string.IsNullOrEmpty(requiredTechArray[i]) && requiredTechArray[i] != CLocalisationManager.GetText("UI_None") )
            {
                string formatted = requiredTechArray[i].Replace(" ", "_");
                if (string.IsNullOrEmpty(result))
                {
                    result = formatted;
                }
                else
                {
                    result = result + "," + formatted;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the id of the first disease technology whose id equals the value with spaces turned
    /// into underscores, or whose lower-cased name equals the value. Returns null if none matches.
    /// </summary>
    private string FindTechID(string requirement)
    {
        foreach (Technology tech in GetCurrentlySelectedDisease().technologies)
        {
            if (tech.id == requirement.Replace(" ", "_"))
            {
                return tech.id;
            }
            else if (tech.name.ToLower() == requirement)
            {
                return tech.id;
            }
        }
        return null;
    }
    #endregion
}
