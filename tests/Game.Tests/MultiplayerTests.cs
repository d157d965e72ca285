using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BravoVel.Matchmaking;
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
	[Fact]
	public void FriendsInviteAndLeave()
	{
		using (MultiplayerSession session = new MultiplayerSession())
		{
			Assert.True(session.Second("Main_Sub_Main"), session.output.ToString());
			CPlayerInfoSteam bob = MultiplayerSession.Network.GetAllFriends().Single();
			Assert.Equal("Bob", bob.name);
			Assert.True(bob.isOnline && bob.isInGame);

			SteamLobbyHandler lobbies = MultiplayerSession.Network.LobbyHandler;
			lobbies.CreateLobby(new GameParameters { friendMode = INetwork.FriendMode.Private, multiplayerGameVersion = MultiplayerSession.Network.GameNetworkVersion });
			Assert.True(session.WaitFor(() => lobbies.IsOwner), session.output.ToString());
			lobbies.InviteUserToLobby(bob.steamID);

			Assert.True(session.Second("MP_PopUp_Lobby_Invite_Title"), session.output.ToString());
			Assert.True(session.Second("MultiplayerLobby", "click Standard_Confirm_Overlay/buttonB"), session.output.ToString());
			Assert.True(session.WaitFor(() => lobbies.ConnectedLobbyMembers.Contains(bob.steamID) && MultiplayerSession.Network.GetPlayerInfo(bob.steamID.ToString()) != null), session.output.ToString());

			// The host connects the game session through the network's RPC view: both sides hear of it.
			Assert.True(MultiplayerSession.Network.IsServer);
			MultiplayerSession.Network.ConnectGameSession();
			Assert.True(session.Second("SESSION CONNECTED: " + bob.steamID), session.output.ToString());
			Assert.True(session.WaitFor(() => MultiplayerSession.Network.NetworkState == CNetworkManager.ENetworkState.InGame), session.output.ToString());

			// The second player's process ends: it is gone from the lobby.
			session.EndSecond();
			Assert.True(session.WaitFor(() => !lobbies.ConnectedLobbyMembers.Contains(bob.steamID)), session.output.ToString());
		}
	}
}
