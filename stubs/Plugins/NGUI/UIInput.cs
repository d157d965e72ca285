// Part of the UI widget library stand-in: UIInput (a text field) and UIPopupList (a choice of strings).
using System.Collections.Generic;
using UnityEngine;

public partial class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	/// <summary>The input whose onChange, onSubmit or onEscape runs.</summary>
	public static UIInput current;

	/// <summary>The input that has the keyboard focus.</summary>
	public static UIInput selection;

	/// <summary>Shows the value, or defaultText while the value is empty.</summary>
	public UILabel label;
	public string defaultText = "";
	public int characterLimit;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onEscape = new List<EventDelegate>();

	/// <summary>Checks each typed character; returning 0 drops it.</summary>
	public OnValidate onValidate;

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (v == mValue) return;
			mValue = v;
			UpdateLabel();
			Notify(onChange);
		}
	}

	public string text { get { return value; } set { this.value = value; } }

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

	/// <summary>A label's own text serves as defaultText when none is given.</summary>
	void Start()
	{
		if (string.IsNullOrEmpty(defaultText) && label != null && string.IsNullOrEmpty(mValue)) defaultText = label.text;
		UpdateLabel();
	}

	void OnClick() { if (enabled) isSelected = true; }

	/// <summary>Adds typed text one character at a time, through onValidate.</summary>
	public void Append(string input)
	{
		string v = mValue;
		foreach (char c0 in input ?? "")
		{
			char c = onValidate != null ? onValidate(v, v.Length, c0) : c0;
			if (c != 0) v += c;
		}
		value = v;
	}

	/// <summary>Runs onSubmit, as the Enter key does.</summary>
	public void Submit() { Notify(onSubmit); }

	/// <summary>Runs onEscape and gives up the focus, as the Escape key does.</summary>
	public void Escape()
	{
		isSelected = false;
		Notify(onEscape);
	}

	void Notify(List<EventDelegate> list)
	{
		UIInput previous = current;
		current = this;
		EventDelegate.Execute(list);
		current = previous;
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? defaultText : mValue;
	}
}

public partial class UIPopupList : UIWidgetContainer
{
	/// <summary>The list whose onChange runs.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue;

	/// <summary>The chosen item; a change runs onChange with current set.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == mValue) return;
			mValue = value;
			UIPopupList previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}

	public void AddItem(string text) { items.Add(text); }

	public void Clear() { items.Clear(); }

	/// <summary>There is no drop-down to open: a click chooses the next item.</summary>
	void OnClick()
	{
		if (!enabled || items.Count == 0) return;
		int i = items.IndexOf(mValue);
		value = items[(i + 1) % items.Count];
	}
}
