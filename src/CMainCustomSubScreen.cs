/*
 * Tab toggles, the search box and the two filter lists all lead to ShowPage, which builds a server
 * request and starts LoadPage tagged with a request number so that only the newest reply is shown.
 * LoadPage reads the JSON reply, works out the page count and page buttons, and hands the
 * scenarios to ListScenarios. ListScenarios rebuilds the rows and reselects a scenario, and Select
 * fills the details panel, fetching a missing icon and showing the stored vote. The showingVote
 * flag keeps OnVoteChanged from reacting while the vote toggles are set from code. Play hands the
 * chosen id to CustomScenarioCache.Load, and ScenarioStart creates the game once a Scenario
 * arrives.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The community scenarios ("Menu_Sub_Custom"): the scenario server's Featured, New and All lists and
/// the scenarios downloaded to this device, a page at a time, narrowed by a search, a category and a
/// language. The chosen one's details show with the player's vote; it can be reported, deleted when
/// downloaded, and played: CustomScenarioCache downloads it (or checks its copy for an update) and a
/// custom game of it starts. The server answers a list with {"total": how many match, "scenarios":
/// the page of their metadata}.
/// </summary>
public class CMainCustomSubScreen : CMainSubScreen
{
	/// <summary>
	/// Used both as the page size asked of the server and as the divisor when LoadPage turns the
	/// total into a page count.
	/// </summary>
	public const int PageSize = 10;

	public UIToggle featuredTab;
	public UIToggle newTab;
	public UIToggle allTab;
	public UIToggle downloadedTab;
	public UIInput searchInput;
	public UIDropdownPopupList categoryList;
	public UIDropdownPopupList languageList;
	public UIButton previousPageButton;
	public UIButton nextPageButton;
	public UILabel pageLabel;
	public UILabel statusLabel;
	public UITable scenarioTable;
	/// <summary>The row copied for each scenario of the page: its button and label.</summary>
	public UIButton customScenarioPrefab;
	public UIScenarioDetails scenarioDetails;
	public UIButton playButton;
	public UIButton deleteButton;
	public UIButton reportButton;

	/// <summary>
	/// When true the other tabs' mode is ignored but kept, so it applies again when a server tab is
	/// chosen.
	/// </summary>
	private bool showDownloaded;
	private CustomScenarioBrowserMode mode = CustomScenarioBrowserMode.Featured;
	/// <summary>
	/// The search, category and language are passed only to query requests; the downloaded list
	/// ignores them. An "Any" choice stores an empty string, and before any choice they are null.
	/// </summary>
	private string search;
	private string category;
	private string language;
	/// <summary>
	/// One-based; ShowPage never lets it go below 1.
	/// </summary>
	private int currentPage = 1;
	private int pageCount = 1;
	/// <summary>Counts the list requests: a reply to an older one is dropped.</summary>
	private int requests;
	/// <summary>
	/// Set only while Select or OnVoteChanged call SetVote, so the toggle changes that SetVote
	/// causes are not taken as the player's vote.
	/// </summary>
	private bool showingVote;

	/// <summary>
	/// Both lists are kept in the same order: rows[i] shows scenarios[i], which OnScenarioClick
	/// relies on.
	/// </summary>
	private readonly List<CustomScenarioMetadata> scenarios = new List<CustomScenarioMetadata>();
	private readonly List<GameObject> rows = new List<GameObject>();
	private CustomScenarioMetadata selected;

	public override void Initialise()
	{
		base.Initialise();
		// Featured is the starting tab, matching the initial value of mode.
		featuredTab.value = true;
		foreach (UIToggle tab in new[] { featuredTab, newTab, allTab, downloadedTab })
		{
			EventDelegate.Add(tab.onChange, OnTabChanged);
		}
		EventDelegate.Set(searchInput.onSubmit, OnSearch);
		// The "Any" entry carries an empty value, which OnFilterSelected stores as the filter.
		categoryList.AddElement(CLocalisationManager.GetText("FE_Tag_Any"), true, string.Empty, false);
		for (int i = 0; i < CustomScenarioMetadata.CategoryTags.Count; i++)
		{
			categoryList.AddElement(CLocalisationManager.GetText(CustomScenarioMetadata.CategoryTagStrings[i]), true, CustomScenarioMetadata.CategoryTags[i], false);
		}
		EventDelegate.Set(categoryList.onSelect, OnFilterSelected);
		languageList.AddElement(CLocalisationManager.GetText("FE_Tag_Any"), true, string.Empty, false);
		foreach (string name in CLocalisationManager.GetLanguages())
		{
			languageList.AddElement(CLocalisationManager.GetLanguageNameLocalised(name), true, name, false);
		}
		EventDelegate.Set(languageList.onSelect, OnFilterSelected);
		EventDelegate.Set(previousPageButton.onClick, () => ShowPage(currentPage - 1));
		EventDelegate.Set(nextPageButton.onClick, () => ShowPage(currentPage + 1));
		EventDelegate.Set(playButton.onClick, Play);
		EventDelegate.Set(deleteButton.onClick, Delete);
		EventDelegate.Set(reportButton.onClick, Report);
		scenarioDetails.Initialize();
		EventDelegate.Add(scenarioDetails.rateUpToggle.onChange, OnVoteChanged);
		EventDelegate.Add(scenarioDetails.rateDownToggle.onChange, OnVoteChanged);
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			ShowPage(1);
		}
	}

	private void OnTabChanged()
	{
		// onChange fires for the tab turning off as well; only the tab turning on reloads, so one
		// switch loads one page.
		if (!UIToggle.current.value)
		{
			return;
		}
		// Choosing the downloaded tab leaves mode as it was.
		showDownloaded = UIToggle.current == downloadedTab;
		if (UIToggle.current == newTab)
		{
			mode = CustomScenarioBrowserMode.New;
		}
		else if (UIToggle.current == allTab)
		{
			mode = CustomScenarioBrowserMode.All;
		}
		else if (UIToggle.current == featuredTab)
		{
			mode = CustomScenarioBrowserMode.Featured;
		}
		ShowPage(1);
	}

	private void OnSearch()
	{
		search = searchInput.value.Trim();
		ShowPage(1);
	}

	private void OnFilterSelected()
	{
		category = categoryList.thisCurrent != null ? categoryList.thisCurrent.value : null;
		language = languageList.thisCurrent != null ? languageList.thisCurrent.value : null;
		ShowPage(1);
	}

	/// <summary>Asks the server for a page of the tab (the downloaded ones by their ids) and lists it.</summary>
	private void ShowPage(int page)
	{
		// Unity cannot start a coroutine on an inactive object; SetActive(true) loads page 1 once
		// the screen shows.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		currentPage = Mathf.Max(1, page);
		UnityWebRequest request;
		if (showDownloaded)
		{
			HashSet<long> ids = CustomScenarioCache.GetCachedIDs();
			// With nothing downloaded no request is made: LoadPage then shows the "none" status
			// and a single empty page.
			request = ids.Count > 0 ? CustomScenarioClient.MakeFixedListRequest(currentPage, PageSize, ids) : null;
		}
		else
		{
			request = CustomScenarioClient.MakeQueryRequest(mode, currentPage, PageSize, search, category, language);
		}
		// The incremented counter becomes this load's number, so any reply still pending from an
		// earlier call is now stale.
		StartCoroutine(LoadPage(request, ++requests));
	}

	private IEnumerator LoadPage(UnityWebRequest request, int number)
	{
		int total = 0;
		List<CustomScenarioMetadata> found = new List<CustomScenarioMetadata>();
		statusLabel.text = CLocalisationManager.GetText("FE_Custom_Loading");
		if (request != null)
		{
			yield return request.SendWebRequest();
			// A newer ShowPage ran while this request waited, so its reply must not replace the
			// newer list.
			if (number != requests)
			{
				yield break;
			}
			if (!string.IsNullOrEmpty(request.error))
			{
				Debug.LogError("Custom scenarios: " + request.error);
				statusLabel.text = CLocalisationManager.GetText("FE_Custom_Error");
				// On error the previous rows, page label and buttons are left as they were.
				yield break;
			}
			JSONNode json = JSON.Parse(request.downloadHandler.text);
			total = json["total"].AsInt;
			JSONArray list = json["scenarios"].AsArray;
			for (int i = 0; i < list.Count; i++)
			{
				found.Add(CustomScenarioMetadata.FromJson(list[i]));
			}
		}
		// Rounds up: a total of 23 gives (23 + 9) / 10 = 3 pages; a total of 0 gives 0, raised to
		// 1.
		pageCount = Mathf.Max(1, (total + PageSize - 1) / PageSize);
		statusLabel.text = found.Count > 0 ? string.Empty : CLocalisationManager.GetText("FE_Custom_None");
		pageLabel.text = currentPage + " / " + pageCount;
		previousPageButton.gameObject.SetActive(currentPage > 1);
		nextPageButton.gameObject.SetActive(currentPage < pageCount);
		ListScenarios(found);
	}

	private void ListScenarios(List<CustomScenarioMetadata> found)
	{
		foreach (GameObject row in rows)
		{
			Destroy(row);
		}
		rows.Clear();
		scenarios.Clear();
		scenarios.AddRange(found);
		foreach (CustomScenarioMetadata scenario in scenarios)
		{
			GameObject row = NGUITools.AddChild(scenarioTable.gameObject, customScenarioPrefab.gameObject);
			row.name = scenario.Title;
			row.SetActive(true);
			row.GetComponent<UILabel>().text = scenario.Title + " - " + scenario.Author + " (" + scenario.VoteUps + " / " + scenario.VoteDowns + ")";
			EventDelegate.Set(row.GetComponent<UIButton>().onClick, OnScenarioClick);
			rows.Add(row);
		}
		scenarioTable.repositionNow = true;
		// The selection is kept when the same id is on the new page; otherwise the first scenario
		// is selected, or nothing when the page is empty.
		CustomScenarioMetadata keep = selected != null ? scenarios.Find(s => s.Id == selected.Id) : null;
		Select(keep ?? (scenarios.Count > 0 ? scenarios[0] : null));
	}

	private void OnScenarioClick()
	{
		// The clicked row's position in rows is the index of its scenario.
		Select(scenarios[rows.IndexOf(UIButton.current.gameObject)]);
	}

	/// <summary>Shows the scenario's details, its icon (fetched once) and the player's vote on it.</summary>
	private void Select(CustomScenarioMetadata scenario)
	{
		selected = scenario;
		scenarioDetails.gameObject.SetActive(scenario != null);
		playButton.gameObject.SetActive(scenario != null);
		reportButton.gameObject.SetActive(scenario != null);
		// Only a copy held by CustomScenarioCache can be deleted.
		deleteButton.gameObject.SetActive(scenario != null && CustomScenarioCache.GetCachedIDs().Contains(scenario.Id));
		if (scenario == null)
		{
			return;
		}
		scenarioDetails.SetState(false);
		scenarioDetails.SetAuthorName(scenario.Author);
		// A cached icon shows at once; otherwise the details show without one until LoadIcon
		// fetches it.
		byte[] icon = string.IsNullOrEmpty(scenario.IconUrl) ? null : CustomScenarioCache.GetIcon(scenario.IconUrl);
		scenarioDetails.SetScenarioDetails(scenario, icon != null ? Picture(icon) : null);
		if (icon == null && !string.IsNullOrEmpty(scenario.IconUrl))
		{
			StartCoroutine(LoadIcon(scenario));
		}
		showingVote = true;
		scenarioDetails.SetVote(PlayerPrefs.GetInt(VoteKey(scenario.Id), 0));
		showingVote = false;
	}

	private IEnumerator LoadIcon(CustomScenarioMetadata scenario)
	{
		UnityWebRequest request = UnityWebRequest.Get(scenario.IconUrl);
		yield return request.SendWebRequest();
		if (string.IsNullOrEmpty(request.error) && request.downloadHandler.data.Length > 0)
		{
			CustomScenarioCache.CacheIcon(request.downloadHandler.data, scenario.IconUrl);
			// The player may have selected another scenario while the icon loaded; the icon is
			// still cached for later.
			if (selected == scenario)
			{
				scenarioDetails.SetScenarioDetails(scenario, Picture(request.downloadHandler.data));
			}
		}
	}

	private static Texture2D Picture(byte[] png)
	{
		// The 2x2 size is a starting size; LoadImage replaces it with the image's own size.
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(png);
		return texture;
	}

	private static string VoteKey(long scenarioId)
	{
		return "CustomScenarioVote-" + scenarioId;
	}

	/// <summary>
	/// A vote toggle turned on sends the player's new vote (up 1, down -1) and keeps it; the toggles
	/// then show the kept vote.
	/// </summary>
	private void OnVoteChanged()
	{
		if (showingVote || selected == null)
		{
			return;
		}
		// The stored vote is 1, -1 or 0 when the player has not voted.
		int vote = PlayerPrefs.GetInt(VoteKey(selected.Id), 0);
		// Any toggle other than the up toggle counts as a down vote.
		int chosen = UIToggle.current == scenarioDetails.rateUpToggle ? 1 : -1;
		// A toggle turned off, or one repeating the stored vote, sends nothing; the toggles are
		// then set back to the stored vote.
		if (UIToggle.current.value && chosen != vote)
		{
			vote = chosen;
			PlayerPrefs.SetInt(VoteKey(selected.Id), vote);
			PlayerPrefs.Save();
			StartCoroutine(SendVote(CustomScenarioClient.MakeVoteRequest(selected.Id, vote)));
		}
		showingVote = true;
		scenarioDetails.SetVote(vote);
		showingVote = false;
	}

	private IEnumerator SendVote(UnityWebRequest request)
	{
		yield return request.SendWebRequest();
		if (!string.IsNullOrEmpty(request.error))
		{
			Debug.LogError("Custom scenario vote: " + request.error);
		}
	}

	private void Report()
	{
		CScenarioReportSubScreen report = gameScreen.GetSubScreen("Menu_Sub_ScenarioReport") as CScenarioReportSubScreen;
		ScenarioInformation information = new ScenarioInformation();
		information.scenTitle = selected.Title;
		report.SetInformation(information);
		CUIManager.instance.SaveBreadcrumbCurrent();
		CUIManager.instance.SetSubScreen(report);
	}

	private void Delete()
	{
		CustomScenarioCache.Delete(selected.Id);
		// Reloading the same page updates the downloaded list and the delete button.
		ShowPage(currentPage);
	}

	/// <summary>Downloads the scenario (or updates its copy) and starts a custom game of it.</summary>
	private void Play()
	{
		// Run on CUIManager so the download goes on even if this sub-screen is hidden.
		CUIManager.instance.StartCoroutine(CustomScenarioCache.Load(selected.Id, ScenarioStart));
	}

	private void ScenarioStart(Scenario scenario)
	{
		if (scenario == null)
		{
			statusLabel.text = CLocalisationManager.GetText("FE_Custom_Error");
			return;
		}
		CUIManager.instance.SaveBreadcrumbCurrent();
		CGameManager.gameType = IGame.GameType.Custom;
		CGameManager.CreateGame(scenario, Disease.EDiseaseType.BACTERIA);
	}
}
