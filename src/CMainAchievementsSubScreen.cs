/*
 * Lists the active achievements, filtered by whether the local player has completed them, with a
 * complete/incomplete toggle pair choosing the set. ShowAchievements runs on enable, on either
 * toggle's change and from the tab handlers. It reuses a pool of rows cloned from the template
 * under the table and creates rows only when the pool runs short. Surplus rows are hidden, and the
 * table is then laid out again and scrolled to the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CMainAchievementsSubScreen : CMainSubScreen
{
	[Header("Toggles")]
	public UIToggle toggleComplete;

	public UIToggle toggleIncomplete;

	[Header("AchievementsObjects")]
	public CAchievementObject achievementTemplate;

	public UITable achievementTable;

	public UIScrollBar scrollBar;

	/// <summary>
	/// Pool of rows created so far; index n holds the n-th shown row, and rows past the shown count
	/// stay hidden.
	/// </summary>
	private List<CAchievementObject> achievementObjects = new List<CAchievementObject>();

	/// <summary>
	/// Fetched from the network manager on the first ShowAchievements call and kept afterward.
	/// </summary>
	private IPlayerInfo player;

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(this.toggleComplete.onChange, new EventDelegate.Callback(this.ShowAchievements));
		EventDelegate.Set(this.toggleIncomplete.onChange, new EventDelegate.Callback(this.ShowAchievements));
	}

	private CAchievementObject CreateAchievementObject()
	{
		return NGUITools.AddChild(this.achievementTable.gameObject, this.achievementTemplate.gameObject).GetComponent<CAchievementObject>();
	}

	private void OnEnable()
	{
		this.ShowAchievements();
	}

	private void TabLeft(CActionManager.ActionType actionType)
	{
		if (actionType != CActionManager.ActionType.ETabLT)
		{
			return;
		}
		// Swapping the two toggles flips the list, because ShowAchievements reads only
		// toggleComplete to choose which set to show.
		if (this.toggleComplete.value)
		{
			this.toggleComplete.value = false;
			this.toggleIncomplete.value = true;
		}
		else
		{
			this.toggleComplete.value = true;
			this.toggleIncomplete.value = false;
		}
		UIToggle.current = null;
		this.ShowAchievements();
	}

	private void TabRight(CActionManager.ActionType actionType)
	{
		if (actionType != CActionManager.ActionType.ETabLT)
		{
			return;
		}
		if (this.toggleComplete.value)
		{
			this.toggleComplete.value = false;
			this.toggleIncomplete.value = true;
		}
		else
		{
			this.toggleComplete.value = true;
			this.toggleIncomplete.value = false;
		}
		UIToggle.current = null;
		this.ShowAchievements();
	}

	public void ShowAchievements()
	{
		if (this.player == null)
		{
			this.player = CNetworkManager.network.LocalPlayerInfo;
		}
		var values = Enum.GetValues(typeof(EAchievement));
		int num = 0;
		bool value = this.toggleComplete.value;
		// Alternates for each shown row, starting off, so rows 0, 2 and 4 have no highlight and
		// rows 1, 3 and 5 do.
		bool flag = false;
		for (int i = 0; i < values.Length; i++)
		{
			EAchievement ach = (EAchievement)values.GetValue(i);
			if (CGameManager.IsAchievementActive(ach))
			{
				// With the complete toggle on, only achievements the player has are kept; with it
				// off, only those the player lacks.
				if (value && this.player.GetAchievement(ach) || (!value && !this.player.GetAchievement(ach)))
				{
					CAchievementObject cachievementObject = null;
					if (num < this.achievementObjects.Count)
					{
						cachievementObject = this.achievementObjects[num];
					}
					else
					{
						cachievementObject = this.CreateAchievementObject();
						this.achievementObjects.Add(cachievementObject);
					}
					cachievementObject.highlight.SetActive(flag);
					cachievementObject.Setup(ach, value);
					num++;
					flag = !flag;
				}
			}
		}
		for (int j = num; j < this.achievementObjects.Count; j++)
		{
			this.achievementObjects[j].gameObject.SetActive(false);
		}
		// The scroll bar is set to 0 in the callback, after the table has placed the rows.
		this.achievementTable.ForceRefresh(delegate
		{
			this.scrollBar.value = 0f;
		});
	}
}
