/// <summary>The controller's action sets; each has its own actions below.</summary>
public enum ESteamControllerActionSet { Menu, MainGame, WorldScreen, DiseaseScreen }

/// <summary>The controller's button actions, by action set (the names are the controller configuration's).</summary>
public enum ESteamControllerDigitalAction
{
	none,
	menu_up, menu_down, menu_left, menu_right, menu_select, menu_back,
	main_pan_up, main_pan_down, main_pan_left, main_pan_right, main_select, main_back_deselect,
	world_up, world_down, world_left, world_right, world_select,
	disease_up, disease_down, disease_left, disease_right, disease_select
}

/// <summary>The controller's stick and pad actions, by action set.</summary>
public enum ESteamControllerAnalogAction
{
	none,
	menu_cursor_swipe, menu_cursor_joystick, menu_scroll_swipe, menu_scroll_joystick,
	main_cursor_swipe, main_cursor_joystick,
	world_cursor_swipe, world_cursor_joystick, world_scroll_swipe, world_scroll_joystick,
	disease_cursor_swipe, disease_cursor_joystick, disease_scroll_swipe, disease_scroll_joystick
}
