using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// What a finished game leaves behind: the statistics, the achievements, the unlocks and the
/// speed run's time on its board, as the menu screens show them after the program starts again.
/// </summary>
public class StatsTests : MenuSession
{

	/// <summary>
	/// A game of the type won: the world judges the game from day 11 on, and a disease with no
	/// days left to win has won.
	/// </summary>
	private IGame WinGame(IGame.GameType gameType)
	{
		IGame game = StartGame(gameType, Disease.EDiseaseType.BACTERIA, 30);
		game.GetMyDisease().daysToGameWin = 0;
		for (int i = 0; i < 40 && game.CurrentGameState != IGame.GameState.EndGame; i++)
		{
			EngineHost.Frames(30);
		}
		Assert.Equal(IGame.GameState.EndGame, game.CurrentGameState);
		Assert.True(game.world.gameWon);
		return game;
	}

	private static IGameSubScreen MenuSubScreen(string name)
	{
		return CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen(name);
	}

	private static string Text(string key)
	{
		return CLocalisationManager.GetText(key);
	}

	/// <summary>The value of the statistics row shown with the key's text, null if no such row shows.</summary>
	private static string Row(string key)
	{
		CStatsObject row = Array.Find(MenuSubScreen("Main_Sub_Statistics").GetComponentsInChildren<CStatsObject>(), s => s.stat.text == Text(key));
		return row != null ? row.value.text : null;
	}

	private void OpenStatistics()
	{
		Run("click Main_Sub_Main/buttonLeaderboard", "click Main_Sub_Stats_Select/stats", "click Main_Sub_Stats_Select/show");
	}

	[Fact]
	public void AWonGameShowsInTheStatisticsAfterARestartAndEachTabShowsItsOwnRows()
	{
		// A new player has Bacteria and Simian Flu, 2 of the 12 types.
		CloseNotice();
		OpenStatistics();
		Assert.Equal("17%", Row("FE_Stats_Perc_Diseases_Unlocked"));
		Run("click Main_Sub_Statistics/buttonBack", "click Main_Sub_Stats_Select/back");

		// A gene unlocked and played counts under the statistic of its id.
		Gene orange = Gene.LoadGenes("Data/Genes/genes").Find(g => g.id == "orange_dna");
		CGameManager.localPlayerInfo.SetGeneUnlocked(orange);
		Disease disease = StartClassicGame();
		disease.genes.Add(orange);
		// Each country of the map is counted under its own start country statistic.
		Assert.All(World.instance.countries, c => Assert.NotNull(typeof(PlayerStats).GetField("SP_Start_Country_" + c.id)));
		Run("key Alpha3");
		Assert.True(PlayUntil(() => Active("Bonus_INFECT"), 300), "no bubble by day " + World.instance.DiseaseTurn);
		Run("click Bonus_INFECT");
		disease.daysToGameWin = 0;
		Assert.True(PlayUntil(() => CGameManager.game.CurrentGameState == IGame.GameState.EndGame, 60));
		Restart();
		OpenStatistics();
		Assert.Equal("1", Row("FE_Stats_Games_Won"));
		Assert.Equal("1", Row("FE_Stats_Bubbles_Popped"));
		Assert.Equal("United States", Row("FE_Stats_Fave_Start_Country"));
		Assert.Equal(1, CGameManager.localPlayerInfo.playerStats.SP_DISEASE_BACTERIA);
		Assert.Equal("Helix Harvest", Row("FE_Stats_Fave_Gene"));
		Assert.NotEqual("0%", Row("FE_Stats_Perc_Genes_Unlocked"));

		// Each versus and co-op gene unlocked counts under the statistic of its id: all eleven; a
		// gene played is the favourite, named from its mode's genes.
		Gene.LoadGenes("Data/Multiplayer/Genes/genes").ForEach(CGameManager.localPlayerInfo.SetGeneUnlocked);
		Gene.LoadGenes("Data/Cooperative/Genes/genes").ForEach(CGameManager.localPlayerInfo.SetMP_Coop_GeneUnlocked);
		CGameManager.localPlayerInfo.playerStats.MP_VS_GENE_hydrophobe = 1;
		CGameManager.localPlayerInfo.playerStats.MP_Coop_GENE_safe_house = 1;
		Run("click Toggle_Stats_VS");
		Assert.Equal("0", Row("FE_Stats_Games_Won"));
		Assert.Null(Row("FE_Stats_Total_Zombies"));
		Assert.Equal("11", Row("FE_Stats_Num_Genes_Unlocked"));
		Assert.Equal("Fear of Water", Row("FE_Stats_Fave_Gene"));
		Run("click Toggle_Stats_Coop");
		Assert.Equal("11", Row("FE_Stats_Num_Genes_Unlocked"));
		Assert.Equal("Safe House", Row("FE_Stats_Fave_Gene"));
		Run("click Toggle_Stats_Global");
		Assert.Null(Row("FE_Stats_Quickest_Win"));
		Run("click Toggle_Stats_SP");
		Assert.Equal("1", Row("FE_Stats_Games_Won"));
	}

	[Fact]
	public void AWonClassicGamesScoreIsOnItsBoardAfterARestart()
	{
		long score = WinGame(IGame.GameType.Classic).GetMyDisease().GetScore(true, false);
		Restart();
		// The high scores open on the main game's board of the first disease.
		Run("click Main_Sub_Main/buttonLeaderboard", "click Main_Sub_Stats_Select/show");
		Assert.Contains("\"" + score.ToString("N0") + "\"", Run("show"));
	}

