// The engine player's stand-in: creates a program's boot component ("Main"), runs frames and takes typed
// commands from standard input, one a line (see README). No game logic.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>Frames run after the boot and after each click, type or key.</summary>
	public const int BootFrames = 300, StepFrames = 30;

	public static int Main(string[] args)
	{
		string program = args.Length > 0 ? args[0] : "game";
		string assembly = program == "creator" ? "ScenarioCreator" : "Game";
		Assembly code;
		try
		{
			code = Assembly.Load(assembly);
		}
		catch (FileNotFoundException)
		{
			Console.WriteLine(assembly + " is not built");
			return 1;
		}
		if (program == "creator")
		{
			// The creator keeps its settings and scenarios in a folder of its own.
			EngineHost.DataPath = Path.Combine(EngineHost.DataPath, "ScenarioCreator");
		}
		Boot(code, FindResources());
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Run(line.Trim(), Console.Out);
		}
		Console.WriteLine("quit");
		return 0;
	}

	/// <summary>Loads the boot scene: one object holding the program's boot component.</summary>
	public static void Boot(Assembly program, string resources)
	{
		EngineHost.ResourcesPath = resources;
		Type boot = program.GetType("Main", true);
		EngineHost.LoadScene(() => new GameObject("Main").AddComponent(boot));
		Frames(BootFrames);
	}

	/// <summary>The Resources folder of the sources (both programs read the game's data), found from the working or the program's folder.</summary>
	static string FindResources()
	{
		string sub = Path.Combine("src", "Resources");
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, sub);
				if (Directory.Exists(path))
				{
					return path;
				}
			}
		}
		return Path.Combine(Directory.GetCurrentDirectory(), sub);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !EngineHost.QuitRequested; i++)
		{
			EngineHost.Frame();
		}
	}

	/// <summary>Runs one typed command.</summary>
	public static void Run(string line, TextWriter output)
	{
		string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0)
		{
			return;
		}
		if (parts[0] == "click" && parts.Length > 2)
		{
			// A click names one object, whose name may hold spaces.
			parts = new[] { parts[0], parts[1] + " " + parts[2] };
		}
		switch (parts[0])
		{
		case "type" when parts.Length > 1 && parts[1] == "keyboard" && Steamworks.SteamUtils.StandInGamepadTextInput != null:
			// The platform's on-screen keyboard, open for the game's text box.
			Steamworks.SteamUtils.StandInSubmitGamepadText(parts.Length > 2 ? parts[2] : "");
			Frames(StepFrames);
			break;
		case "click":
		case "type":
			GameObject target = parts.Length > 1 ? EngineHost.FindObject(parts[1]) : null;
			if (target == null || !target.activeInHierarchy)
			{
				output.WriteLine((parts.Length > 1 ? parts[1] : "?") + (target == null ? " not found" : " is hidden"));
				return;
			}
			if (parts[0] == "click")
			{
				target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				UIInput input = target.GetComponents<UIInput>().FirstOrDefault();
				UIProgressBar slider = target.GetComponents<UIProgressBar>().FirstOrDefault();
				float number;
				try
				{
					if (input != null)
					{
						input.value = parts.Length > 2 ? parts[2] : "";
						input.Submit();
					}
					else if (slider != null && parts.Length > 2 && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
					{
						// A slider takes a value from 0 to 1, as a drag to that point would set it.
						slider.value = number;
					}
					else
					{
						output.WriteLine(parts[1] + (slider != null ? " takes a value from 0 to 1" : " is no input field or slider"));
						return;
					}
				}
				catch (Exception e)
				{
					// The engine logs a script's exception and runs on, as it does for a click.
					Debug.LogException(e);
				}
			}
			Frames(StepFrames);
			break;
		case "key":
			KeyCode key;
			if (parts.Length < 2 || !Enum.TryParse(parts[1], true, out key))
			{
				output.WriteLine("unknown key");
				return;
			}
			EngineHost.PressKey(key);
			Frames(StepFrames);
			break;
		case "pad":
			// A controller action (a name of the controller configuration, e.g. menu_down) is pressed
			// for one frame. The first one plugs the controller in, a frame before its press.
			if (parts.Length < 2)
			{
				output.WriteLine("pad ACTION");
				return;
			}
			if (!Steamworks.SteamInput.StandInConnected)
			{
				Steamworks.SteamInput.StandInConnect();
				Frames(1);
			}
			Steamworks.SteamInput.StandInPress(parts[1]);
			Frames(StepFrames);
			break;
		case "file":
			// The path the next file window (open or save) picks, as the user would choose it there.
			UniFileBrowser.StandInNextPath = line.Length > 5 ? line.Substring(5).Trim() : null;
			break;
		case "wait":
			int n;
			Frames(parts.Length > 1 && int.TryParse(parts[1], out n) ? n : 1);
			break;
		case "show":
			foreach (GameObject root in EngineHost.Roots)
			{
				Show(root.transform, 0, output);
			}
			if (Steamworks.SteamUtils.StandInGamepadTextInput != null)
			{
				output.WriteLine("keyboard \"" + Steamworks.SteamUtils.StandInGamepadTextInput + "\"");
			}
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			output.WriteLine("commands: click NAME-OR-PATH, type NAME-OR-PATH TEXT, key KEYCODE, pad ACTION, file PATH, wait N, show, quit");
			break;
		}
	}

	static readonly string[] ViewBases = { "IGameScreen", "IGameSubScreen", "CGameOverlay", "CGameScreen" };

	/// <summary>Prints the active screens, subscreens and overlays with their visible labels and buttons.</summary>
	static void Show(Transform t, int depth, TextWriter output)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		Component view = t.GetComponents<Component>().FirstOrDefault(c => IsView(c.GetType()));
		if (view != null)
		{
			output.WriteLine(new string(' ', depth * 2) + view.GetType().Name + " " + t.name);
			depth++;
		}
		Component[] components = t.GetComponents<Component>();
		UILabel label = components.OfType<UILabel>().FirstOrDefault();
		if (label != null && !string.IsNullOrEmpty(label.text))
		{
			output.WriteLine(new string(' ', depth * 2) + "\"" + label.text + "\"");
		}
		if (components.Any(c => c is UIButton || c is UIToggle || c is UIImageButton))
		{
			// The button under the (controller's) cursor is marked.
			output.WriteLine(new string(' ', depth * 2) + "[" + t.name + "]" + (t.gameObject == UICamera.hoveredObject ? " <" : ""));
		}
		foreach (Transform child in t)
		{
			Show(child, depth, output);
		}
	}

	static bool IsView(Type type)
	{
		for (Type b = type.BaseType; b != null; b = b.BaseType)
		{
			if (ViewBases.Contains(b.Name))
			{
				return true;
			}
		}
		return false;
	}
}
