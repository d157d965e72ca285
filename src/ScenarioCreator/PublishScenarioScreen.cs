/*
 * Runs the publish overlay for locally saved scenarios. It lists the saved files and uses each
 * one's local PublishData to decide whether to offer publish or republish, and which tabs to
 * enable. Publishing runs as a coroutine that goes DoPublish → RemotePublishAndUpdate →
 * ElvotixPublishAndUpdate → HandleGeneric, and visibility changes follow the same shape through
 * DoVisibility. Each long operation calls LockUI before it starts, and each failure branch either
 * calls UnlockUI directly or passes control to HandleGeneric or HandlePublishFailed. m_filename,
 * shared with the base screen, names the file that every step acts on, so it must be set by
 * selecting a row first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using BravoVel.UGC;

public class PublishScenarioScreen : BaseScenarioScreen
{
    public UIButton m_publishButton;
    public UIButton m_republishButton;

    public TabItem m_tab_unpublish;
    public TabItem m_tab_visibility;

    public UIDropdownPopupList m_visibilityDropDown;
    public UIDropdownPopupList m_categoryDropDown;

    /// <summary>
    /// Fixed category choices for the category dropdown. The dropdown has autoTranslate turned off,
    /// so these strings are both the labels shown and the values stored in PublishData.categoryTag.
    /// "None" means no category in SetButtons, OnCategoryDropDownSelected and OnPublishClicked.
    /// </summary>
    private List<string> categoryTags = new List<string>() {
        "None",
        "Real Disease",
        "Parody",
        "Horror",
        "Sci-Fi",
        "Humour",
        "Fantasy",
        "Unusual"
    };

    public VisibilityStatus defaultVisibilityStatus;

    /// <summary>
    /// Change-log text from the last accepted CommentModal. It is kept so the retry after a
    /// metadata lookup failure in DoPublish can send the same comment again. It is reset to null
    /// when the dialog is cancelled.
    /// </summary>
    private string _last_comment;

    /// <summary>
    /// Handle of the running DoPublish coroutine, so the cancel callback of the status modal can
    /// stop it. Each retry start overwrites it.
    /// </summary>
    private Coroutine m_publishRoutine;

    public ChangeVisibilityModal changeVisibilityModal;


    public override void Enter()
    {
        base.Enter();
        CUIManager manager = CUIManager.instance;

        // The overlay only opens on top of the title screen. From anywhere else it hides itself,
        // shows a message instead and skips all of the setup below.
        if (!manager.IsActiveScreen("Title_Screen"))
        {
            manager.HideOverlay(this, -1);
            MessageModal.Instance.ForceShow("UI_Publisher_Home_Title", "UI_Publisher_Home_Content", "UI_OK");
            return;
        }

        updatingButton = null;
        changeVisibilityModal.gameObject.SetActive(false);
        EnableScenarioDetails(false);
        PopulateScenarioList();
        m_settingsTab.gameObject.SetActive(false);
        m_timer = 0;

        m_categoryDropDown.autoTranslate = false;
        m_categoryDropDown.Clear();
        m_categoryDropDown.AddListElements(string.Empty, categoryTags, null, false, true);

        // Collects Steam published-file ids from each listed file's local publish record. Records
        // that are missing, that fail to parse or that hold id 0 are skipped, so a publishId of
        // "0" or "" adds nothing to the query.
        List<ulong> publishedIds = new List<ulong>();
        foreach (string filename in m_filelist)
        {
            PublishData data = ScenarioCreatorAPI.Instance.LocalLoadPublish(filename);
            if (data != null)
            {
                ulong publishId = 0;
                if (ulong.TryParse(data.publishId, out publishId) && publishId != 0)
                    publishedIds.Add(publishId);
            }
        }

        // The handler holds a single completion callback. The current one is saved, then replaced
        // by a one-shot delegate that makes every list button re-check its scenario and puts the
        // saved callback back. The query has to be issued after this swap, or its result would
        // reach the old callback.
        SteamUGCHandler.OnUGCSteamDetailsQueryCompleted cache = 
            ScenarioCreatorAPI.Instance.steamUGCHandler.onUGCSteamDetailsQueryCompleted;
        ScenarioCreatorAPI.Instance.steamUGCHandler.onUGCSteamDetailsQueryCompleted =
            delegate (ulong[] publishFileIds, string[] titles, string[] descriptions, uint[] voteUps, uint[] voteDowns, float[] scores, bool[] subscriptionStatuses, uint totalResults)
            {
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].CheckMyScenario();
                }

                ScenarioCreatorAPI.Instance.steamUGCHandler.onUGCSteamDetailsQueryCompleted = cache;
            };
        ScenarioCreatorAPI.Instance.steamUGCHandler.QuerySelectedUGCContent(publishedIds);


        // Set rather than Add, so re-entering the screen replaces the onSelect handler instead of
        // stacking duplicate handlers.
        EventDelegate.Set(m_categoryDropDown.onSelect, OnCategoryDropDownSelected);



    }

    /// <summary>
    /// Must stay in step with RemoveEventDelegates, which detaches the same handlers from the same
    /// buttons.
    /// </summary>
    protected override void AddEventDelegates()
    {
        for (int i = 0; i < m_cancelButton.Length; i++)
            EventDelegate.Add(m_cancelButton[i].onClick, CloseOverlay);

        EventDelegate.Add(m_publishButton.onClick, OnPublishClicked);
        EventDelegate.Add(m_republishButton.onClick, OnRepublishClicked);
    }

    protected override void RemoveEventDelegates()
    {
        for (int i = 0; i < m_cancelButton.Length; i++)
            EventDelegate.Remove(m_cancelButton[i].onClick, CloseOverlay);

        EventDelegate.Remove(m_publishButton.onClick, OnPublishClicked);
        EventDelegate.Remove(m_republishButton.onClick, OnRepublishClicked);
    }

    /// <summary>
    /// DestroyImmediate removes the rows at once rather than at the end of the frame, so a list
    /// rebuilt in the same frame never shows the old rows. buttons is cleared to match.
    /// </summary>
    protected override void ClearScenarioList()
    {
        foreach (Transform child in m_scenarioListContainer.children)
        {
            if (child != null)
                DestroyImmediate(child.gameObject);
        }
        buttons.Clear();
    }

    /// <summary>
    /// Runs the base selection first, so m_filename already names the clicked file when SetButtons
    /// reloads its publish record. Then it reveals the settings tab that Enter hid.
    /// </summary>
    protected override void OnScenarioItemClicked(string filename)
    {
        base.OnScenarioItemClicked(filename);
        SetButtons();
        m_settingsTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reloads the selected file's publish record on every call. A file counts as published only
    /// when the record exists and its publishId is non-empty. A published file shows republish and
    /// enables the unpublish and visibility tabs. An unpublished file shows publish and disables
    /// both tabs. The category shows "None" when there is no record or no tag.
    /// </summary>
    protected override void SetButtons()
    {
        PublishData publish = ScenarioCreatorAPI.Instance.LocalLoadPublish(m_filename);

        // hook into event for published data updated;
        // this event will be called if:
        //      - unsubscribe/re-subscribe/re-publish
        //      - re-publish onto a new steam account
        // this will not be called if the user chooses not to republish
        // this will not be called of the user clicks unpublish
        if (publish != null)
            publish.onDataUpdated = PublishDataChanged;

        bool published = publish != null && !string.IsNullOrEmpty(publish.publishId);

        m_publishButton.gameObject.SetActive(!published);
        m_republishButton.gameObject.SetActive(published);
        if (published)
        {
            m_republishButton.isEnabled = true;
        }

        m_tab_unpublish.SetEnabled(published);
        m_tab_visibility.SetEnabled(published);

        // Update categories
        if (publish != null && !string.IsNullOrEmpty(publish.categoryTag))
        {
            m_categoryDropDown.SetByValue(publish.categoryTag);
        }
        else
        {
            m_categoryDropDown.SetByValue("None");
        }
    }

    /// <summary>
    /// Callback that SetButtons installs on the loaded PublishData. It only logs the deleted flag
    /// and the owner id.
    /// </summary>
    private void PublishDataChanged(PublishData publish)
    {
        Debug.Log("PUBLISH DATA CHANGED: deleted? " + publish.isDeleted + " owner? " + publish.ownerID);
    }

    /// <summary>
    /// Saves a new category only when it is not "None", a publish record exists and the tag differs
    /// from the stored one. Picking "None" therefore never clears an existing tag. Nothing is saved
    /// before OnPublishClicked has created the record.
    /// </summary>
    private void OnCategoryDropDownSelected()
    {
        PublishData pd = ScenarioCreatorAPI.Instance.LocalLoadPublish(m_filename);
        if (m_categoryDropDown.thisCurrent.Value != "None" && pd != null && pd.categoryTag != m_categoryDropDown.thisCurrent.Value)
        {
            pd.categoryTag = m_categoryDropDown.thisCurrent.Value;
            ScenarioCreatorAPI.Instance.LocalSavePublish(m_filename, pd);
        }
    }

    /// <summary>
    /// Shows a cancellable status modal whose cancel stops the publish coroutine and unlocks the
    /// UI, then locks the UI. It next makes sure a publish record exists and holds the chosen
    /// category, and only then decides between a first publish and a republish.
    /// </summary>
    protected void OnPublishClicked()
    {
        StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen", true, delegate
        {
            if (m_publishRoutine != null)
                StopCoroutine(m_publishRoutine);
            UnlockUI();
        });

        LockUI();

        // Update category tags
        PublishData pd = ScenarioCreatorAPI.Instance.LocalLoadPublish(m_filename);
        if (pd == null)
        {
            // No data? Create some data!
            pd = ScenarioCreatorAPI.Instance.DefaultPublishData();
            ScenarioCreatorAPI.Instance.LocalSavePublish(m_filename, pd);
        }
        if (m_categoryDropDown.thisCurrent.Value != "None")
        {
            pd.categoryTag = m_categoryDropDown.thisCurrent.Value;
        }
        // Saves unconditionally, so the category written above also reaches a record that was just
        // created with default data.
        ScenarioCreatorAPI.Instance.LocalSavePublish(m_filename, pd);

        // A file that is already published goes through the change-log dialog. A first publish
        // starts straight away with an empty comment.
        if (ScenarioCreatorAPI.Instance.IsLocalFilePublished(m_filename))
        {
            OnRepublishClicked();
        }
        else
        {
            m_publishRoutine = StartCoroutine(DoPublish(m_filename, ""));
        }
    }
    /// <summary>
    /// Asks for a change-log comment. Accepting stores it in _last_comment, shows a status modal
    /// that cannot be cancelled, locks the UI and starts DoPublish with that comment. Cancelling
    /// only clears _last_comment.
    /// </summary>
    protected void OnRepublishClicked()
    {
        CommentModal.Instance.ForceShow("UI_Change_Log_Title", "UI_Change_Log_Text", "UI_Change_Log_Input", delegate (bool b, string comment)
        {
            if (b)
            {
                _last_comment = comment;

                // publish
                StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Republish_Scenario_Text", false, null);
                LockUI();
                m_publishRoutine = StartCoroutine(DoPublish(m_filename, _last_comment));
            }
            else
            {
                _last_comment = null;
            }
        }, "UI_Change_Log_Accept", "UI_Change_Log_Cancel", true);
    }

    /// <summary>
    /// Coroutine that waits for icons to load, checks the Steam login and installs the
    /// workshop-agreement callback. It then either republishes after checking the remote metadata
    /// or publishes from scratch. Its outcome is reported only through nested callbacks, which show
    /// modals, unlock the UI or start this coroutine again for a retry.
    /// </summary>
    IEnumerator DoPublish(string filename, string comment = "")
    {
        // Wait for any png icons to finish loading, so that
        // when Export is called (below), the icons are loaded.
        // This allows the scenario icons and portraits to be uploaded.
        PNGLoader.iconsLoading = 0;

        // The export data is loaded first. The loop then yields one frame at a time while
        // PNGLoader.iconsLoading stays above 0.
        ExportData data = ScenarioCreatorAPI.Instance.LocalLoadExport(filename, "");
        while (PNGLoader.iconsLoading > 0)
            yield return null;

        // When Steam is offline, the error is shown, the UI is unlocked and the coroutine ends
        // before any remote call is made.
        if (!SteamUser.BLoggedOn())
        {
            ErrorModal.Instance.ForceShow("UI_Error_Steam_Offline_Title", "UI_Error_Steam_Offline_Text", "UI_OK");
            UnlockUI();
            yield break;
        }

        // event for workshop legal agreement confirmation
        ScenarioCreatorAPI.Instance.onUGCWorkshopLegalAgreement = delegate (bool userNeedsToAcceptWorkshopLegalAgreement)
        {
            Debug.Log("userNeedsToAcceptWorkshopLegalAgreement: " + userNeedsToAcceptWorkshopLegalAgreement);
            if (userNeedsToAcceptWorkshopLegalAgreement)
            {
                // The confirmation only offers to open the agreement page in the browser. Neither
                // answer resumes nor cancels the publish.
                ConfirmationModal.Instance.ForceShow("UI_Steam_Subscriber_Warning_Title",
                    "UI_Steam_Subscriber_Warning_Text",
                    delegate (bool didAccept)
                    {
                        if (didAccept == true)
                        {
                            Application.OpenURL("http://steamcommunity.com/workshop/workshoplegalagreement");
                        }
                    },
                    "UI_Yes", "UI_No");
            }
            else
            {
                // With no agreement pending, the publish achievement is set only if it is not
                // already unlocked.
                bool isAchievement;
                SteamUserStats.GetAchievement("A_PublishedScenario", out isAchievement);
                if (!isAchievement)
                    SteamUserStats.SetAchievement("A_PublishedScenario");
            }
        };

        // For a file that is already published, the remote metadata is fetched first. An empty
        // result is handled as the workshop item not being found.
        if (ScenarioCreatorAPI.Instance.IsLocalFilePublished(filename))
        {
            ScenarioCreatorAPI.Instance.RemoteMetaDataImport(filename, delegate (ulong[] publishedFileIDs,
                    string[] metaData, uint totalResults)
            {
                // The local publish record is replaced with default data and the row is refreshed.
                // Accepting the retry restarts DoPublish on m_filename with _last_comment.
                // Declining unlocks the UI.
                if (metaData.Length == 0)
                {
                    Debug.Log("ErrorFinding Meta Data");
                    StatusModal.Instance.ForceHide();
                    ScenarioCreatorAPI.Instance.LocalSavePublish(filename, ScenarioCreatorAPI.Instance.DefaultPublishData());
                    if (updatingButton)
                        updatingButton.ForceUpdate();
                    ConfirmationModal.Instance.ForceShow("UI_Publish_Retry_Title", "UI_Publish_Retry_Content", delegate (bool b)
                    {
                        if (b)
                        {
                            // publish
                            StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Republish_Scenario_Text", false, null);
                            LockUI();
                            m_publishRoutine = StartCoroutine(DoPublish(m_filename, _last_comment));
                        }
                        else
                        {
                            UnlockUI();
                        }
                    },
                        "UI_Yes", "UI_No");
                    return;
                }

                // Both the workshop upload and ElvotixPublishAndUpdate must succeed before
                // HandleGeneric runs; a failure in either unlocks the UI or offers a retry.
                ScenarioCreatorAPI.Instance.RemotePublishAndUpdate(filename, data, comment,
                    delegate (ulong publishID, bool success, bool isMyFile)
                    {
                        if (success)
                        {
                            // The status text changes before the second publish step, so the user
                            // can see which step is still running.
                            StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen_Elvotix", false, null);
                            ScenarioCreatorAPI.Instance.ElvotixPublishAndUpdate(this, delegate (bool b)
                            {
                                Debug.Log("ELVOTIX PUBLISH: " + b);
                                StatusModal.Instance.ForceHide();
                                if (updatingButton)
                                    updatingButton.ForceUpdate();
                                if (!b)
                                {
                                    ErrorModal.Instance.ForceShow("UI_Error_Elvotix_Publish", "UI_Error_Elvotix_Publish_Text", "UI_OK");
                                    UnlockUI();
                                }
                                else
                                {
                                    HandleGeneric();
                                }
                            });
                        }
                        else
                        {
                            // if failed, look for resolutions
                            if (isMyFile)
                            {
                                // handle: different modders, different verticals, etc.
                                // present options:
                                // 1) cancel
                                // 2) unpublish original
                                // 3) republish with original creator ID
                                StatusModal.Instance.ForceHide();
                                // Accepting restarts this coroutine with the same file and
                                // comment. Declining hands off to HandlePublishFailed.
                                ConfirmationModal.Instance.ForceShow("UI_Publish_Retry_Title", "UI_Publish_Retry_Content", delegate (bool b)
                                {
                                    if (b)
                                    {
                                        LockUI();
                                        StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen", false, null);
                                        m_publishRoutine = StartCoroutine(DoPublish(filename, comment));
                                    }
                                    else
                                    {
                                        HandlePublishFailed();
                                        StatusModal.Instance.ForceHide();
                                    }
                                },
                                    "UI_Yes", "UI_No");
                            }
                            else
                            {
                                // The item is not the user's, so no retry is offered; the error is
                                // shown and the UI is unlocked.
                                StatusModal.Instance.ForceHide();
                                ErrorModal.Instance.ForceShow("UI_Error_Not_My_File_Title", "UI_Error_Not_My_File_Text", "UI_OK");
                                UnlockUI();
                            }
                        }
                    });
            });
        }
        else
        {
            // A first publish uses the same success chain as the republish branch above. On
            // failure it always offers a retry, without checking isMyFile.
            ScenarioCreatorAPI.Instance.RemotePublishAndUpdate(filename, data, comment,
                delegate (ulong publishID, bool success, bool isMyFile)
                {
                    if (success)
                    {
                        ScenarioCreatorAPI.Instance.ElvotixPublishAndUpdate(this, delegate (bool b)
                        {
                            Debug.Log("Elvotix Publish: " + b);
                            StatusModal.Instance.ForceHide();
                            if (updatingButton)
                                updatingButton.ForceUpdate();
                            if (!b)
                            {
                                ErrorModal.Instance.ForceShow("UI_Error_Elvotix_Publish", "UI_Error_Elvotix_Publish_Text", "UI_OK");
                                UnlockUI();
                            }
                            else
                            {
                                HandleGeneric();
                            }
                        });
                    }
                    else
                    {
                        StatusModal.Instance.ForceHide();
                        // handle failure - retry?
                        ConfirmationModal.Instance.ForceShow("UI_Publish_Retry_Title", "UI_Publish_Retry_Content", delegate (bool b)
                        {
                            if (b)
                            {
                                LockUI();
                                StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen", false, null);
                                m_publishRoutine = StartCoroutine(DoPublish(filename, comment));
                            }
                            else
                            {
                                // give up
                                HandlePublishFailed();
                                StatusModal.Instance.ForceHide();
                            }
                        },
                            "UI_Yes", "UI_No");

                    }
                });
        }

    }
    /// <summary>
    /// Removes the selected file from the workshop and then calls ElvotixUpdateVisibility. On
    /// success, m_filename is cleared after HandleGeneric, so no file stays selected. When the
    /// failed file is the user's own, the row is still refreshed and HandleGeneric runs. For
    /// someone else's file, an error is shown and the UI is unlocked.
    /// </summary>
    public void TabUnpublish()
    {
        StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Unpublish_Scenario_Text", false, null);
        LockUI();
        ScenarioCreatorAPI.Instance.RemoteUnpublish(m_filename,
            delegate (ulong publishID, bool success, bool isMyFile)
            {
                if (success)
                {
                    ScenarioCreatorAPI.Instance.ElvotixUpdateVisibility(this, delegate
                    {
                        HandleGeneric();
                        StatusModal.Instance.ForceHide();

                        m_filename = string.Empty;
                    });
                }
                else
                {
                    Debug.Log("Unpublish Failed");
                    if (isMyFile)
                    {
                        if (updatingButton)
                            updatingButton.ForceUpdate();
                        HandleGeneric();
                    }
                    else
                    {
                        ErrorModal.Instance.ForceShow("UI_Error_Not_My_File_Title", "UI_Error_Not_My_File_Text", "UI_OK");
                        UnlockUI();
                    }
                }
            });
    }

    /// <summary>
    /// Only shows the visibility modal; the change itself starts in OnVisibilitySelected.
    /// </summary>
    public void TabVisibility()
    {
        changeVisibilityModal.SetActive(true);
    }

    /// <summary>
    /// Last requested visibility, kept so the retry inside DoVisibility sends the same status
    /// again.
    /// </summary>
    private VisibilityStatus m_status;
    /// <summary>
    /// Returns without doing anything when the file already has the chosen visibility. Otherwise it
    /// locks the UI, starts DoVisibility and logs analytics events that describe which labs the
    /// current scenario customised.
    /// </summary>
    public void OnVisibilitySelected(VisibilityStatus status)
    {
        ScenarioCreatorAPI scenario = ScenarioCreatorAPI.Instance;

        if (scenario.IsLocalFileVisibility(m_filename, status))
        {
            return;
        }
        m_status = status;

        StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Visibility_Change_Text", false, null);
        LockUI();
        StartCoroutine(DoVisibility(m_filename, status));

        Analytics.Event("Scenario published", true);
        // These three branches exclude each other: only disease customised, only world customised,
        // or both. When both are defaults, none of them fires. The event and government-action
        // checks below are independent of these branches.
        if (!scenario.useDefaultDisease && scenario.useDefaultWorld)
        {
            Analytics.Event("Disease lab only published scenario", true);
        }
        else if (!scenario.useDefaultWorld && scenario.useDefaultDisease)
        {
            Analytics.Event("World lab only published scenario", true);
        }
        else if (!scenario.useDefaultDisease && !scenario.useDefaultWorld)
        {
            Analytics.Event("Disease and world lab published scenario", true);
        }
        if (!scenario.useDefaultEvents)
        {
            Analytics.Event("Event lab published scenario", true);
        }
        if (!scenario.useDefaultGovernmentActions)
        {
            Analytics.Event("Government actions lab published scenario", true);
        }
    }

    /// <summary>
    /// Same opening as DoPublish, with the icon wait and the login check. It then updates the
    /// remote visibility and, on success, calls ElvotixUpdateVisibility before HandleGeneric.
    /// </summary>
    IEnumerator DoVisibility(string nom, VisibilityStatus status)
    {
        ExportData data = ScenarioCreatorAPI.Instance.LocalLoadExport(nom, "");
        while (PNGLoader.iconsLoading > 0)
            yield return null;

        if (!SteamUser.BLoggedOn())
        {
            ErrorModal.Instance.ForceShow("UI_Error_Steam_Offline_Title", "UI_Error_Steam_Offline_Text", "UI_OK");
            UnlockUI();
            yield break;
        }

        ScenarioCreatorAPI.Instance.RemoteUpdateVisibility(nom, status, data,
            delegate (ulong publishID, bool success, bool isMyFile)
            {
                if (success)
                {
                    ScenarioCreatorAPI.Instance.ElvotixUpdateVisibility(this, delegate
                    {
                        HandleGeneric();
                        StatusModal.Instance.ForceHide();
                    });
                }
                else
                {
                    // if failed, look for resolutions
                    if (isMyFile)
                    {
                        // handle: different modders, different verticals, etc.
                        // present options:
                        // 1) cancel
                        // 2) unpublish original
                        // 3) republish with original creator ID
                        ConfirmationModal.Instance.ForceShow("UI_Publish_Retry_Title", "UI_Publish_Retry_Content", delegate (bool b)
                            {
                                if (b)
                                {
                                    LockUI();
                                    StatusModal.Instance.ForceShow("UI_Progress_Message_Status", "UI_Publish_Scen", false, null);
                                    // The retry uses m_filename and m_status rather than the
                                    // coroutine's own arguments, so it follows the current
                                    // selection and the last requested status.
                                    StartCoroutine(DoVisibility(m_filename, m_status));
                                }
                                else
                                {
                                    // give up
                                    HandlePublishFailed();
                                }
                            },
                            "UI_Yes", "UI_No");

                    }
                    else
                    {
                        // failed, can't handle - return
                        ErrorModal.Instance.ForceShow("UI_Error_Not_My_File_Title", "UI_Error_Not_My_File_Text", "UI_OK");
                        UnlockUI();
                    }
                }
            });
    }
}
