/*
 * Lists workshop items from the Published user list in a paged table, shows details for a clicked
 * item, and downloads and imports the chosen scenario into local storage. Enter and the page and
 * refresh buttons each send a filtered query through one SteamUGCHandler.
 * OnUGCSteamDetailsQueryCompleted then reuses, creates or pools table cells to match the results
 * and updates the page label. Clicking a cell stores selectedCellPublishID, and the preview,
 * detail and download callbacks compare against it so that replies for other items are ignored. A
 * download shows the loading overlay, Update polls progress while isDownloadingMainFile is set,
 * and the import runs only after the overlay's accept button is pressed.
 */
using BravoVel.UGC;
using Steamworks;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
using System.IO;

public class ImportScenarioScreen : CGameScreen
{
	[Header("Prefabs")]
	[SerializeField]
	private ImportScenarioCell scenarioTableCellPrefab;

	[Header("Container objects")]
	[SerializeField]
	private UITable scenariosTable;
	[SerializeField]
	private GameObject defaultScenarioDetailsContainer;
	[SerializeField]
	private GameObject selectedScenarioDetailsContainer;

	[Header("Overlay UI elements")]
	[SerializeField]
	private UIButton dismissOverlayButton;
	[SerializeField]
	private UIButton refreshScenariosTableButton;
	[SerializeField]
	private UIButton previousPageButton;
	[SerializeField]
	private UIButton nextPageButton;
	[SerializeField]
	private UILabel pageDetailsLabel;

	[SerializeField]
	private GameObject refreshingScenariosBlockPanel;

	[SerializeField]
	private GameObject refreshingScenarioDetailsBlockPanel;

	[SerializeField]
	private GameObject noScenariosFoundBlockPanel;
	
	[SerializeField]
	private UIScrollView scenariosTableScrollView;

	[Header("Selected Scenario Details UI elements")]
	[SerializeField]
	private UITexture scenarioTexture;
	[SerializeField]
	private UILabel scenarioTitleLabel;
	[SerializeField]
	private UILabel scenarioDescriptionLabel;
	[SerializeField]
	private UILabel scenarioCreatedDateLabel;
	[SerializeField]
	private UILabel scenarioModifiedDateLabel;
	[SerializeField]
	private UIButton downloadScenarioButton;

	/// <summary>
	/// Live table cells in display order: after a query, index i holds result i, and surplus cells
	/// from a longer earlier page are pooled and removed.
	/// </summary>
	private IList<ImportScenarioCell> importScenarioTableElements;

	// Paging
	private int totalScenarioCells;
	/// <summary>
	/// Used only to work out page ranges for the label and buttons; the query gets only
	/// currentPageIndex, so the label assumes each page holds this many results.
	/// </summary>
	private int pageSize = 50;
	/// <summary>
	/// The first and last 1-based result positions shown on the current page; for example, page 2
	/// starts at 51.
	/// </summary>
	private int fromScenarioTableCellValue;
	private int toScenarioTableCellValue;
	/// <summary>
	/// One-based page number, reset to 1 in Enter. It is unsigned, so it is lowered only from the
	/// previous button, which is visible only when the value is above 1.
	/// </summary>
	private uint currentPageIndex;

	private bool isRefreshing;

	private ImportScenarioCell currentlySelectedCell;
	/// <summary>
	/// Zero means nothing is selected. Callbacks compare their forPublishFileID with this value to
	/// drop replies for items that are no longer selected.
	/// </summary>
	private ulong selectedCellPublishID;

	/// <summary>
	/// While true, Update pushes download progress into the loading overlay every frame; it is
	/// cleared on completion, on cancel and in Exit.
	/// </summary>
	private bool isDownloadingMainFile;

	private SteamUGCHandler steamUGCHandler;

