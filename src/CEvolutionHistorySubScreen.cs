using UnityEngine;

/// <summary>
/// Sub-screen listing the traits a disease has evolved, one line per trait, padded to at least five
/// lines; in co-op it can switch to the partner's disease.
/// </summary>
public class CEvolutionHistorySubScreen : IGameSubScreen
{
	public EvolutionHistory contentPrefab;   // our content prefab
	public UIDraggablePanel dragPanel;
	public UIGrid contentGrid;   // where our prefabs should go
	
	// multiplayer some
	public UIToggle p2Toggle;

	public System.Collections.Generic.List<EvolutionHistory> panelList = new System.Collections.Generic.List<EvolutionHistory>();
	/// <summary>
	/// Vertical spacing used to offset a newly created line before the grid repositions it.
	/// </summary>
	private float height = 30.0f;

	/// <summary>
	/// Count of evolved traits last drawn; -1 forces the next Refresh to rebuild the lines.
	/// </summary>
	private int currentHistories;
	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Add(p2Toggle.onChange, TogglePlayer);
	}

    public void OnGameStarted()
    {
        p2Toggle.value = false;   // default player 2 off
    }

    private void TogglePlayer()
	{
		dragPanel.ResetPosition();
		// The other player's disease may have the same trait count, so the cached count is cleared
		// to force a rebuild.
		currentHistories = -1;
		Refresh();
	}
	
	private void KeyTogglePlayer(CActionManager.ActionType type)
	{
		// Only the key press switches the player; without this a release would switch it back.
		if(type != CActionManager.ActionType.START) return;
		
		p2Toggle.value = !p2Toggle.value;
	}

	public override void Setup()
	{
		base.Setup();

		// destroy all our lines 
		for (var i = 0; i < panelList.Count; i++)
		{
			Destroy(panelList[i].gameObject); 
		}
		panelList.Clear();
		
		// we need at least five lines 
		for (int i = 0; i < 5; i++)
		{
			EvolutionHistory line = NGUITools.AddChild(contentGrid.gameObject, contentPrefab.gameObject).GetComponent<EvolutionHistory>();
			// Zero-padded index, e.g. 3 becomes "000003.Line", so the names sort in numeric order,
			// not text order.
			line.name = i.ToString("D6") + ".Line";   // this prefixing makes sure it sorts correctly
			panelList.Add(line);
		}

		dragPanel.ResetPosition();   // keep above the repositions
		// Forces the first Refresh after setup to fill the lines even when the disease has no
		// traits.
		currentHistories = -1;
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		
		if(b)
		{
            p2Toggle.gameObject.SetActive(CGameManager.gameType == IGame.GameType.CoopMP);   // only in multiplayer
            contentGrid.Reposition();
            // Listener is removed again when the screen is hidden, so the key only switches
            // players while the list is visible.
            CActionManager.instance.AddListener("INPUT_MINIMAP_SWITCH", KeyTogglePlayer, gameObject, CActionManager.HandlerType.TERMINAL);
		}
		else
		{
			CActionManager.instance.RemoveListener("INPUT_MINIMAP_SWITCH", KeyTogglePlayer, gameObject);
		}
	}
	
	public override void Refresh()
	{
        base.Refresh();
		
		// grab appropriate disease for current gameplay 
		Disease d = null;
		if(CGameManager.gameType == IGame.GameType.CoopMP)
		{
			if(p2Toggle.value)
			{
				d = (CGameManager.game as CooperativeGame).GetTheirDisease();
			}
			else
			{
				d = (CGameManager.game as CooperativeGame).GetMyDisease();
			}
		}
		else if(CGameManager.localPlayerInfo != null)
		{
			d = CGameManager.localPlayerInfo.disease;
		}
		
		// Lines are only rebuilt when the number of evolved traits changed since the last draw.
		if(d != null && currentHistories != d.techEvolved.Count)
		{
			// need to make sure we check for new lines 
			bool dirty = false;
			
			// counter for total children
			int panelIndex = 0;
			
			// work with a copy and just track
			System.Collections.Generic.List<string> evolved = new System.Collections.Generic.List<string>(d.techEvolved);
			// i and j always move together, so both index the same trait; panelIndex only moves
			// when a line is used, so skipped traits leave no gap.
			for (int i = 0, j = 0; i < evolved.Count; i++, j++)
			{
				EvolutionHistory line;
				if(panelIndex >= panelList.Count)
				{
					// time to make a new one
					line = NGUITools.AddChild(contentGrid.gameObject, contentPrefab.gameObject).GetComponent<EvolutionHistory>();
					line.transform.localPosition += Vector3.up * panelIndex * height;   // adjust the new position 
					// Named by trait index, not line index; after skipped traits the two differ,
					// so the sort order can differ from panelIndex.
					line.name = i.ToString("D6") + ".Line";   // this prefixing makes sure it sorts correctly
					panelList.Add(line);
					dirty = true;   
				}
				else
				{
					line = panelList[panelIndex];
					if(!line.gameObject.activeSelf)
					{
						line.gameObject.SetActive(true);
						dirty = true;
					}
				}

				string techName = evolved[j];
				// find the required history object
				TechHistory th = d.history.Find(a => a is TechHistory && (a as TechHistory).id == techName) as TechHistory;

                // only enable history line if it currently exists as a technology in the game
                // avoids missing technologies from being displayed 
                if (th != null && !string.IsNullOrEmpty(d.GetTechnology(th.id).name))
                {
                    line.SetTech(d, th, true);
					// A line is only consumed when a trait is shown, so a line not filled here is
					// reused by the next trait or by the empty fill below.
					panelIndex++;
                }
            }

			// set up the missing lines as empty
			for (int i = panelIndex; i < 5; i++)
			{
				EvolutionHistory line;
				if(i >= panelList.Count)
				{
					// time to make a new one
					line = NGUITools.AddChild(contentGrid.gameObject, contentPrefab.gameObject).GetComponent<EvolutionHistory>();
					line.transform.localPosition += Vector3.up * i * height;   // adjust the new position 
					line.name = i.ToString("D6") + ".Line";   // this prefixing makes sure it sorts correctly
					panelList.Add(line);
					line.SetEmpty(d);
					dirty = true;   
				}
				else
				{
					line = panelList[i];
					if(!line.gameObject.activeSelf)
					{
						line.gameObject.SetActive(true);
						dirty = true;
					}
					line.SetEmpty(d);
				}
			}
			
			// clean everything after all the active
			for (int i = Mathf.Max(5, evolved.Count); i < panelList.Count; i++)
			{
				panelList[i].gameObject.SetActive(false);
			}

			// reposition when lines were added or shown
			if(dirty)
			{
				contentGrid.Reposition();
				dragPanel.ResetPosition();   // keep above the repositions
			}

			// Stored from the disease itself, so the next Refresh skips work until another trait
			// is evolved.
			currentHistories = d.techEvolved.Count;
		}
	}
}
