using System.Collections.Generic;
using UnityEngine;

public class UIDropdownPopupList : MonoBehaviour
{
	/// <summary>
	/// Every initialised list registers here so opening one closes all others. Entries are removed
	/// when their list is destroyed.
	/// </summary>
	private static List<UIDropdownPopupList> popups = new List<UIDropdownPopupList>();

	private List<UIDropdownPopupElement> elements = new List<UIDropdownPopupElement>();

	private List<UIDropdownPopupHeader> headers = new List<UIDropdownPopupHeader>();

	private List<GameObject> contents = new List<GameObject>();

	public UIDropdownPopupElement prefabElement;

	public UIDropdownPopupHeader prefabHeader;

	public UILabel titleLabel;

	public UILabelAutotranslate titleLabelTranslate;

	public UITable containerTable;

	public UIDraggablePanel dragPanel;

	public UIPanel panel;

	public GameObject dropdownContainer;

	public UIButton toggleButton;

	public List<EventDelegate> onSelect = new List<EventDelegate>();

	/// <summary>Runs as the popup opens, with the list, for listeners that fill it then.</summary>
	public UnityEngine.Events.UnityEvent<UIDropdownPopupList> onShow = new UnityEngine.Events.UnityEvent<UIDropdownPopupList>();

	public bool autoTranslate;

	/// <summary>Every element's translator ignores a name with no text (the creator's country list).</summary>
	public bool ignoreAutoTranslateError;

	private bool isInitialised;

	private int ids;

	public static UIDropdownPopupElement current;

	/// <summary>
	/// This list's selected element; unlike current it stays set after the listeners ran, until
	/// the next selection or Clear.
	/// </summary>
	public UIDropdownPopupElement thisCurrent;

	private void Awake()
	{
		Init();
	}

	/// <summary>
	/// A popup always starts closed whenever its object is enabled.
	/// </summary>
	private void OnEnable()
	{
		SetActive(b: false);
	}

	private void OnDestroy()
	{
		popups.Remove(this);
	}

	private void Init()
	{
		// The Add methods call Init too, since they may run before Awake. The guard keeps
		// registration and prefab setup to once.
		if (isInitialised)
		{
			return;
		}
		isInitialised = true;
		if (titleLabelTranslate == null)
		{
			Debug.LogWarning($"titleLabelTranslate=null on {base.name}", this);
		}
		else
		{
			titleLabelTranslate.enabled = autoTranslate;
		}
		AddToList(this);
		if ((bool)prefabElement)
		{
			prefabElement.gameObject.SetActive(value: false);
		}
		else
		{
			// With no prefab assigned, the first child element becomes the hidden template and any
			// other children are destroyed.
			UIDropdownPopupElement[] childElements = GetComponentsInChildren<UIDropdownPopupElement>();
			if (childElements.Length != 0)
			{
				prefabElement = childElements[0];
			}
			for (int i = 0; i < childElements.Length; i++)
			{
				if (i == 0)
				{
					childElements[i].gameObject.SetActive(value: false);
					childElements[i].gameObject.name = "Prefab Element";
				}
				else
				{
					Object.Destroy(childElements[i].gameObject);
				}
			}
		}
		if ((bool)prefabHeader)
		{
			prefabHeader.gameObject.SetActive(value: false);
		}
		else
		{
			UIDropdownPopupHeader[] childHeaders = GetComponentsInChildren<UIDropdownPopupHeader>();
			if (childHeaders.Length != 0)
			{
				prefabHeader = childHeaders[0];
			}
			for (int j = 0; j < childHeaders.Length; j++)
			{
				if (j == 0)
				{
					childHeaders[j].gameObject.SetActive(value: false);
					childHeaders[j].gameObject.name = "Prefab Header";
				}
				else
				{
					Object.Destroy(childHeaders[j].gameObject);
				}
			}
		}
		// toggleButton must be assigned here; a null one throws.
		EventDelegate.Add(toggleButton.onClick, OnClickToggle);
		NGUITools.SetActive(dropdownContainer, state: false);
	}

