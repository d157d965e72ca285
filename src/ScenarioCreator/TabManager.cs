/*
 * Drives the scenario editor's drop-down tab menus and the actions their items trigger. TabMenu
 * objects register by id, and the manager tracks which are open. While any menu is open, hovering
 * over another tab switches to that tab's menu. The remaining methods handle file-level actions
 * such as new, save, republish, close and opening links, most of them behind a confirmation modal
 * whose callback does the work.
 */
using BravoVel.UGC;
using System.Collections;
using System.Collections.Generic;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
using UnityEngine;

public class TabManager : MonoBehaviour
{
    private string _last_comment = "";
    public static TabManager instance;
    private bool inTabMode;
    private TabItem hoveredTab;

    public Dictionary<string, TabMenu> tabMenus = new Dictionary<string, TabMenu>();
    public HashSet<string> openMenus = new HashSet<string>();


    void Awake()
    {
        // TabMenu.Awake registers through this field, so this Awake must run before any menu's
        // Awake.
        instance = this;
    }

    public bool tabMenuOpen
    {
        get
        {
            return inTabMode;
        }
    }

    public void RegisterTabMenu(string id, TabMenu tm)
    {
        // The first menu registered under an id is kept; later ones with the same id are ignored.
        if (!tabMenus.ContainsKey(id))
            tabMenus[id] = tm;
    }

    public void OpenTabMenu(TabMenu menu, bool setToggle)
    {
        menu.SetMenu(true);

        // Recording the opening button stops SetHoveredObject from reopening the same menu while
        // the pointer stays on it.
        hoveredTab = menu.openingButton;

        openMenus.Add(menu.id);

        inTabMode = true;

        if (setToggle)
            menu.SetToggle(true);
    }

    public void OpenTabMenu(string id, bool setToggle)
    {
        Debug.Log("OPEN TAB: "+id);
        // The warning is also logged when the menu exists but is already open.
        if (tabMenus.ContainsKey(id) && !openMenus.Contains(id))
        {
            OpenTabMenu(tabMenus[id], setToggle);            
        }
        else
        {
            Debug.LogWarning("Tab menu not found: " + id);
        }
    }

    public void CloseTabMenu(TabMenu menu)
    {
        openMenus.Remove(menu.id);

        menu.SetMenu(false);

        // Tab mode only ends once the last open menu closes.
        if (openMenus.Count == 0)
        {
            inTabMode = false;
            hoveredTab = null;
        }
    }

    public void CloseTabMenu(string id)
    {
        if (tabMenus.ContainsKey(id) && openMenus.Contains(id))
        {
            CloseTabMenu(tabMenus[id]);
        }
    }

    public void ToggleTabMenu(TabMenu menu, bool setToggle=false)
    {
        if(openMenus.Contains(menu.id))
        {
            CloseTabMenu(menu);
        }
        else
        {
            OpenTabMenu(menu, setToggle);
        }
    }

    public void CloseAllTabMenus()
    {
        inTabMode = false;
        hoveredTab = null;

        // Unlike CloseTabMenu, this also clears each menu's opening toggle.
        foreach(var menuname in openMenus)
        {
            var tm = tabMenus[menuname];
            tm.SetMenu(false);
            tm.SetToggle(false);
        }
        openMenus.Clear();
    }

    public void SetHoveredObject(GameObject hoveredObject)
    {
        if(inTabMode && hoveredObject != null)
        {
            var item = hoveredObject.GetComponent<TabItem>();
            // Hovering only switches menus when tab mode is on, the item is a tab opener and it is
            // not the tab already open.
            if (item != null && item != hoveredTab && item.actionType == ETabActionType.OpenTab)
            {
                instance.CloseAllTabMenus();
                hoveredTab = item;
                instance.OpenTabMenu(hoveredTab.data, true);                
            }
        }
    }

