extern alias GameAssembly;
using UnityEngine;

/// <summary>
/// The new scenario's part of the creator's scene: the close buttons of "New_Overlay" and
/// "Editor_Overlay", the disease type overlay's toggles (one a disease type the game offers, picked
/// one at a time) and the disease section's button that opens it.
/// </summary>
public partial class Main
{
	/// <summary>The radio group of the disease type overlay's toggles.</summary>
	private const int DiseaseTypeGroup = 1;

	private void WireNewScenario()
	{
		foreach (string name in new[] { "New_Overlay", "Editor_Overlay" })
		{
			GameObject overlay;
			if (objects.TryGetValue("UI Root/" + name, out overlay))
			{
				overlay.GetComponent<CNewScenarioOverlay>().exitButtons = new[] { (UIButton)Add("UI Root/" + name + "/exitButton", "UIButton") };
			}
		}
		CDiseaseSelectOverlay select = objects["UI Root/CDiseaseSelectOverlay"].GetComponent<CDiseaseSelectOverlay>();
		string diseases = Group("UI Root/CDiseaseSelectOverlay/Diseases");
		foreach (Disease.EDiseaseType type in GameAssembly::CGameManager.ActiveDiseases)
		{
			DiseaseUnlockHelper toggle = (DiseaseUnlockHelper)Add(diseases + "/" + type, "UIToggle,DiseaseUnlockHelper");
			toggle.buttonDiseaseType = type;
			toggle.toggle.group = DiseaseTypeGroup;
			select.diseaseSelectToggles.Add(toggle);
		}
		UIButton button = (UIButton)Add("UI Root/Sidebar/diseaseSection/Disease_Type_Button", "UIButton");
		EventDelegate.Add(button.onClick, () => CUIManager.instance.ShowOverlay(select));
	}
}
