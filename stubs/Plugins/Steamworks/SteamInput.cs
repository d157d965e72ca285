// Stand-in for the Steamworks SDK input (controller) interface: no controller is connected unless a host connects one through the StandIn* hooks.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	/// <summary>
	/// Action sets and actions are known by name: Get*Handle(name) gives each name its own handle. A host
	/// can connect one controller (StandInConnect) and press, hold or move its actions by name; all
	/// actions of a connected controller are active. No physical buttons are bound, so there are no origins.
	/// </summary>
	public static partial class SteamInput
	{
		private const ulong StandInControllerHandle = 1;

		private static readonly List<string> s_actionSetNames = new List<string>();
		private static readonly List<string> s_digitalNames = new List<string>();
		private static readonly List<string> s_analogNames = new List<string>();

		private static bool s_connected;
		private static ulong s_activeActionSet;
		private static readonly Dictionary<string, bool> s_held = new Dictionary<string, bool>();
		private static readonly Dictionary<string, int> s_pendingPresses = new Dictionary<string, int>();
		private static readonly Dictionary<string, int> s_pressStart = new Dictionary<string, int>();
		private static readonly Dictionary<string, int> s_pressFrames = new Dictionary<string, int>();
		private static readonly Dictionary<string, Vector2> s_analog = new Dictionary<string, Vector2>();

		public static bool Init(bool bExplicitlyCallRunFrame)
		{
			return true;
		}

		public static bool Shutdown()
		{
			return true;
		}

		private static ulong HandleOf(List<string> names, string name)
		{
			int index = names.IndexOf(name);
			if (index < 0)
			{
				names.Add(name);
				index = names.Count - 1;
			}
			return (ulong)index + 1;
		}

		private static string NameOf(List<string> names, ulong handle)
		{
			return handle >= 1 && handle <= (ulong)names.Count ? names[(int)handle - 1] : null;
		}

		public static InputActionSetHandle_t GetActionSetHandle(string pszActionSetName)
		{
			return new InputActionSetHandle_t { m_InputActionSetHandle = HandleOf(s_actionSetNames, pszActionSetName) };
		}

		public static InputDigitalActionHandle_t GetDigitalActionHandle(string pszActionName)
		{
			return new InputDigitalActionHandle_t { m_InputDigitalActionHandle = HandleOf(s_digitalNames, pszActionName) };
		}

		public static InputAnalogActionHandle_t GetAnalogActionHandle(string pszActionName)
		{
			return new InputAnalogActionHandle_t { m_InputAnalogActionHandle = HandleOf(s_analogNames, pszActionName) };
		}

		/// <summary>Fills handlesOut with the connected controllers and returns their number (0 or 1).</summary>
		public static int GetConnectedControllers(InputHandle_t[] handlesOut)
		{
			if (!s_connected || handlesOut == null || handlesOut.Length == 0)
			{
				return 0;
			}
			handlesOut[0] = new InputHandle_t { m_InputHandle = StandInControllerHandle };
			return 1;
		}

		public static void ActivateActionSet(InputHandle_t inputHandle, InputActionSetHandle_t actionSetHandle)
		{
			if (IsConnected(inputHandle))
			{
				s_activeActionSet = actionSetHandle.m_InputActionSetHandle;
			}
		}

		private static bool IsConnected(InputHandle_t inputHandle)
		{
			return s_connected && inputHandle.m_InputHandle == StandInControllerHandle;
		}

		public static InputDigitalActionData_t GetDigitalActionData(InputHandle_t inputHandle, InputDigitalActionHandle_t digitalActionHandle)
		{
			string name = NameOf(s_digitalNames, digitalActionHandle.m_InputDigitalActionHandle);
			if (!IsConnected(inputHandle) || name == null)
			{
				return new InputDigitalActionData_t();
			}
			return new InputDigitalActionData_t { bActive = 1, bState = (byte)(IsDown(name) ? 1 : 0) };
		}

		public static InputAnalogActionData_t GetAnalogActionData(InputHandle_t inputHandle, InputAnalogActionHandle_t analogActionHandle)
		{
			string name = NameOf(s_analogNames, analogActionHandle.m_InputAnalogActionHandle);
			if (!IsConnected(inputHandle) || name == null)
			{
				return new InputAnalogActionData_t();
			}
			Vector2 value;
			s_analog.TryGetValue(name, out value);
			return new InputAnalogActionData_t { bActive = 1, x = value.x, y = value.y };
		}

		public static int GetDigitalActionOrigins(InputHandle_t inputHandle, InputActionSetHandle_t actionSetHandle, InputDigitalActionHandle_t digitalActionHandle, EInputActionOrigin[] originsOut)
		{
			return 0;
		}

		public static int GetAnalogActionOrigins(InputHandle_t inputHandle, InputActionSetHandle_t actionSetHandle, InputAnalogActionHandle_t analogActionHandle, EInputActionOrigin[] originsOut)
		{
			return 0;
		}

		/// <summary>
		/// A press starts on the first frame the action is read after StandInPress and lasts its number of
		/// frames; it is down while held (StandInHold) too.
		/// </summary>
		private static bool IsDown(string name)
		{
			bool held;
			if (s_held.TryGetValue(name, out held) && held)
			{
				return true;
			}
			int frame = Time.frameCount;
			int frames;
			if (s_pendingPresses.TryGetValue(name, out frames))
			{
				s_pendingPresses.Remove(name);
				s_pressStart[name] = frame;
				s_pressFrames[name] = frames;
			}
			int start;
			return s_pressStart.TryGetValue(name, out start) && frame >= start && frame < start + s_pressFrames[name];
		}

		// Hooks for a host (the player or a test) standing in for a physical controller.

		public static bool StandInConnected
		{
			get { return s_connected; }
		}

		/// <summary>Name of the action set the game activated last, or null.</summary>
		public static string StandInActiveActionSet
		{
			get { return NameOf(s_actionSetNames, s_activeActionSet); }
		}

		public static void StandInConnect()
		{
			s_connected = true;
		}

		/// <summary>Unplugs the controller and lets go of everything.</summary>
		public static void StandInDisconnect()
		{
			s_connected = false;
			s_held.Clear();
			s_pendingPresses.Clear();
			s_pressStart.Clear();
			s_pressFrames.Clear();
			s_analog.Clear();
		}

		/// <summary>
		/// Presses the digital action for the given number of frames, then releases it. The controller's
		/// configuration binds a select action to the left mouse button too, which clicks where the game
		/// has put the cursor (through ProMouse).
		/// </summary>
		public static void StandInPress(string actionName, int frames = 1)
		{
			s_pendingPresses[actionName] = frames < 1 ? 1 : frames;
			if (actionName.EndsWith("_select"))
			{
				EngineHost.PressKey(KeyCode.Mouse0);
			}
		}

		/// <summary>Holds the digital action down (true) until released (false).</summary>
		public static void StandInHold(string actionName, bool down)
		{
			s_held[actionName] = down;
		}

		/// <summary>Sets the analog action (stick, pad) to x, y until set again.</summary>
		public static void StandInSetAnalog(string actionName, float x, float y)
		{
			s_analog[actionName] = new Vector2(x, y);
		}
	}
}
