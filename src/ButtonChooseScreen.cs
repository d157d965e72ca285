/*
 * Sends a button click to a named UI screen through CUIManager, and can save a breadcrumb first.
 * In tutorial games the click is filtered. The cure tutorial checks the last completed and active
 * module names. The standard tutorial either blocks the click or advances the tutorial and delays
 * the switch to the end of the frame. Outside the standard tutorial, multiplayer games open the
 * pause screen through a separate path.
 */
using System.Collections;
using UnityEngine;

public class ButtonChooseScreen : MonoBehaviour
{
	public bool saveBreadcrumb;

	public string screenName;

	private UIButton button;

	private void Awake()
	{
		button = GetComponent<UIButton>();
	}

	public void OnClick()
	{
		// A missing or disabled UIButton makes the click do nothing.
		if ((Object)button != (Object)null && button.isEnabled)
		{
			if (CGameManager.IsTutorialGame && CGameManager.gameType == IGame.GameType.CureTutorial)
			{
				// In the cure tutorial only these three screens are gated; any other name is
				// logged and falls through to the normal switch.
				if (screenName != "HUDScreen" && screenName != "WorldScreen" && screenName != "DiseaseScreen")
				{
					Debug.Log((object)("SCREEN NAME: " + screenName));
				}
				else if (!CheckTutorialButtonRestrictions(screenName))
				{
					return;
				}
			}
			// This is a separate check, not an else, so the PauseScreen branch below runs only
			// when this standard-tutorial condition is false.
			if (CGameManager.IsTutorialGame && CGameManager.gameType == IGame.GameType.Tutorial)
			{
				if ((screenName == "DiseaseScreen" && (BravoVel.TutorialSystem.IsModuleActive("6A") || BravoVel.TutorialSystem.IsModuleActive("11B"))) || (screenName == "HUDScreen" && (BravoVel.TutorialSystem.IsModuleActive("14B") || BravoVel.TutorialSystem.IsModuleActive("18F") || BravoVel.TutorialSystem.IsModuleActive("21D"))) || (screenName == "WorldScreen" && BravoVel.TutorialSystem.IsModuleActive("19B")))
				{
					BravoVel.PIETutorialSystem pIETutorialSystem = (BravoVel.PIETutorialSystem)BravoVel.TutorialSystem.Instance;
					pIETutorialSystem.StartCoroutine(pIETutorialSystem.UpdateTutorial());
					// Cancels a delayed launch left pending by an earlier click, so repeated
					// clicks switch screens once.
					StopAllCoroutines();
					StartCoroutine(DelayedScreenLaunch());
					return;
				}
				// These screen and module combinations swallow the click without changing screens.
				if (((screenName == "WorldScreen" || screenName == "HUDScreen") && (BravoVel.TutorialSystem.IsModuleActive("12A") || BravoVel.TutorialSystem.IsModuleActive("12B") || BravoVel.TutorialSystem.IsModuleActive("13A") || BravoVel.TutorialSystem.IsModuleActive("13B") || BravoVel.TutorialSystem.IsModuleActive("13C") || BravoVel.TutorialSystem.IsModuleActive("14A"))) || (screenName == "WorldScreen" && BravoVel.TutorialSystem.IsModuleActive("14B")) || ((screenName == "DiseaseScreen" || screenName == "WorldScreen" || screenName == "HUDScreen") && (BravoVel.TutorialSystem.IsModuleActive("18A") || BravoVel.TutorialSystem.IsModuleActive("18B") || BravoVel.TutorialSystem.IsModuleActive("18C") || BravoVel.TutorialSystem.IsModuleActive("18D") || BravoVel.TutorialSystem.IsModuleActive("18E"))) || ((screenName == "DiseaseScreen" || screenName == "WorldScreen") && BravoVel.TutorialSystem.IsModuleActive("18F")) || ((screenName == "DiseaseScreen" || screenName == "CountryScreen" || screenName == "HUDScreen") && (BravoVel.TutorialSystem.IsModuleActive("20A") || BravoVel.TutorialSystem.IsModuleActive("20B") || BravoVel.TutorialSystem.IsModuleActive("21A") || BravoVel.TutorialSystem.IsModuleActive("21B") || BravoVel.TutorialSystem.IsModuleActive("21C"))) || ((screenName == "DiseaseScreen" || screenName == "CountryScreen") && BravoVel.TutorialSystem.IsModuleActive("21D")))
				{
					return;
				}
			}
			else if (screenName == "PauseScreen" && CGameManager.IsMultiplayerGame)
			{
				CUIManager.instance.OpenMultiplayerPauseScreen(saveBreadcrumb);
				return;
			}
			// The breadcrumb is saved before SetActiveScreen, while the old screen is still
			// active.
			if (saveBreadcrumb)
			{
				CUIManager.instance.SaveBreadcrumbCurrent();
			}
			CUIManager.instance.SetActiveScreen(screenName);
		}
	}

	private IEnumerator DelayedScreenLaunch()
	{
		// Delays the switch to the end of the current frame, after the tutorial update has been
		// started in OnClick.
		yield return (object)new WaitForEndOfFrame();
		if (saveBreadcrumb)
		{
			CUIManager.instance.SaveBreadcrumbCurrent();
		}
		CUIManager.instance.SetActiveScreen(screenName);
	}

	private bool CheckTutorialButtonRestrictions(string screen)
	{
		string lastCompletedModule = BravoVel.TutorialSystem.GetLastCompletedModule();
		if (screen == "HUDScreen")
		{
			// For HUDScreen these last completed modules allow the click; C42 and C55 also call
			// CheckModule with an always-true condition for the next named module.
			switch (lastCompletedModule)
			{
			case "C9":
			case "C19":
			case "C29":
			case "C50":
				return true;
			case "C42":
				BravoVel.TutorialSystem.CheckModule(() => true, "C43");
				return true;
			case "C55":
				BravoVel.TutorialSystem.CheckModule(() => true, "C56");
				return true;
			}
		}
		// Otherwise only the active module name can allow the click. These checks read the
		// screenName field, which equals the argument at the single call in OnClick.
		string activeModuleName = BravoVel.TutorialSystem.GetActiveModuleName();
		if (screenName == "DiseaseScreen" && (activeModuleName == "C3" || activeModuleName == "C13" || activeModuleName == "C21" || activeModuleName == "C34" || activeModuleName == "C51"))
		{
			return true;
		}
		if (screenName == "WorldScreen" && activeModuleName == "C48")
		{
			return true;
		}
		return false;
	}
}
