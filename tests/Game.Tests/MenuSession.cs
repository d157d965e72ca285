using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// A run of the game as the player drives it, for the option, help and support tests: its own data
/// folder, typed commands with their printed output, and a restart that keeps the data folder.
/// </summary>
public class MenuSession : IDisposable
{
	public readonly StringWriter output = new StringWriter();

	public MenuSession()
	{
		EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset();
		// The screen is the machine's: each run starts on the same one.
		Screen.SetResolution(1920, 1080, true);
		Program.Boot(typeof(Main).Assembly, MenuTests.Resources());
	}

	/// <summary>Quits and starts the game again on the same data folder.</summary>
	public void Restart()
	{
		EngineHost.Reset();
		Program.Boot(typeof(Main).Assembly, MenuTests.Resources());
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

	public virtual void Dispose()
	{
		Steamworks.SteamInput.StandInDisconnect();
		EngineHost.Reset();
		Directory.Delete(EngineHost.DataPath, true);
	}
}
