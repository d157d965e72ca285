using System;
using System.Diagnostics;
using Xunit;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// A run of the game as the player drives it, the base of the tests that boot the game: its own data
/// folder (deleted at the end), typed commands with their printed output, a restart that keeps the
/// data folder, and the classic game started from the menu and played on.
/// </summary>
public class MenuSession : IDisposable
{
	public readonly StringWriter output = new StringWriter();

	public MenuSession()
	{
		EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		ResetEngine();
		// The screen is the machine's: each run starts on the same one.
		Screen.SetResolution(1920, 1080, true);
		Program.Boot(typeof(Main).Assembly, MenuTests.Resources());
	}

	/// <summary>Quits (leaving any game) and starts the game again on the same data folder.</summary>
	public void Restart()
	{
		CGameManager.ClearGame();
		string path = EngineHost.DataPath;
		ResetEngine();
		EngineHost.DataPath = path;
		Program.Boot(typeof(Main).Assembly, MenuTests.Resources());
	}

	/// <summary>
	/// The engine starts again as a new program's would; so does the game's static pool of map vehicles, whose
	/// objects went with the engine's (reused, they failed, and their vehicles arrived at once).
	/// </summary>
	private static void ResetEngine()
	{
		EngineHost.Reset();
		((System.Collections.IDictionary)typeof(VehicleObject).GetField("recycledVehicles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
	}

	/// <summary>Runs typed commands, one a line, and returns what they printed.</summary>
	public string Run(params string[] lines)
	{
		StringWriter printed = new StringWriter();
		foreach (string line in lines)
		{
			Program.Run(line, printed);
		}
		output.Write(printed.ToString());
		return printed.ToString();
	}

	/// <summary>
	/// Runs frames until the condition holds, for up to the given seconds of real time: a web request
	/// is answered in its own time, not in a number of frames.
	/// </summary>
	public bool WaitFor(Func<bool> condition, double seconds = 10)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!condition() && watch.Elapsed.TotalSeconds < seconds)
		{
			EngineHost.Frame();
			Thread.Sleep(5);
		}
		return condition();
	}

	public static bool Active(string name)
	{
		GameObject go = EngineHost.FindObject(name);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>Closes the expansion's notice that the first start of a version shows.</summary>
	public void CloseNotice()
	{
		if (CUIManager.instance.IsActiveOverlay("CureDLC_Confirm_Overlay"))
		{
			Run("click CureDLC_Confirm_Overlay/buttonA");
		}
	}

	/// <summary>
	/// From the main menu to the classic game's setup screen for the difficulty, as the player clicks
	/// through it: the cure expansion's notice, the first setup's unlock notice, the disease type
	/// (unlocked in code if it is not yet, as finishing the previous types would) and its notices.
	/// </summary>
	public void OpenClassicSetup(Disease.EDiseaseType type = Disease.EDiseaseType.BACTERIA)
	{
		if (!CGameManager.localPlayerInfo.GetDiseaseUnlocked(type))
		{
			CGameManager.localPlayerInfo.SetDiseaseUnlocked(type);
		}
		int index = Array.IndexOf(CGameManager.ActiveDiseases, type) + 1;
		Run("click CureDLC_Confirm_Overlay/buttonA");
		Run("click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonClassic", "click Main_Sub_NewGame/buttonStart");
		Run("click Red_Confirm_Overlay_Single/buttonA", "click " + index.ToString("D6") + ".Disease Select button - " + type, "click GameSetupScreen/nextButton");
		if (CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"))
		{
			Run("click Red_Confirm_Overlay_Single/buttonA");
		}
		Run("click GameSetupScreen/nextButton");
	}

	/// <summary>On the start country screen: its two popups closed, then the USA and its start bubble.</summary>
	public void StartInTheUsa()
	{
		Run("click StartCountryScreen/popupSubscreen/close", "click StartCountryScreen/popupSubscreen/close", "click WorldMapController/usa", "click usa/Bonus_COUNTRY_SELECT");
	}

	/// <summary>From the menu to the HUD, as the player types it: the disease type (Bacteria unless given), casual, starting in the USA.</summary>
	public Disease StartClassicGame(Disease.EDiseaseType type = Disease.EDiseaseType.BACTERIA)
	{
		OpenClassicSetup(type);
		Run("click DifficultySelection/casual", "click GameSetupScreen/nextButton");
		StartInTheUsa();
		Assert.True(CUIManager.instance.GetCurrentScreen().name == "HUDScreen", output.ToString());
		Disease disease = CGameManager.localPlayerInfo.disease;
		Assert.Equal(type, disease.diseaseType);
		return disease;
	}

	/// <summary>Runs the game a second at a time until the condition holds, closing the popups the world shows (on the HUD of either side).</summary>
	public bool PlayUntil(Func<bool> condition, int seconds)
	{
		for (int i = 0; i < seconds && !condition(); i++)
		{
			foreach (string hud in new[] { "HUDScreen", "HUDScreen_Cure", "HUDScreenMP" })
			{
				if (Active(hud + "/popupSubscreen"))
				{
					Run("click " + hud + "/popupSubscreen/close");
				}
			}
			Run("wait 30");
		}
		return condition();
	}

	/// <summary>Runs the game, as PlayUntil does, until the day is reached, for up to the given seconds.</summary>
	public bool PlayUntil(int day, int seconds = 80)
	{
		return PlayUntil(() => World.instance.DiseaseTurn >= day, seconds);
	}

	/// <summary>
	/// A single-player game started through code, as TestNetwork's QuickStart does: the disease
	/// "Test" from the USA on casual, then the frames given (a day is about 30 frames).
	/// </summary>
	public static IGame StartGame(IGame.GameType gameType, Disease.EDiseaseType diseaseType, int frames)
	{
		CGameManager.InitialiseGame(gameType);
		IGame game = CGameManager.game;
		game.CreateGame(null, diseaseType);
		game.Difficulty = 0;
		game.ChooseDisease("Test", diseaseType);
		game.ChooseGenes(new Gene[0]);
		game.ChooseCountry("usa", false);
		EngineHost.Frames(frames);
		return game;
	}

	public virtual void Dispose()
	{
		CGameManager.ClearGame();
		Steamworks.SteamInput.StandInDisconnect();
		EngineHost.Reset();
		Directory.Delete(EngineHost.DataPath, true);
	}
}
