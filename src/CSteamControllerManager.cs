/*
 * Reads Steam Input controller actions for the current action set and turns them into a mouse-like
 * cursor, anchor-based UI navigation, scrolling, button glyph names and gamepad text entry.
 * Initialize must run first: it resolves every action-set and action handle by enum name, then
 * UpdateCrossSetActions picks the per-set action ids and camera, and UpdateActionSet later
 * switches sets as screens open. Each frame, Update gathers direction presses, then
 * UpdateControllerCursor moves a reference position by cursor deltas or snaps it to
 * CControllerCursorAnchor targets, smooths it, and writes it to the OS cursor through ProMouse.
 * Controller connection, digital and analog reads, and anchor validity are cached per frame
 * number, so repeated queries in one frame reach Steam or recompute only once.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

using Object = UnityEngine.Object;

public class CSteamControllerManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake with no check, so the last instance to wake is the one reached through
	/// this field.
	/// </summary>
	public static CSteamControllerManager instance;

	public Camera uiCamera;
	/// <summary>
	/// bubbleCamera projects anchors that carry a bonusObject and is the current camera in the
	/// MainGame set; uiCamera projects other anchors and places the fake cursor.
	/// </summary>
	public Camera bubbleCamera;

	/// <summary>
	/// Shown instead of the hardware cursor while controller cursor motion, navigation smoothing or
	/// a bubble pan is active; UpdateFakeCursor sizes and positions it.
	/// </summary>
	public UITexture fakeCursor;

	/// <summary>
	/// UpdateActionSet compares only the runtime type of each listed screen, and the first matching
	/// entry wins.
	/// </summary>
	[Header("Action Sets")]
	public ActionSetScreenAssignment[] actionSetScreenAssignments;
	/// <summary>
	/// Applied in Initialize and whenever UpdateActionSet finds no assignment for a screen.
	/// </summary>
	public ESteamControllerActionSet defaultActionSet;

	/// <summary>
	/// Largest angle in degrees between a pressed direction and a candidate anchor for the fallback
	/// search; 45 gives a 90-degree cone centred on the press.
	/// </summary>
	[Header("UI Navigation")]
	[Range(0f, 90f)]
	public float	navDirScanAngle			= 45f;
	/// <summary>
	/// SmoothDamp time for gliding between navigated anchors; at zero applyNavSmoothing is false
	/// and the cursor jumps straight to the target.
	/// </summary>
	[Range(0f, 0.1f)]
	public float	navSmoothing			= 0f;
	/// <summary>
	/// With the default 2, an invalid standard anchor is cleared from the second search on
	/// (searchNearestCount at least 1), so if no valid candidate exists the cursor ends up with no
	/// anchor.
	/// </summary>
	public int		navNewScreenAutoSnapFrames = 2;
	/// <summary>
	/// A held direction starts repeating once held longer than navHoldDelay seconds, then steps
	/// each time navSkipTimer passes navHoldSkipTime.
	/// </summary>
	public float	navHoldDelay			= 0.45f;
	public float	navHoldSkipTime			= 0.08f;

	/// <summary>
	/// Both multipliers scale the raw values in GetScrollAction before the swipe is divided by 1080
	/// and the joystick by 64.5.
	/// </summary>
	[Header("Scrolling")]
	[Range(0.4f, 2.5f)]
	public float	swipeScrollSensitivity	= 1f;
	[Range(0.4f, 2.5f)]
	public float	joystickScrollSensitivity = 1f;
	/// <summary>
	/// When false, the vertical axis is always used and the averaging buffer is neither filled nor
	/// read.
	/// </summary>
	public bool		allowHorizontalScroll = true;

	/// <summary>
	/// A single frame's cursor delta of at least this length triggers a bubble jump; it is compared
	/// squared against the summed swipe and joystick delta.
	/// </summary>
	[Header("Bubble Snapping")]
	public float	bsMoveThreshold			= 23.15f;
	/// <summary>
	/// Number of recent cursor deltas averaged for a jump direction; it also caps the scroll buffer
	/// that decides horizontal or vertical scrolling.
	/// </summary>
	public int		bsSamplesForDirAvg		= 9;
	/// <summary>
	/// Largest angle in degrees between the averaged movement and a bubble anchor for that anchor
	/// to be a jump target.
	/// </summary>
	[Range(0f, 45f)]
	public float	bsDirScanAngle			= 26.6f;
	/// <summary>
	/// SmoothDamp time used while panning toward a bubble anchor, in place of navSmoothing.
	/// </summary>
	[Range(0f, 0.1f)]
	public float	bsSmoothing				= 0.0232f;
	/// <summary>
	/// Breakout distance scaled by Screen.height/1080: 22 becomes 44 pixels on a 2160-pixel-tall
	/// screen, and a moving anchor is dropped once the target is within that distance of the
	/// smoothed cursor while swiping continues.
	/// </summary>
	[Range(0f, 150f)]
	public int		bsBreakoutPixels		= 22;
	/// <summary>
	/// During a pan, a frame delta shorter than this clears lockToBubble, which lets arrival and
	/// breakout checks run.
	/// </summary>
	[Range(0.01f, 5f)]
	public float	bsHoldThreshold			= 0.296f;

	/// <summary>
	/// GetCursorAction rescales the joystick vector to curve(deflection) times this sensitivity, so
	/// the curve shapes speed against deflection.
	/// </summary>
	[Header("Joystick Cursor")]
	public float	joystickCursorSensitivity = 18.7f;
	public AnimationCurve joystickCursorCurve;

	[Header("Debug")]
	[Tooltip("Show currrent action set and state of all inputs being read from the controller.")]
	public bool	debugInput;
	/// <summary>
	/// Draws OnGUI text fields whose parsed values overwrite the bubble tuning fields and joystick
	/// sensitivity on every GUI pass.
	/// </summary>
	public bool debugTuning;
	[Tooltip("Simulate the controller cursor using keys Y G H J.")]
	public bool debugCursorWithKeys;
	[Tooltip("Simulate controller Up Down Left Right actions using keys F C V B.")]
	public bool debugUDLRWithKeys;
	[Tooltip("Shows a debug overlay in the build containing text input logs.")]
	public bool debugTextInput;
	/// <summary>
	/// Appends each fake-cursor visibility change to a log drawn by OnGUI.
	/// </summary>
	public bool debugFakeCursor;

	/// <summary>
	/// Filled by GetConnectedControllers; only the first entry becomes the active controller.
	/// </summary>
	private Steamworks.InputHandle_t[] controllerHandles = new Steamworks.InputHandle_t[16];
	/// <summary>
	/// The handle dictionaries are filled once in Initialize by passing each enum member's name to
	/// Steam Input, so the enum names must match the configured action names.
	/// </summary>
	private Dictionary<ESteamControllerActionSet, Steamworks.InputActionSetHandle_t> actionSetHandles =
		new Dictionary<ESteamControllerActionSet, Steamworks.InputActionSetHandle_t>();
	private Dictionary<ESteamControllerDigitalAction, Steamworks.InputDigitalActionHandle_t> digitalActionHandles =
		new Dictionary<ESteamControllerDigitalAction, Steamworks.InputDigitalActionHandle_t>();
	private Dictionary<ESteamControllerAnalogAction, Steamworks.InputAnalogActionHandle_t> analogActionHandles =
		new Dictionary<ESteamControllerAnalogAction, Steamworks.InputAnalogActionHandle_t>();

	/// <summary>
	/// Per-frame caches keyed by action and cleared on the first query of a new frame;
	/// digitalActionDataPrevious holds the prior query frame's digital results for press and
	/// release detection.
	/// </summary>
	private Dictionary<ESteamControllerDigitalAction, Steamworks.InputDigitalActionData_t> digitalActionData =
		new Dictionary<ESteamControllerDigitalAction, Steamworks.InputDigitalActionData_t>();
	private Dictionary<ESteamControllerDigitalAction, Steamworks.InputDigitalActionData_t> digitalActionDataPrevious =
		new Dictionary<ESteamControllerDigitalAction, Steamworks.InputDigitalActionData_t>();
	private Dictionary<ESteamControllerAnalogAction, Steamworks.InputAnalogActionData_t> analogActionData =
		new Dictionary<ESteamControllerAnalogAction, Steamworks.InputAnalogActionData_t>();

	/// <summary>
	/// Pool of candidate anchors for bubble jumps and UI navigation; this class only reads it,
	/// filtering each candidate through CursorAnchorValid.
	/// </summary>
	[System.NonSerialized]
	public HashSet<CControllerCursorAnchor> cursorAnchors = new HashSet<CControllerCursorAnchor>();

	public ESteamControllerActionSet currentActionSet {get; set;}

	/// <summary>
	/// Action ids for the current set, chosen by UpdateCrossSetActions; a none id makes its query
	/// return false with a zero state, which is how MainGame has no scrolling.
	/// </summary>
	private ESteamControllerAnalogAction currentSwipeCursorAction;
	private ESteamControllerAnalogAction currentJoystickCursorAction;
	private ESteamControllerAnalogAction currentSwipeScrollAction;
	private ESteamControllerAnalogAction currentJoystickScrollAction;
	private ESteamControllerDigitalAction currentUpAction;
	private ESteamControllerDigitalAction currentDownAction;
	private ESteamControllerDigitalAction currentLeftAction;
	private ESteamControllerDigitalAction currentRightAction;
	public ESteamControllerDigitalAction currentSelectAction {get; set;}
	private Camera currentCamera;

	/// <summary>
	/// Holds the registration created in Initialize; TextInputDismissed runs when the gamepad
	/// keyboard closes.
	/// </summary>
	private Steamworks.Callback<Steamworks.GamepadTextInputDismissed_t> gamepadTextInputDismissedCallback;

	private bool initialized;
	/// <summary>
	/// Set by CheckConnectedControllers to the first connected controller; every read and glyph
	/// query uses it.
	/// </summary>
	private Steamworks.InputHandle_t activeControllerHandle;
	/// <summary>
	/// Time of the latest digital read that returned true; controllerActive compares it with
	/// mouseTimeStamp.
	/// </summary>
	private float controllerButtonTimeStamp;
	/// <summary>
	/// Frame numbers of the last digital and analog cache resets; -1 forces a reset on the first
	/// query.
	/// </summary>
	private int lastDigitalActionCall				= -1;
	private int lastAnalogActionCall				= -1;
	/// <summary>
	/// Recent combined scroll inputs, capped at bsSamplesForDirAvg, used only to choose the
	/// dominant scroll axis.
	/// </summary>
	private Queue<Vector2> scrollBuffer = new Queue<Vector2>();
	/// <summary>
	/// Reused buffer that the origin queries in GetGlyphNames write into.
	/// </summary>
	private Steamworks.EInputActionOrigin[] actionOrigins = new Steamworks.EInputActionOrigin[8];
	/// <summary>
	/// Origins mapped to an empty string yield no glyph; an origin missing from the table makes the
	/// indexer in GetGlyphNames throw KeyNotFoundException.
	/// </summary>
	public Dictionary<Steamworks.EInputActionOrigin, string> actionOriginGlyphLookup =
		new Dictionary<Steamworks.EInputActionOrigin, string>
		{
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_None,							""},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_A,				"button_a"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_B,				"button_b"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_X,				"button_x"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_Y,				"button_y"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftBumper,	"shoulder_l"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightBumper,	"shoulder_r"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftGrip,		"grip_l"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightGrip,		"grip_r"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_Start,			"button_start"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_Back,			"button_select"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftPad_Touch,	"pad_l_touch"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftPad_Swipe,	"pad_l_swipe"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftPad_Click,	"pad_l_click"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftPad_DPadNorth, "pad_l_dpad_n"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftPad_DPadSouth, "pad_l_dpad_s"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftPad_DPadWest, "pad_l_dpad_w"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftPad_DPadEast, "pad_l_dpad_e"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightPad_Touch,	"pad_r_touch"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightPad_Swipe,	"pad_r_swipe"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightPad_Click,	"pad_r_click"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightPad_DPadNorth, "pad_r_dpad_n"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightPad_DPadSouth, "pad_r_dpad_s"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightPad_DPadWest, "pad_r_dpad_w"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightPad_DPadEast, "pad_r_dpad_e"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftTrigger_Pull, "trigger_l_pull"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftTrigger_Click,"trigger_l_click"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightTrigger_Pull, "trigger_r_pull"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_RightTrigger_Click, "trigger_r_click"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftStick_Move, "stick_move"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftStick_Click, "stick_click"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftStick_DPadNorth, "stick_dpad_n"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftStick_DPadSouth, "stick_dpad_s"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftStick_DPadWest, "stick_dpad_w"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_LeftStick_DPadEast, "stick_dpad_e"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_Gyro_Move, "gyro"},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_Gyro_Pitch, ""},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_Gyro_Yaw, ""},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_SteamController_Gyro_Roll, ""},
			{ Steamworks.EInputActionOrigin.k_EInputActionOrigin_Count, ""}};

	/// <summary>
	/// lastControllerCheck limits polling to once per frame; firstControllerDetected makes
	/// SetScreenMaxResolution run only on the first detection.
	/// </summary>
	private int lastControllerCheck = -1;
	private bool controllerDetected;
	private bool firstControllerDetected;

	private string textInputDebugString="-- Text Input Debug --\n\n";
	/// <summary>
	/// Callback and limit stored by OpenTextInput and consumed by TextInputDismissed.
	/// </summary>
	private System.Action<string> textInputCallback;
	private uint textInputCharacterLimit;

	/// <summary>
	/// Rebuilt each Update: combinedNavDirection counts presses that began this frame,
	/// combinedNavHoldDirection counts held directions; opposite directions cancel to 0 on an axis.
	/// </summary>
	private Vector2 combinedNavDirection = Vector2.zero;
	private Vector2 combinedNavHoldDirection = Vector2.zero;

	/// <summary>
	/// Set by LockAndHideCursor; while true, Update skips all cursor movement and fake-cursor
	/// updates.
	/// </summary>
	private bool controllerCursorLocked;

	/// <summary>
	/// Static, so it is computed once when the class is first initialized, from the screen size at
	/// that moment.
	/// </summary>
	private static Vector3 screenCenter = new Vector3(Screen.width/2f, Screen.height/2f, 0);
	/// <summary>
	/// Target cursor position in screen pixels; smoothedRefMousePosition follows it and is what
	/// reaches the OS cursor and the fake cursor.
	/// </summary>
	private Vector3 refMousePosition = screenCenter;
	private Vector3 smoothedRefMousePosition = screenCenter;
	private Vector3 smoothingVelocity = Vector3.zero;
	/// <summary>
	/// Times of the last controller cursor motion and last direction press; compared with
	/// mouseTimeStamp and with each other to decide which input mode is in charge.
	/// </summary>
	private float controllerCursorTimeStamp;
	private float controllerNavTimeStamp;

	private Vector3 previousRealMousePosition = Vector3.zero;
	private float mouseTimeStamp;

	[System.NonSerialized]
	public CControllerCursorAnchor currentCursorAnchor;
	/// <summary>
	/// Previous frame's anchor and its screen position, compared during panning to tell whether the
	/// anchor itself moved.
	/// </summary>
	private CControllerCursorAnchor lastCursorAnchor;
	private Vector3 lastAnchorPosition = screenCenter;

	/// <summary>
	/// Recent cursor deltas kept by UpdateControllerCursorBubbleNavigation for the jump direction
	/// average.
	/// </summary>
	private Queue<Vector2> controllerCursorDeltas = new Queue<Vector2>();
	/// <summary>
	/// cursorSwipePanning lasts from a bubble jump until the smoothed cursor arrives or the anchor
	/// is dropped; lockToBubble lasts until the swipe slows below bsHoldThreshold and blocks both
	/// arrival and breakout.
	/// </summary>
	private bool cursorSwipePanning;
	private bool lockToBubble;

	[System.NonSerialized]
	public CGameOverlay openOverlay;
	[System.NonSerialized]
	public UIDropdownPopupList openDropdown;

	/// <summary>
	/// navSkipTimer starts at infinity so the first repeat after the hold delay fires at once.
	/// </summary>
	private float navHoldTimer = 0f;
	private float navSkipTimer = Mathf.Infinity;

	/// <summary>
	/// Copied from ProMouse each frame; while true the OS cursor is neither moved nor read.
	/// </summary>
	private bool mouseBusy = false;
	private bool fakeCursorActive = false;
	private string fakeCursorDebugString="-- Fake Cursor Debug --\n\n";

	/// <summary>
	/// Counts nearest-anchor searches since an anchor last placed the cursor;
	/// UpdateRefMousePosition resets it.
	/// </summary>
	private int searchNearestCount;

	/// <summary>
	/// Per-frame validity cache for CursorAnchorValid, cleared when lastValidityCheck falls behind
	/// the frame count.
	/// </summary>
	private Dictionary<CControllerCursorAnchor, bool> cursorAnchorValidity = new Dictionary<CControllerCursorAnchor, bool>();
	private int lastValidityCheck = -1;

	/// <summary>
	/// Starting text of the tuning fields; while debugTuning is on, OnGUI parses these into the
	/// live fields, replacing inspector values.
	/// </summary>
	private string input1 = "2.3";
	private string input2 = "9";
	private string input3 = "26.7";
	private string input4 = "0.0232";
	private string input5 = "0.295";
	private string input6 = "60";

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// UpdateActionSet uses only the runtime type of each entry in screens, not the instance.
	/// </summary>
	[System.Serializable]
	public struct ActionSetScreenAssignment
	{
		public ESteamControllerActionSet actionSet;
		public IGameScreen[] screens;
	}

	/// <summary>
	/// Must run once before any query: until initialized is set, CheckConnectedControllers never
	/// polls and returns false, so every read returns false and UpdateControllerCursor exits early.
	/// </summary>
	public void Initialize()
	{
		Steamworks.SteamInput.Init(false);

		foreach(ESteamControllerActionSet actionSet in System.Enum.GetValues(typeof(ESteamControllerActionSet)))
		{
			actionSetHandles[actionSet] = Steamworks.SteamInput.GetActionSetHandle(actionSet.ToString());
		}
		foreach(ESteamControllerDigitalAction action in System.Enum.GetValues(typeof(ESteamControllerDigitalAction)))
		{
			// The none members are skipped because no Steam action exists for them; reads of none
			// return false before touching these dictionaries.
			if(action != ESteamControllerDigitalAction.none)
			{
				digitalActionHandles[action] = Steamworks.SteamInput.GetDigitalActionHandle(action.ToString());
			}
		}
		foreach(ESteamControllerAnalogAction action in System.Enum.GetValues(typeof(ESteamControllerAnalogAction)))
		{
			if(action != ESteamControllerAnalogAction.none)
			{
				analogActionHandles[action] = Steamworks.SteamInput.GetAnalogActionHandle(action.ToString());
			}
		}

		// Set before UpdateCrossSetActions, which reads it to choose the action ids and camera.
		currentActionSet = defaultActionSet;
		UpdateCrossSetActions();

		gamepadTextInputDismissedCallback = Steamworks.Callback<Steamworks.GamepadTextInputDismissed_t>.Create(TextInputDismissed);

		CActionManager.instance.AddListener("SC_INPUT_CHAT_MESSAGE", StartChatMessageAction, gameObject, 0);

		// Set last, so polling starts only after every handle and the callback are in place.
		initialized = true;
	}

	/// <summary>
	/// Held state; GetActionUp and GetActionDown below report only a release or a press edge.
	/// </summary>
	public bool GetAction(ESteamControllerDigitalAction action)
	{
		return GetAction(action, 0);
	}

	public bool GetActionUp(ESteamControllerDigitalAction action)
	{
		return GetAction(action, 1);
	}

	public bool GetActionDown(ESteamControllerDigitalAction action)
	{
		return GetAction(action, -1);
	}

	/// <summary>
	/// upDown 0 reads the held state, -1 a press that began and 1 a release. Edges compare with the
	/// previous frame in which any digital action was read, not simply the last rendered frame.
	/// Update reads the direction actions every frame, so those stay in step; an action first read
	/// in this frame has no previous entry and cannot report an edge.
	/// </summary>
	private bool GetAction(ESteamControllerDigitalAction action, int upDown)
	{
		if(action != ESteamControllerDigitalAction.none && CheckConnectedControllers())
		{
			if(lastDigitalActionCall != Time.frameCount)
			{
				// Copied before clearing so the prior frame's values survive for edge detection.
				digitalActionDataPrevious = new Dictionary<ESteamControllerDigitalAction, Steamworks.InputDigitalActionData_t>(digitalActionData);
				digitalActionData.Clear();
				lastDigitalActionCall = Time.frameCount;
			}

			if(!digitalActionData.TryGetValue(action, out Steamworks.InputDigitalActionData_t data))
			{
				// Steam is asked at most once per action per frame; later calls in the same frame
				// reuse the cached struct.
				data = Steamworks.SteamInput.GetDigitalActionData(activeControllerHandle, digitalActionHandles[action]);
				digitalActionData[action] = data;
			}

			// An inactive action returns false in every mode, and a held query whose state is 0
			// also falls through to false.
			if(data.bActive != 0)
			{
				if(upDown == 0 && data.bState != 0)
				{
					controllerButtonTimeStamp = Time.time;
					return true;
				}
				else
				{
					if(digitalActionDataPrevious.TryGetValue(action, out Steamworks.InputDigitalActionData_t previousData))
					{
						bool previousDataActive = previousData.bActive != 0;
						bool previousDataState = previousData.bState != 0;

						// Down needs pressed now and active-but-released before; Up needs released
						// now and active-and-pressed before. Example: previous bState 0, current
						// bState 1 gives true only to GetActionDown.
						if((upDown < 0 && data.bState != 0 && previousDataActive && !previousDataState) ||
							(upDown > 0 && data.bState == 0 && previousDataActive && previousDataState))
						{
							controllerButtonTimeStamp = Time.time;
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Cached per frame like the digital reads but with no previous frame kept; state is
	/// Vector2.zero whenever false is returned.
	/// </summary>
	public bool GetAction(ESteamControllerAnalogAction action, out Vector2 state)
	{
		if(action != ESteamControllerAnalogAction.none && CheckConnectedControllers())
		{
			if(lastAnalogActionCall != Time.frameCount)
			{
				analogActionData.Clear();
				lastAnalogActionCall = Time.frameCount;
			}

			if(!analogActionData.TryGetValue(action, out Steamworks.InputAnalogActionData_t data))
			{
				data = Steamworks.SteamInput.GetAnalogActionData(activeControllerHandle, analogActionHandles[action]);
				analogActionData[action] = data;
			}

			if(data.bActive != 0)
			{
				state.x = data.x;
				state.y = data.y;
				return true;
			}
			else
			{
				state = Vector2.zero;
				return false;
			}
		}
		else
		{
			state = Vector2.zero;
			return false;
		}
	}

	/// <summary>
	/// Swipe y is negated; the joystick vector keeps its direction but its length becomes
	/// curve(length) times sensitivity. Example: deflection (0.6, 0.8) has length 1; if the curve
	/// gives 0.5 there, the joystick adds (0.6, 0.8) × 0.5 × 18.7 ≈ (5.61, 7.48).
	/// </summary>
	public bool GetCursorAction(out Vector2 cursorDelta)
	{
		GetAction(currentSwipeCursorAction, out Vector2 swipeState);
		swipeState.y = -swipeState.y;
		cursorDelta = swipeState;

		GetAction(currentJoystickCursorAction, out Vector2 joyState);
		// Skipping a zero vector also avoids dividing by a zero joyStrength.
		if(joyState != Vector2.zero)
		{
			float joyStrength = joyState.magnitude;
			float cursorStrength = joystickCursorCurve.Evaluate(joyStrength);
			cursorDelta += joyState * (cursorStrength / joyStrength) * joystickCursorSensitivity;
		}

		return cursorDelta != Vector2.zero;
	}

	/// <summary>
	/// Chooses the axis from the average of the last bsSamplesForDirAvg combined inputs, but the
	/// returned amount uses only this frame's values. Example: an average of (3, 1) picks x, and a
	/// swipe x of 540 at sensitivity 1 gives 540 / 1080 = 0.5.
	/// </summary>
	public float GetScrollAction()
	{
		if(!CheckConnectedControllers())
		{
			return 0f;
		}

		GetAction(currentSwipeScrollAction, out Vector2 swipeState);
		swipeState.y = -swipeState.y;

		GetAction(currentJoystickScrollAction, out Vector2 joyState);

		// With horizontal scrolling off, the average stays zero and the vertical branch is always
		// taken.
		Vector2 avgCombinedState = Vector2.zero;

		if(allowHorizontalScroll)
		{
			scrollBuffer.Enqueue(swipeState + joyState);
			while(scrollBuffer.Count > bsSamplesForDirAvg)
			{
				scrollBuffer.Dequeue();
			}
			int count = scrollBuffer.Count;
			foreach(Vector2 buffered in scrollBuffer)
			{
				avgCombinedState += buffered;
			}
			avgCombinedState /= count;
		}

		if(allowHorizontalScroll && Mathf.Abs(avgCombinedState.x) > Mathf.Abs(avgCombinedState.y))
		{
			return (swipeState.x * swipeScrollSensitivity / 1080) +
					(joyState.x * joystickScrollSensitivity / 64.5f);	// approximately equal to the UnityEngine.mouseScrollDelta weight when using an optical mouse
		}
		else
		{
			return (swipeState.y * swipeScrollSensitivity / 1080) +
					(joyState.y * joystickScrollSensitivity / 64.5f);	// approximately equal to the UnityEngine.mouseScrollDelta weight when using an optical mouse
		}
	}

	/// <summary>
	/// Builds glyph names for each origin bound to the action in the current set on the active
	/// controller. Origins mapped to an empty string are skipped, so the count can be below Steam's
	/// origin count; smallerVersion appends "_small", turning "button_a" into "button_a_small".
	/// </summary>
	public int GetGlyphNames(ESteamControllerDigitalAction action, out List<string> names, bool smallerVersion = false)
	{
		names = new List<string>();
		int originCount = Steamworks.SteamInput.GetDigitalActionOrigins(activeControllerHandle, actionSetHandles[currentActionSet], digitalActionHandles[action], actionOrigins);
		for(int i = 0; i < originCount; i++)
		{
			string glyph = actionOriginGlyphLookup[actionOrigins[i]];
			if(!string.IsNullOrEmpty(glyph))
			{
				names.Add(glyph + (smallerVersion ? "_small" : ""));
			}
		}
		return names.Count;
	}

	/// <summary>
	/// Same as the digital overload, reading analog origins instead.
	/// </summary>
	public int GetGlyphNames(ESteamControllerAnalogAction action, out List<string> names, bool smallerVersion = false)
	{
		names = new List<string>();
		int originCount = Steamworks.SteamInput.GetAnalogActionOrigins(activeControllerHandle, actionSetHandles[currentActionSet], analogActionHandles[action], actionOrigins);
		for(int i = 0; i < originCount; i++)
		{
			string glyph = actionOriginGlyphLookup[actionOrigins[i]];
			if(!string.IsNullOrEmpty(glyph))
			{
				names.Add(glyph + (smallerVersion ? "_small" : ""));
			}
		}
		return names.Count;
	}

	/// <summary>
	/// Polls Steam at most once per frame and only after Initialize, otherwise returning the cached
	/// result. The current action set is reactivated on the first controller at every poll, so a
	/// set chosen by UpdateActionSet reaches Steam at the next poll.
	/// </summary>
	private bool CheckConnectedControllers()
	{
		if(lastControllerCheck != Time.frameCount && initialized)
		{
			bool previouslyConnected = controllerDetected;
			int controllerCount = Steamworks.SteamInput.GetConnectedControllers(controllerHandles);
			if(controllerCount > 0)
			{
				// The resolution change happens once per run, on the first poll that finds a
				// controller.
				if(!firstControllerDetected)
				{
					SetScreenMaxResolution();
					firstControllerDetected = true;
				}

				controllerDetected = true;
				activeControllerHandle = controllerHandles[0];
				Steamworks.SteamInput.ActivateActionSet(activeControllerHandle, actionSetHandles[currentActionSet]);
			}
			else
			{
				controllerDetected = false;
			}
			lastControllerCheck = Time.frameCount;

			// In the MainGame set, a connect or disconnect refreshes the HUD ability subscreen
			// when it is showing.
			if(isMainGameActionSet && controllerDetected != previouslyConnected)
			{
				CHUDAbilitySubScreen hudAbilitySubScreen = CHUDScreen.instance.abilitySubscreen;
				if(hudAbilitySubScreen.gameObject.activeInHierarchy)
				{
					hudAbilitySubScreen.Refresh();
				}
			}
		}

		return controllerDetected;
	}

	/// <summary>
	/// Picks the listed resolution with the largest pixel area (on a tie the earlier one stays),
	/// applies it fullscreen, stores it in the video settings and the options screen, then rebuilds
	/// that screen's dropdown. With no listed resolutions the default Resolution, 0 by 0, is what
	/// gets applied.
	/// </summary>
	private void SetScreenMaxResolution()
	{
		Resolution[] resolutions = Screen.resolutions;
		Resolution maxRes = new Resolution();
		for(int i = 0; i < resolutions.Length; i++)
		{
			if(resolutions[i].width * resolutions[i].height > maxRes.width * maxRes.height)
			{
				maxRes = resolutions[i];
			}
		}
		Debug.Log("Setting screen resolution: " + maxRes.width + "x" + maxRes.height + " resolutions: " + resolutions.Length);

		Screen.SetResolution(maxRes.width, maxRes.height, true);
		COptionsManager.instance.videoSettings.windowWidth = maxRes.width;
		COptionsManager.instance.videoSettings.windowHeight = maxRes.height;

		CMainOptionsSubScreen mainOptionsScreen = (CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Main_Sub_Options") as CMainOptionsSubScreen);
		mainOptionsScreen.mnTargetResWidth = maxRes.width;
		mainOptionsScreen.mnTargetResHeight = maxRes.height;
		StartCoroutine(mainOptionsScreen.PopulateResolutionDropdown(true));
	}

	/// <summary>
	/// Finds the first assignment listing a screen of the same runtime type; a subclass does not
	/// match an entry for its base type. Falls back to defaultActionSet, and Steam activation of
	/// the new set waits for the next CheckConnectedControllers poll.
	/// </summary>
	public void UpdateActionSet(IGameScreen screen)
	{
		foreach(ActionSetScreenAssignment assignment in actionSetScreenAssignments)
		{
			foreach(IGameScreen assignmentScreen in assignment.screens)
			{
				if(assignmentScreen.GetType() == screen.GetType())
				{
					currentActionSet = assignment.actionSet;
					UpdateCrossSetActions();
					return;
				}
			}
		}
		currentActionSet = defaultActionSet;
		UpdateCrossSetActions();
	}

// Text input

	private void StartChatMessageAction(CActionManager.ActionType actionType)
	{
		// Only a submit action in a multiplayer game that is not an AI game opens the keyboard,
		// with a 230-character limit; TrySubmitChatMessage then gets the trimmed text.
		if(actionType == CActionManager.ActionType.SUBMIT_ACTION && CGameManager.IsMultiplayerGame && !CGameManager.IsAIGame)
		{
			OpenTextInput(	230,
							TrySubmitChatMessage,
							CLocalisationManager.GetText("MP_Chat_Message", CLocalisationManager.ETextType.EAllText));
		}
	}

	/// <summary>
	/// Stores the callback and limit for TextInputDismissed, then opens the multi-line gamepad
	/// keyboard. Calling again before dismissal replaces the stored callback, so only the latest
	/// caller is notified.
	/// </summary>
	public void OpenTextInput(int characterLimit, System.Action<string> onDismissed, string textDescription, string existingText="")
	{
		textInputCallback = onDismissed;
		textInputCharacterLimit = (uint)characterLimit;
		Steamworks.SteamUtils.ShowGamepadTextInput(Steamworks.EGamepadTextInputMode.k_EGamepadTextInputModeNormal, Steamworks.EGamepadTextInputLineMode.k_EGamepadTextInputLineModeMultipleLines, textDescription, textInputCharacterLimit, existingText);
		if(debugTextInput)
		{
			textInputDebugString += "Text input opened, char limit: "+textInputCharacterLimit.ToString()+"\n\n";
		}
	}

	/// <summary>
	/// Cancelled input, failed retrieval or null text all give an empty string. The callback
	/// receives the trimmed result once and is then cleared, so a later dismissal without a new
	/// OpenTextInput notifies no one.
	/// </summary>
	private void TextInputDismissed(Steamworks.GamepadTextInputDismissed_t info)
	{
		if(debugTextInput) textInputDebugString += "TextInputDismissed() called\n";
		string result = "";
		if(info.m_bSubmitted)
		{
			if(debugTextInput) textInputDebugString += "...text submitted, retrieving...\n";
			if(!Steamworks.SteamUtils.GetEnteredGamepadTextInput(out result, textInputCharacterLimit) || result == null)
			{
				result = "";
			}
			if(debugTextInput) textInputDebugString += "...text: '"+result+"'\n";
		}
		if(textInputCallback != null)
		{
			if(debugTextInput) textInputDebugString += "...callback exists, sending '"+result+"'\n\n";
			textInputCallback(result.Trim());
			textInputCallback = null;
		}
	}

	private void TrySubmitChatMessage(string message)
	{
		// Whitespace-only input arrives here empty after trimming and is dropped as well.
		if(string.IsNullOrEmpty(message))
		{
			return;
		}
		CChatOverlay chatOverlay = CHUDScreen.instance.chatOverlay;
		if(chatOverlay != null)
		{
			chatOverlay.SubmitChat(message);
		}
	}

// Navigation

	private void Update()
	{
		// Direction presses from the current set, or debug keys F, V, C and B, are summed into
		// press and hold vectors; press edges drive single steps, held states drive repeats.
		combinedNavDirection = Vector2.zero;
		combinedNavHoldDirection = Vector2.zero;

		if(GetActionDown(currentUpAction)		|| (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.F))) combinedNavDirection.y++;
		if(GetActionDown(currentDownAction)		|| (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.V))) combinedNavDirection.y--;
		if(GetActionDown(currentLeftAction)		|| (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.C))) combinedNavDirection.x--;
		if(GetActionDown(currentRightAction)	|| (debugUDLRWithKeys && Input.GetKeyDown(KeyCode.B))) combinedNavDirection.x++;

		if(GetAction(currentUpAction)			|| (debugUDLRWithKeys && Input.GetKey(KeyCode.F))) combinedNavHoldDirection.y++;
		if(GetAction(currentDownAction)			|| (debugUDLRWithKeys && Input.GetKey(KeyCode.V))) combinedNavHoldDirection.y--;
		if(GetAction(currentLeftAction)			|| (debugUDLRWithKeys && Input.GetKey(KeyCode.C))) combinedNavHoldDirection.x--;
		if(GetAction(currentRightAction)		|| (debugUDLRWithKeys && Input.GetKey(KeyCode.B))) combinedNavHoldDirection.x++;

		if(!controllerCursorLocked)
		{
			UpdateControllerCursor();
			// The fake cursor shows while controller motion is newer than mouse and navigation,
			// while navigation smoothing applies, or while a bubble pan is under way.
			UpdateFakeCursor(controllerCursorActive || applyNavSmoothing || cursorSwipePanning);
		}
	}

	/// <summary>
	/// Each frame it stamps controller motion, direction presses and mouse motion. When the
	/// controller is in charge it moves the target by the delta, tries bubble jumps in MainGame,
	/// runs navigation with hold repeat, re-anchors and clamps, smooths, and moves the OS cursor;
	/// when the mouse is in charge the target follows the real mouse and all panning state resets.
	/// </summary>
	private void UpdateControllerCursor()
	{
		if(!initialized)
		{
			return;
		}

		GetCursorAction(out Vector2 cursorDelta);
		if(debugCursorWithKeys)
		{
			// Each debug key adds bsMoveThreshold + 1, so one key alone exceeds the jump
			// threshold.
			if(Input.GetKey(KeyCode.Y)) cursorDelta.y += bsMoveThreshold + 1f;
			if(Input.GetKey(KeyCode.H)) cursorDelta.y -= bsMoveThreshold + 1f;
			if(Input.GetKey(KeyCode.G)) cursorDelta.x -= bsMoveThreshold + 1f;
			if(Input.GetKey(KeyCode.J)) cursorDelta.x += bsMoveThreshold + 1f;
		}
		if(cursorDelta.x != 0 || cursorDelta.y != 0)
		{
			controllerCursorTimeStamp = Time.time;
		}
		if(combinedNavDirection != Vector2.zero)
		{
			controllerNavTimeStamp = Time.time;
		}
		if(Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
		{
			mouseTimeStamp = Time.time;
		}

		ProMouse proMouse = ProMouse.Instance;
		mouseBusy = proMouse.MouseBusy;

		if(controllerActive)
		{
			CUIManager.instance.GetOpenOverlay(out openOverlay);
			UIDropdownPopupList.GetOpenDropdownList(out openDropdown);

			// Free motion applies only when cursor use is at least as recent as navigation and no
			// bubble pan is running.
			if(controllerCursorTimeStamp >= controllerNavTimeStamp &&
				!cursorSwipePanning)
			{
				if(currentCursorAnchor != null)
				{
					// With navigation smoothing, free motion starts from the standard anchor's
					// real position instead of the half-smoothed point.
					if(navSmoothing > 0f && currentCursorAnchor.isStandard)
					{
						refMousePosition = currentCamera.WorldToScreenPoint(currentCursorAnchor.transform.position);
					}
					// A standard anchor is released as soon as this branch runs; other anchors
					// only by a non-zero delta.
					if(currentCursorAnchor.isStandard || cursorDelta != Vector2.zero)
					{
						currentCursorAnchor = null;
					}
				}
				refMousePosition.x += cursorDelta.x;
				refMousePosition.y += cursorDelta.y;
				if(isMainGameActionSet)
				{
					UpdateControllerCursorBubbleNavigation(cursorDelta);
				}
			}

			// The hold timer grows only while a direction is held with no new press; a new press
			// or a release resets it.
			if(combinedNavDirection == Vector2.zero && combinedNavHoldDirection != Vector2.zero)
			{
				navHoldTimer += Time.deltaTime;
			}
			else
			{
				navHoldTimer = 0f;
			}

			// Example at 60 fps with 0.45 and 0.08: the first repeat comes about 28 frames after
			// the press, then one every 5 frames, since navSkipTimer restarts at 0 and must exceed
			// 0.08.
			if(navHoldTimer > navHoldDelay)
			{
				if(navSkipTimer > navHoldSkipTime)
				{
					UpdateControllerCursorUINavigation(combinedNavHoldDirection);
					navSkipTimer = 0f;
				}
				else
				{
					UpdateControllerCursorUINavigation(combinedNavDirection);
				}
				navSkipTimer += Time.deltaTime;
			}
			else
			{
				UpdateControllerCursorUINavigation(combinedNavDirection);
				navSkipTimer = Mathf.Infinity;
			}

			// A slow swipe during a pan releases the bubble lock so arrival and breakout checks
			// can run.
			if(cursorSwipePanning && cursorDelta.sqrMagnitude < bsHoldThreshold * bsHoldThreshold)
			{
				lockToBubble = false;
			}
			UpdateRefMousePosition(cursorDelta);
			Vector3 lastSmoothedRefMousePosition = smoothedRefMousePosition;
			if(applyNavSmoothing || cursorSwipePanning)
			{
				// SmoothDamp carries smoothingVelocity across frames; a bubble jump seeds it with
				// the swipe's own speed so the glide continues the motion.
				smoothedRefMousePosition = Vector3.SmoothDamp(smoothedRefMousePosition, refMousePosition, ref smoothingVelocity, cursorSwipePanning ? bsSmoothing : navSmoothing);
				if(cursorSwipePanning && !lockToBubble)
				{
					// A pan ends on arrival: for popup-message anchors, within 3 pixels scaled by
					// Screen.height/1080 (6 on a 2160-pixel screen); for others, when every
					// coordinate is approximately equal.
					if(currentCursorAnchor.isPopupMessage ? ((refMousePosition - smoothedRefMousePosition).sqrMagnitude < Mathf.Pow(3f * Screen.height / 1080f, 2)) : ApproximatelyEqual(smoothedRefMousePosition, refMousePosition))
					{
						cursorSwipePanning = false;
					}
				}
			}
			else
			{
				smoothedRefMousePosition = refMousePosition;
			}

			// The OS cursor moves only when the smoothed position changed and ProMouse is not
			// busy, so a still controller leaves the real mouse free.
			if(!mouseBusy && smoothedRefMousePosition != lastSmoothedRefMousePosition)
			{
				proMouse.SetCursorPosition(Mathf.RoundToInt(smoothedRefMousePosition.x), Mathf.RoundToInt(smoothedRefMousePosition.y));
			}
		}
		else
		{
			// Mouse took over: an anchored cursor is placed on its anchor once before the anchor
			// is dropped, then the target follows Input.mousePosition.
			if(currentCursorAnchor != null && !mouseBusy)
			{
				proMouse.SetCursorPosition(Mathf.RoundToInt(refMousePosition.x), Mathf.RoundToInt(refMousePosition.y));
				currentCursorAnchor = null;
			}
			if(!mouseBusy) refMousePosition = Input.mousePosition;
			smoothedRefMousePosition = refMousePosition;
			controllerCursorDeltas.Clear();
			cursorSwipePanning = false;
			smoothingVelocity = Vector3.zero;
		}
	}

	/// <summary>
	/// True when a controller is connected and its cursor (strictly), navigation or a button was
	/// used at least as recently as the mouse. All stamps start at 0, so a connected controller
	/// counts as active before any input through the navigation and button tests.
	/// </summary>
	public bool controllerActive
	{
		get { return CheckConnectedControllers() && (controllerCursorTimeStamp > mouseTimeStamp || controllerNavTimeStamp >= mouseTimeStamp || controllerButtonTimeStamp >= mouseTimeStamp); }
	}

	/// <summary>
	/// Strict comparisons, so a cursor move in the same frame as a direction press counts as
	/// navigation.
	/// </summary>
	public bool controllerCursorActive
	{
		get { return controllerCursorTimeStamp > mouseTimeStamp && controllerCursorTimeStamp > controllerNavTimeStamp; }
	}

	public bool controllerNavActive
	{
		// controllerNavTimeStamp > 0 excludes the start, when every stamp is zero.
		get { return controllerNavTimeStamp > 0 && controllerNavTimeStamp >= mouseTimeStamp && controllerNavTimeStamp >= controllerCursorTimeStamp; }
	}

	private bool applyNavSmoothing
	{
		// In MainGame, smoothing applies only while attached to an anchor without a bonusObject.
		get { return navSmoothing > 0 && controllerNavTimeStamp > mouseTimeStamp && controllerNavTimeStamp >= controllerCursorTimeStamp && (!isMainGameActionSet || (currentCursorAnchor != null && currentCursorAnchor.bonusObject == null)); }
	}

	private bool isMainGameActionSet
	{
		get { return currentActionSet == ESteamControllerActionSet.MainGame; }
	}

	/// <summary>
	/// While anchored, either follows the anchor or drops it. It drops an invalid or off-screen
	/// anchor, or, during an unlocked pan with continued swiping, the same anchor that moved while
	/// the target is within bsBreakoutPixels of the smoothed cursor; the cursor then continues from
	/// the smoothed position plus this delta. Always clamps to 0..width-1 and 0..height-1.
	/// </summary>
	private void UpdateRefMousePosition(Vector2 controllerCursorDelta)
	{
		if(currentCursorAnchor != null)
		{
			Vector3 anchorScreenPosition = (currentCursorAnchor.bonusObject == null ? uiCamera : bubbleCamera).WorldToScreenPoint(currentCursorAnchor.transform.position);
			if(!CursorAnchorValid(currentCursorAnchor, false, true) || !IsPositionOnScreen(anchorScreenPosition) ||
				(cursorSwipePanning && controllerCursorDelta != Vector2.zero && !lockToBubble &&
				lastCursorAnchor != null && lastCursorAnchor == currentCursorAnchor &&
				anchorScreenPosition != lastAnchorPosition &&
				(refMousePosition - smoothedRefMousePosition).sqrMagnitude < Mathf.Pow(bsBreakoutPixels * (float)Screen.height / 1080f, 2)))
			{
				currentCursorAnchor = null;
				refMousePosition = smoothedRefMousePosition;
				refMousePosition.x += controllerCursorDelta.x;
				refMousePosition.y += controllerCursorDelta.y;
				cursorSwipePanning = false;
			}
			else
			{
				// Successful placement resets the nearest-search counter used by UI navigation.
				refMousePosition = anchorScreenPosition;
				searchNearestCount = 0;
			}

			lastCursorAnchor = currentCursorAnchor;
			lastAnchorPosition = anchorScreenPosition;
		}
		refMousePosition.x = Mathf.Clamp(refMousePosition.x, 0, Screen.width - 1);
		refMousePosition.y = Mathf.Clamp(refMousePosition.y, 0, Screen.height - 1);
	}

	/// <summary>
	/// Keeps the last bsSamplesForDirAvg deltas; when this frame's delta reaches bsMoveThreshold
	/// the queue is averaged and emptied, even if no target is found. Example: deltas (10,0),
	/// (20,0), (30,0) average (20,0), so only anchors within 26.6° of straight right qualify.
	/// </summary>
	private void UpdateControllerCursorBubbleNavigation(Vector2 cursorDelta)
	{
		controllerCursorDeltas.Enqueue(cursorDelta);
		while(controllerCursorDeltas.Count > bsSamplesForDirAvg)
		{
			controllerCursorDeltas.Dequeue();
		}
		if(cursorDelta.sqrMagnitude >= bsMoveThreshold * bsMoveThreshold)
		{
			Vector2 movementDirection = Vector2.zero;
			int count = controllerCursorDeltas.Count;
			while(controllerCursorDeltas.Count > 0)
			{
				movementDirection += controllerCursorDeltas.Dequeue();
			}
			movementDirection /= count;

			CControllerCursorAnchor newAnchor;
			if(GetNearestBubbleAnchor(refMousePosition, movementDirection, out newAnchor))
			{
				currentCursorAnchor = newAnchor;
				cursorSwipePanning = true;
				lockToBubble = true;
				// Converts the frame delta to pixels per second; a 30-pixel delta at 0.02 s seeds
				// 1500.
				smoothingVelocity = (Vector3) (cursorDelta / Time.deltaTime);
			}
		}
	}

	/// <summary>
	/// Returns false without searching when CInterfaceManager lists no bonuses. Candidates must be
	/// valid bubble anchors other than the current one and on screen, projected by uiCamera for
	/// popup messages and bubbleCamera otherwise; the closest within bsDirScanAngle of the
	/// direction wins.
	/// </summary>
	private bool GetNearestBubbleAnchor(Vector3 currentPosition, Vector2 direction, out CControllerCursorAnchor anchor)
	{
		anchor = null;
		if(CInterfaceManager.instance.mpBonuses.Count <= 0)
		{
			return false;
		}
		float shortestSqCursorDistance = Mathf.Infinity;
		foreach(CControllerCursorAnchor candidate in cursorAnchors)
		{
			if(CursorAnchorValid(candidate, true))
			{
				if(currentCursorAnchor == null || candidate != currentCursorAnchor)
				{
					Vector3 anchorScreenPosition = (candidate.isPopupMessage ? uiCamera : bubbleCamera).WorldToScreenPoint(candidate.transform.position);
					if(IsPositionOnScreen(anchorScreenPosition))
					{
						Vector2 normalizedAnchorScreenPosition = new Vector2(anchorScreenPosition.x - currentPosition.x, anchorScreenPosition.y - currentPosition.y);
						if(Vector2.Angle(direction, normalizedAnchorScreenPosition) <= bsDirScanAngle)
						{
							float sqDistance = normalizedAnchorScreenPosition.sqrMagnitude;
							if(sqDistance < shortestSqCursorDistance)
							{
								anchor = candidate;
								shortestSqCursorDistance = sqDistance;
							}
						}
					}
				}
			}
		}
		return anchor != null;
	}

	/// <summary>
	/// Screen edges count as on screen; z is not checked.
	/// </summary>
	private bool IsPositionOnScreen(Vector3 position)
	{
		return position.x >= 0 && position.x <= Screen.width && position.y >= 0 && position.y <= Screen.height;
	}

	/// <summary>
	/// Swaps hardware and fake cursor only when active changes. While active, the sprite is sized
	/// against a 16:9 area fitted into the screen: at 1920x1080 both factors are 1920 and 1080,
	/// giving 32 by 32, and at 1280x720 it becomes 48 by 48.
	/// </summary>
	private void UpdateFakeCursor(bool active)
	{
		if(fakeCursorActive != active)
		{
			if(debugFakeCursor)
			{
				fakeCursorDebugString+="UpdateFakeCursor("+
										"controllerCursorActive["+controllerCursorActive+"] || "+
										"applyNavSmoothing["+applyNavSmoothing+"] || "+
										"cursorSwipePanning["+cursorSwipePanning+"])"+
										" = "+active+" (fake cursor"+(active?" ":" not ")+"active)\n\n";
			}
			Cursor.visible = !active;
			fakeCursor.gameObject.SetActive(active);
			fakeCursorActive = active;
		}

		if(fakeCursorActive)
		{
			float resizeFactorW = Mathf.Min(Screen.width, Screen.height * (16f / 9f));
			float resizeFactorH = Mathf.Min(Screen.height, Screen.width * (9f / 16f));
			fakeCursor.width = Mathf.RoundToInt(256 / resizeFactorW * 240);
			fakeCursor.height = Mathf.RoundToInt(256 / resizeFactorH * 135);
			Vector3 cursorPosition2d = uiCamera.ScreenToWorldPoint(smoothedRefMousePosition);
			fakeCursor.transform.position = new Vector3(cursorPosition2d.x, cursorPosition2d.y, fakeCursor.transform.position.z);
		}
	}

	/// <summary>
	/// Locking hides both cursors and stops Update's cursor work; unlocking only clears the flag,
	/// and visibility next changes when UpdateFakeCursor gets an active value different from
	/// fakeCursorActive.
	/// </summary>
	public void LockAndHideCursor(bool lockedHidden)
	{
		if(lockedHidden)
		{
			Cursor.visible = false;
			fakeCursor.gameObject.SetActive(false);
			fakeCursorActive = false;
		}
		controllerCursorLocked = lockedHidden;
	}

	/// <summary>
	/// A pure up, down, left or right step from a standard anchor tries its neighbour, then its
	/// second neighbour. Diagonals or missing neighbours fall back to the closest valid non-bubble
	/// anchor within navDirScanAngle, measured from refMousePosition via uiCamera.
	/// </summary>
	private void UpdateControllerCursorUINavigation(Vector2 navDirection)
	{
		bool anchorNeedsSearch = false;
		if(navDirection != Vector2.zero)
		{
			CControllerCursorAnchor newAnchor = null;

			if(currentCursorAnchor != null && currentCursorAnchor.isStandard)
			{
				if(navDirection.y > 0 && navDirection.x == 0)
				{
					if(currentCursorAnchor.up != null && CursorAnchorValid(currentCursorAnchor.up))
					{
						newAnchor = currentCursorAnchor.up;
					}
					else if(currentCursorAnchor.up2 != null && CursorAnchorValid(currentCursorAnchor.up2))
					{
						newAnchor = currentCursorAnchor.up2;
					}
				}
				else if(navDirection.y < 0 && navDirection.x == 0)
				{
					if(currentCursorAnchor.down != null && CursorAnchorValid(currentCursorAnchor.down))
					{
						newAnchor = currentCursorAnchor.down;
					}
					else if(currentCursorAnchor.down2 != null && CursorAnchorValid(currentCursorAnchor.down2))
					{
						newAnchor = currentCursorAnchor.down2;
					}
				}
				else if(navDirection.x < 0 && navDirection.y == 0)
				{
					if(currentCursorAnchor.left != null && CursorAnchorValid(currentCursorAnchor.left))
					{
						newAnchor = currentCursorAnchor.left;
					}
					else if(currentCursorAnchor.left2 != null && CursorAnchorValid(currentCursorAnchor.left2))
					{
						newAnchor = currentCursorAnchor.left2;
					}
				}
				else if(navDirection.x > 0 && navDirection.y == 0)
				{
					if(currentCursorAnchor.right != null && CursorAnchorValid(currentCursorAnchor.right))
					{
						newAnchor = currentCursorAnchor.right;
					}
					else if(currentCursorAnchor.right2 != null && CursorAnchorValid(currentCursorAnchor.right2))
					{
						newAnchor = currentCursorAnchor.right2;
					}
				}
			}

			if(newAnchor == null)
			{
				float shortestSqCursorDistance = Mathf.Infinity;
				foreach(CControllerCursorAnchor candidate in cursorAnchors)
				{
					if(CursorAnchorValid(candidate))
					{
						if(currentCursorAnchor == null || candidate != currentCursorAnchor)
						{
							Vector3 anchorScreenPosition = uiCamera.WorldToScreenPoint(candidate.transform.position);
							Vector2 normalizedAnchorScreenPosition = new Vector2(anchorScreenPosition.x - refMousePosition.x, anchorScreenPosition.y - refMousePosition.y);
							if(Vector2.Angle(navDirection, normalizedAnchorScreenPosition) <= navDirScanAngle)
							{
								float sqDistance = normalizedAnchorScreenPosition.sqrMagnitude;
								if(sqDistance < shortestSqCursorDistance)
								{
									newAnchor = candidate;
									shortestSqCursorDistance = sqDistance;
								}
							}
						}
					}
				}
			}

			// A failed directional search keeps the current anchor.
			currentCursorAnchor = newAnchor ?? currentCursorAnchor;
			anchorNeedsSearch = (currentCursorAnchor == null);
		}

		// A nearest search runs when navigation left no anchor or the standard anchor became
		// invalid.
		bool anchorNotValid = (currentCursorAnchor != null && currentCursorAnchor.isStandard && !CursorAnchorValid(currentCursorAnchor));
		if(anchorNotValid || anchorNeedsSearch)
		{
			if(anchorNotValid && searchNearestCount >= navNewScreenAutoSnapFrames - 1)
			{
				currentCursorAnchor = null;
			}

			// Higher priority beats distance: a greater priority resets the best distance, so the
			// result is the closest of the highest-priority valid anchors. Example: priority 0 at
			// 10 pixels and priority 2 at 500 pixels picks the priority-2 one; negative priorities
			// are never chosen.
			float shortestSqCursorDistance = Mathf.Infinity;
			int highestPriority = 0;
			foreach(CControllerCursorAnchor candidate in cursorAnchors)
			{
				if(candidate.priority >= highestPriority && CursorAnchorValid(candidate))
				{
					float sqCursorDistance = (currentCamera.WorldToScreenPoint(candidate.transform.position) - refMousePosition).sqrMagnitude;
					if(candidate.priority > highestPriority)
					{
						shortestSqCursorDistance = Mathf.Infinity;
						highestPriority = candidate.priority;
					}
					if(candidate.priority >= highestPriority && sqCursorDistance < shortestSqCursorDistance)
					{
						currentCursorAnchor = candidate;
						shortestSqCursorDistance = sqCursorDistance;
					}
				}
			}
			searchNearestCount++;
		}
	}

	/// <summary>
	/// Valid means active in the hierarchy, of the requested kind (bubble needs a bonusObject,
	/// non-bubble none, anyType either) and reporting isValid. The cache key is only the anchor, so
	/// the first call in a frame decides the answer for later calls with other flags.
	/// </summary>
	private bool CursorAnchorValid(CControllerCursorAnchor anchor, bool bubble = false, bool anyType = false)
	{
		if(lastValidityCheck != Time.frameCount)
		{
			cursorAnchorValidity.Clear();
			lastValidityCheck = Time.frameCount;
		}

		if(!cursorAnchorValidity.TryGetValue(anchor, out bool isValid))
		{
			isValid = anchor.gameObject.activeInHierarchy && (anyType || bubble == (anchor.bonusObject != null)) && anchor.isValid;
			cursorAnchorValidity[anchor] = isValid;
		}

		return isValid;
	}

	/// <summary>
	/// Component-wise Mathf.Approximately, so a pan ends only once SmoothDamp has all but
	/// converged.
	/// </summary>
	private bool ApproximatelyEqual(Vector3 a, Vector3 b)
	{
		for(int i = 0; i < 3; i++)
		{
			if(!Mathf.Approximately(a[i], b[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Sets per-set action ids and the camera used for anchor distances; MainGame has no scroll
	/// actions and uses bubbleCamera. A set without a case keeps the previous values.
	/// </summary>
	private void UpdateCrossSetActions()
	{
		switch(currentActionSet)
		{
			case ESteamControllerActionSet.MainGame:
				currentSwipeCursorAction = ESteamControllerAnalogAction.main_cursor_swipe;
				currentJoystickCursorAction = ESteamControllerAnalogAction.main_cursor_joystick;
				currentSwipeScrollAction = ESteamControllerAnalogAction.none;
				currentJoystickScrollAction = ESteamControllerAnalogAction.none;

				currentUpAction = ESteamControllerDigitalAction.main_pan_up;
				currentDownAction = ESteamControllerDigitalAction.main_pan_down;
				currentLeftAction = ESteamControllerDigitalAction.main_pan_left;
				currentRightAction = ESteamControllerDigitalAction.main_pan_right;
				currentSelectAction = ESteamControllerDigitalAction.main_select;

				currentCamera = bubbleCamera;
				break;
			case ESteamControllerActionSet.DiseaseScreen:
				currentSwipeCursorAction = ESteamControllerAnalogAction.disease_cursor_swipe;
				currentJoystickCursorAction = ESteamControllerAnalogAction.disease_cursor_joystick;
				currentSwipeScrollAction = ESteamControllerAnalogAction.disease_scroll_swipe;
				currentJoystickScrollAction = ESteamControllerAnalogAction.disease_scroll_joystick;

				currentUpAction = ESteamControllerDigitalAction.disease_up;
				currentDownAction = ESteamControllerDigitalAction.disease_down;
				currentLeftAction = ESteamControllerDigitalAction.disease_left;
				currentRightAction = ESteamControllerDigitalAction.disease_right;
				currentSelectAction = ESteamControllerDigitalAction.disease_select;

				currentCamera = uiCamera;
				break;
			case ESteamControllerActionSet.WorldScreen:
				currentSwipeCursorAction = ESteamControllerAnalogAction.world_cursor_swipe;
				currentJoystickCursorAction = ESteamControllerAnalogAction.world_cursor_joystick;
				currentSwipeScrollAction = ESteamControllerAnalogAction.world_scroll_swipe;
				currentJoystickScrollAction = ESteamControllerAnalogAction.world_scroll_joystick;

				currentUpAction = ESteamControllerDigitalAction.world_up;
				currentDownAction = ESteamControllerDigitalAction.world_down;
				currentLeftAction = ESteamControllerDigitalAction.world_left;
				currentRightAction = ESteamControllerDigitalAction.world_right;
				currentSelectAction = ESteamControllerDigitalAction.world_select;

				currentCamera = uiCamera;
				break;
			case ESteamControllerActionSet.Menu:
				currentSwipeCursorAction = ESteamControllerAnalogAction.menu_cursor_swipe;
				currentJoystickCursorAction = ESteamControllerAnalogAction.menu_cursor_joystick;
				currentSwipeScrollAction = ESteamControllerAnalogAction.menu_scroll_swipe;
				currentJoystickScrollAction = ESteamControllerAnalogAction.menu_scroll_joystick;

				currentUpAction = ESteamControllerDigitalAction.menu_up;
				currentDownAction = ESteamControllerDigitalAction.menu_down;
				currentLeftAction = ESteamControllerDigitalAction.menu_left;
				currentRightAction = ESteamControllerDigitalAction.menu_right;
				currentSelectAction = ESteamControllerDigitalAction.menu_select;

				currentCamera = uiCamera;
				break;
		}
	}

// Debug

	private void OnGUI()
	{
		if(debugFakeCursor)
		{
			GUI.TextArea(
				new Rect(50, 25, 400, Screen.height-50),
				fakeCursorDebugString);
		}

		if(debugTextInput)
		{
			GUI.TextArea(
				new Rect(50, 50, 250, Screen.height-100),
				textInputDebugString);
		}

		if(debugTuning)
		{
			// Tuning fields shift right when the text-input log occupies the left side.
			int inputLeftX = debugTextInput ? 310 : 50;
			int inputTopY = Mathf.RoundToInt((Screen.height / 2f) - 132.5f);
			int inputTopYO = 20;
			int inputTopYB = 45;

			GUI.TextArea(new Rect(inputLeftX, inputTopY, 200, 20), "Move Threshold");
			input1 = GUI.TextField(new Rect(inputLeftX, inputTopY+inputTopYO, 200, 20), input1, 25);
			GUI.TextArea(new Rect(inputLeftX, inputTopY+inputTopYB, 200, 20), "Samples For Dir Avg");
			input2 = GUI.TextField(new Rect(inputLeftX, inputTopY+inputTopYB+inputTopYO, 200, 20), input2, 25);
			GUI.TextArea(new Rect(inputLeftX, inputTopY+inputTopYB*2, 200, 20), "Dir Scan Angle");
			input3 = GUI.TextField(new Rect(inputLeftX, inputTopY+inputTopYB*2+inputTopYO, 200, 20), input3, 25);
			GUI.TextArea(new Rect(inputLeftX, inputTopY+inputTopYB*3, 200, 20), "Smoothing");
			input4 = GUI.TextField(new Rect(inputLeftX, inputTopY+inputTopYB*3+inputTopYO, 200, 20), input4, 25);
			GUI.TextArea(new Rect(inputLeftX, inputTopY+inputTopYB*4, 200, 20), "Hold Threshold");
			input5 = GUI.TextField(new Rect(inputLeftX, inputTopY+inputTopYB*4+inputTopYO, 200, 20), input5, 25);
			GUI.TextArea(new Rect(inputLeftX, inputTopY+inputTopYB*5, 200, 20), "Joystick Cursor Sensitivity");
			input6 = GUI.TextField(new Rect(inputLeftX, inputTopY+inputTopYB*5+inputTopYO, 200, 20), input6, 25);
			// Parsed with the invariant culture on every GUI pass, so "." is the decimal
			// separator; a non-numeric entry makes Parse throw FormatException.
			if(!string.IsNullOrEmpty(input1)) bsMoveThreshold = float.Parse(input1, NumberFormatInfo.InvariantInfo);
			if(!string.IsNullOrEmpty(input2)) bsSamplesForDirAvg = int.Parse(input2, NumberFormatInfo.InvariantInfo);
			if(!string.IsNullOrEmpty(input3)) bsDirScanAngle = float.Parse(input3, NumberFormatInfo.InvariantInfo);
			if(!string.IsNullOrEmpty(input4)) bsSmoothing = float.Parse(input4, NumberFormatInfo.InvariantInfo);
			if(!string.IsNullOrEmpty(input5)) bsHoldThreshold = float.Parse(input5, NumberFormatInfo.InvariantInfo);
			if(!string.IsNullOrEmpty(input6)) joystickCursorSensitivity = float.Parse(input6, NumberFormatInfo.InvariantInfo);
		}

		if(debugInput && initialized)
		{
			// Reading menu_select here also fills the per-frame digital cache, so it appears among
			// the listed actions.
			string textToWrite = "Controller Detected: "+(CheckConnectedControllers() ? "Yes" : "No")+" (test menu 'select' button: up["+System.Convert.ToInt32(GetActionUp(ESteamControllerDigitalAction.menu_select)) +"] down["+System.Convert.ToInt32(GetActionDown(ESteamControllerDigitalAction.menu_select))+"] continuous["+System.Convert.ToInt32(GetAction(ESteamControllerDigitalAction.menu_select))+"])";
			textToWrite += "\nCurrent Action Set: "+currentActionSet.ToString();
			textToWrite += "\nActions Being Retrieved: ";
			foreach(KeyValuePair<ESteamControllerDigitalAction, Steamworks.InputDigitalActionData_t> kvp in digitalActionData)
			{
				textToWrite += kvp.Key.ToString()+"["+(kvp.Value.bActive != 0 ? System.Convert.ToInt32(kvp.Value.bState).ToString() : "-")+"] ";
			}
			foreach(KeyValuePair<ESteamControllerAnalogAction, Steamworks.InputAnalogActionData_t> kvp in analogActionData)
			{
				textToWrite += kvp.Key.ToString()+"["+(kvp.Value.bActive != 0 ? kvp.Value.x+","+kvp.Value.y : "-") +"] ";
			}
			float textAreaPadding = 51;
			float textAreaHeight = 128;
			GUI.TextArea(new Rect(textAreaPadding, Screen.height - textAreaPadding - textAreaHeight, Screen.width - textAreaPadding * 2, textAreaHeight),
				textToWrite);
		}
	}

	/// <summary>
	/// Shuts down Steam Input, which Initialize started.
	/// </summary>
	public void Terminate()
	{
		Steamworks.SteamInput.Shutdown();
	}
}
