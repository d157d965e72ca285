extern alias Creator;
using System.IO;
using UnityEngine;
using Xunit;
using ScenarioCreatorAPI = Creator::ScenarioCreatorAPI;

/// <summary>The translations screen: the main language locked, a language enabled by its export, the translated file imported.</summary>
public partial class CreatorTests
{
	[Fact]
	public void ALanguageIsExportedAndItsTranslationImported()
	{
		ScenarioCreatorAPI api = ScenarioCreatorAPI.Instance;
		api.LoadDefaults();
		api.FinialiseNewScenario();
		api.ScenarioData.scenTitle = "Red Sky";
		api.LocalSaveCurrent("Red");
		Creator::CUIManager.instance.ShowOverlay("Sidebar");
		Run("click Translations_Button", "wait 2", "click Translations_Panel/masterLanguageLockButton", "click Confirmation_Modal/Button_Action_B");
		Assert.Equal("English", api.ScenarioData.scenMainLanguage);

		string export = Path.Combine(dataPath, "red_french.txt");
		Run("file " + export, "click 01_Language_French/enableButton", "click Confirmation_Modal/Button_Action_B", "wait 2");
		Assert.Contains("Red Sky=Red Sky", File.ReadAllText(export));
		Assert.True(api.ExportPublishData.HasExportData("French"));

		File.WriteAllText(export, "Red Sky=Ciel rouge\n");
		Run("file " + export, "click 01_Language_French/importButton", "wait 2");
		Assert.True(api.ExportPublishData.HasImportData("French"));
		Assert.Equal("Ciel rouge", CLocalisationManager.GetImportedLanguagePairs("French")["Red Sky"]);
		Assert.True(EngineHost.FindObject("Translations_Panel/languageTagTable/French").activeSelf);
		// Its tag, ticked as it shows, is in the scenario's publish data with the main language's.
		Assert.Equal(new[] { "English", "French" }, api.LocalLoadPublish("Red").languageTags);

		// After a restart (nothing kept in memory) the scenario has its languages again.
		CLocalisationManager.ClearCustomLanguages(null);
		Boot();
		Run("click loadScenarioButton", "type Load_Overlay/m_filenameInput Red", "click Load_Overlay/m_loadButton", "wait 2");
		Assert.True(CLocalisationManager.HasImportedLanguage("English"));
		Assert.Equal("Ciel rouge", CLocalisationManager.GetImportedLanguagePairs("French")["Red Sky"]);
	}
}
