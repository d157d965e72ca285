using System;
using System.IO;
using Xunit;

/// <summary>
/// The server's promo popup on the main menu, which the game fetches from the stand-in server at its start.
/// </summary>
public class PopupTests : IDisposable
{
	private readonly WebServer server = WebServer.Start(0, Path.Combine(Path.GetTempPath(), "game-web-" + Guid.NewGuid().ToString("N")));
	private MenuSession game;

	public PopupTests()
	{
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
		game = new MenuSession();
	}

	public void Dispose()
	{
		game.Dispose();
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", null);
		server.Dispose();
		Directory.Delete(server.DataDir, true);
	}

	private static bool Shown
	{
		get { return CUIManager.instance.IsActiveOverlay("Red_Confirm_Image_Overlay"); }
	}

	[Fact]
	public void ThePopupShowsOnceWithItsImage()
	{
		Assert.True(game.WaitFor(() => Shown));
		Assert.Contains("\"New scenario pack\"", game.Run("show"));
		CConfirmImageOverlay overlay = (CConfirmImageOverlay)CUIManager.instance.redConfirmImageOverlay;
		Assert.True(game.WaitFor(() => overlay.messageCustomImage.mainTexture != null));
		Assert.Equal(96, overlay.messageCustomImage.mainTexture.width);

		game.Restart();
		Assert.False(game.WaitFor(() => Shown, 1));

		// Another popup (another id) shows at the next start.
		File.WriteAllText(Path.Combine(server.DataDir, "popup.json"), server.PopupJson().Replace("promo1", "promo2"));
		game.Restart();
		Assert.True(game.WaitFor(() => Shown));
	}
}
