using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A classic single player game on the HUD: bubbles, speed and pause, news, and its end, driven as the player drives it.</summary>
public class PlayTests : MenuSession
{

	[Fact]
	public void DnaBubbleIsPoppedByAClickAndOneThatTimesOutMakesWayForTheNext()
	{
		Disease disease = StartClassicGame();
		Run("key Alpha3");

		// The first DNA bubble is left to time out: the disease may then offer another.
		Assert.True(PlayUntil(() => Active("Bonus_DNA"), 300), "no DNA bubble on day " + World.instance.DiseaseTurn);
		Assert.True(disease.dnaBubbleShowing);
		Assert.True(PlayUntil(() => !disease.dnaBubbleShowing, 60), "the timed out bubble still counts as showing");

		Assert.True(PlayUntil(() => Active("Bonus_DNA"), 300), "no second DNA bubble by day " + World.instance.DiseaseTurn);
		int points = disease.evoPoints;
		Run("click Bonus_DNA");
		Assert.True(disease.evoPoints > points, "DNA " + points + " before the click, " + disease.evoPoints + " after");
		Assert.Contains("\"" + disease.evoPoints + "\"", Run("show"));
	}

	[Fact]
	public void TheVirusMutatesASymptomFreeWhenItsCounterReachesTheTriggerAndAnAbilityOnceAllowed()
	{
		// The virus's mutation of 4 a day reaches its trigger of 2400 on day 600: a random open symptom evolves, unpaid.
		Disease disease = StartClassicGame(Disease.EDiseaseType.VIRUS);
		System.Func<Technology.ETechType, Technology> mutated = type => disease.technologies.Find(t => t.gridType == type && !t.isPreEvolved && disease.IsTechEvolved(t));
		Run("key Alpha3");
		Assert.True(PlayUntil(() => mutated(Technology.ETechType.symptom) != null, 600), "day " + World.instance.DiseaseTurn + ", counter " + disease.mutationCounter);
		TechHistory mutation = disease.history.OfType<TechHistory>().Single(h => h.id == mutated(Technology.ETechType.symptom).id);
		Assert.Equal(600, mutation.turn);
		Assert.Equal(disease.mutation * (World.instance.DiseaseTurn - 600), disease.mutationCounter);
		Assert.Equal(0, disease.evoPointsSpent);
		Assert.Null(mutated(Technology.ETechType.transmission));
		Assert.Null(mutated(Technology.ETechType.ability));

		// With no symptom left open, an ability mutates once the disease may mutate abilities (from a day short of the trigger); transmissions still don't.
		disease.technologies.FindAll(t => t.gridType == Technology.ETechType.symptom).ForEach(t => t.padlocked = true);
		disease.abilityRandomMutations = true;
		disease.mutationCounter = disease.mutationTrigger - disease.mutation;
		Assert.True(PlayUntil(() => mutated(Technology.ETechType.ability) != null, 5), "day " + World.instance.DiseaseTurn + ", counter " + disease.mutationCounter);
		Assert.Null(mutated(Technology.ETechType.transmission));
		Assert.Equal(0, disease.evoPointsSpent);
	}

	[Fact]
	public void SpeedButtonsAndKeysSetTheSpeedAndThePauseScreenPausesResumesAndQuits()
	{
		StartClassicGame();
		IGame game = CGameManager.game;
		Run("key Alpha2");
		Assert.Equal(2, game.ActualSpeed);
		// The map's particle flow follows the speed.
		Assert.Equal(2f, Object.FindObjectOfType<FlowController>().speed);

		// Speed 0 stops the days.
		Run("click HUDScreen/buttonSpeedPause");
		int day = World.instance.DiseaseTurn;
		Run("wait 300");
		Assert.Equal(0, game.ActualSpeed);
		Assert.Equal(day, World.instance.DiseaseTurn);
		Run("click HUDScreen/buttonSpeed1");
		Assert.Equal(1, game.ActualSpeed);

		// A news item of the world is read on the ticker (%C: its country), and kept in the news history.
		Disease disease = CGameManager.localPlayerInfo.disease;
		World.instance.AddNewsItem(new IGame.NewsItem(new ParameterisedString("Doctors in %C puzzled by a new illness"), disease, disease.nexus, 1));
		Assert.True(PlayUntil(() => Active("HUDScreen/newsTicker"), 10));
		Assert.Contains("\"Doctors in United States puzzled by a new illness\"", Run("show"));
		Run("click HUDScreen/buttonNews");
		Assert.True(Active("HUDScreen/newsHistory"));
		Assert.Equal(0, game.ActualSpeed);
		Assert.Contains("puzzled by a new illness", Run("show"));
		Run("click HUDScreen/buttonNews");
		Assert.Equal(1, game.ActualSpeed);

		// Escape pauses on the pause screen; Resume goes back at the speed before.
		Run("key Escape");
		Assert.Equal("PauseScreen", CUIManager.instance.GetCurrentScreen().name);
		Assert.Equal(0, game.ActualSpeed);
		Run("click Pause_Sub_Main/buttonResume");
		Assert.Equal("HUDScreen", CUIManager.instance.GetCurrentScreen().name);
		Assert.Equal(1, game.ActualSpeed);

		// The HUD's pause button, then quitting to the main menu.
		Run("click HUDScreen/buttonPause");
		Assert.Equal("PauseScreen", CUIManager.instance.GetCurrentScreen().name);
		Run("click Pause_Sub_Main/buttonQuit", "click Red_Confirm_Overlay/buttonB");
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
		Assert.Null(CGameManager.game);
	}

	[Fact]
	public void WonGameShowsTheResultAndTheScoreThenReturnsToTheMainMenu()
	{
		// A symptom makes the disease severe, which the score grows with.
		Disease disease = StartClassicGame();
		Assert.True(CGameManager.game.EvolveTech(disease.GetTechnology("nausea")));
		PlayUntil(() => World.instance.DiseaseTurn > 5, 60);

		// The world's clock for the win runs out tomorrow.
		disease.daysToGameWin = 1;
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), output.ToString());
		Assert.Equal(IGame.GameState.EndGame, CGameManager.game.CurrentGameState);
		Assert.True(World.instance.gameWon);

		Assert.Contains("\"Victory\"", Run("show"));
		Assert.True(EngineHost.FindObject("ResultScreen/endingWon").activeSelf);

		// A win scores ten times the game's worth; a loss only ten times its log.
		long score = disease.GetScore(true, false);
		Assert.True(score > disease.GetScore(false, false), "won " + score + ", lost " + disease.GetScore(false, false));
		Run("click ResultScreen/continueButton");
		Assert.Equal("EndScreen", CUIManager.instance.GetCurrentScreen().name);
		string shown = Run("show");
		Assert.Contains("\"" + score + "\"", shown);

		Run("click EndScreen/exitButton");
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
	}
}