    public void OpenMainGame()
    {
        try
        {
            // Starts the named executable, found relative to the working directory, with an
            // argument naming the screen to open. Any failure to start it is caught and only
            // logged.
            string argument = "OpenScreen-CMainMenuScreen:CMainCustomSubScreen";
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = "PlagueIncSC.exe",
                Arguments = argument
            };

            Process.Start(startInfo);
        }
        catch
        {
            Debug.Log("Binary Not found");
        }
    }

    public void CloseApplication()
    {
        // Records whole minutes since startup, for example 150 seconds gives 2. It is sent before
        // the user confirms, so it is also logged when they cancel.
        Analytics.Event("Time spent (mins) on ScenarioCreator", Mathf.FloorToInt(Time.time/60.0f), true);        

        ConfirmationModal.Instance.ForceShow("UI_Confirm_Title", "UI_Confirm_Exit_No_Save",
            CloseApplicationCallback, "UI_Yes", "UI_No");        
    }
    
    private void CloseApplicationCallback(bool isAccepted)
    {
        if (!isAccepted)
            return;
        
        if(!Analytics.scenarioCreatedOrLoaded)
        {
            Analytics.Event("Closed Scenario Creator without Creating/Loading", true);            
        }

        Application.Quit();
    }

    string newURL = "";
    /// <summary>
    /// This function opens a URL in an external browser once confirmed.
    /// </summary>
    /// <param name="url"></param>
    public void OpenURL(string url)
    {
        ConfirmationModal.Instance.ForceShow("UI_Open_New_Window_Title", "UI_Open_New_Window",
            ConfirmedOpenURL, "UI_Yes", "UI_No");

        // Only the last requested URL is stored, and the confirm callback opens that one.
        newURL = url;
    }
    private void ConfirmedOpenURL(bool isAccepted)
    {
        if (!isAccepted)
            return;

        Application.OpenURL(newURL);
    }

    /// <summary>
    /// This function calls the Start Screen.
    /// </summary>
    public void NewScenario()
    {
        // A confirmation is shown only when a scenario has been created; otherwise the new
        // scenario starts at once.
        if (ScenarioCreatorAPI.Instance.scenarioCreated)
        {
            ConfirmationModal.Instance.ForceShow("UI_Warning_Data_Loss_Title", "UI_Warning_Data_Loss_Text",
                CreateNewScenario, "UI_Yes", "UI_No");
        }
        else
        {
            CreateNewScenario(true);
        }
    }

    private void CreateNewScenario(bool didConfirm)
    {
        if (!didConfirm)
            return;

        ScenarioCreatorAPI.Instance.scenarioCreated = false;

        CUIManager.instance.SetActiveScreen("Title_Screen");
        CUIManager.instance.ShowOverlay("New_Overlay");
    }

    /// <summary>
    /// This function calls the Save Overlay.
    /// </summary>
    public void SaveScenario()
    {
        Debug.Log("*****: " + ScenarioCreatorAPI.Instance.scenarioHasChanged);

        string itemName = ScenarioCreatorAPI.Instance.currentlyEditingScenarioFileName;

        // A scenario with no file name or no local file goes through the save overlay instead of
        // saving in place.
        if (string.IsNullOrEmpty(itemName) || !ScenarioCreatorAPI.Instance.LocalExists(itemName))
        {
            CUIManager.instance.ShowOverlay("Save_Overlay");
        }
        else
        {
            ScenarioCreatorAPI.Instance.LocalSaveEditing();
            PublishData data = ScenarioCreatorAPI.Instance.LocalLoadPublish(ScenarioCreatorAPI.Instance.currentlyEditingScenarioFileName);
            // A scenario that has already been published is saved locally first, and then the user
            // is asked for a change log to republish it.
            bool isPublishedAlready = data.visibility != VisibilityStatus.None;
            if (isPublishedAlready)
            {
                CommentModal.Instance.ForceShow(
                    "UI_Warning_Changes_Unpublished_Title",
                    "UI_Warning_Changes_Unpublished_Text",
                    "UI_Change_Log_Input",
                    delegate (bool didAccept, string comment)
                    {
                        if (didAccept)
                        {
                            StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen");
                            RepublishFile(itemName, comment);
                        }
                        else
                        {                            
                            ErrorModal.Instance.ForceShow("UI_Save_Successful_Title","UI_Save_Successful_Text", "UI_OK");
                        }
                    }, "UI_Yes", "UI_No", false);
            }
            else
            {
                ErrorModal.Instance.ForceShow("UI_Save_Successful_Title", "UI_Save_Successful_Text", "UI_OK");
            }
        }

        // This event is sent in every branch, including when only the save overlay is shown.
        Analytics.Event("Saved Scenario", true);
    }

    void RepublishFile(string fileName, string comment)
    {
        ScenarioCreatorAPI scenarioCreator = ScenarioCreatorAPI.Instance;

        ScenarioCreatorAPI.VoidDelegate onScenarioUpdated = null;
        ScenarioCreatorAPI.VoidDelegate onScenarioPublishFailed = null;

        // Kept so a retry offered after a failed publish reuses the same comment.
        _last_comment = comment;

        // Each handler removes both handlers, so only the first outcome is handled. A retry adds
        // both again before restarting the coroutine.
        onScenarioUpdated = () =>
        {
            Debug.Log("SCENARIO UPDATED");
            scenarioCreator.onScenarioUpdated -= onScenarioUpdated;
            scenarioCreator.onScenarioPublishFailed -= onScenarioPublishFailed;
            StatusModal.Instance.ForceHide();
        };
        onScenarioPublishFailed = () =>
        {
            Debug.Log("SCENARIO PUBLISH FAILED");
            scenarioCreator.onScenarioUpdated -= onScenarioUpdated;
            scenarioCreator.onScenarioPublishFailed -= onScenarioPublishFailed;
            StatusModal.Instance.ForceHide();
            ConfirmationModal.Instance.ForceShow("UI_Publish_Retry_Title", "UI_Publish_Retry_Content", (bool b) =>
            {
                if (b)
                {
                    StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen");
                    scenarioCreator.onScenarioUpdated += onScenarioUpdated;
                    scenarioCreator.onScenarioPublishFailed += onScenarioPublishFailed;
                    StartCoroutine(DoRepublish(fileName, _last_comment));
                }
            }, "UI_Yes", "UI_No");
        };
        scenarioCreator.onScenarioUpdated += onScenarioUpdated;
        scenarioCreator.onScenarioPublishFailed += onScenarioPublishFailed;

        StartCoroutine(DoRepublish(fileName, comment));
    }

    IEnumerator DoRepublish(string filename,string comment)
    {
        ExportData data = ScenarioCreatorAPI.Instance.LocalLoadExport(filename, "");
        // Waits one frame at a time until no PNG icons are still loading.
        while (PNGLoader.iconsLoading > 0)
            yield return null;
        // The remote publish runs first, and the Elvotix step runs only when it worked. A
        // Elvotix failure shows an error with no retry. A remote failure offers to rerun the
        // whole coroutine.
        ScenarioCreatorAPI.Instance.RemotePublishAndUpdate(filename, data, comment, (PublishID,worked,wasMyFile) =>
        {
            if (worked)
            {
                ScenarioCreatorAPI.Instance.ElvotixPublishAndUpdate(StatusModal.Instance, (succeeded) =>
                {
                    Debug.Log("Elvotix Publish: " + succeeded);
                    Debug.Log("SCENARIO UPDATED");                    
                    StatusModal.Instance.ForceHide();
                    if (!succeeded)
                    {
                        ErrorModal.Instance.ForceShow("UI_Error_Elvotix_Publish", "UI_Error_Elvotix_Publish_Text", "UI_OK");
                    }
                });
            }
            else
            {
                StatusModal.Instance.ForceHide();
                Debug.Log("SCENARIO PUBLISH FAILED");
                ConfirmationModal.Instance.ForceShow("UI_Publish_Retry_Title", "UI_Publish_Retry_Content", (bool b) =>
                {
                    if (b)
                    {
                        StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen");
                        // This retry starts the coroutine directly, without the handlers that
                        // RepublishFile adds.
                        StartCoroutine(DoRepublish(filename, _last_comment));
                    }
                }, "UI_Yes", "UI_No");
            }
        });
    }


    public void DeleteSelectedTech()
    {
        // Only acts when the current screen has a TechManagementScreen; otherwise nothing happens.
        var screen = CUIManager.instance.GetCurrentScreen();
        if (screen)
        {
            var tmScreen = screen.GetComponent<TechManagementScreen>();
            if (tmScreen)
                tmScreen.ContextRemoveTech();
        }
    }

    public void AddEmptyTech()
    {
        var screen = CUIManager.instance.GetCurrentScreen();
        if (screen)
        {
            var tmScreen = screen.GetComponent<TechManagementScreen>();
            if (tmScreen)
                tmScreen.ContextAddEmptyTech();
        }
    }


    /// <summary>
    /// This function calls the Start Screen.
    /// </summary>
    public void BackToStartMenu()
    {
        ConfirmationModal.Instance.ForceShow("UI_Confirm_Title", "UI_Confirm_Close_No_Save",
            CloseScenarioCallback, "UI_Yes", "UI_No");        
    }

    private void CloseScenarioCallback(bool isTrue)
    {
        if (!isTrue)
            return;

        ScenarioCreatorAPI.Instance.scenarioCreated = false;

        // Overlays are hidden first, then the taskbar is shown again before switching to the title
        // screen and clearing the scenario data.
        CUIManager.instance.HideAllOverlays();
        CUIManager.instance.ShowOverlay("Taskbar");
        CUIManager.instance.SetActiveScreen("Title_Screen");
        ScenarioCreatorAPI.Instance.ClearScenarioInformation();                

        Analytics.Event("Discarded Scenario without saving", true);
    }
    
}
