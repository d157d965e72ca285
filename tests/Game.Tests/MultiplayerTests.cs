using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Steamworks;
using Xunit;

/// <summary>
/// Two players on this machine: this process as the first (Alice), the player program as a child process as
/// the second (Bob), both signed in through one shared folder and driven by typed commands.
/// </summary>
public class MultiplayerSession : MenuSession
{
	// Field initializers run before the first player boots in MenuSession's constructor.
	private readonly string Folder = SignIn(Path.Combine(Path.GetTempPath(), "game-tests-platform-" + Guid.NewGuid().ToString("N")));
	private readonly Process second;
	private readonly StringBuilder secondOutput = new StringBuilder();

	private static string SignIn(string folder)
	{
		Environment.SetEnvironmentVariable("GAME_STEAM_FOLDER", folder);
		Environment.SetEnvironmentVariable("GAME_STEAM_USER", "1:Alice");
		return folder;
	}

	public MultiplayerSession()
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\" game")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory
		};
		info.Environment["GAME_STEAM_FOLDER"] = Folder;
		info.Environment["GAME_STEAM_USER"] = "2:Bob";
		info.Environment["GAME_DATA_DIR"] = Folder + "-bob";
		second = Process.Start(info);
		second.OutputDataReceived += (sender, e) => { lock (secondOutput) secondOutput.AppendLine(e.Data); };
		second.ErrorDataReceived += (sender, e) => { lock (secondOutput) secondOutput.AppendLine(e.Data); };
		second.BeginOutputReadLine();
		second.BeginErrorReadLine();
	}

	public static CNetworkSteam Network
	{
		get { return CNetworkManager.network as CNetworkSteam; }
	}

	/// <summary>Sends the second player's commands, then runs its frames and shows its screen until the text is there (this player's frames run meanwhile).</summary>
	public bool Second(string text, params string[] lines)
	{
		foreach (string line in lines)
		{
			second.StandardInput.WriteLine(line);
		}
		bool found = false;
		Stopwatch sinceShow = Stopwatch.StartNew();
		WaitFor(() =>
		{
			lock (secondOutput)
			{
				found = found || secondOutput.ToString().Contains(text);
				output.Write(secondOutput.ToString());
				secondOutput.Clear();
			}
			if (!found && !second.HasExited && sinceShow.ElapsedMilliseconds > 200)
			{
				sinceShow.Restart();
				second.StandardInput.WriteLine("wait 10");
				second.StandardInput.WriteLine("show");
			}
			return found || second.HasExited;
		}, 60);
		return found;
	}

	/// <summary>
	/// The host (this player) ends the match after a few days: both sides go through the result
	/// screen to the end screen, where the host's Retry starts a rematch; returns it, on the HUD.
	/// </summary>
	public IGame EndAndRetry(IGame game)
	{
		Assert.True(WaitFor(() => World.instance.DiseaseTurn >= 3, 30), output.ToString());
		game.EndGame(IGame.EndGameReason.COMPLETE);
		Assert.True(Second("ResultScreen"), output.ToString());
		Run("click ResultScreen/continueButton");
		Assert.True(Second("MP_EndScreen", "click ResultScreen/continueButton"), output.ToString());
		Run("click MP_EndScreen/retry");
		Assert.True(WaitFor(() => CUIManager.instance.GetCurrentScreen().name == "HUDScreenMP", 30), Run("show"));
		Assert.NotSame(game, CGameManager.game);
		return CGameManager.game;
	}

	public void EndSecond()
	{
		second.StandardInput.WriteLine("quit");
		second.WaitForExit(20000);
	}

	public override void Dispose()
	{
		if (!second.HasExited)
		{
			second.Kill();
		}
		second.Dispose();
		base.Dispose();
		Environment.SetEnvironmentVariable("GAME_STEAM_FOLDER", null);
		Environment.SetEnvironmentVariable("GAME_STEAM_USER", null);
		Directory.Delete(Folder, true);
		Directory.Delete(Folder + "-bob", true);
	}
}

public class MultiplayerTests
{
	/// <summary>From the menu to the lobby of the mode given, as the player clicks through it.</summary>
	private static string[] ToLobby(string mode)
	{
		return new[] { "click CureDLC_Confirm_Overlay/buttonA", "click Main_Sub_Main/buttonMultiPlayer", "click Main_Sub_Multi/buttonPlayOnline", "click Multi_GameMode/" + mode, "click Multi_GameMode/play" };
	}

