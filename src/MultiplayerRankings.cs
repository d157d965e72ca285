/*
 * Fetches multiplayer leaderboard data over HTTP and caches it as fixed-size page lists: one list
 * for versus play and one per co-op difficulty. It also keeps the local player's own entry for
 * each mode. Init builds the empty caches and requests the local player's standing for every mode;
 * callers then use GetPage, which returns a loaded page or starts a request. Every request goes
 * through one coroutine that builds the query, parses the JSON reply and records the total page
 * count. It then fills the page named by the reply and, when a player ID was sent, builds that
 * player's entry before calling back. Request callbacks run only on success; errors are only
 * logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

public class MultiplayerRankings : MonoBehaviour {

    private string mpVersusGameRankingsURL = "https://rankings.example/plague/mpstats/ranktable";
    /// <summary>
    /// When true, the body of a successful reply is replaced with generated scores before parsing,
    /// while the real request is still sent.
    /// </summary>
    public static bool IS_TEST_DATA = false;

    /// <summary>
    /// Set in Awake, so the most recently woken component is the one reachable here.
    /// </summary>
    public static MultiplayerRankings instance;
    /// <summary>
    /// Sent as the count parameter and also used to turn a page number into the rank of that page's
    /// first entry.
    /// </summary>
    public int entriesPerPage;
    /// <summary>
    /// Number of page slots Init creates per list; page numbers taken from replies index these
    /// lists, so they must stay below this count.
    /// </summary>
    private int pageCount = 250;

    /// <summary>
    /// Rank -1 marks the player as unranked. SetMyRank updates this object in place, so references
    /// already handed out see new values.
    /// </summary>
    public MultiplayerRankingsEntry myVersusRankingEntry;
    public Dictionary<int, MultiplayerRankingsEntry> myCoopRankingEntries = new Dictionary<int, MultiplayerRankingsEntry>();

    private int versusTotalPages;
    private Dictionary<int, int> coopTotalPages;

    private List<MultiplayerRankingsPage> versusPages;
    private Dictionary<int, List<MultiplayerRankingsPage>> coopPages; // <difficulty, pages>

    private bool hasInited = false;


    protected virtual void Awake() {
        instance = this;
    }


    public void Init() {
        // Init does its work only once; later calls return at once. It needs the network's local
        // player info to be a CPlayerInfoSteam for the name and ID lookups.
        if(hasInited) {
            return;
        }
        hasInited = true;

        string myName = (CNetworkManager.network.LocalPlayerInfo as CPlayerInfoSteam).name;
        myVersusRankingEntry = new MultiplayerRankingsEntry() { rank = -1, name = myName };

        myCoopRankingEntries = new Dictionary<int, MultiplayerRankingsEntry>();
        List<int> coopDifficulties = CGameManager.GetCoopDifficulties();
        for(int i=0; i<coopDifficulties.Count; i++) {
            myCoopRankingEntries.Add(coopDifficulties[i], new MultiplayerRankingsEntry() { rank = -1, name = myName });
        }

        versusPages = new List<MultiplayerRankingsPage>();
        for(int i=0; i<pageCount; i++) {
            versusPages.Add(new MultiplayerRankingsPage() { index = i });
        }

        coopPages = new Dictionary<int, List<MultiplayerRankingsPage>>();
        coopTotalPages = new Dictionary<int, int>();
        for(int i = 0; i < coopDifficulties.Count; i++) {
            coopPages.Add(coopDifficulties[i], new List<MultiplayerRankingsPage>());
            coopTotalPages.Add(coopDifficulties[i], 0);
        }

        // Adds page slot i to every difficulty's list before moving on, so each list ends with 250
        // pages whose index equals their position.
        for(int i = 0; i < pageCount; i++) {
            for(int j = 0; j < coopDifficulties.Count; j++) {
                coopPages[coopDifficulties[j]].Add(new MultiplayerRankingsPage() { index = i });
            }
        }

        // Versus ignores difficulty, so 0 is passed. These requests are asynchronous and Init
        // returns before any reply arrives.
        LoadMyMultiplayerRanking(IGame.GameType.VersusMP, 0);

        for(int i = 0; i<coopDifficulties.Count; i++) {
            LoadMyMultiplayerRanking(IGame.GameType.CoopMP, coopDifficulties[i]);
        }
    }


    public MultiplayerRankingsEntry GetMyRankingEntry(IGame.GameType gameType, int difficulty) {
        if(gameType == IGame.GameType.VersusMP) {
            return myVersusRankingEntry;
        }
        else {
            return myCoopRankingEntries[difficulty];
        }
    }


    public int GetTotalPages(IGame.GameType gameType, int difficulty) {
        if(gameType == IGame.GameType.CoopMP) {
            return coopTotalPages[difficulty];
        }
        else if(gameType == IGame.GameType.VersusMP) {
            return versusTotalPages;
        }
        return 0;
    }


    public void LoadMyMultiplayerRanking(IGame.GameType gameType, int difficulty) {
        // Sends the player ID with no page number, so the server's reply decides which page gets
        // filled along with the stored entry.
        LoadMultiplayerRankings(gameType, difficulty, (CNetworkManager.network.LocalPlayerInfo as CPlayerInfoSteam).PlayerID, -1);
    }


    /// <summary>
    /// The int goes out as a page index with no player ID; for example,
    /// LoadMultiplayerRankings(type, d, 0) asks for page 0.
    /// </summary>
    public void LoadMultiplayerRankings(IGame.GameType gameType, int difficulty, int pageId, Action<MultiplayerRankingsPage, MultiplayerRankingsEntry> ReturnComplete = null) {
        StartCoroutine(LoadMultiplayerRankingsCo(gameType, difficulty, "", pageId, ReturnComplete));
    }


    public void LoadMultiplayerRankings(IGame.GameType gameType, int difficulty, string playerID, int pageIndex = -1, Action<MultiplayerRankingsPage, MultiplayerRankingsEntry> ReturnComplete = null) { 
        StartCoroutine(LoadMultiplayerRankingsCo(gameType, difficulty, playerID, pageIndex, ReturnComplete));
    }


    /*
     * game type differences:
     *      - VersusMP (default): does not get sent a 'type', does not get sent 'difficulty'
     *      - CoopMP: gets sent 'type' = 'coop', gets sent 'difficulty' = difficulty number
     */
    private IEnumerator LoadMultiplayerRankingsCo(IGame.GameType gameType, int difficulty, string playerID, int pageIndex, Action<MultiplayerRankingsPage, MultiplayerRankingsEntry> ReturnComplete = null) {
        // The rnd value changes the query string on each call. The steamID and page parameters are
        // added only when given, and co-op requests also add type and difficulty.
        UnityWebRequest www = UnityWebRequest.Get(mpVersusGameRankingsURL +
            "?rnd=" + UnityEngine.Random.Range(0, 9999999) +
            ((playerID.Length > 0) ? ("&steamID=" + playerID) : "") +
            ((pageIndex > -1) ? ("&page=" + pageIndex) : "") +
            "&count=" + entriesPerPage +
            "&v=2" +
            ((gameType == IGame.GameType.CoopMP) ? ("&type=coop&difficulty=" + difficulty) : "")
        );

        yield return www.SendWebRequest();

        if(www.isDone && string.IsNullOrEmpty(www.error)) {
            string responseText;

            if(IS_TEST_DATA) {
                // Builds a reply for the current page with 100 named scores and five total pages.
                responseText = "{\"page\":" + ((pageIndex > -1) ? pageIndex : 0) + ",\"scores\":{\"Tester\":1252,\"tester-devA\":1045,\"tester-devB\":1045";
                for(int i=0; i<97; i++) {
                    responseText += ",\"tester-dev" + i + "\":" + (1045 - i);
                }
                responseText += "},\"totalPages\":5}";
            }
            else {
                responseText = www.downloadHandler.text;
            }

            JSONNode json = JSON.Parse(responseText);

            UpdateTotalPages(gameType, difficulty, json["totalPages"].AsInt);

            // The page number in the reply, not the requested one, picks the slot to fill, so a
            // request by player ID fills whichever page the server reports.
            int pageId = json["page"].AsInt;

            MultiplayerRankingsPage page = PopulatePage(gameType, difficulty, pageId, json["scores"].AsArray);

            MultiplayerRankingsEntry entry = null;
            if(playerID.Length > 0) {
                int rank = json["rank"].AsInt;
                entry = new MultiplayerRankingsEntry() {
                    name = "",
                    rank = (rank == 0) ? -1 : rank,
                    rating = json["score"].AsInt
                };

                // if this is for me
                if(playerID == (CNetworkManager.network.LocalPlayerInfo as CPlayerInfoSteam).PlayerID) {
                    entry = SetMyRank(gameType, difficulty, entry);

                    // When the local player ranks beyond 100, page 0 is also requested. For
                    // example, rank 150 starts that extra request and rank 80 does not.
                    if(entry.rank > 100) {
                        LoadMultiplayerRankings(gameType, difficulty, 0);
                    }
                }
            }

            if(ReturnComplete != null) {
                ReturnComplete(page, entry);
            }
        }
        else {
            Debug.LogError("Error game info: " + www.error);
        }
    }


    /// <summary>
    /// Copies only rank and rating into the stored entry, so the name set in Init is kept. Returns
    /// the stored object, or null for other game types.
    /// </summary>
    private MultiplayerRankingsEntry SetMyRank(IGame.GameType gameType, int difficulty, MultiplayerRankingsEntry targetRankingEntry) {
        if(gameType == IGame.GameType.VersusMP) {
            myVersusRankingEntry.rank = targetRankingEntry.rank;
            myVersusRankingEntry.rating = targetRankingEntry.rating;
            return myVersusRankingEntry;
        }
        else if(gameType == IGame.GameType.CoopMP) {
            myCoopRankingEntries[difficulty].rank = targetRankingEntry.rank;
            myCoopRankingEntries[difficulty].rating = targetRankingEntry.rating;
            return myCoopRankingEntries[difficulty];
        }

        return null;
    }


    private void UpdateTotalPages(IGame.GameType gameType, int difficulty, int totalPages) {
        if(gameType == IGame.GameType.CoopMP) {
            coopTotalPages[difficulty] = totalPages;
        }
        else if(gameType == IGame.GameType.VersusMP) {
            versusTotalPages = totalPages;
        }
    }


    /// <summary>
    /// Overwrites the cached page object in place and marks it loaded. The row layout depends on
    /// the mode: versus rows are [name, rating] and co-op rows are [name, name, rating].
    /// </summary>
    private MultiplayerRankingsPage PopulatePage(IGame.GameType gameType, int difficulty, int pageId, JSONArray dataList) {
        MultiplayerRankingsPage page = null;

        if(gameType == IGame.GameType.VersusMP) {
            page = versusPages[pageId];
        }
        else if(gameType == IGame.GameType.CoopMP) {
            page = coopPages[difficulty][pageId];
        }
        page.isLoaded = true;
        page.entries.Clear();

        // Ranks continue across pages; with 100 entries per page, the first row of page 2 gets
        // rank 201.
        int pageStartRank = entriesPerPage * pageId;

        for(int i = 0; i < dataList.Count; i++) {
            JSONArray playerData = dataList[i].AsArray;

            int rating = 0;

            if(gameType == IGame.GameType.VersusMP) {
                // If the value is not numeric, TryParse sets rating to 0.
                int.TryParse(playerData[1], out rating);

                page.entries.Add(new MultiplayerRankingsEntry() {
                    rank = pageStartRank + i + 1,
                    name = playerData[0],
                    rating = rating
                });
            }
            else if(gameType == IGame.GameType.CoopMP) {
                int.TryParse(playerData[2], out rating);

                page.entries.Add(new MultiplayerRankingsEntry() {
                    rank = pageStartRank + i + 1,
                    name = (string)playerData[0] + " & " + (string)playerData[1],
                    rating = rating
                });
            }
        }

        return page;
    }


    /// <summary>
    /// A loaded page is returned through the callback before this method returns. Otherwise the
    /// callback runs after the reply, and it never runs if the request fails.
    /// </summary>
    public void GetPage(IGame.GameType gameType, int difficulty, int pageIndex, Action<MultiplayerRankingsPage> returnPage) {
        List<MultiplayerRankingsPage> pages = new List<MultiplayerRankingsPage>();

        if(gameType == IGame.GameType.VersusMP) {
            pages = versusPages;
        }
        else if(gameType == IGame.GameType.CoopMP) {
            pages = coopPages[difficulty];
        }

        // An index at or past the list's end yields null. A negative index makes the list indexer
        // throw.
        if(pageIndex < pages.Count) {
            MultiplayerRankingsPage page = pages[pageIndex];
            if(page.isLoaded) {
                returnPage(page);
            }
            else {
                LoadMultiplayerRankings(gameType, difficulty, "", pageIndex, (resPage, resEntry) => {
                    returnPage(resPage);
                });
            }
        }
        else {
            returnPage(null);
        }
    }


    /// <summary>
    /// Affects only versus pages. The entries stay in place, but the next GetPage for this index
    /// fetches the page again.
    /// </summary>
    public void ClearPage(int pageIndex) {
        if(pageIndex < versusPages.Count) {
            versusPages[pageIndex].isLoaded = false;
        }
    }


    public void ClearAllPages() {
        for(int i=0; i<versusPages.Count; i++) {
            ClearPage(i);
        }
    }

}


/// <summary>
/// A single leaderboard row. For the local player's own entries, rank -1 means unranked.
/// </summary>
public class MultiplayerRankingsEntry {
    public int rank;
    public string name;
    public int rating;
}


/// <summary>
/// A cached slot in a page list. isLoaded tells GetPage whether the entries can be returned without
/// a request.
/// </summary>
public class MultiplayerRankingsPage {
    public int index;
    public bool isLoaded;
    public List<MultiplayerRankingsEntry> entries = new List<MultiplayerRankingsEntry>();
}
