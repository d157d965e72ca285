using System.Text.RegularExpressions;
using Xunit;

/// <summary>The language choice on the options screen: the strings file of that language, shown by the labels.</summary>
public class LanguageTests : MenuSession
{
	[Fact]
	public void ChoosingALanguageChangesTheVisibleLabels()
	{
		CloseNotice();
		string english = Run("click Main_Sub_Main/buttonOptions", "click Toggle_Options_Controls", "show", "click Toggle_Options_Accessability", "show");
		Assert.Contains("\"Close / Menu\"", english);
		Assert.Contains("\"English\"", english);
		// The language list: English, French.
		Run("click accessLanguageDropdown/toggleButton", "click accessLanguageDropdown/containerTable/01");
		Assert.Equal("French", CLocalisationManager.ActiveLanguage);
		// The selectors follow at once; the rest of the screen when it shows again.
		Assert.Contains("\"Activé\"", Run("click Toggle_Options_Gameplay", "show"));
		string french = Run("click Main_Sub_Options/buttonBack", "click Main_Sub_Main/buttonOptions", "click Toggle_Options_Controls", "show");
		Assert.Contains("\"Fermer / Menu\"", french);
		Assert.DoesNotContain("\"Close / Menu\"", french);
		Run("click Toggle_Options_Accessability", "click accessLanguageDropdown/toggleButton", "click accessLanguageDropdown/containerTable/00");
		Assert.Equal("English", CLocalisationManager.ActiveLanguage);
		Assert.Contains("\"On\"", Run("click Toggle_Options_Gameplay", "show"));
	}

	/// <summary>
	/// The menu's screens (new game modes, speed run, scenarios, statistics, achievements and
	/// leaderboards with their lists) and the classic setup's steps (every disease, a gene slot,
	/// each difficulty) show texts: no label is a key (words joined by '_').
	/// </summary>
	[Fact]
	public void TheMenuAndSetupScreensShowTextsNotKeys()
	{
		Run("click CureDLC_Confirm_Overlay/buttonA", "show", "click Main_Sub_Main/buttonSinglePlayer");
		foreach (string mode in new[] { "Speed", "Official", "Custom", "Cure", "Classic" })
		{
			Run("click Main_Sub_NewGame/button" + mode, "show");
		}
		Run("click Main_Sub_NewGame/buttonSpeed", "click Main_Sub_NewGame/buttonStart", "show", "click Menu_Sub_Speedrun/buttonBack");
		Run("click Main_Sub_NewGame/buttonOfficial", "click Main_Sub_NewGame/buttonStart", "show", "click Menu_Sub_Official/buttonBack");
		Run("click Main_Sub_NewGame/buttonBack", "click Main_Sub_Main/buttonLeaderboard", "show", "click Main_Sub_Stats_Select/show", "show");
		foreach (string list in new[] { "modeList", "plagueList", "scenarioList", "rankList" })
		{
			Run("click " + list + "/toggleButton", "show", "click " + list + "/toggleButton");
		}
		Run("click Main_Sub_Highscore/buttonBack", "click Main_Sub_Stats_Select/stats", "show", "click Main_Sub_Stats_Select/show", "show");
		CUIManager.instance.SetSubScreen(CUIManager.instance.GetScreen("MainMenuScreen").GetSubScreen("Main_Sub_Achievements"));
		Run("wait 2", "show");
		Restart();
		Run("click CureDLC_Confirm_Overlay/buttonA", "click Main_Sub_Main/buttonSinglePlayer", "click Main_Sub_NewGame/buttonClassic", "click Main_Sub_NewGame/buttonStart", "show", "click Red_Confirm_Overlay_Single/buttonA");
		for (int i = 1; i <= CGameManager.ActiveDiseases.Length; i++)
		{
			Run("click " + i.ToString("D6") + ".Disease Select button - " + CGameManager.ActiveDiseases[i - 1], "show");
		}
		Run("click 000001.Disease Select button - BACTERIA", "click GameSetupScreen/nextButton", "show");
		if (CUIManager.instance.IsActiveOverlay("Red_Confirm_Overlay_Single"))
		{
			Run("click Red_Confirm_Overlay_Single/buttonA");
		}
		Run("click geneSlot1", "show", "click GameSetupScreen/nextButton");
		foreach (string difficulty in CGameManager.Difficulties)
		{
			Run("click DifficultySelection/" + difficulty, "show");
		}
		string shown = output.ToString();
		Assert.Contains("CGSDifficultySubScreen", shown);
		Assert.Empty(Regex.Matches(shown, "\"[A-Za-z0-9]+(_[A-Za-z0-9]+)+\""));
	}

	public override void Dispose()
	{
		// The language is the program's own (static) state: the next test starts in English.
		CLocalisationManager.ActiveLanguage = "English";
		base.Dispose();
	}
}