	public void AddHeader(string title)
	{
		Init();
		GameObject headerObject = NGUITools.AddChild(containerTable.gameObject, prefabHeader.gameObject);
		headerObject.name = contents.Count + 1 + " - Header - " + title;
		headerObject.SetActive(value: true);
		UIDropdownPopupHeader header = headerObject.GetComponent<UIDropdownPopupHeader>();
		header.SetTitle(title, autoTranslate);
		// header.name renames the same GameObject, replacing the name set above. Two digits
		// keep alphabetical order equal to add order up to "99". ids keeps counting after Clear.
		header.name = ids.ToString("00");
		contents.Add(header.gameObject);
		headers.Add(header);
		ids++;
	}

	public void AddElement(string name, bool active = true, string value = null)
	{
		AddElement(name, active, value, true, false);
	}

	/// <summary>
	/// A disabled element is listed but cannot be chosen. autoTranslate false shows this element's
	/// name as it is even in a translating list; ignoreAutoTranslateError goes to its translator.
	/// </summary>
	public void AddElement(string name, bool enabled, string value = null, bool autoTranslate = true, bool ignoreAutoTranslateError = false)
	{
		// A null value makes the display text double as the value.
		if (value == null)
		{
			value = name;
		}
		Init();
		GameObject elementObject = NGUITools.AddChild(containerTable.gameObject, prefabElement.gameObject);
		elementObject.name = contents.Count + 1 + " - Element - " + value;
		elementObject.SetActive(value: true);
		UIDropdownPopupElement element = elementObject.GetComponent<UIDropdownPopupElement>();
		element.SetName(name, this.autoTranslate && autoTranslate, ignoreAutoTranslateError || this.ignoreAutoTranslateError);
		element.SetValue(value);
		element.SetActive(enabled);
		element.list = this;
		element.name = ids.ToString("00");
		contents.Add(element.gameObject);
		elements.Add(element);
		ids++;
	}

	public void OnClickToggle()
	{
		SetActive(!dropdownContainer.activeInHierarchy);
	}

	public void SetActive(bool b)
	{
		if (b)
		{
			// Every registered popup, this one included, is closed before this one reopens.
			CloseLists();
			onShow.Invoke(this);
			containerTable.Reposition();
		}
		NGUITools.SetActive(dropdownContainer, b);
		// Tooltips stay suppressed while a popup is open.
		UITooltip.Suppressed = b;
	}

	public void Clear()
	{
		// Destroy is deferred until the end of the frame.
		for (int i = 0; i < contents.Count; i++)
		{
			Object.Destroy(contents[i].gameObject);
		}
		contents.Clear();
		elements.Clear();
		headers.Clear();
		thisCurrent = null;
	}

	/// <summary>True while the list holds no elements or headers.</summary>
	public bool IsEmpty()
	{
		return contents.Count == 0;
	}

	public bool ContainsValue(string elementValue)
	{
		return elements.Exists((UIDropdownPopupElement e) => e.value == elementValue);
	}

	/// <summary>
	/// The elements whose values are in ids can no longer be chosen; the others keep their state.
	/// </summary>
	public void DisableElements(HashSet<string> ids)
	{
		for (int i = 0; i < elements.Count; i++)
		{
			if (ids.Contains(elements[i].value))
			{
				elements[i].SetActive(false);
			}
		}
	}

	public void Reposition()
	{
		containerTable.Reposition();
		// Repositioning also closes the popup.
		NGUITools.SetActive(dropdownContainer, state: false);
	}

	public void OnSelectElement(UIDropdownPopupElement element)
	{
		// current is only set while onSelect listeners run, then cleared; thisCurrent keeps the
		// selection. Listeners run before the title changes.
		current = element;
		thisCurrent = element;
		EventDelegate.Execute(onSelect);
		if (autoTranslate)
		{
			// With autoTranslate on, titleLabelTranslate must be set; Init only logs a warning for
			// it.
			titleLabelTranslate.SetInitialText(element.elementText, eatFirstResetEvent: true);
		}
		else
		{
			titleLabel.text = element.elementText;
		}
		current = null;
		NGUITools.SetActive(dropdownContainer, state: false);
	}