	[Fact]
	public void FriendsLobbyInviteReadyAndStart()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			Assert.True(session.Second("Main_Sub_Main"), session.output.ToString());
			session.Run(ToLobby("quickMatch"));
			// The plague editor's second disease (the virus, unlocked) is taken, its third (locked) refused.
			CGameManager.localPlayerInfo.SetIntStat("UNLOCK_MP_VIRUS", 1);
			session.Run("click editPlagueBtn", "click menuGene1Item/mainTgl", "click menuDiseaseItem/mainTgl");
			session.Run("click diseaseItemPfb(Clone)/coreBtn#2", "click diseaseDetailsUI/confirmBtn", "click diseaseItemPfb(Clone)/coreBtn#3", "click diseaseDetailsUI/confirmBtn", "click acceptChangesBtn");
			session.Run("click inviteFriendButton");
			// The friends list holds the other player, online; its row invites.
			Assert.Contains("[button]", session.Run("show"));
			CPlayerInfoSteam bob = MultiplayerSession.Network.GetAllFriends().Single();
			Assert.True(bob.name == "Bob" && bob.isOnline && bob.isInGame);
			session.Run("click Bob/button");

			Assert.True(session.Second("\"Versus invite\""), session.output.ToString());
			Assert.True(session.Second("\"Alice\"", "click Standard_Confirm_Overlay/buttonB"), session.output.ToString());
			MultiplayerLobbyScreen lobby = MultiplayerLobbyScreen.instance;
			Assert.True(session.WaitFor(() => lobby.opponentSlot.headerLabel.text == "Bob"), session.output.ToString());
			Assert.True(MultiplayerSession.Network.IsServer);

