// Part of the engine stand-in: the host API through which the player and tests drive the engine.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		private static string s_resourcesPath;
		private static string s_dataPath;

		// Folder that Resources.Load reads from (the engine's Resources folder).
		public static string ResourcesPath
		{
			get
			{
				if (s_resourcesPath == null) s_resourcesPath = DefaultResourcesPath();
				return s_resourcesPath;
			}
			set { s_resourcesPath = value; }
		}

		// Application.persistentDataPath: where PlayerPrefs and the program's saves go.
		public static string DataPath
		{
			get
			{
				if (s_dataPath == null) s_dataPath = DefaultDataPath();
				return s_dataPath;
			}
			set
			{
				s_dataPath = value;
				PlayerPrefs.Reload();
			}
		}

		public static bool QuitRequested { get; internal set; }

		// Builds a scene: components added while build runs are filled and woken after it.
		public static void LoadScene(Action build)
		{
			Lifecycle.LoadScene(build);
		}

		// The scene leaves the component's field empty: the scene batch does not fill it.
		public static void LeaveEmpty(Component component, string field)
		{
			Lifecycle.LeaveEmpty(component, field);
		}

		// One frame: Start, FixedUpdate, Update, coroutines and invokes, LateUpdate, end of frame,
		// pending destroys; then Time advances and the keys pressed for this frame are released.
		public static void Frame()
		{
			Time.s_frameCount++;
			Input.BeginFrame();
			Lifecycle.StartPass();
			Lifecycle.UpdatePass("FixedUpdate");
			Lifecycle.UpdatePass("Update");
			Scheduler.RunCoroutines();
			Scheduler.RunInvokes();
			Lifecycle.UpdatePass("LateUpdate");
			Scheduler.RunEndOfFrame();
			Lifecycle.ProcessDestroys();
			Web.CompleteFinished();
			Time.Advance();
			Input.EndFrame();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		// The key is down during the next frame (GetKeyDown and GetKey), up the frame after.
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		// The mouse cursor is at this screen position (pixels, origin bottom-left) from now on.
		public static void MoveMouse(Vector2 position)
		{
			Input.MoveMouse(position);
		}

		// Root objects, active or not.
		public static IEnumerable<GameObject> Roots
		{
			get { return Lifecycle.Roots(); }
		}

		// A path "A/B/C" from a root, or a name; prefers objects active in the hierarchy. "NAME#N" is the
		// Nth of the active objects of that name or path, in the order the player's show lists them.
		public static GameObject FindObject(string nameOrPath)
		{
			if (string.IsNullOrEmpty(nameOrPath)) return null;
			int hash = nameOrPath.LastIndexOf('#'), nth = 0;
			if (hash > 0 && int.TryParse(nameOrPath.Substring(hash + 1), out nth)) nameOrPath = nameOrPath.Substring(0, hash);
			string path = nameOrPath.Contains("/") && !nameOrPath.StartsWith("/") ? "/" + nameOrPath : nameOrPath;
			List<GameObject> found = Lifecycle.FindAll(path);
			if (found.Count == 0 && path != nameOrPath) found = Lifecycle.FindAll(nameOrPath);
			if (nth != 0)
			{
				found = found.FindAll(go => go.activeInHierarchy);
				return nth > 0 && nth <= found.Count ? found[nth - 1] : null;
			}
			foreach (GameObject go in found)
				if (go.activeInHierarchy) return go;
			return found.Count > 0 ? found[0] : null;
		}

		// For tests: destroys every object at once and resets Time, Input, Random, PlayerPrefs and QuitRequested.
		public static void Reset()
		{
			Lifecycle.DestroyAll();
			Scheduler.Clear();
			Web.Clear();
			Time.Reset();
			Input.Reset();
			Random.ResetState();
			PlayerPrefs.Reload();
			QuitRequested = false;
		}

		private static string DefaultDataPath()
		{
			string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (!string.IsNullOrEmpty(env)) return env;
			string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			return Path.Combine(home, ".local", "share", Application.productName);
		}

		private static string DefaultResourcesPath()
		{
			string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
			if (!string.IsNullOrEmpty(env)) return env;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string candidate = Path.Combine(d.FullName, "src", "Resources");
					if (Directory.Exists(candidate)) return candidate;
				}
			}
			return Path.Combine(AppContext.BaseDirectory, "Resources");
		}
	}
}
