/*
 * Switches an action-key tooltip between the world and country panels of a HUD context screen. It
 * subscribes to the screen's state changes in Start and unsubscribes in OnDestroy. On each change
 * it sets the localisation tag and action name for the new state. The country state also fills the
 * country variable from the screen's current country.
 */
using UnityEngine;

public class TooltipHUDContextExpand : TooltipActionKeyObject
{
	public CHUDContextSubScreen screen;

	[Header("World Panel")]
	[Tooltip("Action Manager action for opening the world screen")]
	public string worldAction;
	public string worldLocalisationTag;

	[Header("Country Panel")]
	[Tooltip("Action Manager action for opening the country screen")]
	public string countryAction;
	public string countryLocalisationTag;

	public void Start ()
	{
		// The screen may be unassigned, so both hooks check it, which keeps the subscribe and
		// unsubscribe paired.
		if (screen)
			screen.StateChanged += StateChanged;
	}

	public void OnDestroy ()
	{
		if (screen)
			screen.StateChanged -= StateChanged;
	}

	public void StateChanged (CHUDContextSubScreen.ContextState state)
	{
		// Any state other than World or Country leaves the tag, action and variables as they were.
		switch (state) {
			case CHUDContextSubScreen.ContextState.World: {
				LocalisationTag = worldLocalisationTag;
				actionName = worldAction;
				break;
			}
			case CHUDContextSubScreen.ContextState.Country: {
				LocalisationTag = countryLocalisationTag;
				actionName = countryAction;
				Variables["country"] = screen.Country.name;
				break;
			}
		}
	}
}
