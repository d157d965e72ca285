// Part of the engine stand-in: Input, fed by the host (keys and mouse buttons pressed for one frame, the mouse's position); no axes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		private static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_released = new HashSet<KeyCode>();
		private static string s_inputString = "";
		private static Vector3 s_mousePosition;

		/// <summary>
		/// Keys stay in s_down for a single frame only, so GetKey answers the same as GetKeyDown;
		/// Unity's GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		public static bool anyKey { get { return s_down.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }
		public static string inputString { get { return s_inputString; } }

		// Mouse buttons are the keys Mouse0 (left), Mouse1 (right)...
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool GetButton(string buttonName) { return false; }
		public static bool GetButtonDown(string buttonName) { return false; }
		public static bool GetButtonUp(string buttonName) { return false; }
		public static int touchCount { get { return 0; } }

		private static KeyCode KeyFromName(string name)
		{
			if (string.IsNullOrEmpty(name)) return KeyCode.None;
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1)
			{
				char ch = n[0];
				if (ch >= 'a' && ch <= 'z') return (KeyCode)(int)ch;
				if (ch >= '0' && ch <= '9') return (KeyCode)(int)ch;
			}
			switch (n)
			{
				case "space": return KeyCode.Space;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "escape": return KeyCode.Escape;
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
				case "delete": return KeyCode.Delete;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
			}
			KeyCode k;
			if (Enum.TryParse(name.Replace(" ", ""), true, out k)) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void Press(KeyCode key) { s_pending.Add(key); }

		internal static void MoveMouse(Vector2 position) { s_mousePosition = position; }

		internal static void BeginFrame()
		{
			s_up.Clear();
			s_up.UnionWith(s_released);
			s_released.Clear();
			s_down.Clear();
			s_down.UnionWith(s_pending);
			s_pending.Clear();
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Each key gives its code as a character, so letter keys always give lowercase letters
			// even with a Shift key down, unlike Unity. The order also follows the HashSet, not
			// the order of the presses.
			foreach (KeyCode k in s_down)
			{
				int v = (int)k;
				if (k == KeyCode.Return || k == KeyCode.KeypadEnter) sb.Append('\n');
				else if (k == KeyCode.Backspace) sb.Append('\b');
				else if (v >= 32 && v < 127) sb.Append((char)v);
			}
			s_inputString = sb.ToString();
		}

		internal static void EndFrame()
		{
			s_released.UnionWith(s_down);
			s_down.Clear();
			s_inputString = "";
		}

		internal static void Reset()
		{
			s_pending.Clear();
			s_down.Clear();
			s_up.Clear();
			s_released.Clear();
			s_inputString = "";
			s_mousePosition = Vector3.zero;
		}
	}
}
