using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The classic game's rules as the player meets them: difficulty, unlocks by winning, each
/// disease type's own mechanics, the cheats and the tutorial.
/// </summary>
public class RulesTests : MenuSession
{
	/// <summary>From the menu to the HUD with the type and difficulty given, starting in the USA, at speed 3.</summary>
	private Disease Start(Disease.EDiseaseType type, string difficulty)
	{
		OpenClassicSetup(type);
		Run("click DifficultySelection/" + difficulty, "click GameSetupScreen/nextButton");
		StartInTheUsa();
		Run("key Alpha3");
		return CGameManager.localPlayerInfo.disease;
	}

	[Fact]
	public void TheWorldResearchesFasterOnAHarderDifficulty()
	{
		float[] research = new float[2];
		string[] difficulties = { "casual", "mega_brutal" };
		for (int i = 0; i < 2; i++)
		{
			if (i > 0)
			{
				Restart();
			}
			Disease disease = Start(Disease.EDiseaseType.BACTERIA, difficulties[i]);
			Assert.True(PlayUntil(() => disease.globalCureResearch > 0f, 60), output.ToString());
			int day = World.instance.DiseaseTurn + 5;
			Assert.True(PlayUntil(day, 30));
			research[i] = disease.globalCureResearch;
		}
		Assert.True(research[1] > 2f * research[0], "casual " + research[0] + ", mega brutal " + research[1]);
	}
}
