/*
 * Defines the player record and the unlock and completion rules built on its named stats. Every
 * rule reads and writes through the abstract stat methods the platform subclass implements,
 * building a key from a prefix plus an enum or name, e.g. "CheatRating_" followed by the cheat
 * type. Completion stats are read with a default of -1, so "never done" stays apart from a real
 * result on difficulty 0. UpdateCheatProgress only ever raises the stored difficulty, while the
 * Set methods write their value as given.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player of the game: the local one, or a connected one in multiplayer. Its lifetime stats,
/// unlocks and achievements are kept as named int and float stats by the platform subclass;
/// the unlock and completion rules here are written on top of those stats.
/// </summary>
public abstract partial class IPlayerInfo
{
	public string name;

	/// <summary>
	/// Starts as a new PlayerStats, so its fields can be read and counted before any stats are
	/// loaded.
	/// </summary>
	public PlayerStats playerStats = new PlayerStats();

	public Texture2D avatar;

	public Texture2D largeAvatar;

	public Color diseaseColor = Color.white;

	public int gameSpeed = 1;

	public bool statsLoaded;

	public Disease disease;

	public abstract string PlayerID { get; }

	public abstract int GetIntStat(string statName);

	public abstract void SetIntStat(string statName, int value);

	public abstract float GetFloatStat(string statName);

	public abstract void SetFloatStat(string statName, float value);

	public abstract bool GetAchievement(EAchievement achievement);

	public abstract void SetAchievement(EAchievement achievement);

	public abstract int GetGlobalIntStat(string statName);

	public abstract float GetGlobalFloatStat(string statName);

	public abstract void RequestGlobalStats();

	/// <summary>A stat that was never set reads as defaultValue.</summary>
	protected abstract bool TryGetIntStat(string statName, out int value);

	/// <summary>
	/// Gives defaultValue only when TryGetIntStat reports the stat absent; a stored 0 comes back as
	/// 0.
	/// </summary>
	public int GetIntStat(string statName, int defaultValue)
	{
		int value;
		return TryGetIntStat(statName, out value) ? value : defaultValue;
	}

	public virtual int UpdateIntStat(string statName, int change)
	{
		// Read, add, write: a stat at 4 with change 3 is stored and returned as 7.
		int value = GetIntStat(statName) + change;
		SetIntStat(statName, value);
		return value;
	}

	public virtual float UpdateFloatStat(string statName, float change)
	{
		float value = GetFloatStat(statName) + change;
		SetFloatStat(statName, value);
		return value;
	}

	public virtual void IncrementAchievementStat(EAchievement achievement, int amount, int target)
	{
		int total = UpdateIntStat("AchievementProgress_" + achievement.ToString(), amount);
		// A target of 0 or less never grants the achievement. With target 10, adding 3 to a
		// progress of 8 gives 11 and grants it, and every later call past the target calls
		// SetAchievement again.
		if (target > 0 && total >= target)
		{
			SetAchievement(achievement);
		}
	}

	#region Cheats
	/// <summary>-1 means never completed; a difficulty of 0 is a real result.</summary>
	public virtual int GetCheatCompletion(Disease.ECheatType cheatType)
	{
		return GetIntStat("CheatRating_" + cheatType.ToString(), -1);
	}

	public virtual int GetCheatCompletion(Disease.ECheatType cheatType, Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("CheatRating_" + cheatType.ToString() + "_" + diseaseType.ToString(), -1);
	}

	public virtual int GetCheatCompletionCount(Disease.ECheatType cheatType, int difficulty)
	{
		return GetIntStat("CheatCompletionCount_" + cheatType.ToString() + "_" + difficulty.ToString());
	}

	public virtual bool GetCheatUnlocked(Disease.ECheatType cheatType)
	{
		// Cheats fall into four unlock groups, each gated by one stat that must equal exactly 1;
		// any cheat type not listed falls into the brutal group.
		switch (cheatType)
		{
			case Disease.ECheatType.CURE_SHUFFLE:
			case Disease.ECheatType.CURE_LUCKY_DIP:
				return GetIntStat("UNLOCK_CURE_MEGA_CHEATS") == 1;
			case Disease.ECheatType.ADVANCE_PLANNING:
			case Disease.ECheatType.FULL_SUPPORT:
			case Disease.ECheatType.MAXIMUM_POWER:
			case Disease.ECheatType.THE_AVENGERS:
				return GetIntStat("UNLOCK_CURE_CHEATS") == 1;
			case Disease.ECheatType.SHUFFLE:
			case Disease.ECheatType.LUCKY_DIP:
			case Disease.ECheatType.DOUBLE_STRAIN:
				return GetIntStat("UNLOCK_MEGA_CHEATS") == 1;
			default:
				return GetIntStat("UNLOCK_BRUTAL_CHEATS") == 1;
		}
	}

	public virtual void UpdateCheatProgress(Disease.ECheatType cheatType, int difficulty, Disease.EDiseaseType diseaseType)
	{
		// Counts every completion per cheat and difficulty, then raises the overall and
		// per-disease ratings only when this difficulty beats the stored one. E.g. unset (read as
		// -1) and completed on 2: both become 2; completed on 0 afterwards: the count rises, the
		// ratings stay 2.
		UpdateIntStat("CheatCompletionCount_" + cheatType.ToString() + "_" + difficulty.ToString(), 1);
		foreach (string key in new[] { "CheatRating_" + cheatType.ToString(), "CheatRating_" + cheatType.ToString() + "_" + diseaseType.ToString() })
		{
			if (difficulty > GetIntStat(key, -1))
			{
				SetIntStat(key, difficulty);
			}
		}
	}
	#endregion

	#region Cure
	public virtual int GetCureCompletion(Disease.ECureScenario cureScenario)
	{
		return GetIntStat("CureCompletion_" + cureScenario.ToString(), -1);
	}

	public virtual void SetCureCompletion(Disease.ECureScenario cureScenario, int value)
	{
		SetIntStat("CureCompletion_" + cureScenario.ToString(), value);
	}

	/// <summary>The standard, Disease X and frozen virus scenarios are always open.</summary>
	public virtual bool GetCureUnlocked(Disease.ECureScenario cureScenario)
	{
		if (cureScenario == Disease.ECureScenario.Cure_Standard || cureScenario == Disease.ECureScenario.Cure_DiseaseX || cureScenario == Disease.ECureScenario.Cure_Frozen_Virus)
		{
			return true;
		}
		// Any other scenario is locked until its stat is non-zero.
		return GetIntStat("CureUnlocked_" + cureScenario.ToString(), 0) != 0;
	}

	public virtual void SetCureUnlocked(Disease.ECureScenario cureScenario)
	{
		SetIntStat("CureUnlocked_" + cureScenario.ToString(), 1);
	}

	public virtual void SetCureLocked(Disease.ECureScenario cureScenario)
	{
		// Writes 0, which GetCureUnlocked reads as locked, instead of removing the stat.
		SetIntStat("CureUnlocked_" + cureScenario.ToString(), 0);
	}
	#endregion

	#region Diseases
	public virtual int GetDiseaseCompletion(Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("DiseaseCompletion_" + diseaseType.ToString(), -1);
	}

	public virtual void SetDiseaseCompletion(Disease.EDiseaseType diseaseType, int value)
	{
		SetIntStat("DiseaseCompletion_" + diseaseType.ToString(), value);
	}

	/// <summary>
	/// Bacteria (the first disease) and Simian Flu are open from the start, as the statistics
	/// screen counts them, and WMA is always open; wins unlock the others.
	/// </summary>
	public virtual bool GetDiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		if (diseaseType == Disease.EDiseaseType.WMA || diseaseType == Disease.EDiseaseType.BACTERIA || diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
		{
			return true;
		}
		// Any non-zero value unlocks, unlike scenarios, where only exactly 1 does.
		return GetIntStat("DiseaseUnlocked_" + diseaseType.ToString(), 0) != 0;
	}

	public virtual void SetDiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		SetIntStat("DiseaseUnlocked_" + diseaseType.ToString(), 1);
	}

	/// <summary>The playable disease types (CGameManager.ActiveDiseases) the player has unlocked.</summary>
	public List<Disease.EDiseaseType> GetUnlockedDiseases()
	{
		List<Disease.EDiseaseType> unlocked = new List<Disease.EDiseaseType>();
		// Keeps the order of CGameManager.ActiveDiseases; a type missing from it is never
		// returned, even when unlocked.
		foreach (Disease.EDiseaseType type in CGameManager.ActiveDiseases)
		{
			if (GetDiseaseUnlocked(type))
			{
				unlocked.Add(type);
			}
		}
		return unlocked;
	}
	#endregion

	#region Scenarios
	/// <summary>
	/// A scenario that is not a default counts as unlocked only when its stat is exactly 1.
	/// </summary>
	public virtual bool GetScenarioUnlocked(string scenarioName)
	{
		// The default scenarios are open from the start.
		return CGameManager.DefaultScenarios.Contains(scenarioName) || GetIntStat("ScenarioUnlocked_" + scenarioName) == 1;
	}

	public virtual void SetScenarioUnlocked(string scenarioName)
	{
		SetIntStat("ScenarioUnlocked_" + scenarioName, 1);
	}

	public bool HasUnlockedScenario(string scenarioName)
	{
		// Goes through the virtual method, so a subclass override of GetScenarioUnlocked applies
		// here too.
		return GetScenarioUnlocked(scenarioName);
	}

	public virtual bool GetScenarioComplete(string scenTitle)
	{
		// Loops over the four difficulties (ScenarioDifficultyCount) on the keys SetScenarioRating
		// writes; a rating above 0 on any one of them makes the scenario complete.
		for (int i = 0; i < 4; ++i)
		{
			if (GetIntStat("ScenarioRating_" + scenTitle + "_" + i.ToString()) > 0)
			{
				return true;
			}
		}
		return false;
	}
	#endregion

	public virtual string GetPlayerLanguage()
	{
		return CLocalisationManager.ActiveLanguage;
	}

	public virtual int GetMultiplayerRating()
	{
		// Returns the stored rating as it is, 0 included, whereas ProcessMultiplayerGameResult
		// uses the default rating in place of values of 0 or less.
		return playerStats.MP_Rating;
	}
}