			// Ready reaches the other side with the plague; both ready start the session.
			Assert.True(session.Second("\"Virus\""), session.output.ToString());
			Assert.True(session.Second("\"Bob\"", "click p1StatusToggle"));
			Assert.True(session.WaitFor(() => lobby.isOtherReady && lobby.opponentSlot.plagueDetailsUI.diseaseNameLabel.text == "Bob"), session.output.ToString());
			session.Run("click p1StatusToggle");
			Assert.True(session.Second("SESSION CONNECTED"), session.output.ToString());
			Assert.True(session.WaitFor(() => MultiplayerSession.Network.NetworkState == CNetworkManager.ENetworkState.InGame), session.output.ToString());
		}
	}

	[Fact]
	public void QuickMatchPairsAndLeavingEndsTheLobby()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			Assert.True(session.Second("Main_Sub_Main"), session.output.ToString());
			session.Run(ToLobby("coop"));
			session.Run("click quickMatchButton");
			Assert.True(session.WaitFor(() => MultiplayerSession.Network.LobbyHandler.IsOwner), session.output.ToString());
			List<string> bobToLobby = new List<string>(ToLobby("coop")) { "click quickMatchButton" };
			Assert.True(session.Second("\"Alice\"", bobToLobby.ToArray()), session.output.ToString());
			MultiplayerLobbyScreen lobby = MultiplayerLobbyScreen.instance;
			Assert.True(session.WaitFor(() => lobby.opponentSlot.headerLabel.text == "Bob"), session.output.ToString());

			// Co-op difficulty (one of them) reaches the other side; leaving takes both back to the menu.
			session.Run("click normal", "click brutal");
			Assert.Single(lobby.statusUI.difficultyToggles, t => t.mainToggle.value);
			Assert.True(session.Second("\"Alice\"", "click brutal"));
			Assert.True(session.WaitFor(() => lobby.otherDifficulty == 2), session.output.ToString());
			session.Run("click quitGameButton");
			Assert.True(MenuSession.Active("Multi_GameMode"));
			Assert.True(session.Second("Multi_GameMode"), session.output.ToString());

			// The one who left searches again and meets the other in a new lobby, where both choose the same difficulty again.
			session.Run("click Multi_GameMode/play", "click quickMatchButton");
			Assert.True(session.WaitFor(() => MultiplayerSession.Network.LobbyHandler.IsOwner), session.output.ToString());
			Assert.True(session.Second("\"Alice\"", "click Multi_GameMode/play", "click quickMatchButton"), session.output.ToString());
			Assert.True(session.WaitFor(() => MultiplayerSession.Network.LobbyHandler.ConnectedLobbyMembers.Count == 2 && lobby.opponentSlot.headerLabel.text == "Bob"), session.output.ToString());
			session.Run("click brutal");
			Assert.True(session.Second("\"Alice\"", "click brutal"));
			Assert.True(session.WaitFor(() => lobby.otherDifficulty == 2 && lobby.statusUI.difficultyStatusLabel.text == ""), session.output.ToString());
		}
	}

	[Fact]
	public void RankingsFromTheServerInTheLobbyAndTheHighScores()
	{
		// 99 players above the local one (account 1) and 50 below: its rank is 100, the last row of the first page of 100.
		List<string> rows = new List<string>();
		for (int i = 0; i < 149; i++)
		{
			rows.Add("{\"steamID\": \"" + (76561197960265800L + i) + "\", \"name\": \"P" + i + "\", \"rating\": " + (i < 99 ? 2000 - i : 800 - i) + "}");
		}
		rows.Add("{\"steamID\": \"76561197960265729\", \"name\": \"Me\", \"rating\": 900}");
		WithRankings("{\"versus\": [" + string.Join(",", rows) + "]}", session =>
		{
			Assert.True(session.WaitFor(() => MultiplayerRankings.instance.GetMyRankingEntry(IGame.GameType.VersusMP, 0).rank == 100), session.output.ToString());
			session.Run(ToLobby("quickMatch"));
			string lobby = session.Run("show");
			Assert.Contains("\"Rank: 100\"", lobby);
			Assert.Contains("\"P0\"", lobby);
			session.Run("click leaderboardButton");
			Assert.True(session.WaitFor(() => session.Run("show").Contains("\"Me\"")), session.output.ToString());
			Assert.Contains("\"P99\"", session.Run("click mpNextPageButton", "show"));
			Assert.Contains("\"Me\"", session.Run("click mpGoToRankButton", "show"));
		});
	}

	[Fact]
	public void AnEmptyRankingTableOpensOnItsFirstPage()
	{
		WithRankings("{\"versus\": []}", session =>
		{
			session.Run(ToLobby("quickMatch"));
			session.Run("click leaderboardButton", "wait 30");
			Assert.Equal("1", UnityEngine.Object.FindObjectOfType<CMainScoresSubScreen>().mpCurrentPageLabel.text);
		});
	}

	/// <summary>Runs the test in a game whose rankings server (the web server stand-in) serves the given rankings.json.</summary>
	private static void WithRankings(string rankings, Action<MenuSession> test)
	{
		using (WebServer server = WebServer.Start(0, Path.Combine(Path.GetTempPath(), "game-web-" + Guid.NewGuid().ToString("N"))))
		{
			File.WriteAllText(Path.Combine(server.DataDir, "rankings.json"), rankings);
			Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
			try
			{
				using (MenuSession session = new MenuSession())
				{
					test(session);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", null);
				Directory.Delete(server.DataDir, true);
			}
		}
	}

	[Fact]
	public void LockedGenesLookLockedWhenThePlagueEditorFirstShowsThem()
	{
		using (MenuSession session = new MenuSession())
		{
			session.Run(ToLobby("quickMatch"));
			session.Run("click editPlagueBtn", "click menuGene1Item/mainTgl");
			LobbyPlagueEditorGeneItem[] tiles = UnityEngine.Object.FindObjectsOfType<LobbyPlagueEditorGeneItem>().Where(t => t.gene != null).ToArray();
			Assert.Contains(tiles, t => t.state == LobbyPlagueEditorGeneItem.EState.DISABLED);
			Assert.All(tiles, t => Assert.Equal(t.state == LobbyPlagueEditorGeneItem.EState.DISABLED, t.bgSpr.spriteName.EndsWith("_Disabled")));
		}
	}

	[Fact]
	public void AnInviteAcceptedFromAGameLeavesLaterInvitesComing()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			session.StartClassicGame();
			List<string> bobInvites = new List<string>(ToLobby("quickMatch")) { "click inviteFriendButton" };
			Assert.True(session.Second("\"Alice\"", bobInvites.ToArray()), session.output.ToString());
			Assert.True(session.Second("Multi", "click Alice/button"), session.output.ToString());
			Assert.True(session.WaitFor(() => CUIManager.instance.IsActiveOverlay("Standard_Confirm_Overlay"), 30), session.output.ToString());
			Assert.Contains("\"Versus invite\"", session.Run("show"));
			// Yes, then Yes to leaving the game: the player is in the other's lobby.
			session.Run("click Standard_Confirm_Overlay/buttonB");
			Assert.Contains("\"Leave this game?\"", session.Run("show"));
			session.Run("click Standard_Confirm_Overlay/buttonA");
			Assert.True(session.WaitFor(() => MultiplayerSession.Network.LobbyHandler.ConnectedLobbyMembers.Count == 2, 30), session.output.ToString());

			// The other leaves and invites again: the invite is shown.
			Assert.True(session.Second("[quitGameButton]"), session.output.ToString());
			Assert.True(session.Second("Multi_GameMode", "click quitGameButton"), session.output.ToString());
			Assert.True(session.Second("\"Alice\"", "click Multi_GameMode/play", "click inviteFriendButton"), session.output.ToString());
			Assert.True(session.Second("Multi", "click Alice/button"), session.output.ToString());
			Assert.True(session.WaitFor(() => CUIManager.instance.IsActiveOverlay("Standard_Confirm_Overlay"), 30), session.output.ToString());
			Assert.Contains("\"Versus invite\"", session.Run("show"));
		}
	}
}
