/*
 * Each test starts a local web server on a free port (port 0) with its own temporary data folder.
 * It points the game at that server through GAME_WEB_HOSTS, starts a menu session and opens the
 * report form from About. The tests fill the form by typing and clicking, then check whether the
 * send button is enabled and which reports the server received.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The bug report form: sent to the support address (the stand-in server) only as the form allows.</summary>
public class ReportTests : IDisposable
{
	private readonly WebServer server = WebServer.Start(0, Path.Combine(Path.GetTempPath(), "game-web-" + Guid.NewGuid().ToString("N")));
	private readonly MenuSession game;

	public ReportTests()
	{
		// The variable is set before the session is constructed, so it is already in place when
		// the game starts.
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
		game = new MenuSession();
		game.CloseNotice();
		game.Run("click buttonAbout", "click Main_Sub_About/buttonReport");
	}

	public void Dispose()
	{
		// Teardown runs in reverse order of setup: the session first, then the variable, the
		// server and finally its data folder.
		game.Dispose();
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", null);
		server.Dispose();
		Directory.Delete(server.DataDir, true);
	}

	private static UIButton Send
	{
		// The subscreen is looked up again on every read rather than cached, so the button
		// reflects the form as it is now.
		get { return ((CMainReportSubScreen)CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Menu_Sub_ReportBug")).reportButtonSend; }
	}

	[Fact]
	public void AFilledReportReachesTheServerAndTheScreenSaysSo()
	{
		Assert.True(MenuSession.Active("Menu_Sub_ReportBug"));
		game.Run("type inputFrom me@example.com", "type inputBody The map froze", "click reportCatagoryList/toggleButton", "click reportCatagoryList/containerTable/00", "click reportButtonSend");
		Assert.True(game.WaitFor(() => CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay")));
		Assert.Contains("Report sent", game.Run("show"));
		// Exactly one report must arrive; a second send would fail this check.
		Assert.Single(server.Reports());
		Assert.Equal("me@example.com", server.Reports()[0]["email"]);
		Assert.Equal("Crash or freeze", server.Reports()[0]["cat"]);
		Assert.StartsWith("The map froze", server.Reports()[0]["desc"]);
		// The cooldown holds the button back from sending the same report again.
		Assert.False(Send.isEnabled);
	}

	[Fact]
	public void AReportWithoutDescriptionOrWithABadAddressCannotBeSent()
	{
		// The body is left empty, so the send button stays disabled.
		game.Run("type inputFrom me@example.com", "click reportCatagoryList/toggleButton", "click reportCatagoryList/containerTable/01");
		Assert.False(Send.isEnabled);
		game.Run("type inputBody The map froze", "type inputFrom Me@Example");
		Assert.False(Send.isEnabled);
		game.Run("click reportButtonSend");
		// The condition is never true, so this only lets half a second pass before the server is
		// checked.
		game.WaitFor(() => false, 0.5);
		Assert.Empty(server.Reports());
		game.Run("type inputFrom me@example.com");
		Assert.True(Send.isEnabled);
	}

	[Fact]
	public void AReportCanBeSentAgainAfterTheCooldownWhenTheFormWasLeftMeanwhile()
	{
		game.Run("type inputFrom me@example.com", "type inputBody The map froze", "click reportCatagoryList/toggleButton", "click reportCatagoryList/containerTable/00", "click reportButtonSend");
		Assert.True(game.WaitFor(() => CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay")));
		// Escape closes the confirmation, and Back and Report reopen the form. The wait of 950
		// lets the cooldown run out.
		game.Run("key Escape", "click Menu_Sub_ReportBug/buttonBack", "click Main_Sub_About/buttonReport", "wait 950");
		game.Run("type inputFrom me2@example.com", "type inputBody The map froze again", "click reportCatagoryList/toggleButton", "click reportCatagoryList/containerTable/01");
		Assert.True(Send.isEnabled);
	}
}
