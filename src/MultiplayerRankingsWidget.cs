/*
 * Shows the local player's multiplayer ranking for one game type and difficulty: name, rank or
 * unranked, and badge, plus the first leaderboard page in a table. Refresh stores the type and
 * difficulty. RefreshEntries hides the rows, creates them on first use and shows a loading object
 * until MultiplayerRankings calls DrawEntries with page 0. The leaderboard button opens the
 * high-score screen preset to the stored game type.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerRankingsWidget : MonoBehaviour
{
    [Header("Settings")]
    public int entriesToShow;

    [Header("UI")]
    public MultiplayerRankingsEntryItem entryPrefab;
    public UILabel nameLabel;
    public UILabel rankLabel;
    public UISprite badgeSprite;
    public GameObject loadingObject;
    public UITable contentTable;
    public UIButton leaderboardButton;

    /// <summary>
    /// Created once, entriesToShow rows long, and reused by each refresh.
    /// </summary>
    List<MultiplayerRankingsEntryItem> entryItems = new List<MultiplayerRankingsEntryItem>();
    IGame.GameType gameType;
    int difficulty;

    void Awake()
    {
        EventDelegate.Set(leaderboardButton.onClick, OpenLeaderboard);
    }

    void CreateEntries()
    {
        for (int i = 0; i < entriesToShow; i++)
        {
            var newEntry = Instantiate(entryPrefab);
            newEntry.transform.parent = contentTable.transform;
            newEntry.transform.localScale = entryPrefab.transform.localScale;
            newEntry.gameObject.SetActive(false);
            entryItems.Add(newEntry);
        }
    }

    void OpenLeaderboard()
    {        
        CUIManager.instance.SaveBreadcrumbCurrent();

        MultiplayerLobbyScreen.instance.gameScreen.HideSubScreen("main");

        CMainScoresSubScreen.instance.PreselectMode(gameType);

        CUIManager.instance.SetSubScreen(MultiplayerLobbyScreen.instance.gameScreen.GetSubScreen("Main_Sub_Highscore"));
    }

    public void Refresh(IGame.GameType gameType, int difficulty)
    {
        this.gameType = gameType;
        this.difficulty = difficulty;

        var entry = MultiplayerRankings.instance.GetMyRankingEntry(gameType, difficulty);

        nameLabel.text = entry.name;
        // A rank above -1 counts as ranked and shows the localised rank label, a colon and the
        // number; -1 or lower shows the unranked text.
        rankLabel.text = entry.rank > -1 ?
                         CLocalisationManager.GetText("FE_Rank", CLocalisationManager.ETextType.EAllText) + ": " + entry.rank :
                         CLocalisationManager.GetText("MP_Unranked", CLocalisationManager.ETextType.EAllText);
        // The name is limited to 20 characters here, shorter than the 26 used for table rows.
        nameLabel.text = CUtils.CharacterLimit(nameLabel.text, 20, "...");
        badgeSprite.spriteName = CNetworkManager.network.LocalPlayerInfo.GetHighestMultiplayerBadge(gameType, difficulty);

        RefreshEntries();
    }

    void ClearEntries() 
    {
        for (int i = entryItems.Count-1; i >= 0; i--)
        {
            entryItems[i].gameObject.SetActive(false);
        }
    }

    void RefreshEntries()
    {
        ClearEntries();

        // Rows are built only on the first refresh, so a later change to entriesToShow does not
        // change how many exist.
        if (entryItems.Count == 0)
        {
            CreateEntries();
        }

        loadingObject.SetActive(true);

        // DrawEntries runs when the page arrives, and the loading object stays visible until then.
        MultiplayerRankings.instance.GetPage(gameType, difficulty, 0, DrawEntries);
    }

    void DrawEntries(MultiplayerRankingsPage page)
    {
        loadingObject.SetActive(false);

        // Rows beyond the page's entries are hidden: with 5 rows and a 3-entry page, rows 0 to 2
        // are filled and rows 3 and 4 are hidden.
        for (int i = 0; i < entriesToShow; i++)
        {
            bool draw = i < page.entries.Count;

            entryItems[i].gameObject.SetActive(draw);

            if (draw)
                entryItems[i].Populate(page.entries[i]);
        }

        contentTable.Reposition();
    }
}