	/// <summary>
	/// includeEmptyElement puts a blank element (value "") first, for choosing nothing.
	/// </summary>
	public void AddListElements(string header, List<string> elementNames, List<string> elementValues = null, bool includeEmptyElement = false, bool ignoreAutoTranslateError = false)
	{
		if (elementNames == null || elementNames.Count == 0)
		{
			return;
		}
		if (!string.IsNullOrEmpty(header))
		{
			AddHeader(header);
		}
		if (includeEmptyElement)
		{
			AddElement(string.Empty, true, string.Empty, true, ignoreAutoTranslateError);
		}
		for (int i = 0; i < elementNames.Count; i++)
		{
			// When given, elementValues needs at least as many entries as elementNames.
			AddElement(elementNames[i], true, elementValues?[i], true, ignoreAutoTranslateError);
		}
	}

	public void SetByValue(string elementValue)
	{
		// The first entry with an equal value wins. No match leaves the selection unchanged and
		// fires no listeners.
		int index = elements.FindIndex((UIDropdownPopupElement e) => e.value == elementValue);
		if (index >= 0)
		{
			OnSelectElement(elements[index]);
		}
	}

	public static void AddToList(UIDropdownPopupList list)
	{
		popups.RemoveAll((UIDropdownPopupList p) => p == null);
		popups.Add(list);
	}

	public static void CloseLists()
	{
		for (int i = 0; i < popups.Count; i++)
		{
			popups[i].SetActive(b: false);
		}
	}

	public static bool GetOpenDropdownList(out UIDropdownPopupList dropdownList)
	{
		for (int i = 0; i < popups.Count; i++)
		{
			if (popups[i].dropdownContainer.activeInHierarchy)
			{
				dropdownList = popups[i];
				return true;
			}
		}
		dropdownList = null;
		return false;
	}

	public void CreatePopupListFromEnum<EnumType, ValueType>(string enumPrefix)
	{
		string[] names = System.Enum.GetNames(typeof(EnumType));
		if (autoTranslate)
		{
			List<string> prefixedNames = new List<string>();
			List<string> plainNames = new List<string>();
			for (int i = 0; i < names.Length; i++)
			{
				prefixedNames.Add(enumPrefix + names[i]);
				plainNames.Add(names[i].ToString());
			}
			AddListElements(null, prefixedNames, plainNames);
			return;
		}
		ValueType[] values = System.Enum.GetValues(typeof(EnumType)) as ValueType[];
		List<string> valueTexts = new List<string>();
		List<string> enumNames = new List<string>();
		for (int j = 0; j < names.Length; j++)
		{
			valueTexts.Add(values[j].ToString());
			enumNames.Add(names[j]);
		}
		AddListElements(null, valueTexts, enumNames);
	}

	public void CreateNameListFromEnum<EnumType>(string enumPrefix)
	{
		string[] names = System.Enum.GetNames(typeof(EnumType));
		List<string> prefixedNames = new List<string>();
		List<string> plainNames = new List<string>();
		for (int i = 0; i < names.Length; i++)
		{
			prefixedNames.Add(enumPrefix + names[i]);
			plainNames.Add(names[i].ToString());
		}
		AddListElements(null, prefixedNames, plainNames);
	}

	public void CreateValueListFromEnum<EnumType, ValueType>()
	{
		string[] names = System.Enum.GetNames(typeof(EnumType));
		ValueType[] values = System.Enum.GetValues(typeof(EnumType)) as ValueType[];
		List<string> valueTexts = new List<string>();
		List<string> enumNames = new List<string>();
		for (int i = 0; i < names.Length; i++)
		{
			// A value with several names is listed once, under the name the enum gives it.
			if (System.Enum.GetName(typeof(EnumType), values[i]) != names[i])
			{
				continue;
			}
			valueTexts.Add(values[i].ToString());
			enumNames.Add(names[i]);
		}
		AddListElements(null, valueTexts, enumNames);
	}
}
