using UnityEngine;

/// <summary>
/// A tooltip whose text is a localisation tag set in the scene, filled with Variables. Subclasses
/// fill Variables (or change the tag) in Refresh; NGUI's hover message shows the text.
/// </summary>
public class TooltipObject : TooltipBase
{
	/// <summary>
	/// The localisation key of the text, as set in the scene. LocalisationTag reads and writes it.
	/// </summary>
	public string localisationTag;

	public override string LocalisationTag
	{
		get
		{
			return localisationTag;
		}
		set
		{
			localisationTag = value;
		}
	}

	/// <summary>
	/// The text to show now: the localised tag with its variables, or empty when Refresh fails.
	/// </summary>
	public string GetText()
	{
		return Text;
	}

	/// <summary>Fills the text's variables: each name (e.g. "%date") with the value at its index.</summary>
	public void SetParameters(string[] names, string[] values)
	{
		for (int i = 0; i < names.Length && i < values.Length; i++)
		{
			Variables[names[i].TrimStart('%')] = values[i];
		}
	}

	/// <summary>
	/// Sent by NGUI when the pointer rests on this object or leaves it. A disabled tooltip (the
	/// options can turn tooltips off) shows nothing.
	/// </summary>
	protected virtual void OnTooltip(bool show)
	{
		if (show && enabled)
		{
			UITooltip.ShowText(GetText(), displaySpeed);
		}
		else
		{
			UITooltip.ShowText(null);
		}
	}
}