	[Fact]
	public void AClassicWinUnlocksTheNextDiseaseAndSetupOffersIt()
	{
		Assert.True(CGameManager.localPlayerInfo.GetDiseaseUnlocked(Disease.EDiseaseType.BACTERIA), "bacteria is open from the start");
		Assert.False(CGameManager.localPlayerInfo.GetDiseaseUnlocked(Disease.EDiseaseType.VIRUS));
		WinGame(IGame.GameType.Classic);
		Program.Run("click ResultScreen/continueButton", output);
		Assert.True(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"), "the end screen shows the unlock");
		Program.Run("click Red_Confirm_Overlay_Single/buttonA", output);
		Program.Run("click EndScreen/exitButton", output);
		Assert.Null(CGameManager.game);
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);

		Restart();
		CGameManager.InitialiseGame(IGame.GameType.Classic);
		CGameManager.game.CreateGame(null, Disease.EDiseaseType.BACTERIA);
		CGSScreen setup = (CGSScreen)CUIManager.instance.GetScreen("GameSetupScreen");
		setup.Setup();
		Assert.Contains(Disease.EDiseaseType.VIRUS, setup.DiseaseTypesUnlocked);
		Assert.DoesNotContain(Disease.EDiseaseType.FUNGUS, setup.DiseaseTypesUnlocked);
	}

	[Fact]
	public void AnAchievementEarnedInAGameShowsAsComplete()
	{
		IGame game = StartGame(IGame.GameType.Classic, Disease.EDiseaseType.BACTERIA, 30);
		game.world.AddAchievement(EAchievement.A_onTheFence);
		EngineHost.Frames(60);
		Restart();

		// The select screen keeps its achievements choice hidden: the screen is opened directly.
		CUIManager.instance.SetSubScreen(MenuSubScreen("Main_Sub_Achievements"));
		EngineHost.Frames(2);
		Program.Run("click Main_Sub_Achievements/toggleComplete", output);
		CMainAchievementsSubScreen achievements = (CMainAchievementsSubScreen)MenuSubScreen("Main_Sub_Achievements");
		List<CAchievementObject> shown = new List<CAchievementObject>(achievements.achievementTable.GetComponentsInChildren<CAchievementObject>()).FindAll(a => a.gameObject.activeInHierarchy);
		Assert.Single(shown);
		Assert.Equal(Text(CGameManager.GetAchievementTitle(EAchievement.A_onTheFence)), shown[0].title.text);
	}

	[Fact]
	public void AFinishedSpeedRunsDaysAreThePersonalBest()
	{
		IGame game = WinGame(IGame.GameType.SpeedRun);
		int days = game.world.DiseaseTurn;
		Program.Run("click ResultScreen/continueButton", output);
		Program.Run("click Red_Confirm_Overlay_Single/buttonA", output);
		Program.Run("click EndScreen/exitButton", output);
		CMainSpeedSubScreen speedRuns = (CMainSpeedSubScreen)MenuSubScreen("Menu_Sub_Speedrun");
		Assert.True(speedRuns.gameObject.activeInHierarchy, "a speed run exits to the speed run menu");
		Assert.Equal(days.ToString(), speedRuns.bestScoreText.text);
		// The board's top rows: the run is first among the friends, then the ranks around the player.
		Run("wait 3");
		Assert.Equal(new[] { "1", days.ToString() }, new[] { speedRuns.ranks[0].rankNum.text, speedRuns.ranks[0].rankDays.text });
		Assert.Contains("\"Global\"", Run("click Menu_Sub_Speedrun/rankSelector/optionNext", "show"));
		Assert.Equal(days.ToString(), speedRuns.ranks[0].rankDays.text);
		Assert.Contains("\"Friends\"", Run("click Menu_Sub_Speedrun/rankSelector/optionPrev", "show"));
		// A click on another disease chooses it.
		Run("click 000001.Disease Select button - VIRUS");
		Assert.Equal(CGameManager.GetDiseaseNameLoc(Disease.EDiseaseType.VIRUS), speedRuns.diseaseTypeText.text);

		Restart();
		Program.Run("click Main_Sub_Main/buttonLeaderboard", output);
		Program.Run("click Main_Sub_Stats_Select/show", output);
		Program.Run("click modeList/containerTable/01", output);
		Program.Run("click plagueList/containerTable/00", output);
		output.GetStringBuilder().Clear();
		Program.Run("show", output);
		Assert.Contains("\"" + days + "\"", output.ToString());
		// The speed runs' board has no scenario, cure disease or difficulty list, and no multiplayer pages.
		Assert.True(Active("plagueList"));
		Assert.False(Active("scenarioList") || Active("curePlagueList") || Active("difficultyList") || Active("mpPrevPageButton"));
	}

	[Fact]
	public void SpeedRunStarsAndTheBoardKeepTheFewestDays()
	{
		Assert.Equal(5, CGameManager.GetSpeedrunScore(Disease.EDiseaseType.VIRUS, 300));
		Assert.Equal(1, CGameManager.GetSpeedrunScore(Disease.EDiseaseType.VIRUS, 650));
		Assert.Equal(0, CGameManager.GetSpeedrunScore(Disease.EDiseaseType.VIRUS, 0));

		string board = IScores.GetLeaderboardName(IGame.GameType.SpeedRun, Disease.EDiseaseType.VIRUS);
		Assert.Equal("speedrun_VIRUS", board);
		foreach (long score in new long[] { 300, 250, 400 })
		{
			CGameManager.scores.SubmitScore(board, score);
			EngineHost.Frames(3);
		}
		List<IScores.Score> best = null;
		CGameManager.scores.LoadPersonalData(IGame.GameType.SpeedRun, new[] { Disease.EDiseaseType.VIRUS }, s => best = s);
		EngineHost.Frames(3);
		Assert.NotNull(best);
		Assert.Single(best);
		Assert.Equal(250, best[0].score);
		Assert.Equal(Disease.EDiseaseType.VIRUS, best[0].disease);
	}
}
