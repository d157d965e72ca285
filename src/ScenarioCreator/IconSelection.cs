using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A choice of icon: a preview of the icon in use, a list of icons to pick from (toggles, each
/// showing its icon's sprite), opened and closed by a tween, an upload button and a remove button.
/// Initialise takes what picking (the toggles' change), uploading and removing do; Selected names
/// the icon whose toggle is on, else the one last set (an uploaded icon's file name, or null).
/// </summary>
public class IconSelection : MonoBehaviour
{
	public UITexture preview;
	public UITweener tween;
	public List<UIToggle> icons = new List<UIToggle>();
	public UIButton uploadButton;
	public UIButton removeButton;

	private EventDelegate.Callback onSelect;
	private EventDelegate.Callback onUpload;
	private EventDelegate.Callback onRemove;
	private string selected;

	public void Initialise(EventDelegate.Callback onSelect, EventDelegate.Callback onUpload, EventDelegate.Callback onRemove)
	{
		RemoveDelegates();
		this.onSelect = onSelect;
		this.onUpload = onUpload;
		this.onRemove = onRemove;
		uploadButton.gameObject.SetActive(onUpload != null);
		Removable = onRemove != null;
		AddDelegates();
	}

	/// <summary>Whether the remove button shows.</summary>
	public bool Removable
	{
		get { return removeButton.gameObject.activeSelf; }
		set { removeButton.gameObject.SetActive(value); }
	}

	public string Selected
	{
		get
		{
			foreach (UIToggle icon in icons)
			{
				if (icon.value)
				{
					UISprite sprite = icon.GetComponentInChildren<UISprite>(true);
					return sprite != null ? sprite.spriteName : null;
				}
			}
			return selected;
		}
		set
		{
			selected = value;
			foreach (UIToggle icon in icons)
			{
				UISprite sprite = icon.GetComponentInChildren<UISprite>(true);
				icon.value = value != null && sprite != null && sprite.spriteName == value;
			}
		}
	}

	public void AddDelegates()
	{
		foreach (UIToggle icon in icons)
		{
			if (onSelect != null)
			{
				EventDelegate.Add(icon.onChange, onSelect);
			}
		}
		if (onUpload != null)
		{
			EventDelegate.Add(uploadButton.onClick, onUpload);
		}
		if (onRemove != null)
		{
			EventDelegate.Add(removeButton.onClick, onRemove);
		}
	}

	public void RemoveDelegates()
	{
		foreach (UIToggle icon in icons)
		{
			if (onSelect != null)
			{
				EventDelegate.Remove(icon.onChange, onSelect);
			}
		}
		if (onUpload != null)
		{
			EventDelegate.Remove(uploadButton.onClick, onUpload);
		}
		if (onRemove != null)
		{
			EventDelegate.Remove(removeButton.onClick, onRemove);
		}
	}

	/// <summary>Closes the list of icons.</summary>
	public void Close()
	{
		tween.PlayReverse();
	}
}
