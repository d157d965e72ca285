using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Co-op games, driven as the player drives them: the practice game with a computer partner from
/// the lobby.
/// </summary>
public class CoopTests : MenuSession
{
	public CoopTests()
	{
		CloseNotice();
	}

	[Fact]
	public void PracticeGameFromTheLobbyRunsToItsEndWithThePartnerPlaying()
	{
		Run("click Main_Sub_Main/buttonMultiPlayer", "click buttonPlayOnline", "click Multi_GameMode/coop", "click Multi_GameMode/play");
		Run("click practiceMatchButton", "click startPracticeGameButton");
		CooperativeGame game = CGameManager.game as CooperativeGame;
		Assert.True(game != null && game.IsAIGame, output.ToString());
		Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.Equal("HUDScreenMP", CUIManager.instance.GetCurrentScreen().name);
		Assert.True(EngineHost.FindObject("HUDScreenMP/coopBar").activeInHierarchy);
		// The ping's tooltip is a text, not its key.
		Assert.StartsWith("Ping: ", EngineHost.FindObject("HUDScreenMP/pingometer").GetComponent<Pingometer>().tooltipObject.GetText());
		// A temperate start sets no infectiousness cap (0 is none; a cap of 2 held the disease there).
		Assert.Equal(0f, game.GetMyDisease().globalInfectiousnessMax);
		// The player's disease mutates: from a day short of its trigger, an open symptom evolves unpaid the next day.
		Disease mine = game.GetMyDisease();
		mine.mutationCounter = mine.mutationTrigger - mine.mutation;
		Assert.True(PlayUntil(() => mine.technologies.Any(t => t.gridType == Technology.ETechType.symptom && !t.isPreEvolved && mine.IsTechEvolved(t)), 5), "counter " + mine.mutationCounter);
		Assert.Equal(0, mine.evoPointsSpent);

		// The partner's disease spreads from its own start and evolves with its DNA.
		Disease partner = game.GetTheirDisease();
		Run("click HUDScreenMP/buttonSpeed3");
		Assert.True(PlayUntil(() => partner.technologies.Any(t => partner.IsTechEvolved(t)) && partner.totalInfected > 1000, 120), partner.evoPoints + " dna, " + partner.totalInfected + " infected, " + partner.technologies.Count + " techs, day " + World.instance.DiseaseTurn);
		// The co-op bar shows the day's infected of both.
		Run("click HUDScreenMP/buttonSpeedPause", "wait 2");
		Assert.Equal(MPPlayerData.GetPlayerTotalInfected(partner, PlayerDataContext.World).ToString("N0"), CHUDScreen.instance.coopBar.rightScoreText.text);
		Run("click HUDScreenMP/buttonSpeed3");

		// A bubble the player pops counts once for the statistics.
		Assert.True(PlayUntil(() => Active("Bonus_DNA") && EngineHost.FindObject("Bonus_DNA").GetComponent<BonusObject>().disease == game.GetMyDisease(), 60));
		Run("click Bonus_DNA");
		Assert.Equal(1, game.GetMyDisease().bubblesPopped);

		// Both cures come out; once nobody is infected the game ends, both diseases cured.
		foreach (CoopDisease disease in World.instance.diseases)
		{
			disease.diseaseNoticed = true;
			disease.cureRequirements = 1f;
		}
		Assert.True(PlayUntil(() => World.instance.gameEnded, 300), string.Join("; ", World.instance.diseases.Select(d => d.totalInfected + " infected, cure " + d.cureCompletePercent)));
		Assert.Equal(IGame.EndGameResult.Cured, World.instance.gameEndResult);
		Assert.True(PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), Run("show"));
		Run("click ResultScreen/continueButton");
		string shown = Run("show");
		Assert.Contains("MultiplayerEndScreen MP_EndScreen", shown);
		Assert.Contains("\"" + partner.name + "\"", shown);
		Run("click MP_EndScreen/exit");
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
	}

	[Fact]
	public void PracticeGameIsPlayedOnTheDifficultyChosenInTheLobby()
	{
		Run("click Main_Sub_Main/buttonMultiPlayer", "click buttonPlayOnline", "click Multi_GameMode/coop", "click Multi_GameMode/play");
		Run("click practiceMatchButton", "click brutal", "click startPracticeGameButton");
		CooperativeGame game = CGameManager.game as CooperativeGame;
		Assert.Equal(2u, game.Difficulty);
		Assert.Equal(2, game.GetMyDisease().difficulty);
	}

	[Fact]
	public void AnInfectBoostUsedAgainInACountryEndsThereWithItsTimer()
	{
		Run("click Main_Sub_Main/buttonMultiPlayer", "click buttonPlayOnline", "click Multi_GameMode/coop", "click Multi_GameMode/play");
		Run("click practiceMatchButton", "click startPracticeGameButton");
		CooperativeGame game = CGameManager.game as CooperativeGame;
		Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Disease mine = game.GetMyDisease();
		Country usa = World.instance.GetCountry("usa");
		CoopLocalDisease local = (CoopLocalDisease)usa.GetLocalDisease(mine);
		// The boost is used on the USA twice, the second time while the first still runs.
		mine.evoPoints = 100;
		for (int i = 0; i < 2; i++)
		{
			((CHUDScreen)CUIManager.instance.GetCurrentScreen()).HudInterfaceMode = EHudMode.InfectBoost;
			Run("click WorldMapController/usa");
		}
		Assert.True(local.infectBoostCounter > 0, output.ToString());
		Run("click HUDScreenMP/buttonSpeed3");
		Assert.True(PlayUntil(() => local.infectBoostCounter == 0, 60), "boost " + local.infectBoostCounter);
		Assert.Equal(usa.localDiseases.Count(l => ((CoopLocalDisease)l).infectBoostCounter > 0), usa.infectBoostCount);
	}
}

