using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a replay needs to play a game again: the diseases as they started, the seed of each day's
/// two phases, and the players' actions with the turns they came at. GameSerializer.SerializeReplay
/// writes it (its public fields of simple types by name, the lists in their own lines).
/// </summary>
public class ReplayData
{
	public enum ReplayEventType
	{
		LOG_MESSAGE,
		POST_TURN_LOG,
		BONUS_ICON_PRESSED,
		TECH_EVOLVED,
		TECH_DEEVOLVED,
		EVO_POINTS,
		DNA_POINTS_GAINED,
		UNSCHEDULED_FLIGHT,
		NUKE_LAUNCH,
		NUKE_STRIKE,
		IMMUNE_SHOCK,
		BENIGN_MIMIC,
		INFECT_BOOST,
		LETHAL_BOOST,
		ZOMBIE_HORDE,
		NEURAX_PLANE,
		MP_PART_ENDED
	}

	/// <summary>A disease as it started the game.</summary>
	public class DiseaseParameters
	{
		public int diseaseID;

		public string name = "";

		public Disease.EDiseaseType diseaseType;

		public int difficulty;

		public int cheatFlags;

		public string nexusID = "";

		public string secondNexusID = "";

		/// <summary>Where the start bubble was popped.</summary>
		public Vector3 initialSpawnPosition;

		public DiseaseParameters()
		{
		}

		public DiseaseParameters(Disease disease)
		{
			diseaseID = disease.id;
			name = disease.name ?? "";
			diseaseType = disease.diseaseType;
			difficulty = disease.difficulty;
			cheatFlags = disease.cheatFlags;
			if (disease.nexus != null)
			{
				nexusID = disease.nexus.id;
				initialSpawnPosition = disease.nexus.initialSpawnPosition ?? Vector3.zero;
			}
			if (disease.secondNexus != null)
			{
				secondNexusID = disease.secondNexus.id;
			}
		}
	}

	/// <summary>One action (or log line) of a player, at the turns it came.</summary>
	public class ReplayEvent
	{
		public ReplayEventType type;

		/// <summary>The disease turn (World.DiseaseTurn) when it came.</summary>
		public int turn;

		/// <summary>The event turn (World.eventTurn) when it came.</summary>
		public int eventTurn;

		/// <summary>The acting disease's id, -1 for none.</summary>
		public int diseaseID = -1;

		/// <summary>A number: a bubble's id, or the points of an evo change.</summary>
		public int id;

		/// <summary>A text: a technology id, "from:to:count", "country:x:y:z" or a log line.</summary>
		public string param = "";
	}

	/// <summary>The game's seed at the start.</summary>
	public int initialSeed;

	/// <summary>BonusIcon's id counter at the start, so replayed bubbles get the same ids.</summary>
	public int bonusIconCounter;

	/// <summary>Vehicle's id counter at the start.</summary>
	public int vehicleCounter;

	public List<DiseaseParameters> diseases = new List<DiseaseParameters>();

	/// <summary>The seed of each day's event phase, in order.</summary>
	public List<int> eventSeeds = new List<int>();

	/// <summary>The seed of each day's game phase, in order.</summary>
	public List<int> gameSeeds = new List<int>();

	/// <summary>The local player's gene ids.</summary>
	public string[] genes = new string[0];

	/// <summary>Each disease's gene ids (network games), by disease id.</summary>
	public Dictionary<int, string[]> geneStore = new Dictionary<int, string[]>();

	public List<ReplayEvent> replayEvents = new List<ReplayEvent>();

	/// <summary>The order the diseases took their turns in, when a game records it (null if not).</summary>
	public List<int> turnOrder;

	public void AddEvent(ReplayEventType type, int turn, int eventTurn, Disease disease, string param)
	{
		ReplayEvent e = NewEvent(type, turn, eventTurn, disease);
		e.param = param ?? "";
		Add(e);
	}

	public void AddEvent(ReplayEventType type, int turn, int eventTurn, Disease disease, int id)
	{
		ReplayEvent e = NewEvent(type, turn, eventTurn, disease);
		e.id = id;
		Add(e);
	}

	/// <summary>
	/// Records the event, but not while the replay plays the events back: the game's own logging
	/// (a DNA change, a nexus's first infected) would land behind the events read, and the end
	/// screen's evolution logs would scan past them.
	/// </summary>
	private void Add(ReplayEvent e)
	{
		if (CGameManager.game == null || !CGameManager.game.IsReplayActive)
		{
			replayEvents.Add(e);
		}
	}

	private static ReplayEvent NewEvent(ReplayEventType type, int turn, int eventTurn, Disease disease)
	{
		ReplayEvent e = new ReplayEvent();
		e.type = type;
		e.turn = turn;
		e.eventTurn = eventTurn;
		e.diseaseID = disease != null ? disease.id : -1;
		return e;
	}

	/// <summary>Records the seed of a day's event phase.</summary>
	public void EventTurn(int seed)
	{
		eventSeeds.Add(seed);
	}

	/// <summary>Records the seed of a day's game phase.</summary>
	public void GameTurn(int seed)
	{
		gameSeeds.Add(seed);
	}

	/// <summary>Each player's gene ids, kept by the id of the player's disease.</summary>
	public void SetGeneStore(Dictionary<IPlayerInfo, string[]> store)
	{
		geneStore.Clear();
		foreach (KeyValuePair<IPlayerInfo, string[]> pair in store)
		{
			if (pair.Key != null && pair.Key.disease != null)
			{
				geneStore[pair.Key.disease.id] = pair.Value;
			}
		}
	}
}
