using UnityEngine;

/// <summary>
/// The translations screen "Translations_Panel" as the scene holds it: its templates (a language's
/// row, and a language's tag toggle with its label) under an inactive holder, so that only their copies show; the sidebar's button that opens it.
/// </summary>
public partial class Main
{
	private void WireTranslations()
	{
		CTranslationScreen translations = objects["UI Root/Translations_Panel"].GetComponent<CTranslationScreen>();
		GameObject templates = new GameObject("Templates");
		templates.transform.parent = translations.transform;
		templates.SetActive(false);
		objects["UI Root/Translations_Panel/Templates"] = templates;
		translations.languagePrefab.transform.parent = templates.transform;
		Destroy(translations.languageTagTogglePrefab);
		LanguageTagToggle tag = (LanguageTagToggle)Add("UI Root/Translations_Panel/Templates/Language_Tag", "UIToggle,LanguageTagToggle");
		tag.toggle = tag.GetComponent<UIToggle>();
		tag.tagNameLabel = (UILabel)Add("UI Root/Translations_Panel/Templates/Language_Tag/Label", "UILabel");
		translations.languageTagTogglePrefab = tag.gameObject;
		UIButton button = (UIButton)Add("UI Root/Sidebar/Translations_Button", "UIButton");
		EventDelegate.Add(button.onClick, () => CUIManager.instance.SetActiveScreen("Translations_Panel"));
	}
}
