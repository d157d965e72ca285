// Part of the UI widget library stand-in: UICamera (event state), UITooltip, Localization, UIAnchor and UIStretch.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the event state of the interface. Events reach objects as messages (the player's click sends OnClick;
/// Notify sends an event to an object the way a click would). The mouse (moved by ProMouse) hovers the button
/// or toggle under it, seen through this camera, and its left button clicks it.
/// </summary>
public partial class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();
	static UICamera mCurrent;

	/// <summary>The camera whose event is being handled; the first enabled UICamera otherwise.</summary>
	public static UICamera current
	{
		get { return mCurrent != null ? mCurrent : (list.Count > 0 ? list[0] : null); }
		set { mCurrent = value; }
	}

	/// <summary>-1 is the left mouse button, -2 the right, -3 the middle; 0 and up are touches.</summary>
	public static int currentTouchID = -1;

	public static GameObject hoveredObject;
	public static GameObject selectedObject;

	/// <summary>True while a text field has the keyboard.</summary>
	public static bool inputHasFocus { get { return UIInput.selection != null && UIInput.selection.gameObject.activeInHierarchy; } }

	/// <summary>How far from its middle (pixels) a button without a widget size takes the mouse.</summary>
	const float DefaultHalfSize = 20f;

	bool mMouseMoved;

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>What is under the mouse is hovered (looked for each frame once the mouse has moved from where it starts); a left click goes to it.</summary>
	void Update()
	{
		bool click = Input.GetMouseButtonUp(0);
		mMouseMoved |= Input.mousePosition != Vector3.zero;
		if (mMouseMoved || click) hoveredObject = Raycast(Input.mousePosition);
		if (click && hoveredObject != null) Notify(hoveredObject, "OnClick", null);
	}

	/// <summary>The last shown button or toggle whose area (its widget's size, around its middle) holds the screen point.</summary>
	public GameObject Raycast(Vector3 screenPos)
	{
		Camera cam = GetComponent<Camera>();
		GameObject hit = null;
		foreach (UIWidgetContainer c in FindObjectsOfType<UIWidgetContainer>())
		{
			if (!(c is UIButtonColor || c is UIToggle)) continue;
			UIWidget[] widgets = c.GetComponents<UIWidget>();
			float halfWidth = widgets.Length > 0 && widgets[0].width > 0 ? widgets[0].width / 2f : DefaultHalfSize;
			float halfHeight = widgets.Length > 0 && widgets[0].height > 0 ? widgets[0].height / 2f : DefaultHalfSize;
			Vector3 p = cam.WorldToScreenPoint(c.transform.position);
			if (Mathf.Abs(p.x - screenPos.x) <= halfWidth && Mathf.Abs(p.y - screenPos.y) <= halfHeight) hit = c.gameObject;
		}
		return hit;
	}

	public Ray ScreenPointToRay(Vector3 screenPos)
	{
		Camera cam = GetComponent<Camera>();
		return cam != null ? cam.ScreenPointToRay(screenPos) : new Ray(screenPos, Vector3.forward);
	}

	/// <summary>Sends an event to the object, with the object hovered (and, for clicks, selected) meanwhile.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		GameObject previousHover = hoveredObject;
		hoveredObject = go;
		if (funcName == "OnClick") selectedObject = go;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		hoveredObject = previousHover;
	}
}

/// <summary>The tooltip: holds the text that shows (nothing is drawn).</summary>
public partial class UITooltip : MonoBehaviour
{
	public enum DisplaySpeed
	{
		Normal,
		Fast,
		Faster
	}

	static string mText;

	/// <summary>While set, tooltips stay hidden.</summary>
	public static bool Suppressed;

	/// <summary>The text that shows, or null.</summary>
	public static string text { get { return Suppressed ? null : mText; } }

	public static bool isVisible { get { return !string.IsNullOrEmpty(text); } }

	/// <summary>Shows the text; null or empty hides the tooltip.</summary>
	public static void ShowText(string tooltipText)
	{
		mText = string.IsNullOrEmpty(tooltipText) ? null : tooltipText;
	}

	public static void ShowText(string tooltipText, DisplaySpeed speed) { ShowText(tooltipText); }
}

/// <summary>The library's own localisation: the language files and the chosen language.</summary>
public partial class Localization : MonoBehaviour
{
	public static Localization instance;

	public TextAsset[] languages = new TextAsset[0];

	string mLanguage;

	/// <summary>The chosen language (by default the first of 'languages').</summary>
	public string currentLanguage
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage) && languages != null && languages.Length > 0 && languages[0] != null) mLanguage = languages[0].name;
			return mLanguage;
		}
		set { mLanguage = value; }
	}

	void Awake()
	{
		if (instance == null) instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}
}

/// <summary>Would keep the object at a side or corner of 'container' on screen; the stand-in holds the values.</summary>
public partial class UIAnchor : MonoBehaviour
{
	public GameObject container;
	public Vector2 relativeOffset = Vector2.zero;
}

/// <summary>Would stretch the widget to a part of the screen or container; the stand-in holds the values.</summary>
public partial class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
	public Vector2 borderPadding = Vector2.zero;
}
