/*
 * Walks the help, about, credits, licences, privacy, merchandise and multiplayer how-to pages
 * through a table of clicks, checking after each which page shows and which closed. It also checks
 * that the menu's link buttons open their pages, by capturing the console, where the engine prints
 * each OpenURL.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The help, about, credits, licences, privacy and merchandise pages, and the menu's links.</summary>
public class HelpScreensTests : MenuSession
{
	[Fact]
	public void EachHelpPageOpensAndGoesBack()
	{
		// Closes the notice overlay first, since on a version's first start it sits over the menu.
		CloseNotice();
		// Command, the page it shows, the page it closes ("" for none).
		foreach (string[] step in new[]
		{
			new[] { "click buttonHelp", "Main_Sub_Help", "" },
			new[] { "click Main_Sub_Help/buttonHowToPlay", "Main_Sub_HowToPlay", "Main_Sub_Help" },
			new[] { "click Main_Sub_HowToPlay/buttonBack", "Main_Sub_Help", "Main_Sub_HowToPlay" },
			new[] { "click Main_Sub_Help/buttonBack", "Main_Sub_Main", "Main_Sub_Help" },
			new[] { "click buttonAbout", "Main_Sub_About", "" },
			new[] { "click Main_Sub_About/buttonCredits", "Menu_Sub_Credits", "Main_Sub_About" },
			new[] { "click Menu_Sub_Credits/buttonBack", "Main_Sub_About", "Menu_Sub_Credits" },
			new[] { "click Main_Sub_About/buttonLisences", "Menu_Sub_Licenses", "Main_Sub_About" },
			new[] { "click Menu_Sub_Licenses/buttonBack", "Main_Sub_About", "Menu_Sub_Licenses" },
			new[] { "click Main_Sub_About/buttonPrivacy", "Menu_Sub_Privacy", "Main_Sub_About" },
			new[] { "click Menu_Sub_Privacy/buttonBack", "Main_Sub_About", "Menu_Sub_Privacy" },
			new[] { "click Main_Sub_About/buttonBack", "Main_Sub_Main", "Main_Sub_About" },
			new[] { "click buttonMerchandise", "Menu_Sub_Merchandise", "" },
			new[] { "click Menu_Sub_Merchandise/back", "Main_Sub_Main", "Menu_Sub_Merchandise" },
			new[] { "click Main_Sub_Main/buttonMultiPlayer", "Main_Sub_Multi", "Main_Sub_Main" },
			new[] { "click Main_Sub_Multi/buttonPlayOnline", "Multi_GameMode", "Main_Sub_Multi" },
			new[] { "click Multi_GameMode/howToPlay", "Multi_GameMode/next", "" },
			new[] { "click Multi_GameMode/next", "Main_Sub_HowToPlay_MP", "Multi_GameMode" },
			new[] { "click Main_Sub_HowToPlay_MP/buttonBack", "Multi_GameMode", "Main_Sub_HowToPlay_MP" },
		})
		{
			// Each step starts from the page the previous one left open, so a row cannot be moved
			// without changing the rows after it.
			Run(step[0]);
			Assert.True(Active(step[1]), step[0] + " shows " + step[1]);
			// An empty third column skips the closed check. That applies to Help, About and
			// Merchandise, opened from the main screen's own buttons, and to the how-to-play step,
			// which only checks that its next button appears.
			Assert.True(step[2].Length == 0 || !Active(step[2]), step[0] + " closes " + step[2]);
		}
		// Reached from the About sub screen; the version label must carry the version text.
		Assert.Contains("Version 1.0.0", ((CMainAboutSubScreen)CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Main_Sub_About")).labelVersion.text);
	}

	[Fact]
	public void LinkButtonsOpenTheirPages()
	{
		CloseNotice();
		// The console is swapped and restored in finally, so a failing click cannot leave later
		// tests writing into this StringWriter.
		TextWriter console = Console.Out;
		StringWriter opened = new StringWriter();
		Console.SetOut(opened);
		try
		{
			// The COVID info and Discord buttons bring up confirm overlays, which are answered
			// with buttonB before the next click.
			Run("click buttonSoundtrack", "click buttonCovidInfo", "click Cure_Confirm_Overlay/buttonB", "click buttonDiscord", "click Red_Confirm_Overlay/buttonB",
				"click buttonMerchandise", "click Menu_Sub_Merchandise/merchandise");
		}
		finally
		{
			Console.SetOut(console);
		}
		// Each expected line is the engine's OpenURL print followed by the address of the page.
		Assert.Contains("OpenURL: steam://store/315960", opened.ToString());
		Assert.Contains("OpenURL: http://game.example/cureinfo", opened.ToString());
		Assert.Contains("OpenURL: http://links.example/discord", opened.ToString());
		Assert.Contains("OpenURL: http://shop.merch-store.example/merchandise", opened.ToString());
	}
}
