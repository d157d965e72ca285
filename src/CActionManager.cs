using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named input actions bound to keys. Each action has a primary and an alternate key (the two maps
/// mActions1 and mActions2), which the player can rebind on the options screen; the bindings are
/// kept in PlayerPrefs. Each frame the manager looks at the keys of every action and tells that
/// action's listeners whether the key went down, is held or came up. Only one listener gets each
/// event: the one with the highest priority whose owner is active in the hierarchy (ties go to the
/// latest added). So an overlay that listens with a high priority takes a key from the screen
/// under it, and a hidden screen never hears it.
/// </summary>
public class CActionManager : MonoBehaviour
{
	/// <summary>
	/// How the key of an action moved this frame. Callers know the three events under many names;
	/// every name below is one of Pressed, Held or Released.
	/// </summary>
	public enum ActionType
	{
		/// <summary>The key went down this frame.</summary>
		PRESSED = 0,
		/// <summary>The key is still down, after the frame it went down in.</summary>
		HELD = 1,
		/// <summary>The key came up this frame.</summary>
		RELEASED = 2,

		PRESS = PRESSED,
		Press = PRESSED,
		Pressed = PRESSED,
		ePRESSED = PRESSED,
		EPressed = PRESSED,
		Down = PRESSED,
		DOWN = PRESSED,
		eDown = PRESSED,
		BUTTON_DOWN = PRESSED,
		START = PRESSED,
		Enter = PRESSED,
		ETabLT = PRESSED,
		INPUT_ACTION = PRESSED,
		SUBMIT_ACTION = PRESSED,
		NAV_SELECT = PRESSED,
		BACK = PRESSED,
		Action_UIExit = PRESSED,
		ATInsight = PRESSED,
		kActionType_Escape = PRESSED,

		UP = RELEASED,
		RELEASE = RELEASED
	}

	/// <summary>
	/// Where an action is used. Two actions may share a key unless one of them is General or both
	/// are used in the same place.
	/// </summary>
	public enum Context
	{
		EGeneral,
		EFrontEnd,
		EInGame
	}

	/// <summary>
	/// Priorities with a meaning of their own, for AddListener.
	/// </summary>
	public static class HandlerType
	{
		/// <summary>
		/// A full screen that ends the key's journey: above the screens' own listeners (0 and 1),
		/// below the overlays shown over it (9 and 10).
		/// </summary>
		public const int TERMINAL = 5;
	}

	public static CActionManager instance;

	/// <summary>
	/// Action names, in the order the options screen lists them. The lists below have one entry
	/// per action, at the same index.
	/// </summary>
	public List<string> mAction = new List<string>();
	public List<Context> mActionContext = new List<Context>();
	public List<KeyCode> mActions1 = new List<KeyCode>();
	public List<KeyCode> mActions2 = new List<KeyCode>();

	/// <summary>
	/// Whether the options screen shows the action and counts its keys as taken. The controller
	/// actions and the editor's actions are not shown.
	/// </summary>
	private readonly List<bool> mActionActive = new List<bool>();

	private readonly Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();
	private int listenerCount;

	private const string PREF_PRIMARY = "Action1_";
	private const string PREF_ALTERNATE = "Action2_";

	/// <summary>
	/// The default actions: name, context, primary key, alternate key, shown on the options screen.
	/// Actions that the options screen skips (SC_INPUT_* and hidden ones) come last, so the rows
	/// it builds keep the same index as the actions.
	/// </summary>
	private static readonly DefaultAction[] defaultActions = new DefaultAction[]
	{
		new DefaultAction("INPUT_EXIT", Context.EGeneral, KeyCode.Escape, KeyCode.None, true),
		new DefaultAction("INPUT_CONTINUE", Context.EGeneral, KeyCode.Return, KeyCode.KeypadEnter, true),
		new DefaultAction("INPUT_GOBACK", Context.EGeneral, KeyCode.Backspace, KeyCode.None, true),
		new DefaultAction("INPUT_UP", Context.EFrontEnd, KeyCode.UpArrow, KeyCode.W, true),
		new DefaultAction("INPUT_DOWN", Context.EFrontEnd, KeyCode.DownArrow, KeyCode.S, true),
		new DefaultAction("INPUT_SPEED1", Context.EInGame, KeyCode.Alpha1, KeyCode.Keypad1, true),
		new DefaultAction("INPUT_SPEED2", Context.EInGame, KeyCode.Alpha2, KeyCode.Keypad2, true),
		new DefaultAction("INPUT_SPEED3", Context.EInGame, KeyCode.Alpha3, KeyCode.Keypad3, true),
		new DefaultAction("INPUT_ABILITY1", Context.EInGame, KeyCode.Z, KeyCode.None, true),
		new DefaultAction("INPUT_ABILITY2", Context.EInGame, KeyCode.X, KeyCode.None, true),
		new DefaultAction("INPUT_ABILITY3", Context.EInGame, KeyCode.C, KeyCode.None, true),
		new DefaultAction("INPUT_APE_TOGGLE", Context.EInGame, KeyCode.T, KeyCode.None, true),
		new DefaultAction("INPUT_MINIMAP_SWITCH", Context.EInGame, KeyCode.Tab, KeyCode.None, true),
		// Controller actions: not shown on the options screen (nor counted there as taking a key),
		// so they keep these keys.
		new DefaultAction("SC_INPUT_TAB_LEFT", Context.EGeneral, KeyCode.PageUp, KeyCode.None, false),
		new DefaultAction("SC_INPUT_TAB_RIGHT", Context.EGeneral, KeyCode.PageDown, KeyCode.None, false),
		new DefaultAction("SC_INPUT_EVENTS_UP", Context.EInGame, KeyCode.Home, KeyCode.None, false),
		new DefaultAction("SC_INPUT_EVENTS_DOWN", Context.EInGame, KeyCode.End, KeyCode.None, false),
		// On a keyboard the ability keys pick an ability and the chat overlay takes typing, so
		// these controller actions have no key.
		new DefaultAction("SC_INPUT_AA_UP", Context.EInGame, KeyCode.None, KeyCode.None, false),
		new DefaultAction("SC_INPUT_AA_DOWN", Context.EInGame, KeyCode.None, KeyCode.None, false),
		new DefaultAction("SC_INPUT_CHAT_MESSAGE", Context.EInGame, KeyCode.None, KeyCode.None, false),
		// The scenario editor's actions; the game's options screen does not show them.
		new DefaultAction("Back", Context.EGeneral, KeyCode.Escape, KeyCode.None, false),
		new DefaultAction("Enter", Context.EGeneral, KeyCode.Return, KeyCode.KeypadEnter, false),
	};

	/// <summary>
	/// Display names of keys whose KeyCode name reads badly.
	/// </summary>
	private static readonly Dictionary<string, string> keyNames = new Dictionary<string, string>
	{
		{ "None", "" },
		{ "Return", "Enter" },
		{ "KeypadEnter", "Num Enter" },
		{ "Escape", "Esc" },
		{ "UpArrow", "Up" },
		{ "DownArrow", "Down" },
		{ "LeftArrow", "Left" },
		{ "RightArrow", "Right" },
		{ "PageUp", "Page Up" },
		{ "PageDown", "Page Down" },
		{ "LeftShift", "Left Shift" },
		{ "RightShift", "Right Shift" },
		{ "LeftControl", "Left Ctrl" },
		{ "RightControl", "Right Ctrl" },
		{ "LeftAlt", "Left Alt" },
		{ "RightAlt", "Right Alt" },
		{ "KeypadPlus", "Num +" },
		{ "KeypadMinus", "Num -" },
		{ "KeypadMultiply", "Num *" },
		{ "KeypadDivide", "Num /" },
		{ "KeypadPeriod", "Num ." },
		{ "Minus", "-" },
		{ "Equals", "=" },
		{ "Comma", "," },
		{ "Period", "." },
		{ "Slash", "/" },
		{ "Backslash", "\\" },
		{ "Semicolon", ";" },
		{ "Quote", "'" },
		{ "LeftBracket", "[" },
		{ "RightBracket", "]" },
		{ "BackQuote", "`" },
	};

	private void Awake()
	{
		instance = this;
		LoadActions();
	}

	/// <summary>
	/// Sends each action's key events to its listeners. The chat overlay disables the manager
	/// while the player types, which stops this.
	/// </summary>
	private void Update()
	{
		for (int n = 0; n < mAction.Count; n++)
		{
			KeyCode key1 = mActions1[n];
			KeyCode key2 = mActions2[n];
			if (key1 == KeyCode.None && key2 == KeyCode.None)
			{
				continue;
			}

			if (GetKeyDown(key1) || GetKeyDown(key2))
			{
				Dispatch(mAction[n], ActionType.PRESSED);
			}
			else if (GetKey(key1) || GetKey(key2))
			{
				Dispatch(mAction[n], ActionType.HELD);
			}

			if (GetKeyUp(key1) || GetKeyUp(key2))
			{
				Dispatch(mAction[n], ActionType.RELEASED);
			}
		}
	}

	#region Listeners

	/// <summary>
	/// Listens to an action. The handler hears presses, holds and releases, while the owner is
	/// active in the hierarchy and no other active listener has a higher priority. The listener
	/// goes when RemoveListener is called or the owner is destroyed. Adding the same handler for
	/// the same owner again only changes its priority.
	/// </summary>
	public void AddListener(string action, Action<ActionType> handler, GameObject owner, int priority = 0)
	{
		if (handler == null)
		{
			return;
		}
		AddListener(action, handler, handler, owner, priority);
	}

	/// <summary>
	/// Listens to an action with a handler that takes no event: it runs when the key goes down.
	/// The priority is a long so that, for a method with both forms, the call picks the
	/// ActionType form.
	/// </summary>
	public void AddListener(string action, Action handler, GameObject owner, long priority = 0)
	{
		if (handler == null)
		{
			return;
		}
		AddListener(action, handler, (ActionType type) =>
		{
			if (type == ActionType.PRESSED)
			{
				handler();
			}
		}, owner, (int)priority);
	}

	public void RemoveListener(string action, Action<ActionType> handler, GameObject owner)
	{
		RemoveListener(action, (Delegate)handler, owner);
	}

	public void RemoveListener(string action, Action handler, GameObject owner)
	{
		RemoveListener(action, (Delegate)handler, owner);
	}

	private void AddListener(string action, Delegate handler, Action<ActionType> call, GameObject owner, int priority)
	{
		List<Listener> list;
		if (!listeners.TryGetValue(action, out list))
		{
			list = new List<Listener>();
			listeners[action] = list;
		}

		Listener listener = list.Find(l => l.Matches(handler, owner));
		if (listener == null)
		{
			listener = new Listener();
			listener.handler = handler;
			listener.call = call;
			listener.owner = owner;
			listener.hasOwner = owner != null;
			list.Add(listener);
		}
		listener.priority = priority;
		listener.order = ++listenerCount;
	}

	private void RemoveListener(string action, Delegate handler, GameObject owner)
	{
		List<Listener> list;
		if (handler != null && listeners.TryGetValue(action, out list))
		{
			list.RemoveAll(l => l.Matches(handler, owner));
		}
	}

	/// <summary>
	/// Gives the event to the active listener with the highest priority; among equals the latest
	/// added wins. Listeners whose owner was destroyed are dropped.
	/// </summary>
	private void Dispatch(string action, ActionType type)
	{
		List<Listener> list;
		if (!listeners.TryGetValue(action, out list))
		{
			return;
		}

		list.RemoveAll(l => l.hasOwner && l.owner == null);
		Listener best = null;
		for (int i = 0; i < list.Count; i++)
		{
			Listener listener = list[i];
			if (listener.hasOwner && !listener.owner.activeInHierarchy)
			{
				continue;
			}
			if (best == null || listener.priority > best.priority || (listener.priority == best.priority && listener.order > best.order))
			{
				best = listener;
			}
		}

		if (best != null)
		{
			best.call(type);
		}
	}

	#endregion

	#region Bindings

	/// <summary>
	/// The key bound to an action: the alternate key if alternate is true, else the primary one.
	/// KeyCode.None for an unknown action.
	/// </summary>
	public KeyCode ActionGetKey(string action, bool alternate)
	{
		int n = mAction.IndexOf(action);
		if (n < 0)
		{
			return KeyCode.None;
		}
		return alternate ? mActions2[n] : mActions1[n];
	}

	/// <summary>
	/// Binds a key to an action, as its primary or its alternate key, and stores it.
	/// </summary>
	public void ActionReplace(string action, KeyCode keyCode, bool isPrimary)
	{
		int n = mAction.IndexOf(action);
		if (n < 0)
		{
			Debug.LogWarning("CActionManager: no action named " + action);
			return;
		}

		if (isPrimary)
		{
			mActions1[n] = keyCode;
			PlayerPrefs.SetInt(PREF_PRIMARY + action, (int)keyCode);
		}
		else
		{
			mActions2[n] = keyCode;
			PlayerPrefs.SetInt(PREF_ALTERNATE + action, (int)keyCode);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Puts every action back on its default keys and forgets the stored bindings.
	/// </summary>
	public void ResetToDefaultActions()
	{
		for (int n = 0; n < defaultActions.Length; n++)
		{
			DefaultAction action = defaultActions[n];
			mActions1[n] = action.primary;
			mActions2[n] = action.alternate;
			PlayerPrefs.DeleteKey(PREF_PRIMARY + action.name);
			PlayerPrefs.DeleteKey(PREF_ALTERNATE + action.name);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A copy of the primary keys, one per action. The options screen writes its pending changes
	/// into the list it gets, so it must not be the map itself.
	/// </summary>
	public List<KeyCode> ActionMap1KeyCodes()
	{
		return new List<KeyCode>(mActions1);
	}

	/// <summary>
	/// A copy of the alternate keys, one per action.
	/// </summary>
	public List<KeyCode> ActionMap2KeyCodes()
	{
		return new List<KeyCode>(mActions2);
	}

	/// <summary>
	/// Whether the options screen shows action n.
	/// </summary>
	public bool IsActionActive(int n)
	{
		return n >= 0 && n < mActionActive.Count && mActionActive[n];
	}

	/// <summary>
	/// The localisation key of action n's name, "FE_Options_Controls_" + the action name.
	/// </summary>
	public string GetLoc(int n)
	{
		return "FE_Options_Controls_" + mAction[n];
	}

	/// <summary>
	/// A short name for a key, as shown in tooltips and on buttons: "1" for Alpha1, "Num 1" for
	/// Keypad1, "Esc" for Escape, and an empty string for no key.
	/// </summary>
	public static string FriendlyName(KeyCode key)
	{
		string name = key.ToString();
		string friendly;
		if (keyNames.TryGetValue(name, out friendly))
		{
			return friendly;
		}
		if (name.StartsWith("Alpha") && name.Length == 6)
		{
			return name.Substring(5);
		}
		if (name.StartsWith("Keypad") && name.Length == 7)
		{
			return "Num " + name.Substring(6);
		}
		return name;
	}

	/// <summary>
	/// Fills the lists from the defaults, then applies the bindings stored in PlayerPrefs.
	/// </summary>
	private void LoadActions()
	{
		mAction.Clear();
		mActionContext.Clear();
		mActions1.Clear();
		mActions2.Clear();
		mActionActive.Clear();

		for (int n = 0; n < defaultActions.Length; n++)
		{
			DefaultAction action = defaultActions[n];
			mAction.Add(action.name);
			mActionContext.Add(action.context);
			mActions1.Add((KeyCode)PlayerPrefs.GetInt(PREF_PRIMARY + action.name, (int)action.primary));
			mActions2.Add((KeyCode)PlayerPrefs.GetInt(PREF_ALTERNATE + action.name, (int)action.alternate));
			mActionActive.Add(action.shown);
		}
	}

	private static bool GetKeyDown(KeyCode key)
	{
		return key != KeyCode.None && Input.GetKeyDown(key);
	}

	private static bool GetKey(KeyCode key)
	{
		return key != KeyCode.None && Input.GetKey(key);
	}

	private static bool GetKeyUp(KeyCode key)
	{
		return key != KeyCode.None && Input.GetKeyUp(key);
	}

	#endregion

	private class Listener
	{
		/// <summary>The handler as the caller gave it, so RemoveListener can find it.</summary>
		public Delegate handler;
		public Action<ActionType> call;
		public GameObject owner;
		/// <summary>False for a listener added with no owner: it is always active.</summary>
		public bool hasOwner;
		public int priority;
		public int order;

		public bool Matches(Delegate other, GameObject otherOwner)
		{
			return handler.Equals(other) && owner == otherOwner;
		}
	}

	private class DefaultAction
	{
		public readonly string name;
		public readonly Context context;
		public readonly KeyCode primary;
		public readonly KeyCode alternate;
		public readonly bool shown;

		public DefaultAction(string name, Context context, KeyCode primary, KeyCode alternate, bool shown)
		{
			this.name = name;
			this.context = context;
			this.primary = primary;
			this.alternate = alternate;
			this.shown = shown;
		}
	}
}