	/// <summary>
	/// The workshop's cache folder (previews, downloads), which the publishing's handler
	/// (ScenarioCreatorAPI.steamUGCHandler) keeps too.
	/// </summary>
	public static string SteamUGCCachedPath
	{
		get
		{
			// Local application data plus three fixed folder names, ending with a separator so
			// that file names can be appended directly.
			return
				Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData) 
				+ Path.DirectorySeparatorChar + "Elvotix Creations" 
				+ Path.DirectorySeparatorChar + "Plague Inc. Evolved" 
				+ Path.DirectorySeparatorChar + "Scenario Cache" 
				+ Path.DirectorySeparatorChar;
		}
	}

	public override void Initialise ()
	{
		base.Initialise ();

		importScenarioTableElements = new List<ImportScenarioCell>();

		// Routes the shared Back action to Escape for as long as this screen's game object exists.
		CActionManager.instance.AddListener("Back", Escape, base.gameObject);

		EventDelegate.Set(dismissOverlayButton.onClick, () => { CUIManager.instance.HideOverlay(this); });
		EventDelegate.Set(refreshScenariosTableButton.onClick, OnRefreshScenariosTableButtonClick);
		EventDelegate.Set(nextPageButton.onClick, OnNextPageButtonClick);
		EventDelegate.Set(previousPageButton.onClick, OnPreviousPageButtonClick);

		// One handler per screen, initialised with the cache folder here so that it is ready
		// before Enter sends the first query.
		steamUGCHandler = new SteamUGCHandler();

		steamUGCHandler.Initialise (SteamUGCCachedPath);
	}

	public override void Enter ()
	{
		// Ensure to reset the viewable UI panels
		defaultScenarioDetailsContainer.SetActive (true);
		selectedScenarioDetailsContainer.SetActive (false);

		// A zero total hides both page buttons and shows an all-zero label until results arrive.
		UpdatePaging(0, 0);

		isRefreshing = true;
		SetRefreshPanelState (isRefreshing, false);

		// Every entry starts again from the first page.
		currentPageIndex = 1;

		// With the selection cleared, late preview or download replies for a previously selected
		// item fail the ID checks and are ignored.
		currentlySelectedCell = null;
		selectedCellPublishID = 0;

		scenariosTableScrollView.ResetPosition ();

		// Exit sets this callback to null, so it must be assigned again before each query.
		steamUGCHandler.onUGCSteamDetailsQueryCompleted = OnUGCSteamDetailsQueryCompleted;

		// Query Steam for all UGC content
		steamUGCHandler.QueryFilteredUGCContent (
			EUserUGCList.k_EUserUGCList_Published,
			EUserUGCListSortOrder.k_EUserUGCListSortOrder_SubscriptionDateDesc, string.Empty, null, currentPageIndex);

		base.Enter ();
	}

	public override void Exit ()
	{
		steamUGCHandler.onUGCSteamDetailsQueryCompleted = null;

		// Clear any state variables
		isDownloadingMainFile = false;
		base.Exit ();
	}

	private void Update ()
	{
		if (selectedCellPublishID != 0 && isDownloadingMainFile) 
		{
			LoadingModalOverlay loadingModalOverlay = CUIManager.instance.GetOverlay("Loading_Modal_Overlay") as LoadingModalOverlay;
			// A missing progress value is shown as 0.
			loadingModalOverlay.LoadProgress = steamUGCHandler.ItemDownloadProgress (selectedCellPublishID) ?? 0;
		}
	}
	
	private void OnUGCSteamDetailsQueryCompleted(ulong[] publishedFileIDs, 
		string[] fileTitles, 
		string[] fileDescriptions, 
		uint[] fileVoteUps, 
		uint[] fileVoteDowns, 
		float[] fileScores, 
		bool[] fileSubscriptionStatuses, 
		uint totalResults)
	{
		isRefreshing = false;

		// An empty result array selects the "no scenarios found" panel in SetRefreshPanelState.
		bool resultsFound = publishedFileIDs.Length < 1 ? false : true;
		SetRefreshPanelState (isRefreshing, resultsFound);

		// Runs to the larger of the result count and the cell count. With 3 cells and 5 results,
		// cells 0 to 2 are reused and cells 3 and 4 are created. With 5 cells and 2 results, cells
		// 2 to 4 are removed.
		for (int i = 0; i < publishedFileIDs.Length || i < importScenarioTableElements.Count; i++)
		{
			if (i >= publishedFileIDs.Length)
			{
				ImportScenarioCell cell = importScenarioTableElements [i];

				ImportScenarioCell.PoolObject (cell);

				EventDelegate.Remove (cell.OnCellClick, OnScenarioCellClicked);

				// RemoveAt shifts the next cell into index i, and the decrement keeps i in place.
				// The loop ends once Count falls to the result count.
				importScenarioTableElements.RemoveAt (i);

				i--;
			} else 
			{
				ImportScenarioCell cell;

				if (i >= importScenarioTableElements.Count) 
				{
					cell = ImportScenarioCell.CreateObject (scenarioTableCellPrefab);

					cell.name = "CustomScenario_" + i;

					// The new cell is parented under the table with zero offset and unit scale, so
					// that the table's Reposition lays it out.
					cell.transform.parent = scenariosTable.transform;

					cell.transform.localPosition = Vector3.zero;
					cell.transform.localScale = Vector3.one;

					importScenarioTableElements.Add (cell);
				} else 
				{
					cell = importScenarioTableElements [i];
				}

				// Set replaces any earlier handler, so reused cells do not collect duplicate click
				// handlers.
				EventDelegate.Set (cell.OnCellClick, OnScenarioCellClicked);

				cell.PopulateWithData (fileTitles[i], publishedFileIDs[i]);

				// The lambda captures the cell. If a later page has given the cell another item
				// before the preview arrives, the ID check below drops the texture.
				steamUGCHandler.DownloadPreviewFile(publishedFileIDs[i], 0, (downloadedData, forPublishFileID) => 
				{
					// LoadImage resizes this 1x1 placeholder to the decoded image's size.
					Texture2D fileTexture = new Texture2D(1, 1);
					fileTexture.LoadImage(downloadedData);
					
					if (cell.PublishedFileID == forPublishFileID)
					{
						cell.ScenarioTexture = fileTexture;
					}
				});
			}
		}

		// Positions are laid out again only after every cell is filled, so created and removed
		// cells are placed correctly.
		scenariosTable.repositionNow = true;
		scenariosTable.Reposition ();
		scenariosTableScrollView.ResetPosition ();

		// Example: a total of 120 on page 3 with 20 results gives the label "101 - 120".
		UpdatePaging ((int)totalResults, publishedFileIDs.Length);
	}

	private void OnScenarioCellClicked ()
	{
		// UIButton.current is the button whose click is being handled, so this finds the cell that
		// raised it.
		currentlySelectedCell = UIButton.current.GetComponent<ImportScenarioCell>();

		// Prevent the script from trying to handle multiple downloads again if clicked on repeatedly
		if (selectedCellPublishID != currentlySelectedCell.PublishedFileID) 
		{
			selectedCellPublishID = currentlySelectedCell.PublishedFileID;

			// Display an indicator that the details are loading
			refreshingScenarioDetailsBlockPanel.SetActive (true);

			// Retrieve preview imagery
			steamUGCHandler.DownloadPreviewFile (selectedCellPublishID, 0, OnScenarioDetailsPreviewImageDownloadComplete);

			steamUGCHandler.GetCachedUGCFileAuthorName (selectedCellPublishID, OnPersonaDetailsDownloaded);

			// Set replaces earlier handlers, so one click on the download button starts one
			// download.
			EventDelegate.Set (downloadScenarioButton.onClick, OnScenarioDownloadButtonClicked);
		}
	}

	private void OnScenarioDetailsPreviewImageDownloadComplete(byte[] downloadedData, ulong forPublishFileID)
	{
		// Drops previews for items that are no longer selected. Title, description and dates are
		// read from the handler's cached details for the selected item.
		if (currentlySelectedCell != null && selectedCellPublishID == forPublishFileID) 
		{
			Texture2D fileTexture = new Texture2D (1, 1);
			fileTexture.LoadImage (downloadedData);

			scenarioTitleLabel.text = steamUGCHandler.GetCachedUGCFileTitle (selectedCellPublishID);
			scenarioDescriptionLabel.text = steamUGCHandler.GetCachedUGCFileDescription (selectedCellPublishID);

			scenarioTexture.mainTexture = fileTexture;

			scenarioCreatedDateLabel.text = steamUGCHandler.GetCachedUGCFileCreatedDate (selectedCellPublishID);
			scenarioModifiedDateLabel.text = steamUGCHandler.GetCachedUGCFileUpdatedDate (selectedCellPublishID);

			// Hides the loading indicator and swaps the default panel for the details panel only
			// after all fields are filled.
			refreshingScenarioDetailsBlockPanel.SetActive (false);
			defaultScenarioDetailsContainer.SetActive (false);
			selectedScenarioDetailsContainer.SetActive (true);
		}
	}

	private void OnScenarioDownloadButtonClicked ()
	{
		// Trigger the main content download
		if (currentlySelectedCell != null) 
		{
			LoadingModalOverlay loadingOverlay = CUIManager.instance.GetOverlay("Loading_Modal_Overlay") as LoadingModalOverlay;
			CUIManager.instance.ShowOverlay(loadingOverlay);

			// Unsubscribe method
			EventDelegate onCancelButtonClick = null;
			// The delegate is declared first so that the lambda can remove itself from the cancel
			// event; repeated downloads then do not stack cancel handlers.
			onCancelButtonClick = new EventDelegate(() =>
			{
				steamUGCHandler.CancelDownloads();
				EventDelegate.Remove(loadingOverlay.OnCancelButtonClick, onCancelButtonClick);
				isDownloadingMainFile = false;
			});

			EventDelegate.Add(loadingOverlay.OnCancelButtonClick, onCancelButtonClick);

			// Don't allow preview image downloads to interfere with the UI (Since we've got closed polling checks)
			// And we don't want to trigger downloading the main file and the preview image
			isDownloadingMainFile = true;
			// The handler's progress for this ID is what Update reads while the flag is set.
			steamUGCHandler.DownloadFile (selectedCellPublishID, 0, OnUGCFileDownloadComplete);
		}
	}

	public void OnUGCFileDownloadComplete (string folderPath, ulong forPublishFileID, bool isLegacy)
	{
		// Completions for any item other than the current selection are ignored.
		if (selectedCellPublishID == forPublishFileID) 
		{
			if (selectedCellPublishID != 0 && isDownloadingMainFile) {

				LoadingModalOverlay loadingModalOverlay = CUIManager.instance.GetOverlay ("Loading_Modal_Overlay") as LoadingModalOverlay;
				// Progress is set to full here, because Update stops polling once the flag is
				// cleared on the next line.
				loadingModalOverlay.LoadProgress = 1;

				isDownloadingMainFile = false;

				EventDelegate confirmButtonClickDelegate = null;
				// The import waits for the accept button. The delegate removes itself first, so a
				// later accept does not repeat the import.
				confirmButtonClickDelegate = new EventDelegate (() => {
					EventDelegate.Remove (loadingModalOverlay.OnAcceptButtonClick, confirmButtonClickDelegate);
					try
					{
						// A null result and a thrown exception both end in the same logged error,
						// and nothing is saved.
						ExportData export = ScenarioCreatorAPI.Instance.GetExportDataFromSteamUGCPath(folderPath, isLegacy);

						if (export != null) 
						{
							// Locally import the new scenario
							ScenarioCreatorAPI.Instance.LocalForceImport(export);

							// Records publish info keyed by the publish ID string, with the cached
							// visibility and tags.
							ScenarioCreatorAPI.Instance.LocalCreatePublish(selectedCellPublishID.ToString(), steamUGCHandler.GetCachedUGCFileVisibility(selectedCellPublishID), steamUGCHandler.GetCachedUGCTags(selectedCellPublishID));

							export.ClearCounter();

							// Handle whether we are overwriting an existing scenario
							if (ScenarioCreatorAPI.Instance.CheckScenarioPathExists (currentlySelectedCell.ScenarioTitle)) {
								// A local scenario with the selected cell's title already exists,
								// so the user chooses to cancel, overwrite or save a copy.
								AppendOverwriteModal appendOwrite = (AppendOverwriteModal)CUIManager.instance.GetOverlay ("Append_Overwrite_Modal");
								
								string warningTitle = CLocalisationManager.GetText ("UI_Import_Warning_Title");
								string warningMessage = CLocalisationManager.GetText ("UI_Import_Warning_Message");

								// Unsubscribe method
								AppendOverwriteModal.ButtonClickCallback onAppendOverwriteButtonClicked = null; 
								// The three flags match the buttons passed to ForceShowRaw in
								// order (cancel, overwrite, append). The cancel flag has no
								// branch, so nothing is saved.
								onAppendOverwriteButtonClicked = (buttonA, buttonB, buttonC) => {
									
									if (buttonB)
									{
										// Save over the existing information
										ScenarioCreatorAPI.Instance.LocalSaveExport (currentlySelectedCell.ScenarioTitle , export);
									} else if (buttonC)
									{
										int suffix = 0;
										// Pre-increment makes "_1" the first name tried. If
										// Title_1 and Title_2 exist, suffix ends at 3.
										while (ScenarioCreatorAPI.Instance.CheckScenarioPathExists (currentlySelectedCell.ScenarioTitle + "_" + ++suffix)) {
										} 
										
										// The metadata entry whose ID matches is parsed and
										// exported under the same suffixed name as the saved copy.
										steamUGCHandler.QueryItemMetaData (forPublishFileID, (publishIds, metaDatas, totalResults) =>
											{
											for(int i = 0; i < metaDatas.Length; ++i)
											{
												if(publishIds[i] == forPublishFileID)
												{
													ScenarioCreatorAPI.Instance.MetaData = ScenarioCreatorAPI.Instance.StringToMetaData(metaDatas[i]);
													ScenarioCreatorAPI.Instance.LocalMetaDataExport(currentlySelectedCell.ScenarioTitle + "_" + suffix, MetaKeyType.EventStats);
													break;
												}
											}
										});
										// The copy gets default publish data; the overwrite branch
										// leaves it unchanged.
										ScenarioCreatorAPI.Instance.ExportPublishData = ScenarioCreatorAPI.Instance.DefaultPublishData();
										
										// Save as a NEW scenario
										ScenarioCreatorAPI.Instance.LocalSaveExport (currentlySelectedCell.ScenarioTitle + "_" + suffix, export);
									}
								};
								
								appendOwrite.ForceShowRaw (warningTitle, warningMessage, onAppendOverwriteButtonClicked, "UI_Cancel", "UI_Import_Overwrite", "UI_Import_Append");
								
							} else {
								// Save as a NEW scenario
								ScenarioCreatorAPI.Instance.ExportPublishData = ScenarioCreatorAPI.Instance.DefaultPublishData();
								ScenarioCreatorAPI.Instance.LocalSaveExport (currentlySelectedCell.ScenarioTitle , export);
							}
						} else {
							Debug.LogError ("Could not deserialize export data");
						}
					}
					catch (Exception)
					{
						Debug.LogError ("Could not deserialize export data");
					}
					
				});
				
				EventDelegate.Add (loadingModalOverlay.OnAcceptButtonClick, confirmButtonClickDelegate);
			}
			else 
			{
				// Reached when the ID matches but is zero, or the download flag was cleared (for
				// example by cancel).
				Debug.LogError ("Invalid selected cell publish ID. Could not process imported UGC File");
			}
		}
	}

	private void OnPersonaDetailsDownloaded (string authorName, ulong forPublishFileID)
	{
		if (currentlySelectedCell != null) 
		{
			ulong unusedChecker = currentlySelectedCell.PublishedFileID;
		}
	}

	private void SetRefreshPanelState (bool isRefreshing, bool resultsFound)
	{
		// Results hide both panels; with no results, the refreshing flag picks the spinner panel
		// or the "no scenarios" panel.
		if (resultsFound) 
		{
			refreshingScenariosBlockPanel.SetActive (false);
			noScenariosFoundBlockPanel.SetActive (false);
		} else
		{
			if(isRefreshing)
			{
				refreshingScenariosBlockPanel.SetActive (true);
				noScenariosFoundBlockPanel.SetActive (false);
			} 
			else
			{
				refreshingScenariosBlockPanel.SetActive (false);
				noScenariosFoundBlockPanel.SetActive (true);
			}
		}
	}

	private void UpdatePaging(int total, int downloaded) 
	{
		if (total == 0) 
		{
			pageDetailsLabel.text = CLocalisationManager.GetText("UI_Page") + " 0 - 0 " + CLocalisationManager.GetText("UI_Of").ToLower() +  " 0 ";

			nextPageButton.gameObject.SetActive(false);
			previousPageButton.gameObject.SetActive(false);

			return;
		}

		// Zero-based index of the last page. A total of 120 gives 119 / 50 = 2, so the next button
		// shows only on pages 1 and 2.
		int totalPages = (total - 1) / pageSize;

		nextPageButton.gameObject.SetActive(currentPageIndex - 1 < totalPages);
		previousPageButton.gameObject.SetActive(currentPageIndex > 1);

		fromScenarioTableCellValue = ((int)(currentPageIndex - 1) * pageSize) + 1;
		// The end is the smallest of the results received, the page's capacity and the total. Page
		// 3 with 20 results gives min(120, 150, 120) = 120.
		toScenarioTableCellValue = Mathf.Min(fromScenarioTableCellValue + (downloaded -1), (int)currentPageIndex * pageSize, total);

		pageDetailsLabel.text = CLocalisationManager.GetText("UI_Page") + " " + fromScenarioTableCellValue + " - " + toScenarioTableCellValue + " " + CLocalisationManager.GetText("UI_Of").ToLower() +  " " + total + " ";
	}

	private void OnNextPageButtonClick()
	{
		isRefreshing = true;
		SetRefreshPanelState (isRefreshing, false); 

		scenariosTableScrollView.ResetPosition ();
		// The page number moves before the query, so the paging label uses the new page when
		// results arrive.
		currentPageIndex++;

		steamUGCHandler.onUGCSteamDetailsQueryCompleted = OnUGCSteamDetailsQueryCompleted;

		// Query Steam for all UGC content
		steamUGCHandler.QueryFilteredUGCContent (
			EUserUGCList.k_EUserUGCList_Published,
			EUserUGCListSortOrder.k_EUserUGCListSortOrder_SubscriptionDateDesc, string.Empty, null, currentPageIndex);
	}
	
	private void OnPreviousPageButtonClick()
	{
		isRefreshing = true;
		SetRefreshPanelState (isRefreshing, false);

		scenariosTableScrollView.ResetPosition ();
		// The previous button is visible only when the page is above 1, so this does not wrap the
		// unsigned value.
		currentPageIndex--;

		steamUGCHandler.onUGCSteamDetailsQueryCompleted = OnUGCSteamDetailsQueryCompleted;

		// Query Steam for all UGC content
		steamUGCHandler.QueryFilteredUGCContent (
			EUserUGCList.k_EUserUGCList_Published,
			EUserUGCListSortOrder.k_EUserUGCListSortOrder_SubscriptionDateDesc, string.Empty, null, currentPageIndex);
	}

	private void OnRefreshScenariosTableButtonClick ()
	{
		isRefreshing = true;
		SetRefreshPanelState (isRefreshing, false);

		scenariosTableScrollView.ResetPosition ();

		// Queries the current page again and relies on the callback already set by Enter or a page
		// change.
		steamUGCHandler.QueryFilteredUGCContent (
			EUserUGCList.k_EUserUGCList_Published,
			EUserUGCListSortOrder.k_EUserUGCListSortOrder_SubscriptionDateDesc, string.Empty, null, currentPageIndex);
	}


	private void Escape (CActionManager.ActionType actionType)
	{
		if (actionType == CActionManager.ActionType.kActionType_Escape)
		{
			// Cancels any download before closing; Exit then clears the download flag.
			steamUGCHandler.CancelDownloads();
			CUIManager.instance.HideOverlay (this);
		}
	}
}
