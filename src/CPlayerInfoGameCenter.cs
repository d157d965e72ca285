/*
 * Keeps a player's Game Center achievements and progress in memory as three maps: completed
 * achievement codes, named int stats and named float stats. Nearly every progress query for
 * cheats, cures, diseases, genes and scenarios looks up the int map under a key built from a fixed
 * prefix plus enum names or titles, so these methods all go through GetIntStat and SetIntStat.
 * SavePlayerData and LoadPlayerData turn the maps, plus the playerStats private block, into one
 * versioned byte stream and back, so both must handle fields in the same order. Setters raise
 * isChanged, and newly completed achievements are reported to Game Center through Social.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Gamecenter based subclass of Player Info.
/// </summary>
[Serializable]
public class CPlayerInfoGameCenter : IPlayerInfo
{
	/// <summary>
	/// Maps an achievement's integer value to whether it is done; a missing key reads as not done,
	/// and only true entries are saved.
	/// </summary>
	private readonly IDictionary<int, bool> achievementsCompleted = new Dictionary<int, bool>();
	/// <summary>
	/// Keys embed enum ToString() names, so renaming an enum member leaves its saved value under a
	/// key that no method reads any more.
	/// </summary>
	private readonly IDictionary<string, int> intStats = new Dictionary<string, int>();
	private readonly IDictionary<string, float> floatStats = new Dictionary<string, float>();
	/// <summary>
	/// Written as the first int of every save; LoadPlayerData reads it back to decide which
	/// sections follow.
	/// </summary>
	private static int SERIALIZATION_VERSION = 3;
	private string playerID;
	/// <summary>
	/// Raised only when a stored value actually changes; no method here clears it, and loading does
	/// not set it.
	/// </summary>
	internal bool isChanged;
	
	/// <summary>
	/// Replaces all in-memory data with the contents of bytes. A null argument leaves existing data
	/// untouched, while a stream whose version is below 1 clears the maps and loads nothing.
	/// </summary>
	public void LoadPlayerData(byte[] bytes)
	{
		if (bytes == null)
			return;
		
		// Get the byte[] data from the playerInfo;
		DataSerializer deserializer = new DataSerializer(bytes);
		
		// First, check the version
		int version = deserializer.GetInt();
		
		// Clear current data
		achievementsCompleted.Clear();
		intStats.Clear();
		floatStats.Clear();
		
		// Load data, consistent with version
		
		if (version >= 1)
		{
			// Load achievements
			int[] achievementsCompletedTemp;
			// Completed achievements are stored as a plain array of codes, and each one is
			// restored as true.
			deserializer.Get(out achievementsCompletedTemp);
			for (int i = 0; i < achievementsCompletedTemp.Length; ++i)
			{
				achievementsCompleted[achievementsCompletedTemp[i]] = true;
			}
			
			// Load int stats
			string[] intStatKeys;
			deserializer.Get(out intStatKeys);
			
			int[] intStatValues;
			deserializer.Get(out intStatValues);
			
			// Keys and values are saved as two parallel arrays; on a length mismatch the error is
			// logged and loading continues.
			if (intStatKeys.Length != intStatValues.Length)
			{
				Debug.LogError("MISMATCH IN PLAYER INT VALUES: "+intStatKeys.Length+" VS "+intStatValues.Length);
			}
			
			for (int i = 0; i < intStatKeys.Length; ++i)
			{
				string key = intStatKeys[i];
				int value = 0;
				// Keys without a matching value get 0 and surplus values are dropped; for example,
				// 3 keys with 2 values give the third key 0.
				if (i < intStatValues.Length)
				{
					value = intStatValues[i];
				}
				
				intStats[key] = value;
			}
			
			// Load float stats
			string[] floatStatKeys;
			deserializer.Get(out floatStatKeys);
			
			float[] floatStatValues;
			deserializer.Get(out floatStatValues);
			
			if (floatStatKeys.Length != floatStatValues.Length)
			{
				Debug.LogError("MISMATCH IN PLAYER FLOAT VALUES: "+floatStatKeys.Length+" VS "+floatStatValues.Length);
			}
			
			for (int i = 0; i < floatStatKeys.Length; ++i)
			{
				string key = floatStatKeys[i];
				float value = 0f;
				if (i < floatStatValues.Length)
				{
					value = floatStatValues[i];
				}
				
				floatStats[key] = value;
			}
		}
		
		// Version 2 adds no section of its own, so a version-2 stream ends after the float stats.
		if (version >= 3)
		{
			byte[] privateStatsData;
			// The private block is an opaque byte array handed to playerStats, which reads its
			// contents.
			deserializer.Get(out privateStatsData);
			playerStats.DeserializePrivateStats(privateStatsData);
			Debug.Log("LOADED PLAYER STATS");
		}
	}

	/// <summary>
	/// Writes fields in exactly the order LoadPlayerData reads them: version, completed achievement
	/// codes, int keys, int values, float keys, float values, then the playerStats block. Changing
	/// this order or adding a field needs a new SERIALIZATION_VERSION and a matching branch in the
	/// loader.
	/// </summary>
	public byte[] SavePlayerData()
	{
		// Push data into a bytestream.
		DataSerializer serializer = new DataSerializer();
		serializer.Put(SERIALIZATION_VERSION);

		// Pack achievements
		List<int> achievementsCompletedList = new List<int>();
		foreach (KeyValuePair<int, bool> achievementsCompletedEntry in achievementsCompleted)
		{
			// Entries holding false are left out, and the loader reads a missing entry back as not
			// done.
			if (achievementsCompletedEntry.Value == true)
			{
				achievementsCompletedList.Add(achievementsCompletedEntry.Key);
			}
		}
		
		serializer.Put(achievementsCompletedList.ToArray());
		
		// Pack int stats
		List<string> intStatKeys = new List<string>();
		List<int> intStatValues = new List<int>();
		
		// Keys and values are added in the same loop, which keeps index i of both arrays paired.
		foreach (KeyValuePair<string, int> intStatEntry in intStats)
		{
			intStatKeys.Add(intStatEntry.Key);
			intStatValues.Add(intStatEntry.Value);
		}
		
		serializer.Put(intStatKeys.ToArray());
		serializer.Put(intStatValues.ToArray());
		
		// Pack float stats
		List<string> floatStatKeys = new List<string>();
		List<float> floatStatValues = new List<float>();
		
		foreach (KeyValuePair<string, float> floatStatEntry in floatStats)
		{
			floatStatKeys.Add(floatStatEntry.Key);
			floatStatValues.Add(floatStatEntry.Value);
		}
		
		serializer.Put(floatStatKeys.ToArray());
		serializer.Put(floatStatValues.ToArray());
		
		serializer.Put(playerStats.SerializePrivateStatsBinary());
		
		return serializer.GetBytes();
	}
	
	public void Initialise()
	{
		// Until this runs, PlayerID returns null.
		playerID = Social.localUser.id;
		name = Social.localUser.userName;
	}

	public override string PlayerID
	{
		get
		{
			return playerID;
		}
	}

	#region Achievements methods
	
	public override bool GetAchievement(EAchievement achievement)
	{
		return achievementsCompleted.ContainsKey((int)achievement) && achievementsCompleted[(int)achievement];
	}

	public override void SetAchievement(EAchievement achievement)
	{
		SetAchievement(achievement, true);
	}
	
	/// <summary>
	/// Does nothing if the achievement is already done, so isChanged and the Game Center report
	/// happen only on the first award. Passing false records the award locally without reporting
	/// it.
	/// </summary>
	public void SetAchievement(EAchievement achievement, bool notifyGamecenter)
	{
		int achievementInt = (int)achievement;
		if (!achievementsCompleted.ContainsKey(achievementInt) || !achievementsCompleted[achievementInt])
		{
			isChanged = true;
			achievementsCompleted[(int)achievement] = true;
			if (notifyGamecenter)
			{
				NotifyGamecenterAchievement(achievement, 100f);
			}
		}
	}
	
	private EAchievement GetEAchievement(string gameCenterID)
	{
		try
		{
			// Matches the Game Center id to an enum name, ignoring case; any parse failure is
			// logged and yields None.
			return (EAchievement)Enum.Parse(typeof(EAchievement), gameCenterID, true);
		}
		catch (Exception e)
		{
			Debug.LogError("Unable to parse achievement id '" + gameCenterID + "': " + e);
			return EAchievement.None;
		}
	}

	public void ApplyGameCenterAchievement(IAchievement achievement)
	{
		EAchievement code = GetEAchievement(achievement.id);
		if ((code!=EAchievement.None) && achievement.completed)
		{
			// Passing false records an award that came from Game Center without reporting it back
			// there.
			SetAchievement(code, false);
		}
	}
	#endregion
	
	#region Cheat methods
	public override int GetCheatCompletion(Disease.ECheatType cheatType)
	{
		// The default of -1 means never completed, which keeps it apart from a completion at
		// difficulty 0.
		return GetIntStat("CheatRating_" + cheatType.ToString(), -1);
	}
	
	public override int GetCheatCompletion(Disease.ECheatType cheatType, Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("CheatRating_"+cheatType.ToString()+"_"+diseaseType.ToString(), -1);
	}
	
	public override int GetCheatCompletionCount(Disease.ECheatType cheatType, int difficulty)
	{
		return GetIntStat("CheatCompletionCount_"+cheatType.ToString()+"_"+difficulty.ToString());
	}

	/// <summary>
	/// An unlock flag counts only when it is exactly 1. Any cheat type not listed in the cases
	/// falls through to the brutal-cheat flag.
	/// </summary>
	public override bool GetCheatUnlocked(Disease.ECheatType cheatType)
	{
		switch (cheatType)
		{
			case Disease.ECheatType.CURE_SHUFFLE:
			case Disease.ECheatType.CURE_LUCKY_DIP:
				return (GetIntStat("UNLOCK_CURE_MEGA_CHEATS")==1);

			case Disease.ECheatType.ADVANCE_PLANNING:
			case Disease.ECheatType.FULL_SUPPORT:
			case Disease.ECheatType.MAXIMUM_POWER:
			case Disease.ECheatType.THE_AVENGERS:
				return (GetIntStat("UNLOCK_CURE_CHEATS")==1);

			case Disease.ECheatType.SHUFFLE:
			case Disease.ECheatType.LUCKY_DIP:
			case Disease.ECheatType.DOUBLE_STRAIN:
				return (GetIntStat("UNLOCK_MEGA_CHEATS")==1);
				
			default:
				return (GetIntStat("UNLOCK_BRUTAL_CHEATS")==1);
		}
	}
	
	/// <summary>
	/// Increments the completion count for this cheat and difficulty, then keeps the highest
	/// difficulty won, both overall and per disease. For example, with a stored rating of 2, a win
	/// at difficulty 1 leaves it at 2, while a win at 3 raises it to 3.
	/// </summary>
	public override void UpdateCheatProgress(Disease.ECheatType cheatType, int difficulty, Disease.EDiseaseType diseaseType)
	{
		// Completion count
		string key = "CheatCompletionCount_"+cheatType.ToString()+"_"+difficulty.ToString();
		int count = GetIntStat(key, 0);
		count++;
		SetIntStat(key, count);
		
		// Don't check for an outright win -- just check whether even a single disease won at this difficulty
		key = "CheatRating_"+cheatType.ToString();
		// Uses default -1 here, so a first win at difficulty 0 stores the rating.
		if (difficulty > GetIntStat(key, -1))
		{
			SetIntStat(key, difficulty);
		}

		key = "CheatRating_"+cheatType.ToString()+"_"+diseaseType.ToString();
		if (difficulty > GetIntStat(key, -1))
		{
			SetIntStat(key, difficulty);
		}
	}
	#endregion

	#region Cure methods
	public override int GetCureCompletion(Disease.ECureScenario cureScenario)
	{
		return GetIntStat("CureCompletion_"+cureScenario.ToString(), -1);
	}

	public override void SetCureCompletion(Disease.ECureScenario cureScenario, int value)
	{
		SetIntStat("CureCompletion_"+cureScenario.ToString(), value);
	}

	public override bool GetCureUnlocked(Disease.ECureScenario cureScenario)
	{
		// These three scenarios always report unlocked, whatever their stored flag holds, so
		// SetCureLocked has no effect on them.
		if (cureScenario==Disease.ECureScenario.Cure_Standard)
		{
			return true;
		}
		if (cureScenario==Disease.ECureScenario.Cure_DiseaseX)
		{
			return true;
		}
		if (cureScenario==Disease.ECureScenario.Cure_Frozen_Virus)
		{
			return true;
		}
		return GetIntStat("CureUnlocked_"+cureScenario.ToString(), 0) != 0;
	}
	
	public override void SetCureUnlocked(Disease.ECureScenario cureScenario)
	{
		SetIntStat("CureUnlocked_"+cureScenario.ToString(), 1);
	}
	public override void SetCureLocked(Disease.ECureScenario cureScenario)
	{
		SetIntStat("CureUnlocked_"+cureScenario.ToString(), 0);
	}

	#endregion
	
	#region Disease methods
	public override int GetDiseaseCompletion(Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("DiseaseCompletion_"+diseaseType.ToString(), -1);
	}

	public override void SetDiseaseCompletion(Disease.EDiseaseType diseaseType, int value)
	{
		SetIntStat("DiseaseCompletion_"+diseaseType.ToString(), value);
	}
	
	public override bool GetDiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		// WMA is unlocked from the start; any other disease needs a nonzero flag.
		if (diseaseType==Disease.EDiseaseType.WMA)
		{
			return true;
		}
		return GetIntStat("DiseaseUnlocked_"+diseaseType.ToString(), 0) != 0;
	}

	public override void SetDiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		SetIntStat("DiseaseUnlocked_"+diseaseType.ToString(), 1);
	}
	#endregion
	
	#region Stat methods
	public override float GetFloatStat(string statName)
	{
		return GetFloatStat(statName, 0f);
	}
	
	public float GetFloatStat(string statName, float defaultValue)
	{
		if (!floatStats.ContainsKey(statName))
		{
			return defaultValue;
		}
		return floatStats[statName];
	}

	public override void SetFloatStat(string statName, float value)
	{
		// Writing a value equal to the stored one is skipped, so isChanged reflects real changes
		// only.
		if ((!floatStats.ContainsKey(statName)) || (floatStats[statName] != value))
		{
			isChanged = true;
			floatStats[statName] = value;
		}
	}

	/// <summary>
	/// Reads with a default of 0, so updating a missing stat starts from 0; for example, a change
	/// of 1.5 on a missing stat stores and returns 1.5.
	/// </summary>
	public override float UpdateFloatStat(string statName, float change)
	{
		float value = GetFloatStat(statName)+change;
		SetFloatStat(statName, value);
		return value;
	}
	
	public override int GetIntStat(string statName)
	{
		return GetIntStat(statName, 0);
	}
	
	public int GetIntStat(string statName, int defaultValue)
	{
		if (!intStats.ContainsKey(statName))
		{
			return defaultValue;
		}
		return intStats[statName];
	}

	public override void SetIntStat(string statName, int value)
	{
		if ((!intStats.ContainsKey(statName)) || (intStats[statName] != value))
		{
			isChanged = true;
			intStats[statName] = value;
		}
	}

	public override int UpdateIntStat(string statName, int change)
	{
		int value = GetIntStat(statName)+change;
		SetIntStat(statName, value);
		return value;
	}
	#endregion
	
	#region Gene methods

	public override bool GetGeneUnlocked(Gene gene)
	{
		// Any positive value counts here, whereas scenario unlocks require exactly 1.
		return GetIntStat("GeneUnlocked_" + gene.id)>0;
	}
	
	public override void SetGeneUnlocked(Gene gene)
	{
		SetIntStat("GeneUnlocked_" + gene.id, 1);
	}

	#endregion
	
	#region Multiplayer methods
	
	public override string GetPlayerLanguage()
	{
		return CLocalisationManager.AppLanguageConversion(Application.systemLanguage);
	}

	public override bool GetScenarioUnlocked(string scenarioName)
	{
		return (GetIntStat("ScenarioUnlocked_"+scenarioName)==1);
	}
	
	public override void SetScenarioUnlocked(string scenarioName)
	{
		SetIntStat("ScenarioUnlocked_"+scenarioName, 1);
	}
	
	public override int GetScenarioDiseaseCompletion(ScenarioInformation scenarioInformation, Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("ScenarioDiseaseCompletion_"+scenarioInformation.scenTitle+"_"+diseaseType.ToString());
	}
	
	public override int GetScenarioDiseaseRating(ScenarioInformation scenarioInformation, int difficulty, Disease.EDiseaseType diseaseType)
	{
		return GetIntStat("ScenarioDiseaseRating_"+scenarioInformation.scenTitle+"_"+difficulty.ToString()+"_"+diseaseType.ToString());
	}

	public override int GetScenarioRating(ScenarioInformation scenarioInformation, int difficulty)
	{
		return GetScenarioRating(scenarioInformation.scenTitle, difficulty);
	}
	
	public int GetScenarioRating(string scenTitle, int difficulty)
	{
		return GetIntStat("ScenarioRating_"+scenTitle+"_"+difficulty.ToString());
	}
	
	/// <summary>
	/// All three stats keep maxima and read with a default of 0, so a rating of 0 or a difficulty
	/// of 0 is never stored. For example, with an overall rating of 40 at difficulty 2, a new
	/// rating of 35 leaves the overall value at 40, but a disease with no rating yet gets 35.
	/// </summary>
	public override void SetScenarioRating(ScenarioInformation scenarioInformation, int difficulty, Disease.EDiseaseType diseaseType, int rating)
	{
		string key = "ScenarioRating_"+scenarioInformation.scenTitle+"_"+difficulty.ToString();
		if (rating > GetIntStat(key))
		{
			SetIntStat(key, rating);
		}
		
		key = "ScenarioDiseaseRating_"+scenarioInformation.scenTitle+"_"+difficulty.ToString()+"_"+diseaseType.ToString();
		if (rating > GetIntStat(key))
		{
			SetIntStat(key, rating);
		}
		
		key = "ScenarioDiseaseCompletion_"+scenarioInformation.scenTitle+"_"+diseaseType.ToString();
		if (difficulty > GetIntStat(key))
		{
			SetIntStat(key, difficulty);
		}
	}
	
	public override bool GetScenarioComplete(string scenTitle)
	{
		// Checks difficulties 0 through 3; a positive rating at any one of them counts as
		// complete.
		for (int i = 0; i < 4; ++i)
		{
			if (GetScenarioRating(scenTitle, i)>0)
			{
				return true;
			}
		}
		return false;
	}

	public override void IncrementAchievementStat(EAchievement achievement, int amount, int target)
	{
		// One running total is kept per achievement. For example, a stored 3 plus amount 2 with
		// target 10 stores 5 and reports 50 percent; the total is not capped, so the reported
		// value can pass 100.
		string statName = "AchievementProgress_"+achievement.ToString();
		// The stored total accumulates, and the report below uses that total.
		SetIntStat(statName, GetIntStat(statName)+amount);
		if (target > 0)
		{
			// Progress is sent as a percentage of target, like the 100 SetAchievement sends for a full
			// award; a target of 0 or less skips the report to avoid dividing by zero.
			NotifyGamecenterAchievement(achievement, GetIntStat(statName)*100f/target);
		}
	}

	public override void LoadMyCheatCompletion()
	{
	}

	public override void LoadMyScenarioCompletion()
	{
	}

	public override void SaveMyCheatCompletion()
	{
	}

	public override void SaveMyScenarioCompletion()
	{
	}

	/// <summary>
	/// Builds a fresh achievement whose id is the enum member name, so Game Center ids must match
	/// those names. The callback only logs the outcome and changes no local state.
	/// </summary>
	private void NotifyGamecenterAchievement(EAchievement ach, float progress)
	{
		IAchievement newAchievement = Social.CreateAchievement();
		newAchievement.id = ach.ToString();
		newAchievement.percentCompleted = progress;
		
		newAchievement.ReportProgress(delegate(bool result)
		{
			if (result)
			{
			    Debug.Log("Successfully reported progress");
			}
			else
			{
			    Debug.Log("Failed to report progress");
			}
    	});
	}

	/// <summary>
	/// This query and the global and multiplayer queries below it return the type's default value
	/// without reading any stored stat.
	/// </summary>
	public override float GetGlobalFloatStat(string statName)
	{
		return default(float);
	}

	public override int GetGlobalIntStat(string statName)
	{
		return default(int);
	}

	public override string GetHighestMultiplayerBadge(IGame.GameType gameType, int difficulty)
	{
		return null;
	}

	public override int GetHighestMultiplayerRating(IGame.GameType gameType, int difficulty)
	{
		return default(int);
	}

	public override bool GetMP_Coop_DiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		return default(bool);
	}

	public override bool GetMP_Coop_GeneUnlocked(Gene gene)
	{
		return default(bool);
	}

	public override bool GetMP_VS_DiseaseUnlocked(Disease.EDiseaseType diseaseType)
	{
		return default(bool);
	}

	public override int GetMultiplayerRating()
	{
		return default(int);
	}

	public override void ProcessInvalidGame(bool isRatingGame)
	{
	}

	public override void ProcessMultiplayerGameResult(Disease disease, MultiplayerGame.ResultType resultType, int opponentRating, bool isRatingGame)
	{
	}

	public override void RegisterCooperativeGameStart(CoopDisease myDisease, int opponentRating)
	{
	}

	public override void RegisterMultiplayerGameStart(MPDisease myDisease, int opponentRating, bool isRatingGame)
	{
	}

	public override void RequestGlobalStats()
	{
	}

	public override void SetMP_Coop_GeneUnlocked(Gene gene)
	{
	}

	protected override void UpdateMultiplayerRating(int newRating)
	{
	}
	#endregion
}
