using UnityEngine;
using Xunit;

/// <summary>The controller (Steam Input): its actions move the cursor between the menu's buttons and select presses the one under it; without one the keys work the menu.</summary>
public class ControllerTests : MenuSession
{
	private static string Selected
	{
		get
		{
			CControllerCursorAnchor anchor = CSteamControllerManager.instance.currentCursorAnchor;
			return anchor != null ? anchor.name : null;
		}
	}

	[Fact]
	public void AControllerActionSelectsAMenuButton()
	{
		CloseNotice();
		// The first press snaps the cursor to the button nearest the mouse, which rests in the
		// corner (0, 0): the bottom one. Then the buttons' links lead up and down.
		Run("pad menu_down");
		Assert.True(CSteamControllerManager.instance.controllerNavActive);
		Assert.Equal("buttonQuit", Selected);
		Run("pad menu_up", "pad menu_up");
		Assert.Equal("buttonOptions", Selected);
		// The cursor sits on the button, where the UI camera shows it.
		Vector3 onScreen = CSteamControllerManager.instance.uiCamera.WorldToScreenPoint(CSteamControllerManager.instance.currentCursorAnchor.transform.position);
		Assert.Equal(new Vector2(Mathf.Round(onScreen.x), Mathf.Round(onScreen.y)), ProMouse.Instance.CursorPosition);
		Run("pad menu_down");
		Assert.Equal("buttonLoad", Selected);

		// Select clicks the button under the cursor, which `show` marks: Options opens.
		Run("pad menu_up");
		Assert.Contains("[buttonOptions] <", Run("show"));
		Run("pad menu_select");
		Assert.True(Active("Main_Sub_Options"));
		// Back on the menu the cursor is where it was: a first press takes the button under it again.
		// Quit and its Yes are pressed with the controller.
		Run("click Main_Sub_Options/buttonBack", "pad menu_down", "pad menu_down", "pad menu_down", "pad menu_select");
		Assert.True(CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay"));
		Run("pad menu_right", "pad menu_select");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void WithoutAControllerTheKeysWorkTheMenu()
	{
		CloseNotice();
		Run("click Main_Sub_Main/buttonOptions", "click Toggle_Options_Audio");
		Assert.False(CSteamControllerManager.instance.controllerActive);
		Run("key Escape");
		Assert.True(Active("Main_Sub_Main"));
		Assert.False(Active("Main_Sub_Options"));
		Assert.Null(Selected);
	}
}
