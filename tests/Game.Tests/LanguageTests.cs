using Xunit;

/// <summary>The language choice on the options screen: the strings file of that language, shown by the labels.</summary>
public class LanguageTests : MenuSession
{
	[Fact]
	public void ChoosingALanguageChangesTheVisibleLabels()
	{
		CloseNotice();
		string english = Run("click Main_Sub_Main/buttonOptions", "show");
		Assert.Contains("\"Close / Menu\"", english);
		Assert.Contains("\"English\"", english);
		// The language list: English, French.
		Run("click Toggle_Options_Accessability", "click accessLanguageDropdown/toggleButton", "click accessLanguageDropdown/containerTable/01");
		Assert.Equal("French", CLocalisationManager.ActiveLanguage);
		// The selectors follow at once; the rest of the screen when it shows again.
		Assert.Contains("\"Activé\"", Run("show"));
		string french = Run("click Main_Sub_Options/buttonBack", "click Main_Sub_Main/buttonOptions", "show");
		Assert.Contains("\"Fermer / Menu\"", french);
		Assert.DoesNotContain("\"Close / Menu\"", french);
		Run("click accessLanguageDropdown/toggleButton", "click accessLanguageDropdown/containerTable/00");
		Assert.Equal("English", CLocalisationManager.ActiveLanguage);
		Assert.Contains("\"On\"", Run("show"));
	}

	public override void Dispose()
	{
		// The language is the program's own (static) state: the next test starts in English.
		CLocalisationManager.ActiveLanguage = "English";
		base.Dispose();
	}
}