/// <summary>A co-op match between two player processes (MultiplayerSession), from the lobby to its end screen.</summary>
public class CoopMatchTests
{
	private static readonly string[] ToCoopLobby = { "click CureDLC_Confirm_Overlay/buttonA", "click Main_Sub_Main/buttonMultiPlayer", "click Main_Sub_Multi/buttonPlayOnline", "click Multi_GameMode/coop", "click Multi_GameMode/play" };

	/// <summary>From the menu through the lobby (quick match, normal, ready) to the match: Alice starts in the USA, Bob in China.</summary>
	private static CooperativeGame StartMatch(MultiplayerSession session)
	{
		Assert.True(session.Second("Main_Sub_Main"), session.output.ToString());
		session.Run(ToCoopLobby);
		session.Run("click quickMatchButton");
		Assert.True(session.WaitFor(() => MultiplayerSession.Network.LobbyHandler.IsOwner), session.output.ToString());
		Assert.True(session.Second("\"Alice\"", ToCoopLobby.Concat(new[] { "click quickMatchButton" }).ToArray()), session.output.ToString());
		MultiplayerLobbyScreen lobby = MultiplayerLobbyScreen.instance;
		Assert.True(session.WaitFor(() => lobby.opponentSlot.headerLabel.text == "Bob"), session.output.ToString());

		// Both choose normal and are ready: the match starts on both sides at the start country screen.
		session.Run("click statusUI/normal");
		Assert.True(session.Second("\"Alice\"", "click statusUI/normal", "click p1StatusToggle"));
		Assert.True(session.WaitFor(() => lobby.isOtherReady), session.output.ToString());
		session.Run("click p1StatusToggle");
		Assert.True(session.Second("CCountrySelect StartCountryScreen"), session.output.ToString());
		Assert.True(session.WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "StartCountryScreen", 30), session.output.ToString());

