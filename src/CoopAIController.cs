using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The computer player of a practice game: the partner of a co-op one (CooperativeGame.IsAIGame)
/// or the opponent of a versus one (MultiplayerGame.IsAIGame). The game adds it to its own
/// GameObject and calls AIUpdate once per game turn, after it has popped the computer disease's
/// bubbles. The AI evolves that disease (the game's GetTheirDisease) with the DNA it has, through
/// the game's AIEvolveTech so the evolution is recorded for replays.
/// It waits a few turns between evolutions, as a player would. While the disease has reached less
/// than half of the world it prefers transmissions, then abilities, then symptoms; afterwards
/// symptoms come first, then abilities, then transmissions. Within the preferred tree it takes the
/// cheapest tech it can afford.
/// </summary>
public class CoopAIController : MonoBehaviour
{
	/// <summary>Fewest turns between two evolutions.</summary>
	public int minTurnsBetweenEvolutions = 2;

	/// <summary>Most turns between two evolutions.</summary>
	public int maxTurnsBetweenEvolutions = 6;

	/// <summary>Share of the world infected from which the AI turns to symptoms.</summary>
	public float symptomPhaseInfectedPercent = 0.5f;

	/// <summary>Turns left before the AI next evolves.</summary>
	private int turnsUntilNextEvolution;

	/// <summary>Game turn of the last AIUpdate, so a turn is never played twice.</summary>
	private int lastTurn = -1;

	/// <summary>
	/// Plays the partner's turn: counts down the wait, then evolves the preferred affordable tech
	/// (if any) and starts a new wait of minTurnsBetweenEvolutions to maxTurnsBetweenEvolutions
	/// turns. Nothing happens for a defeated partner or once the game has ended.
	/// </summary>
	public void AIUpdate()
	{
		CooperativeGame game = CGameManager.game as CooperativeGame;
		MultiplayerGame versus = CGameManager.game as MultiplayerGame;
		World world = World.instance;
		if ((game == null && versus == null) || world == null || world.gameEnded)
		{
			return;
		}
		if (world.DiseaseTurn == lastTurn)
		{
			return;
		}
		lastTurn = world.DiseaseTurn;
		Disease disease = CGameManager.game.GetTheirDisease();
		if (disease == null || (disease is CoopDisease && ((CoopDisease)disease).isDefeated))
		{
			return;
		}
		if (turnsUntilNextEvolution > 0)
		{
			turnsUntilNextEvolution--;
			return;
		}
		Technology technology = ChooseTechnology(disease);
		if (technology == null)
		{
			return;
		}
		if (game != null)
		{
			game.AIEvolveTech(disease, technology);
		}
		else
		{
			versus.AIEvolveTech(disease, technology);
		}
		turnsUntilNextEvolution = ModelUtils.IntRand(minTurnsBetweenEvolutions, maxTurnsBetweenEvolutions);
	}

	/// <summary>
	/// The tech to evolve now: the cheapest affordable one of the first tree in the order of
	/// preference that has one, or null when nothing is affordable.
	/// </summary>
	private Technology ChooseTechnology(Disease disease)
	{
		Technology.ETechType[] order = (disease.globalInfectedPercent < symptomPhaseInfectedPercent)
			? new Technology.ETechType[] { Technology.ETechType.transmission, Technology.ETechType.ability, Technology.ETechType.symptom }
			: new Technology.ETechType[] { Technology.ETechType.symptom, Technology.ETechType.ability, Technology.ETechType.transmission };
		List<Technology> affordable = new List<Technology>();
		List<int> costs = new List<int>();
		for (int i = 0; i < disease.technologies.Count; i++)
		{
			Technology tech = disease.technologies[i];
			if (disease.IsTechEvolved(tech) || !disease.CanEvolve(tech))
			{
				continue;
			}
			int cost = disease.GetEvolveCost(tech);
			if (cost <= disease.evoPoints)
			{
				affordable.Add(tech);
				costs.Add(cost);
			}
		}
		for (int t = 0; t < order.Length; t++)
		{
			Technology best = null;
			int bestCost = int.MaxValue;
			for (int i = 0; i < affordable.Count; i++)
			{
				if (affordable[i].gridType == order[t] && costs[i] < bestCost)
				{
					best = affordable[i];
					bestCost = costs[i];
				}
			}
			if (best != null)
			{
				return best;
			}
		}
		return null;
	}
}
