/*
 * Exercises the options screens through typed player commands and direct manager calls, then
 * checks the values that are kept. Persistence tests change a setting, call Restart and read the
 * same setting back from COptionsManager, CSoundManager or CActionManager. Tests driven through
 * the menu first call CloseNotice, then click their way from the main menu. The Options property
 * reaches into the main menu's options sub screen to read widget state directly.
 */
using UnityEngine;
using Xunit;

/// <summary>The options screen: each tab shows its category; volume, resolution and key bindings are kept over a restart, and a rebound key fires its action.</summary>
public class OptionsTests : MenuSession
{
	/// <summary>
	/// Looked up again on each get, so after a Restart it returns the current screen; the cast
	/// throws if the sub screen is of another type.
	/// </summary>
	private static CMainOptionsSubScreen Options
	{
		get { return (CMainOptionsSubScreen)CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Main_Sub_Options"); }
	}

	[Fact]
	public void VolumeResolutionAndKeyBindingAreKeptAfterARestart()
	{
		CloseNotice();
		Run("click Main_Sub_Main/buttonOptions", "click Toggle_Options_Audio");
		// A tab shows its own category's controls only.
		Assert.False(Active("generalReset"));
		Assert.False(Active("videoApplySettings"));
		Run("type audioMasterSlider/slider 0.4", "click Toggle_Options_Video");
		Assert.False(Active("audioMasterSlider"));
		// The frame rate list names each rate once.
		Assert.Equal(2, Options.videoFPSPopup.containerTable.transform.childCount);
		// The resolution row named 02 is the one expected to read 1366x768 after the restart;
		// Red_Settings_Overlay/buttonA confirms the applied video settings, and
		// controlsApplyButton stores INPUT_EXIT's new primary key, Q.
		Run("click videoResolutionPopup/toggleButton", "click videoResolutionPopup/containerTable/02",
			"click videoApplySettings", "click Red_Settings_Overlay/buttonA",
			"click Toggle_Options_Controls", "click 1_INPUT_EXIT/primaryInput", "key Q", "click controlsApplyButton",
			"click Main_Sub_Options/buttonBack");
		Assert.True(Active("Main_Sub_Main"));

		Restart();
		// (A category is chosen first: the screen listens for its exit key once one is.)
		Run("click Main_Sub_Main/buttonOptions", "click Toggle_Options_Audio");
		// The slider value is compared to three decimal places, and the audio tab is expected to
		// show it as 40%.
		Assert.Equal(0.4f, CSoundManager.instance.MasterVolume, 3);
		Assert.Contains("\"40%\"", Run("show"));
		Assert.Equal("1366x768", Options.videoResolutionPopup.titleLabel.text);
		Assert.Equal(1366, COptionsManager.instance.videoSettings.windowWidth);
		Assert.Equal(KeyCode.Q, CActionManager.instance.ActionGetKey("INPUT_EXIT", false));
		// Escape no longer leaves the screen; Q does.
		Run("key Escape");
		Assert.True(Active("Main_Sub_Options"));
		Run("key Q");
		Assert.True(Active("Main_Sub_Main"));
		Assert.False(Active("Main_Sub_Options"));
	}

	[Fact]
	public void ThePauseMenusOptionsSetTheVolumeInAGame()
	{
		StartClassicGame();
		Run("click HUDScreen/buttonPause", "click Pause_Sub_Main/buttonOptions", "click Toggle_Options_Audio", "type audioMasterSlider/slider 0.3");
		Assert.Equal(0.3f, CSoundManager.instance.MasterVolume, 3);
		Run("click Pause_Sub_Options/buttonBack");
		Assert.True(Active("Pause_Sub_Main"));
	}

	[Fact]
	public void SettingsAreReadBackAtTheNextStart()
	{
		CSoundManager.instance.SetVolumeMusic(0.25f);
		COptionsManager.instance.BackgroundPause = EState.Off;
		COptionsManager.instance.videoSettings.vSync = EVSync.Off;
		COptionsManager.instance.videoSettings.windowMode = EWindowedType.Windowed;
		COptionsManager.instance.SavePrefs();
		Restart();
		Assert.Equal(0.25f, CSoundManager.instance.MusicVolumeBase, 3);
		Assert.False(COptionsManager.instance.mbBackPause);
		Assert.Equal(EVSync.Off, COptionsManager.instance.videoSettings.vSync);
		Assert.Equal(EWindowedType.Windowed, COptionsManager.instance.videoSettings.windowMode);
	}

	[Fact]
	public void ARebindingMovesTheActionToTheNewKeyUntilReset()
	{
		int exits = 0;
		GameObject listener = new GameObject("listener");
		CActionManager.instance.AddListener("INPUT_EXIT", () => exits++, listener, 100L);
		CActionManager.instance.ActionReplace("INPUT_EXIT", KeyCode.Q, true);
		Run("key Escape");
		// While INPUT_EXIT is bound to Q, Escape leaves the count at 0.
		Assert.Equal(0, exits);
		Run("key Q");
		Assert.Equal(1, exits);
		CActionManager.instance.ResetToDefaultActions();
		// After the reset Q no longer fires the action and Escape does, so the count goes from 1
		// to 2, not 3.
		Run("key Q", "key Escape");
		Assert.Equal(2, exits);
		Restart();
		// The binding after the reset is the one the next start reads back.
		Assert.Equal(KeyCode.Escape, CActionManager.instance.ActionGetKey("INPUT_EXIT", false));
	}

	[Fact]
	public void ApplyingTheVideoSettingsKeepsTheStoredVSync()
	{
		// Set directly before applying, so the assertion shows that applying the video settings
		// leaves this stored value Off.
		COptionsManager.instance.videoSettings.vSync = EVSync.Off;
		CloseNotice();
		Run("click Main_Sub_Main/buttonOptions", "click Toggle_Options_Video", "click videoApplySettings", "click Red_Settings_Overlay/buttonA");
		Assert.Equal(EVSync.Off, COptionsManager.instance.videoSettings.vSync);
	}

	[Fact]
	public void BothKeysOfAnActionReboundBeforeApplyingAreApplied()
	{
		CloseNotice();
		Run("click Main_Sub_Main/buttonOptions", "click Toggle_Options_Controls",
			"click 1_INPUT_EXIT/primaryInput", "key Q", "click 1_INPUT_EXIT/alternateInput", "key W", "click controlsApplyButton");
		// The second argument picks which key is read: false gives the primary (Q), true the
		// alternate (W).
		Assert.Equal(KeyCode.Q, CActionManager.instance.ActionGetKey("INPUT_EXIT", false));
		Assert.Equal(KeyCode.W, CActionManager.instance.ActionGetKey("INPUT_EXIT", true));
	}

	[Fact]
	public void AChoicesNextButtonStepsForwardAndItsPreviousButtonBack()
	{
		CloseNotice();
		Run("click Main_Sub_Main/buttonOptions", "click Toggle_Options_Video");
		UILabel filtering = Options.videoAnisotropic.optionCurrent.GetComponent<UILabel>();
		// The anisotropic choice starts at Disable; next and previous each move one step, so a
		// round trip returns to it.
		Assert.Equal("Disable", filtering.text);
		Run("click videoAnisotropic/optionNext");
		Assert.Equal("Enable", filtering.text);
		Run("click videoAnisotropic/optionPrev");
		Assert.Equal("Disable", filtering.text);
	}
}
