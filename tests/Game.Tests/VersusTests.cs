/*
 * Plays versus practice games against the computer the way a player does, by running menu click
 * commands and then checking the game, disease and screen objects. Each test takes the lobby path
 * to a practice match, closes two popups and starts in the USA. PlayUntil then advances play until
 * a condition holds, bounded by a limit, and the message shows the state if that limit runs out.
 * To force an outcome quickly, some tests set disease fields directly, such as noticing a disease,
 * lowering its cure requirement or moving its mutation counter.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Versus games, driven as the player drives them: the practice game against the computer from
/// the lobby.
/// </summary>
public class VersusTests : MenuSession
{
	public VersusTests()
	{
		// xUnit builds a new instance for every test, so this notice is closed before each one.
		CloseNotice();
	}

	[Fact]
	public void PracticeGameAgainstTheComputerShowsBothDiseasesAndEndsWithTheWinner()
	{
		// One click chooses versus after co-op.
		Run("click Main_Sub_Main/buttonMultiPlayer", "click buttonPlayOnline", "click Multi_GameMode/coop", "click Multi_GameMode/quickMatch", "click Multi_GameMode/play");
		Run("click practiceMatchButton", "click startPracticeGameButton");
		MultiplayerGame game = CGameManager.game as MultiplayerGame;
		// A failed check prints everything the session has output so far.
		Assert.True(game != null && game.IsAIGame, output.ToString());
		// Two popups must be closed before the map takes clicks; choosing the USA and then its
		// COUNTRY_SELECT bonus starts the player's disease there and opens the versus HUD.
		Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.Equal("HUDScreenMP", CUIManager.instance.GetCurrentScreen().name);
		Disease mine = game.GetMyDisease();
		Disease computer = game.GetTheirDisease();
		Assert.Equal("usa", mine.nexus.id);
		// Only the player's start country is fixed; the computer's start only has to exist.
		Assert.NotNull(computer.nexus);

		// The computer's disease spreads from its own start and evolves with its DNA; the
		// dominance bar shows both diseases' infected.
		Run("click HUDScreenMP/buttonSpeed3");
		// All three conditions must hold at once. The message gives the computer's DNA, its
		// infected and the current day, so a timeout shows which condition fell short.
		Assert.True(PlayUntil(() => computer.techEvolved.Count > 0 && computer.totalInfected > 1000 && mine.totalInfected > 1000, 120), computer.evoPoints + " dna, " + computer.totalInfected + " infected, day " + World.instance.DiseaseTurn);
		// The game is paused before show, so the totals read next are from the same moment as the
		// printed HUD.
		string hud = Run("click HUDScreenMP/buttonSpeedPause", "show");
		Assert.Contains("\"" + computer.name + "\"", hud);
		// Labels appear quoted in the show output, and the dominance bar formats counts with N0
		// group separators.
		Assert.Contains("\"" + MPPlayerData.GetPlayerTotalInfected(mine, PlayerDataContext.World).ToString("N0") + "\"", hud);
		Assert.Contains("\"" + MPPlayerData.GetPlayerTotalInfected(computer, PlayerDataContext.World).ToString("N0") + "\"", hud);

		// The computer's cure comes out at once: its disease is cured away and the player wins.
		computer.diseaseNoticed = true;
		// With the disease noticed and a cure requirement of 1, the computer's cure finishes
		// almost as soon as research starts.
		computer.cureRequirementBase = 1f;
		Run("click HUDScreenMP/buttonSpeed3");
		Assert.True(PlayUntil(() => World.instance.gameEnded, 300), computer.totalInfected + " infected, cure " + computer.cureCompletePercent);
		// Assert.Same checks that the winner is the player's own disease object.
		Assert.Same(mine, World.instance.winner);
		Assert.Equal(IGame.EndGameResult.Cured, World.instance.gameEndResult);
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), Run("show"));
		Run("click ResultScreen/continueButton");
		string shown = Run("show");
		// Continuing from ResultScreen leads to the multiplayer end screen, which names the
		// computer's disease.
		Assert.Contains("MultiplayerEndScreen MP_EndScreen", shown);
		Assert.Contains("\"" + computer.name + "\"", shown);
		Run("click MP_EndScreen/exit");
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
	}

	[Fact]
	public void PracticeGameRetryPlaysAgainstTheComputerFromTheSameStartCountries()
	{
		Run("click Main_Sub_Main/buttonMultiPlayer", "click buttonPlayOnline", "click Multi_GameMode/quickMatch", "click Multi_GameMode/play");
		Run("click practiceMatchButton", "click startPracticeGameButton");
		MultiplayerGame game = CGameManager.game as MultiplayerGame;
		Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		// The computer's start is saved now so that the rematch can be compared with it.
		string computerStart = game.GetTheirDisease().nexus.id;
		Assert.True(PlayUntil(() => World.instance.DiseaseTurn >= 3, 30));
		Disease mine = game.GetMyDisease();
		// The player's disease mutates: from a day short of its trigger, an open symptom evolves unpaid the next day;
		// with Unstable Inception's flag and no symptom left open, a transmission or an ability.
		Func<Technology.ETechType, bool> mutated = type => mine.technologies.Any(t => t.gridType == type && !t.isPreEvolved && mine.IsTechEvolved(t));
		// Setting the counter to its trigger minus its daily step leaves it one day short. For
		// example, a trigger of 100 and a step of 3 give a counter of 97.
		mine.mutationCounter = mine.mutationTrigger - mine.mutation;
		Assert.True(PlayUntil(() => mutated(Technology.ETechType.symptom), 5), "counter " + mine.mutationCounter);
		// Padlocking every symptom leaves none open, so the next mutation has to pick a
		// transmission or an ability.
		mine.technologies.FindAll(t => t.gridType == Technology.ETechType.symptom).ForEach(t => t.padlocked = true);
		mine.tARandomMutations = true;
		mine.mutationCounter = mine.mutationTrigger - mine.mutation;
		Assert.True(PlayUntil(() => mutated(Technology.ETechType.transmission) || mutated(Technology.ETechType.ability), 5), "counter " + mine.mutationCounter);
		// No evolution points were spent, so both mutations came free.
		Assert.Equal(0, mine.evoPointsSpent);
		game.EndGame(IGame.EndGameReason.COMPLETE);
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), Run("show"));
		// Retry goes from the end screen straight into a rematch against the computer.
		Run("click ResultScreen/continueButton", "click MP_EndScreen/retry");
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "HUDScreenMP", 30), Run("show"));
		MultiplayerGame rematch = (MultiplayerGame)CGameManager.game;
		Assert.True(rematch.IsAIGame);
		Assert.Equal("usa", rematch.GetMyDisease().nexus.id);
		Assert.Equal(computerStart, rematch.GetTheirDisease().nexus.id);
		Run("click HUDScreenMP/buttonSpeed3");
		Assert.True(PlayUntil(() => rematch.GetTheirDisease().techEvolved.Count > 0, 120), "day " + World.instance.DiseaseTurn);
		// A bubble the player pops counts once for the statistics.
		Assert.True(PlayUntil(() => Active("Bonus_DNA"), 60));
		Run("click Bonus_DNA");
		// One click on the shown DNA bubble must raise bubblesPopped by exactly one.
		Assert.Equal(1, rematch.GetMyDisease().bubblesPopped);
	}

	[Fact]
	public void EndScreenLogsTheReplaysEvolutionAgainWhenTheOtherSideIsViewed()
	{
		Run("click Main_Sub_Main/buttonMultiPlayer", "click buttonPlayOnline", "click Multi_GameMode/quickMatch", "click Multi_GameMode/play");
		Run("click practiceMatchButton", "click startPracticeGameButton");
		MultiplayerGame game = CGameManager.game as MultiplayerGame;
		Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Disease mine = game.GetMyDisease();
		// Returns the first technology the player's disease can evolve and pay for now, or null if
		// there is none.
		Func<Technology> affordable = () => mine.technologies.FirstOrDefault(t => mine.CanEvolve(t) && mine.GetEvolveCost(t) <= mine.evoPoints);
		Run("click HUDScreenMP/buttonSpeed3");
		Assert.True(PlayUntil(() => World.instance.DiseaseTurn >= 5 && affordable() != null, 60), "day " + World.instance.DiseaseTurn);
		Technology evolved = affordable();
		Assert.True(game.EvolveTech(evolved));
		// Three more days are played after the evolution before the game is ended.
		Assert.True(PlayUntil(World.instance.DiseaseTurn + 3));
		game.EndGame(IGame.EndGameReason.COMPLETE);
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), Run("show"));
		// Playing the replay fills p1LogOverlay as it runs, and the evolved technology's name
		// appears once the replay reaches it.
		Run("click ResultScreen/continueButton", "click MP_EndScreen/playReplay");
		MultiplayerEndScreen end = (MultiplayerEndScreen)CUIManager.instance.GetScreen("MP_EndScreen");
		Assert.True(PlayUntil(() => end.p1LogOverlay.text.Contains(evolved.name), 60), "day " + World.instance.DiseaseTurn);

		// The other side's view starts the replay and its logs again, from the first day.
		Run("click MP_EndScreen/togglePlayerView");
		// Just after the toggle, the log no longer contains the name, which shows it was cleared
		// and not simply kept.
		Assert.DoesNotContain(evolved.name, end.p1LogOverlay.text);
		Assert.True(PlayUntil(() => end.p1LogOverlay.text.Contains(evolved.name), 60), "day " + World.instance.DiseaseTurn + "\n" + end.p1LogOverlay.text);
	}
}
