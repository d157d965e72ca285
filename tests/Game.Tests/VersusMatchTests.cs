using System;
using System.Linq;
using Xunit;

/// <summary>
/// A versus match between two player processes (MultiplayerSession: this process is Alice, the
/// child process Bob), from the menu through the lobby to the end screen, by typed commands.
/// </summary>
public class VersusMatchTests
{
	/// <summary>From the menu through the lobby (quick match: a rated game) to the match: Alice starts in the USA, Bob in China.</summary>
	private static MultiplayerGame StartMatch(MultiplayerSession session)
	{
		string[] toLobby = { "click Main_Sub_Main/buttonMultiPlayer", "click Main_Sub_Multi/buttonPlayOnline", "click Multi_GameMode/quickMatch", "click Multi_GameMode/play", "click quickMatchButton" };
		Assert.True(session.Second("Main_Sub_Main", "click CureDLC_Confirm_Overlay/buttonA"), session.output.ToString());
		session.Run("click CureDLC_Confirm_Overlay/buttonA");
		session.Run(toLobby);
		Assert.True(session.WaitFor(() => MultiplayerSession.Network.LobbyHandler.IsOwner), session.output.ToString());
		Assert.True(session.Second("\"Alice\"", toLobby), session.output.ToString());
		MultiplayerLobbyScreen lobby = MultiplayerLobbyScreen.instance;
		Assert.True(session.WaitFor(() => lobby.opponentSlot.headerLabel.text == "Bob"), session.output.ToString());
		Assert.True(session.Second("\"Bob\"", "click p1StatusToggle"), session.output.ToString());
		Assert.True(session.WaitFor(() => lobby.isOtherReady), session.output.ToString());
		session.Run("click p1StatusToggle");

		// Each picks a start country, told in texts (no keys) what to do and why the same one is
		// refused; the match starts on both sides once both have.
		Assert.True(session.Second("StartCountryScreen"), session.output.ToString());
		Assert.True(session.WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "StartCountryScreen"), session.output.ToString());
		session.Run("click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.DoesNotMatch("\"[A-Za-z0-9]+(_[A-Za-z0-9]+)+\"", session.Run("show"));
		Assert.True(session.Second("\"You both chose the same country. Choose again.\"", "click Popup_Overlay/close", "click Popup_Overlay/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT"), session.output.ToString());
		session.Run("click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
		Assert.True(session.Second("HUDScreenMP", "click WorldMapController/china", "click china/Bonus_COUNTRY_SELECT"), session.output.ToString());
		Assert.True(session.WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "HUDScreenMP"), session.output.ToString());
		return (MultiplayerGame)CGameManager.game;
	}

	[Fact]
	public void TwoPlayersMatchChatAndTheOneWhoStaysWins()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			MultiplayerGame game = StartMatch(session);
			Disease alice = game.GetMyDisease();
			Disease bob = game.GetTheirDisease();
			Assert.Equal("usa", alice.nexus.id);
			Assert.Equal("china", bob.nexus.id);

			// Days run on both sides at the speed both ask for; each HUD shows both diseases.
			session.Run("click HUDScreenMP/buttonSpeed3");
			Assert.True(session.Second("Game speed 3", "click HUDScreenMP/buttonSpeed3"), session.output.ToString());
			// Alice evolves what she can first afford.
			Func<Technology> affordable = () => alice.technologies.FirstOrDefault(t => alice.CanEvolve(t) && alice.GetEvolveCost(t) <= alice.evoPoints);
			Assert.True(session.WaitFor(() => World.instance.DiseaseTurn >= 20 && bob.totalInfected > 1 && affordable() != null, 60), "day " + World.instance.DiseaseTurn);
			Technology evolved = affordable();
			Assert.True(game.EvolveTech(evolved));
			int evolvedOn = World.instance.DiseaseTurn;
			session.Run("click HUDScreenMP/buttonSpeedPause");
			string hud = session.Run("wait 2", "show");
			Assert.Contains("\"Bob\"", hud);
			Assert.Contains("\"" + MPPlayerData.GetPlayerTotalInfected(alice, PlayerDataContext.World).ToString("N0") + "\"", hud);
			Assert.Contains("\"" + MPPlayerData.GetPlayerTotalInfected(bob, PlayerDataContext.World).ToString("N0") + "\"", hud);
			Assert.NotEqual(alice.totalInfected, bob.totalInfected);
			Assert.True(session.Second("\"Alice\"", "show"), session.output.ToString());

			// A chat line typed on one side shows on the other.
			Assert.True(session.Second("hello from Bob", "type HUDScreenMP/chatOverlay/chatIpt hello from Bob"), session.output.ToString());
			Assert.True(session.WaitFor(() => game.chatHistory.Any(c => c.message == "hello from Bob")), session.output.ToString());
			Assert.Contains("hello from Bob", session.Run("show"));

			// Bob quits the match: it ends for Alice, who stayed and wins.
			Assert.True(session.Second("Pause_Sub_MP", "click HUDScreenMP/buttonPause"), session.output.ToString());
			Assert.True(session.Second("\"Quit game\"", "click Pause_Sub_MP/buttonQuit"), session.output.ToString());
			Assert.True(session.Second("CMainMultiSubScreen Main_Sub_Multi", "click Red_Confirm_Overlay/buttonB"), session.output.ToString());
			Assert.True(session.WaitFor(() => World.instance == null || World.instance.gameEnded, 30), session.output.ToString());
			Assert.True(session.PlayUntil(() => CUIManager.instance.GetCurrentScreen().name == "ResultScreen", 60), session.Run("show"));
			Assert.Same(alice, World.instance.winner);
			session.Run("click ResultScreen/continueButton");
			string end = session.Run("show");
			Assert.Contains("MultiplayerEndScreen MP_EndScreen", end);
			Assert.Contains("\"Victory\"", end);

			// The replay runs the match again on the end screen, its evolution log with it.
			session.Run("click MP_EndScreen/playReplay");
			Assert.True(session.WaitFor(() => game.IsReplayActive && World.instance.DiseaseTurn > evolvedOn + 2, 60), session.output.ToString());
			Assert.Contains(evolved.name, ((MultiplayerEndScreen)CUIManager.instance.GetScreen("MP_EndScreen")).p1LogOverlay.text);

			// Exit leaves for the menu; the versus statistics count the won game, which unlocked a gene.
			session.Run("click MP_EndScreen/exit");
			Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
			Assert.Equal(1, CGameManager.localPlayerInfo.playerStats.MP_VS_Lifetime_Games_Won);
			// Both new players count as rated 1000: the rated win gains her half of 32.
			Assert.Equal(1016, CGameManager.localPlayerInfo.playerStats.MP_Rating);
			Assert.Single(Gene.LoadGenes("Data/Multiplayer/Genes/genes"), CGameManager.localPlayerInfo.GetGeneUnlocked);
		}
	}

	[Fact]
	public void RetryStartsARematchFromTheSameStartCountries()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			// The host's world says the match is over (a draw); Retry (the host's): a new match on
			// both sides, each disease in its old start country.
			MultiplayerGame game = StartMatch(session);
			session.Run("click WorldMapController/china");
			MultiplayerGame rematch = (MultiplayerGame)session.EndAndRetry(game);
			Assert.Equal("usa", rematch.GetMyDisease().nexus.id);
			Assert.Equal("china", rematch.GetTheirDisease().nexus.id);
			Assert.True(session.Second("HUDScreenMP"), session.output.ToString());
			// Days run, and the HUD shows the new diseases' numbers.
			Disease bob = rematch.GetTheirDisease();
			Assert.True(session.WaitFor(() => MPPlayerData.GetPlayerTotalInfected(bob, PlayerDataContext.World) > 1, 30), "day " + World.instance.DiseaseTurn);
			session.Run("click HUDScreenMP/buttonSpeedPause");
			string hud = session.Run("wait 2", "show");
			Assert.Contains("\"" + MPPlayerData.GetPlayerTotalInfected(bob, PlayerDataContext.World).ToString("N0") + "\"", hud);
			// Its context bar starts on the world again (the match before ended with China selected).
			Assert.Contains("\"World\"", hud);
		}
	}
}
