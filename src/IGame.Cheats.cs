using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the cheats chosen on the setup screen (ChooseCheats) do in a disease game, each as its
/// name says: LUCKY_DIP evolves LUCKY_DIP_TECHS random traits for free at the start, TURBO doubles
/// the DNA a day brings, IMMUNE undoes the day's cure research, so the cure never comes.
/// SHUFFLE and CURE_SHUFFLE move the traits to other places on their trees at the start.
/// DOUBLE_STRAIN (a second start country) is StandardGame.ChooseCountry's; SHUFFLE's and the cure
/// cheats' free start trait is Disease.ApplyCureGenes'.
/// </summary>
public abstract partial class IGame
{
	public const int LUCKY_DIP_TECHS = 3;

	protected void ApplyStartCheats()
	{
		foreach (Disease disease in world.diseases)
		{
			if (disease.HasCheat(Disease.ECheatType.SHUFFLE) || disease.HasCheat(Disease.ECheatType.CURE_SHUFFLE))
			{
				ShuffleTechnologies(disease);
			}
			if (!disease.HasCheat(Disease.ECheatType.LUCKY_DIP))
			{
				continue;
			}
			List<Technology> open = disease.technologies.FindAll(t => !disease.IsTechEvolved(t));
			for (int i = 0; i < LUCKY_DIP_TECHS && open.Count > 0; i++)
			{
				Technology tech = open[Random.Range(0, open.Count)];
				open.Remove(tech);
				disease.EvolveTech(tech, true);
			}
		}
	}

	/// <summary>
	/// The traits of each tree take each other's places at random (a place keeps its start point);
	/// the new places are kept in shuffleMap and shuffleStartMap, which a saved game restores.
	/// </summary>
	private static void ShuffleTechnologies(Disease disease)
	{
		disease.shuffleMap = new Dictionary<string, int>();
		disease.shuffleStartMap = new Dictionary<string, int>();
		foreach (Technology.ETechType type in System.Enum.GetValues(typeof(Technology.ETechType)))
		{
			List<Technology> tree = disease.technologies.FindAll(t => t.gridType == type);
			List<int[]> places = tree.ConvertAll(t => new int[] { t.gridPosition, t.startPoint });
			foreach (Technology tech in tree)
			{
				int[] place = places[Random.Range(0, places.Count)];
				places.Remove(place);
				tech.gridPosition = place[0];
				tech.startPoint = place[1];
				disease.shuffleMap[tech.id] = place[0];
				disease.shuffleStartMap[tech.id] = place[1];
			}
		}
	}

	private Dictionary<Disease, int> GetEvoPoints()
	{
		Dictionary<Disease, int> points = new Dictionary<Disease, int>();
		foreach (Disease disease in world.diseases)
		{
			points[disease] = disease.evoPoints;
		}
		return points;
	}

	protected void ApplyDailyCheats(Dictionary<Disease, int> evoPointsBefore)
	{
		foreach (Disease disease in world.diseases)
		{
			int before;
			if (disease.HasCheat(Disease.ECheatType.TURBO) && evoPointsBefore.TryGetValue(disease, out before) && disease.evoPoints > before)
			{
				disease.evoPoints += disease.evoPoints - before;
			}
			if (disease.HasCheat(Disease.ECheatType.IMMUNE))
			{
				disease.globalCureResearch = 0f;
				disease.cureCompletePercent = 0f;
			}
		}
	}
}
