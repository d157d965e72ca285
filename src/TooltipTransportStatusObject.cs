/*
 * Builds the border tag from the border type and whether the closed icon is active. For example,
 * the format Border_{0}_{1} for a sea border with the icon active gives Border_Sea_Closed.
 */
using UnityEngine;

public class TooltipTransportStatusObject : TooltipBase
{
	public enum BorderState { Open, Closed }
	public enum BorderType { Land, Sea, Air }

	[Tooltip("The naming scheme of the localisation tags for these tooltips, where {0} will be replaced with border type and {1} will be replaced with open/closed.")]
	public string localisationTagFormat;
	public BorderType type;
	public GameObject closedIcon;

	public override bool Refresh()
	{
		BorderState state = closedIcon.activeSelf ? BorderState.Closed : BorderState.Open;
		LocalisationTag = string.Format(localisationTagFormat, type.ToString(), state.ToString());
		
		return true;
	}
}
