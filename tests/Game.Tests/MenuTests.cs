/*
 * Boots the game to the main menu and drives its buttons, reading state through Active, CUIManager
 * and EngineHost. The assembly attribute turns off xUnit's parallel runs across the whole test
 * assembly, because each session resets the same engine and shares the console and environment
 * variables. Resources is also used by MenuSession to find the game's resource folder on every
 * boot and restart.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The boot to the main menu and the menu's navigation, driven as the player drives them.</summary>
public class MenuTests : MenuSession
{
	/// <summary>
	/// Climbs from the test binaries' folder towards the root until a folder holds src/Resources,
	/// then returns that path. With no such folder above, Parent ends at null and the next check
	/// throws.
	/// </summary>
	public static string Resources()
	{
		DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
		{
			dir = dir.Parent;
		}
		return Path.Combine(dir.FullName, "src", "Resources");
	}

	[Fact]
	public void BootReachesTheMainMenu()
	{
		// The boot logs no exception (the log goes to the console).
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		// The boot log goes to the console, so Restart runs while the console is captured; finally
		// restores it even if the boot throws.
		try
		{
			Restart();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal("MainMenuScreen", CUIManager.instance.GetCurrentScreen().name);
		Assert.True(Active("Main_Sub_Main"));
		// Program.Run writes into the session's output, so the printed screen is checked there.
		Program.Run("show", output);
		Assert.Contains("CMainMenuScreen MainMenuScreen", output.ToString());
		Assert.Contains("[buttonSinglePlayer]", output.ToString());
		// The promotions show one at a time; prev and next go round them.
		Assert.True(Active("promoRotation/promoCureDLC"));
		// Prev from the first promotion wraps round to the soundtrack one, and next comes back to
		// it.
		Program.Run("click promoRotation/prev", output);
		Assert.True(Active("promoRotation/promoSoundtrack"));
		Assert.False(Active("promoRotation/promoCureDLC"));
		Program.Run("click promoRotation/next", output);
		Assert.True(Active("promoRotation/promoCureDLC"));
	}

	[Fact]
	public void MenuButtonsOpenTheirSubscreensAndGoBackReturns()
	{
		// Each row holds the button clicked, the sub screen it opens, and that sub screen's back
		// button, which for the leaderboard is named back.
		foreach (string[] step in new[]
		{
			new[] { "Main_Sub_Main/buttonSinglePlayer", "Main_Sub_NewGame", "buttonBack" },
			new[] { "Main_Sub_Main/buttonMultiPlayer", "Main_Sub_Multi", "buttonBack" },
			new[] { "Main_Sub_Main/buttonOptions", "Main_Sub_Options", "buttonBack" },
			new[] { "Main_Sub_Main/buttonLeaderboard", "Main_Sub_Stats_Select", "back" },
			new[] { "MainMenuScreen/buttonHelp", "Main_Sub_Help", "buttonBack" },
			new[] { "MainMenuScreen/buttonAbout", "Main_Sub_About", "buttonBack" },
		})
		{
			Program.Run("click " + step[0], output);
			Assert.True(Active(step[1]), step[0] + " opens " + step[1]);
			Assert.False(Active("Main_Sub_Main"));
			// The back button is addressed under the opened sub screen, for example
			// Main_Sub_Options/buttonBack.
			Program.Run("click " + step[1] + "/" + step[2], output);
			Assert.True(Active("Main_Sub_Main"), "back from " + step[1]);
			Assert.False(Active(step[1]), step[1] + " closes");
		}
	}

	[Fact]
	public void LoadIsOfferedOnlyWithASave()
	{
		// With no save file present, the click opens nothing.
		Program.Run("click Main_Sub_Main/buttonLoad", output);
		Assert.False(Active("Menu_Sub_Load"));
		// A single meta file in Saves is enough for the load page to open on the next click.
		Directory.CreateDirectory(Path.Combine(EngineHost.DataPath, "Saves"));
		File.WriteAllText(Path.Combine(EngineHost.DataPath, "Saves", "save1.meta"), "{\"diseaseName\":\"Test\"}");
		CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Main_Sub_Main").SetActive(true);
		Program.Run("click Main_Sub_Main/buttonLoad", output);
		Assert.True(Active("Menu_Sub_Load"));
	}

	[Fact]
	public void QuitAsksFirstAndYesEndsTheProgram()
	{
		// Quit only shows the confirm overlay; QuitRequested is set by its buttonB, and the engine
		// records the request instead of ending the test process.
		Program.Run("click Main_Sub_Main/buttonQuit", output);
		Assert.True(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay"));
		Assert.False(EngineHost.QuitRequested);
		Program.Run("click Red_Confirm_Overlay/buttonB", output);
		Assert.True(EngineHost.QuitRequested);
	}
}
