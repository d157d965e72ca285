using System;
using System.IO;
using System.Net.Http;
using Xunit;

/// <summary>
/// The server's promo popup on the main menu. Nothing in the game fetches its text
/// (CGameManager.dynamicPopupText); the test takes it from the stand-in server, as that fetch would.
/// </summary>
public class PopupTests : IDisposable
{
	private readonly WebServer server = WebServer.Start(0, Path.Combine(Path.GetTempPath(), "game-web-" + Guid.NewGuid().ToString("N")));
	private MenuSession game;

	public PopupTests()
	{
		Environment.SetEnvironmentVariable("GAME_WEB_HOSTS", server.HostsSetting);
		using (HttpClient client = new HttpClient())
		{
			CGameManager.dynamicPopupText = client.GetStringAsync("http://127.0.0.1:" + server.Port + "/popup.json").Result;
		}
		game = new MenuSession();
	}

	public void Dispose()
	{
		CGameManager.dynamicPopupText = string.Empty;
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
		Assert.True(Shown);
		Assert.Contains("\"New scenario pack\"", game.Run("show"));
		CConfirmImageOverlay overlay = (CConfirmImageOverlay)CUIManager.instance.redConfirmImageOverlay;
		Assert.True(game.WaitFor(() => overlay.messageCustomImage.mainTexture != null));
		Assert.Equal(96, overlay.messageCustomImage.mainTexture.width);

		game.Restart();
		Assert.False(Shown);

		// Another popup (another id) shows at the next start.
		CGameManager.dynamicPopupText = CGameManager.dynamicPopupText.Replace("promo1", "promo2");
		game.Restart();
		Assert.True(Shown);
	}
}
