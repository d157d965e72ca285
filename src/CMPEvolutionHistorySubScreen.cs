/*
 * Lists the evolved techs of every disease in one scrolling grid for a multiplayer game, oldest
 * turn first, with at least five rows shown. Setup rebuilds five blank rows and clears the cached
 * count. Refresh collects TechHistory entries from all diseases in the world, sorts them, and then
 * reuses, adds, blanks or hides rows in panelList so the grid matches. The grid and drag panel are
 * repositioned only when a row was created or shown again. Refresh skips the row work when there
 * is no local player disease or when the cached count equals the collected count.
 */
using System.Collections.Generic;
using UnityEngine;
using Audio;

public class CMPEvolutionHistorySubScreen : IGameSubScreen
{
    public MPEvolutionHistory contentPrefab;

    public UIDraggablePanel dragPanel;
    public UIGrid contentGrid;
    
    public List<MPEvolutionHistory> panelList = new List<MPEvolutionHistory>();
    /// <summary>
    /// Count stored at the end of Refresh and compared on the next call to skip row work; Setup
    /// sets it to -1, which no count can equal, so the next Refresh always rebuilds.
    /// </summary>
    int currentHistories;
    int currentHistories_P1;
    int currentHistories_P2;
    /// <summary>
    /// Vertical spacing per row index, added to the position of rows created inside Refresh before
    /// the grid lays them out.
    /// </summary>
    private float height = 30f;

    /// <summary>
    /// Pairs a tech history entry with the index of its owning disease in World.instance.diseases,
    /// which is passed to the row as the player id.
    /// </summary>
    private struct MPTechHistory
    {
        public int playerId;
        public TechHistory tech;
    }

    public override void Setup()
    {
        Debug.Log("MP_EVo - Setup");
        base.Setup();

        // Remove current panels if already setup
        for (int i = 0; i < panelList.Count; i++)
        {
            Destroy(panelList[i].gameObject);
        }

        panelList.Clear();

        // Create tech slots
        for (int t = 0; t < 5; t++)
        {
            MPEvolutionHistory newHistoryRow =
                NGUITools.AddChild(contentGrid.gameObject, contentPrefab.gameObject).GetComponent<MPEvolutionHistory>();
            // Six-digit zero padding, so row 3 becomes "000003.Line" and names compare in the same
            // order as their indices.
            newHistoryRow.name = t.ToString("D6") + ".Line";
            panelList.Add(newHistoryRow);
        }

        dragPanel.ResetPosition();
        currentHistories = -1;
    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);

        if (b)
        {
            contentGrid.Reposition();
        }
    }

    public override void Refresh()
    {
        Debug.Log("MP_EVo - Refresh");
        base.Refresh();

        Disease localDisease = null;

        if (CGameManager.localPlayerInfo != null)
        {
            localDisease = CGameManager.localPlayerInfo.disease;
        }

        List<MPTechHistory> allTechEvolved = new List<MPTechHistory>();

        // Each disease's index in the world list serves as its player id, so every row can show
        // which player evolved the tech.
        for (int ind = 0; ind < World.instance.diseases.Count; ind++)
        {
            Debug.Log("----World.instance.diseases[" + ind + "].techHistory.Count:" + World.instance.diseases[ind].history.Count);
            for (int k = 0; k < World.instance.diseases[ind].history.Count; k++)
            {
                TechHistory history = World.instance.diseases[ind].history[k] as TechHistory;
                if (history != null)
                {
                    allTechEvolved.Add(new MPTechHistory { playerId = ind, tech = history });
                }
            }
        }

        Debug.Log("------allTechEvolved.Count:" + allTechEvolved.Count);
        // Sorts ascending by turn. List.Sort is not stable, so techs from the same turn may swap
        // places between refreshes.
        allTechEvolved.Sort((a, b) => a.tech.turn.CompareTo(b.tech.turn));

        if (localDisease == null || currentHistories == allTechEvolved.Count)
        {
            return;
        }

        bool requiresReset = false;

        for (int i = 0; i < allTechEvolved.Count; i++)
        {
            // Add more tech lines if not enough in the scene
            MPEvolutionHistory historyRow;

            // Example: 7 entries and 5 panels means rows 5 and 6 are created here, and the padding
            // loop below does not run.
            if (i >= panelList.Count)
            {
                historyRow =
                    NGUITools.AddChild(contentGrid.gameObject, contentPrefab.gameObject).GetComponent
                        <MPEvolutionHistory>();

                historyRow.transform.localPosition += (Vector3.up * i * height);
                historyRow.name = i.ToString("D6") + ".Line";
                panelList.Add(historyRow);
                requiresReset = true;
            }
            else
            {
                // retrieve existing
                historyRow = panelList[i];
                if (!historyRow.gameObject.activeSelf)
                {
                    historyRow.gameObject.SetActive(true);
                    requiresReset = true;
                }
            }

            // Update statistics
            historyRow.SetTech(localDisease, allTechEvolved[i].playerId, allTechEvolved[i].tech, true);
        }

        // Add up to defined number of empty tech slots
        for (int k = allTechEvolved.Count; k < 5; k++)
        {
            // add more tech lines if not enough in the scene
            MPEvolutionHistory emptyRow;

            if (k >= panelList.Count)
            {
                emptyRow =
                    NGUITools.AddChild(contentGrid.gameObject, contentPrefab.gameObject).GetComponent<MPEvolutionHistory>();
                emptyRow.transform.localPosition += (Vector3.up * k * height);
                emptyRow.name = k.ToString("D6") + ".Line";
                panelList.Add(emptyRow);
                emptyRow.SetEmpty(localDisease);
                requiresReset = true;
            }
            else
            {
                // retrieve existing
                emptyRow = panelList[k];
                if (!emptyRow.gameObject.activeSelf)
                {
                    emptyRow.gameObject.SetActive(true);
                    requiresReset = true;
                }

                emptyRow.SetEmpty(localDisease);
            }
        }

        // Hides surplus rows left over from a longer list. Example: 3 entries and 9 panels hide
        // rows 5 to 8.
        for (int k2 = Mathf.Max(5, allTechEvolved.Count); k2 < panelList.Count; k2++)
        {
            panelList[k2].gameObject.SetActive(false);
        }

        // Reposition and reset if required
        if (requiresReset)
        {
            contentGrid.Reposition();
            dragPanel.ResetPosition();
        }

        // Remember new number of techs
        currentHistories = localDisease.techEvolved.Count;
    }
}
