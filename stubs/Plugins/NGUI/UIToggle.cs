// Part of the UI widget library stand-in: UIToggle (a check box or radio button), UIToggledObjects and UIToggledComponents.
using System.Collections.Generic;
using UnityEngine;

public partial class UIToggle : UIWidgetContainer
{
	/// <summary>Every toggle that has woken, for group lookups.</summary>
	public static List<UIToggle> list = new List<UIToggle>();

	/// <summary>The toggle whose onChange runs.</summary>
	public static UIToggle current;

	/// <summary>Toggles of one non-zero group act as radio buttons: turning one on turns the others off.</summary>
	public int group;

	/// <summary>The value applied in Start; it follows the value, so copies start with it.</summary>
	public bool startsActive;

	/// <summary>Lets a click turn off the active toggle of a group.</summary>
	public bool optionCanBeNone;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted;
	bool mSetBeforeStart;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { Set(value); }
	}

	public bool isChecked { get { return value; } set { this.value = value; } }

	/// <summary>The active toggle of the group, or null.</summary>
	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in list)
			if (t != null && t.group == group && t.value) return t;
		return null;
	}

	void Awake()
	{
		if (!list.Contains(this)) list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	/// <summary>Applies startsActive; a value set before then runs onChange, as the widget library's toggle does.</summary>
	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		// Set then sees the value set before as a change.
		mIsActive = mSetBeforeStart ? !startsActive : startsActive;
		if (mSetBeforeStart) Set(startsActive);
		else if (mIsActive) TurnOffOthers();
	}

	void OnClick()
	{
		if (!enabled) return;
		if (group != 0 && value && !optionCanBeNone) return;
		value = !value;
	}

	/// <summary>Sets the value; when it changes, onChange runs with current set to this toggle.</summary>
	public void Set(bool state)
	{
		startsActive = state;
		mSetBeforeStart |= !mStarted;
		if (!mStarted || mIsActive == state) return;
		if (state) TurnOffOthers();
		mIsActive = state;
		UIToggle previous = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = previous;
	}

	void TurnOffOthers()
	{
		if (group == 0) return;
		foreach (UIToggle t in list.ToArray())
			if (t != null && t != this && t.group == group) t.Set(false);
	}
}

/// <summary>Activates the objects of 'activate' and deactivates those of 'deactivate' when the toggle on this object turns on (and the other way round when it turns off).</summary>
public partial class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	/// <summary>Repositioned after a change, as the shown rows change its layout.</summary>
	public UITable table;

	protected UIToggle toggle;

	void Awake()
	{
		Initialise();
	}

	protected virtual void Initialise()
	{
		if (activate == null) activate = new List<GameObject>();
		if (deactivate == null) deactivate = new List<GameObject>();
		toggle = GetComponent<UIToggle>();
		AddDelegate();
	}

	public void AddDelegate()
	{
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void RemoveDelegate()
	{
		if (toggle != null) EventDelegate.Remove(toggle.onChange, Toggle);
	}

	public virtual void Toggle()
	{
		bool val = UIToggle.current != null ? UIToggle.current.value : (toggle != null && toggle.value);
		if (enabled) Force(val);
	}

	/// <summary>Sets the objects for the value without touching the toggle.</summary>
	public virtual void Force(bool val)
	{
		foreach (GameObject go in activate) Set(go, val);
		foreach (GameObject go in deactivate) Set(go, !val);
		if (table != null) table.repositionNow = true;
	}

	public void Set(GameObject go, bool state)
	{
		if (go != null) NGUITools.SetActive(go, state);
	}
}

/// <summary>Enables the scripts of 'activate' and disables those of 'deactivate' when the toggle on this object turns on (and the other way round).</summary>
public partial class UIToggledComponents : MonoBehaviour
{
	public List<MonoBehaviour> activate = new List<MonoBehaviour>();
	public List<MonoBehaviour> deactivate = new List<MonoBehaviour>();

	void Awake()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null) EventDelegate.Add(toggle.onChange, Toggle);
	}

	public void Toggle()
	{
		if (!enabled || UIToggle.current == null) return;
		bool val = UIToggle.current.value;
		foreach (MonoBehaviour mb in activate) if (mb != null) mb.enabled = val;
		foreach (MonoBehaviour mb in deactivate) if (mb != null) mb.enabled = !val;
	}
}