		// Each picks a start country; both are in the game, on the network games' HUD.
		session.Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.True(session.Second("CHUDScreen HUDScreenMP", "click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/china", "click china/Bonus_COUNTRY_SELECT"), session.output.ToString());
		Assert.True(session.WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "HUDScreenMP", 30), session.output.ToString());
		return (CooperativeGame)CGameManager.game;
	}

	[Fact]
	public void TwoPlayersPlayACoopMatchFromTheLobbyToItsEndScreen()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			// Alice has every co-op gene but the empty slot's.
			List<Gene> genes = Gene.LoadGenes("Data/Cooperative/Genes/genes");
			genes.FindAll(g => g.id != "_empty").ForEach(CGameManager.localPlayerInfo.SetMP_Coop_GeneUnlocked);
			CooperativeGame game = StartMatch(session);

			// Both at the fastest speed; Alice evolves what she can afford each day. The days run in
			// step on both sides (the second player's desync check passes each day) until the game ends.
			session.Run("click HUDScreenMP/buttonSpeed3");
			session.Second("", "click HUDScreenMP/buttonSpeed3");
			Disease mine = game.GetMyDisease();
			Technology first = null;
			int firstOn = 0;
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!World.instance.gameEnded && watch.Elapsed.TotalSeconds < 150)
			{
				Technology tech = mine.technologies.Where(t => !mine.IsTechEvolved(t) && mine.CanEvolve(t) && mine.GetEvolveCost(t) <= mine.evoPoints).OrderBy(t => mine.GetEvolveCost(t)).FirstOrDefault();
				if (tech != null && game.EvolveTech(tech) && first == null)
				{
					first = tech;
					firstOn = World.instance.DiseaseTurn;
				}
				session.Second("", "wait 30");
				session.Run("wait 30");
			}
			Assert.True(World.instance.gameEnded, "day " + World.instance.DiseaseTurn);
			bool won = World.instance.gameWon;
			// Labs came (a dying world destroys them): the HUD's lab bar shows the next lab's disease (or none), each
			// player's labs, a slot each (one with the count past three), one more for a lab on its way, and whether
			// any of the player's labs were destroyed.
			CoopWorld coopWorld = (CoopWorld)World.instance;
			CoopLabBar labBar = CHUDScreen.instance.coopBar.GetComponentInChildren<CoopLabBar>(true);
			int labSlots = coopWorld.diseases.Sum(d => ((CoopDisease)d).coopLabCounter > 3 ? 1 : ((CoopDisease)d).coopLabCounter);
			Assert.True(coopWorld.diseases.Sum(d => ((CoopDisease)d).coopLabCounter + ((CoopDisease)d).coopLabsDestroyed) > 0 && labBar.labIcon.activeSelf == (coopWorld.labPriorityDisease != null) && labBar.labNone.activeSelf != labBar.labIcon.activeSelf);
			Assert.InRange(labBar.p1LabAnimators.Concat(labBar.p2LabAnimators).Count(a => a.gameObject.activeSelf), labSlots, labSlots + 1);
			Assert.Equal(((CoopDisease)mine).coopLabsDestroyed > 0, labBar.p1DestroyedLabGameObject.activeSelf);
			Assert.DoesNotContain("OUT OF SYNC", session.output.ToString());

			// Both see the outcome, then the end screen with both diseases; the co-op statistics count the game.
			Assert.True(session.WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 20), session.output.ToString());
			Assert.True(session.Second("CResultScreen ResultScreen"), session.output.ToString());
			Assert.True(session.Second("MultiplayerEndScreen MP_EndScreen", "click ResultScreen/continueButton"), session.output.ToString());
			session.Run("click ResultScreen/continueButton");
			string shown = session.Run("show");
			Assert.Contains("MultiplayerEndScreen MP_EndScreen", shown);
			Assert.Contains("\"Bob\"", shown);
			// The replay runs the match again, Alice's first evolution in its log.
			session.Run("click MP_EndScreen/playReplay");
			Assert.True(session.WaitFor(() => game.IsReplayActive && World.instance.DiseaseTurn > firstOn + 2, 60), session.output.ToString());
			Assert.Contains(first.name, ((MultiplayerEndScreen)CUIManager.instance.GetScreen("MP_EndScreen")).p1LogOverlay.text);
			PlayerStats stats = CGameManager.localPlayerInfo.playerStats;
			Assert.Equal(1, stats.MP_Coop_GamesPlayed);
			// With nothing left to unlock, the game unlocks no gene (not the empty slot).
			Assert.Equal(11, genes.Count(CGameManager.localPlayerInfo.GetMP_Coop_GeneUnlocked));
			Assert.True(stats.MP_Coop_Lifetime_Killed > 0f);
			bool achieved;
			Assert.True(Steamworks.SteamUserStats.GetAchievement("A_MP_Brief_Acquaintance", out achieved) && achieved);
			session.Run("click MP_EndScreen/exit");
			Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);

			// The statistics' co-op tab shows the game: its start country, the DNA spent, the game's length (as a win or a loss).
			session.Run("click backToMenuButton", "click Main_Sub_Main/buttonLeaderboard", "click Main_Sub_Stats_Select/stats", "click Main_Sub_Stats_Select/show", "click Toggle_Stats_Coop");
			CStatsObject[] rows = EngineHost.FindObject("Main_Sub_Statistics").GetComponentsInChildren<CStatsObject>();
			System.Func<string, string> row = key => rows.First(r => r.stat.text == CLocalisationManager.GetText(key)).value.text;
			Assert.Equal("United States", row("FE_Stats_Fave_Start_Country"));
			Assert.NotEqual("0", row("FE_Stats_DNA_Spent"));
			Assert.NotEqual("-", row(won ? "FE_Stats_Quickest_Win" : "FE_Stats_Quickest_Loss"));
		}
	}

	[Fact]
	public void RetryStartsARematchFromTheSameStartCountries()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			CooperativeGame game = StartMatch(session);
			// The HUD opens the disease screen, that the network games' world screen, which goes back to their HUD.
			session.Run("click HUDScreenMP/buttonDisease");
			Assert.Equal("DiseaseScreen", CUIManager.instance.GetCurrentScreen().name);
			session.Run("click DiseaseScreen/buttonWorld");
			Assert.Equal("WorldScreenMP", CUIManager.instance.GetCurrentScreen().name);
			session.Run("click WorldScreenMP/buttonHUD");
			Assert.Equal("HUDScreenMP", CUIManager.instance.GetCurrentScreen().name);

			// The host ends the match; Retry (the host's): a new match on both sides, each disease in
			// its old start country; its days run in step.
			CooperativeGame rematch = (CooperativeGame)session.EndAndRetry(game);
			Assert.Equal("usa", rematch.GetMyDisease().nexus.id);
			Assert.Equal("china", rematch.GetTheirDisease().nexus.id);
			Assert.True(session.Second("HUDScreenMP"), session.output.ToString());
			session.Run("click HUDScreenMP/buttonSpeed3");
			session.Second("", "click HUDScreenMP/buttonSpeed3");
			Assert.True(session.WaitFor(() => World.instance.DiseaseTurn >= 10, 30), "day " + World.instance.DiseaseTurn);
			Assert.DoesNotContain("OUT OF SYNC", session.output.ToString());
		}
	}
}
