/*
 * Runs the new-game menu. A row of toggles picks a game type, which is stored in
 * CGameManager.gameType and shown on one of three panels (standard, cure or scenario), and Forward
 * then launches a game or opens a sub screen based on that stored type. Toggle changes go through
 * OnClickType or OnClickScenarioType into SetGameType or SetGameTypeSTWScenario, which update
 * labels and sprites, while clicks on the toggles' image buttons go through ToggleClick, which
 * turns a quick second click into Forward. The cureTheWorld flag switches the wiring, the default
 * selection and the tutorial routing between the standard and cure variants. Under controller
 * navigation, Update selects by hover instead of by toggle state, and the tutorial callbacks track
 * whether the tutorial has reached free play.
 */
using System.Collections;
using System.Collections.Generic;
using BravoVel;
using BravoVel.Tutorial;
using UnityEngine;

public class CMainNewSubScreen : CMainSubScreen, ITutorial
{
	public UIToggle buttonClassic;

	public UIToggle buttonSpeed;

	public UIToggle buttonOfficial;

	public UIToggle buttonCustom;

	public UIToggle buttonTutorial;

	public UIToggle buttonCure;

	public UIToggle buttonSantasLittleHelper;

	public UIToggle buttonUltimateBoardGame;

	public UIButton buttonStart;

	public UIButton buttonStartCure;

	public UIButton buttonStartSTWScenario;

	public UIButton buttonStartCureTutorial;

	public UIButton buttonStartTutorial;

	public UIButton moreInformationButtonSTW;

	public UILabel textTypeTitle;

	public UILabel textTypeDescription;

	public UISprite spriteTypeImage;

	public UISprite spriteTypeGlow;

	public CConfirmOverlay mpConfirm;

	public UILabelAutotranslate menuTitleText;

	public GameObject curePanel;

	public GameObject standardPanel;

	public GameObject scenarioPanelSTW;

	public UILabel textTypeTitleCure;

	public UILabel textTypeDescriptionCure;

	public UISprite spriteTypeImageCure;

	public UISprite spriteTypeGlowCure;

	public UILabel textTypeTitleSTWScenario;

	public UILabel textTypeDescriptionSTWScenario;

	public UISprite spriteTypeImageSTWScenario;

	public UIScrollBar STWScenarioDescriptionScrollbar;

	public UILabel cureStartButtonText;

	/// <summary>
	/// Chooses the cure variant of the menu: which tutorial entry is shown, whether the scenario
	/// toggles are wired, the default selection and whether Tutorial is stored as CureTutorial.
	/// </summary>
	private bool cureTheWorld;

	/// <summary>
	/// Turns false when tutorial module "1A" begins and true when module "27B" completes; Forward
	/// copies it into the extra-popups option each time a tutorial game is launched.
	/// </summary>
	private bool tutorialFreePlay;

	/// <summary>
	/// Assigned only in SetActive and never cleared here, so the starting-toggle coroutine is
	/// started only by the first SetActive call.
	/// </summary>
	private Coroutine startToggleCoroutine;

	/// <summary>
	/// Real time of the last recorded click; with lastClicked it lets ToggleClick detect a double
	/// click.
	/// </summary>
	private float clickTime;

	private UIToggle lastClicked;

	/// <summary>
	/// Toggle of the current selection; ToggleClick ignores clicks while this is null.
	/// </summary>
	private UIToggle currentToggle;

	public override void Initialise()
	{
		base.Initialise();
		// Exactly one tutorial entry is visible: the separate start button in the standard
		// variant, the tutorial toggle in the cure variant.
		buttonStartTutorial.gameObject.SetActive(!cureTheWorld);
		buttonTutorial.gameObject.SetActive(cureTheWorld);
		// EventDelegate.Set replaces any handlers already in the list, so each event ends up with
		// this single callback.
		EventDelegate.Set(buttonStart.onClick, Forward);
		EventDelegate.Set(buttonStartCure.onClick, Forward);
		// The toggles' image buttons report clicks for double-click handling, while each toggle's
		// onChange below reports the selection itself.
		EventDelegate.Set(buttonClassic.GetComponent<UIImageButton>().onClick, ToggleClick);
		EventDelegate.Set(buttonSpeed.GetComponent<UIImageButton>().onClick, ToggleClick);
		EventDelegate.Set(buttonOfficial.GetComponent<UIImageButton>().onClick, ToggleClick);
		EventDelegate.Set(buttonCustom.GetComponent<UIImageButton>().onClick, ToggleClick);
		EventDelegate.Set(buttonTutorial.GetComponent<UIImageButton>().onClick, ToggleClick);
		EventDelegate.Set(buttonCure.GetComponent<UIImageButton>().onClick, ToggleClick);
		// Classic passes no analytics label, so OnClickType skips the analytics event for it.
		EventDelegate.Set(buttonClassic.onChange, delegate
		{
			OnClickType(IGame.GameType.Classic);
		});
		EventDelegate.Set(buttonSpeed.onChange, delegate
		{
			OnClickType(IGame.GameType.SpeedRun, "Click Speed Run");
		});
		EventDelegate.Set(buttonOfficial.onChange, delegate
		{
			OnClickType(IGame.GameType.Official, "Click Official Scenario");
		});
		EventDelegate.Set(buttonCustom.onChange, delegate
		{
			OnClickType(IGame.GameType.Custom, "Click Custom Scenario");
		});
		EventDelegate.Set(buttonTutorial.onChange, delegate
		{
			OnClickType(IGame.GameType.Tutorial, "Click Tutorial");
		});
		EventDelegate.Set(buttonCure.onChange, delegate
		{
			OnClickType(IGame.GameType.Cure, "Click Cure");
		});
		// These two are plain buttons, not toggles; OnClickType exempts the tutorial types from
		// its toggle-state check so these calls get through.
		EventDelegate.Set(buttonStartCureTutorial.onClick, delegate
		{
			OnClickType(IGame.GameType.CureTutorial, "Click Cure Tutorial");
		});
		EventDelegate.Set(buttonStartTutorial.onClick, delegate
		{
			OnClickType(IGame.GameType.Tutorial, "Click Tutorial");
		});
		// The two scenario toggles and their start button are wired only in the cure variant; both
		// use the Official type and differ only by scenario id.
		if (cureTheWorld)
		{
			EventDelegate.Set(buttonStartSTWScenario.onClick, Forward);
			EventDelegate.Set(buttonSantasLittleHelper.GetComponent<UIImageButton>().onClick, ToggleClick);
			EventDelegate.Set(buttonUltimateBoardGame.GetComponent<UIImageButton>().onClick, ToggleClick);
			EventDelegate.Set(buttonSantasLittleHelper.onChange, delegate
			{
				OnClickScenarioType(IGame.GameType.Official, "christmas_spirit", "Click Official Scenario");
			});
			EventDelegate.Set(buttonUltimateBoardGame.onChange, delegate
			{
				OnClickScenarioType(IGame.GameType.Official, "board_game", "Click Official Scenario");
			});
		}
		// Registration lets OnTutorialBegin and OnTutorialComplete receive module events.
		TutorialSystem.RegisterInterface(this);
	}

	private void Update()
	{
		// With controller navigation active, the hovered toggle drives the selection, not the
		// toggles' checked state.
		if (CSteamControllerManager.instance.controllerNavActive)
		{
			if (CUIManager.instance.IsHovering())
			{
				UIToggle component = CUIManager.instance.GetHover().GetComponent<UIToggle>();
				// Starting from the stored type means hovering anything not listed below leaves
				// the selection unchanged.
				IGame.GameType gameType = CGameManager.gameType;
				if (component == buttonClassic)
				{
					gameType = IGame.GameType.Classic;
				}
				else if (component == buttonSpeed)
				{
					gameType = IGame.GameType.SpeedRun;
				}
				else if (component == buttonOfficial)
				{
					gameType = IGame.GameType.Official;
				}
				else if (component == buttonCustom)
				{
					gameType = IGame.GameType.Custom;
				}
				else if (component == buttonTutorial)
				{
					gameType = IGame.GameType.Tutorial;
				}
				else if (component == buttonCure)
				{
					gameType = IGame.GameType.Cure;
				}
				else if (component == buttonStartCureTutorial)
				{
					gameType = IGame.GameType.CureTutorial;
				}
				else if (component == buttonStartTutorial)
				{
					gameType = IGame.GameType.Tutorial;
				}
				// Calling only on a change avoids rebuilding the panels every frame; for Tutorial
				// in the standard variant, SetGameType also calls Forward and so starts a game.
				if (CGameManager.gameType != gameType)
				{
					SetGameType(gameType);
				}
			}
			// All six toggles are unchecked every frame in this mode, so the selection shows only
			// through the panels.
			buttonClassic.value = false;
			buttonSpeed.value = false;
			buttonOfficial.value = false;
			buttonCustom.value = false;
			buttonTutorial.value = false;
			buttonCure.value = false;
		}
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			// Controller mode restores the stored type, or Classic when it is Invalid; it skips
			// the toggle restore below.
			if (CSteamControllerManager.instance.controllerNavActive)
			{
				SetGameType((CGameManager.gameType == IGame.GameType.Invalid) ? IGame.GameType.Classic : CGameManager.gameType);
				if (cureTheWorld)
				{
					SetGameType((CGameManager.gameType == IGame.GameType.Invalid) ? IGame.GameType.Cure : CGameManager.gameType);
				}
				return;
			}
			// Maps the stored type back to its toggle. Classic and Invalid both fall to the
			// variant's default, and a stored Tutorial becomes CureTutorial in the cure variant.
			// SetGameType calls Forward for the tutorial types, so showing the screen with one of
			// them stored launches it.
			switch (CGameManager.gameType)
			{
			case IGame.GameType.Classic:
			case IGame.GameType.Invalid:
				if (cureTheWorld)
				{
					currentToggle = buttonCure;
					currentToggle.value = true;
					SetGameType(IGame.GameType.Cure);
				}
				else
				{
					currentToggle = buttonClassic;
					currentToggle.value = true;
					SetGameType(IGame.GameType.Classic);
				}
				break;
			case IGame.GameType.Custom:
				currentToggle = buttonCustom;
				currentToggle.value = true;
				SetGameType(IGame.GameType.Custom);
				break;
			case IGame.GameType.Official:
				currentToggle = buttonOfficial;
				currentToggle.value = true;
				SetGameType(IGame.GameType.Official);
				break;
			case IGame.GameType.SpeedRun:
				currentToggle = buttonSpeed;
				currentToggle.value = true;
				SetGameType(IGame.GameType.SpeedRun);
				break;
			case IGame.GameType.Tutorial:
				currentToggle = buttonTutorial;
				currentToggle.value = true;
				if (cureTheWorld)
				{
					SetGameType(IGame.GameType.CureTutorial);
				}
				else
				{
					SetGameType(IGame.GameType.Tutorial);
				}
				break;
			case IGame.GameType.Cure:
				currentToggle = buttonCure;
				currentToggle.value = true;
				SetGameType(IGame.GameType.Cure);
				break;
			case IGame.GameType.CureTutorial:
				currentToggle = buttonCure;
				currentToggle.value = true;
				SetGameType(IGame.GameType.CureTutorial);
				break;
			}
		}
		// This runs whether b is true or false. It is hosted on the UI manager, so deactivating
		// this screen does not stop it, and at the end of the frame it replaces the type restored
		// above with the variant's default.
		if (startToggleCoroutine == null)
		{
			startToggleCoroutine = CUIManager.instance.StartCoroutine(SetStartingToggle());
		}
	}

	private void ToggleClick()
	{
		if (!(currentToggle != null))
		{
			return;
		}
		// Controller presses go forward at once. With a mouse, a second click on the same
		// still-checked toggle within 0.3 s counts as a double click: clicks at 10.00 s and 10.20
		// s give 0.20 < 0.3, so Forward runs, while a 0.35 s gap just records the new time.
		if (CSteamControllerManager.instance.controllerNavActive || (lastClicked == currentToggle && lastClicked.value && Time.realtimeSinceStartup - clickTime < 0.3f))
		{
			Forward();
			return;
		}
		// realtimeSinceStartup is unaffected by Time.timeScale, so a paused or slowed game clock
		// does not change the timing.
		clickTime = Time.realtimeSinceStartup;
		lastClicked = currentToggle;
	}

	private void OnClickType(IGame.GameType gameMode, string analytics = null)
	{
		// onChange fires when a toggle turns off as well as on, and only turn-on events are
		// handled. The tutorial types are exempt because they also arrive from plain buttons,
		// where UIToggle.current need not describe the click.
		if (gameMode != IGame.GameType.CureTutorial && gameMode != IGame.GameType.Tutorial && (UIToggle.current == null || !UIToggle.current.value))
		{
			return;
		}
		if (!string.IsNullOrEmpty(analytics))
		{
			Analytics.Event(analytics);
		}
		// For button-driven tutorial calls, this stores whatever UIToggle.current holds, possibly
		// null.
		currentToggle = UIToggle.current;
		SetGameType(gameMode);
	}

	private void OnClickScenarioType(IGame.GameType gameMode, string scenarioID, string analytics)
	{
		// Uses the same turn-on filter as OnClickType, but without the tutorial exemption.
		if (!(UIToggle.current == null) && UIToggle.current.value)
		{
			if (!string.IsNullOrEmpty(analytics))
			{
				Analytics.Event(analytics);
			}
			SetGameTypeSTWScenario(gameMode, CGameManager.GetOfficialScenario(scenarioID));
		}
	}

	private void SetGameTypeSTWScenario(IGame.GameType gameMode, ScenarioInformation scenInfo)
	{
		// The more-information handler is rebound on every scenario selection; the button itself
		// is shown only for the board game entry.
		EventDelegate.Set(moreInformationButtonSTW.onClick, (gameScreen.GetSubScreen("Menu_Sub_Official") as CMainOfficialSubScreen).MoreInfo);
		CGameManager.gameType = gameMode;
		// Only the scenario panel remains visible, and only for Official, which is the type both
		// callers pass.
		scenarioPanelSTW.SetActive(gameMode == IGame.GameType.Official);
		curePanel.SetActive(value: false);
		standardPanel.SetActive(value: false);
		string text = null;
		// Each known id fills the scenario labels, picks the image sprite and hands the scenario
		// to the official sub screen, which Forward later asks to run it. The description
		// scrollbar is reset to 0.
		switch (scenInfo.id)
		{
		case "christmas_spirit":
			moreInformationButtonSTW.gameObject.SetActive(false);
			textTypeTitleSTWScenario.text = CLocalisationManager.GetText("Santa's Little Helper");
			textTypeDescriptionSTWScenario.text = CLocalisationManager.GetText("The world is dark and gloomy. Boring governments worldwide have banned holidays, laughter and celebrations. Humanity has forgotten how to have fun - people dress in grey and spend all their time working. Luckily, the Neurax Worm has teamed up with Santa and is determined to infect the whole world with joy and happiness.\nCan Santa's little helper make a miracle happen?");
			text = "event_christmas";
			(gameScreen.GetSubScreen("Menu_Sub_Official") as CMainOfficialSubScreen).SetCurrentSTWScenario(scenInfo);
			STWScenarioDescriptionScrollbar.value = 0f;
			break;
		case "board_game":
			moreInformationButtonSTW.gameObject.SetActive(true);
			textTypeTitleSTWScenario.text = CLocalisationManager.GetText("Ultimate Board Games");
			textTypeDescriptionSTWScenario.text = CLocalisationManager.GetText("Investors have given you TWO YEARS to design, produce and distribute a new board game. Can you top the sales charts in that time?");
			text = "event_boardgame";
			(gameScreen.GetSubScreen("Menu_Sub_Official") as CMainOfficialSubScreen).SetCurrentSTWScenario(scenInfo);
			STWScenarioDescriptionScrollbar.value = 0f;
			break;
		}
		// An id not listed leaves the labels as they were and sets the sprite name to null.
		spriteTypeImageSTWScenario.spriteName = text;
		spriteTypeImageSTWScenario.MarkAsChanged();
	}

	private void SetGameType(IGame.GameType eType)
	{
		// The stored and the displayed type can differ. In the cure variant, Tutorial is stored as
		// CureTutorial, but the switch below still uses eType, so the Tutorial labels appear with
		// the cure tutorial sprite prefix.
		CGameManager.gameType = eType;
		if (cureTheWorld && eType == IGame.GameType.Tutorial)
		{
			CGameManager.gameType = IGame.GameType.CureTutorial;
		}
		// The cure panel is shown only for Cure; every other type, CureTutorial included, uses the
		// standard panel.
		curePanel.SetActive(eType == IGame.GameType.Cure);
		standardPanel.SetActive(eType != IGame.GameType.Cure);
		scenarioPanelSTW.SetActive(value: false);
		var value = default(string);
		switch (eType)
		{
		case IGame.GameType.Classic:
			textTypeTitle.text = CLocalisationManager.GetText("FE_Game_Mode_Classic");
			textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Classic_Text");
			value = "Classic_Mode_";
			// The separate tutorial button reappears only with Classic in the standard variant;
			// the other standard types hide it.
			if (!cureTheWorld)
			{
				buttonStartTutorial.gameObject.SetActive(true);
			}
			break;
		case IGame.GameType.SpeedRun:
			textTypeTitle.text = CLocalisationManager.GetText("Speed Run");
			textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Speed_Run_Text");
			value = "Speedrun_Mode_";
			buttonStartTutorial.gameObject.SetActive(false);
			break;
		case IGame.GameType.Official:
			textTypeTitle.text = CLocalisationManager.GetText("FE_Game_Mode_Official_Scenarios");
			textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Official_Scenarios_Text");
			if (cureTheWorld)
			{
				value = "Scenario_Mode_Cure_";
			}
			else
			{
				value = "Scenario_Mode_";
			}
			buttonStartTutorial.gameObject.SetActive(false);
			break;
		case IGame.GameType.Custom:
			textTypeTitle.text = CLocalisationManager.GetText("FE_Game_Mode_Custom_Scenarios");
			textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Custom_Scenarios_Text");
			value = "Custom_Scenario_Mode_";
			buttonStartTutorial.gameObject.SetActive(false);
			break;
		case IGame.GameType.Tutorial:
			textTypeTitle.text = CLocalisationManager.GetText("FE_Help_Tutorial");
			textTypeDescription.text = CLocalisationManager.GetText("FE_Game_Mode_Tutorial_Text");
			value = "Tutorial_Mode_";
			// In the cure variant, choosing Tutorial only updates the display and leaves
			// CureTutorial stored. In the standard variant it launches the tutorial at once
			// through Forward.
			if (cureTheWorld)
			{
				value = "Tutorial_Mode_Cure_";
				break;
			}
			buttonStartTutorial.gameObject.SetActive(false);
			Forward();
			break;
		case IGame.GameType.Cure:
			textTypeTitleCure.text = CLocalisationManager.GetText("FE_Game_Mode_Cure");
			textTypeDescriptionCure.text = CLocalisationManager.GetText("Can you save the world?");
			value = "Cure_Mode_";
			break;
		case IGame.GameType.CureTutorial:
			textTypeTitleCure.text = CLocalisationManager.GetText("FE_Help_Tutorial");
			textTypeDescriptionCure.text = CLocalisationManager.GetText("FE_Game_Mode_Tutorial_Text");
			value = "Cure_Mode_";
			// Choosing CureTutorial launches it immediately, because Forward reads the stored
			// type, which is CureTutorial here.
			Forward();
			break;
		// Other types, such as Invalid, change only the panels and leave the labels and sprites as
		// they were.
		default:
			return;
		}
		if (eType == IGame.GameType.Cure)
		{
			// Matches Forward's Cure branch: with the DLC the button reads Play, and without it
			// the button offers the DLC, which Forward opens instead of starting a game.
			cureStartButtonText.text = (Main.HasCureDLC() ? CLocalisationManager.GetText("Play") : CLocalisationManager.GetText("FE_Get_DLC"));
		}
		if (value == null)
		{
			return;
		}
		// Sprite names are the prefix plus A for the image and B for the glow, so Classic gives
		// Classic_Mode_A and Classic_Mode_B. Only Cure writes the cure panel's sprites, and
		// MakePixelPerfect resizes each sprite to its native size after the swap.
		if (eType == IGame.GameType.Cure)
		{
			spriteTypeImageCure.spriteName = value + "A";
			spriteTypeGlowCure.spriteName = value + "B";
			spriteTypeImageCure.MarkAsChanged();
			spriteTypeImageCure.MakePixelPerfect();
			spriteTypeGlowCure.MarkAsChanged();
			spriteTypeGlowCure.MakePixelPerfect();
			return;
		}
		spriteTypeImage.spriteName = value + "A";
		spriteTypeGlow.spriteName = value + "B";
		spriteTypeImage.MarkAsChanged();
		spriteTypeImage.MakePixelPerfect();
		spriteTypeGlow.MarkAsChanged();
		spriteTypeGlow.MakePixelPerfect();
	}

	/// <summary>Starts the tutorial from its first module, as its button does (Help's Tutorial restarts it so).</summary>
	public void StartTutorial()
	{
		// Sets the stored type directly, bypassing SetGameType, so no panel is updated and the
		// cure variant's remapping to CureTutorial does not apply.
		CGameManager.gameType = IGame.GameType.Tutorial;
		Forward();
	}

	protected override void Forward()
	{
		// Acts only on the stored type; Invalid or any unlisted type does nothing. Most paths save
		// the current breadcrumb before leaving, but the tutorial paths and the cure variant's
		// Official path do not.
		switch (CGameManager.gameType)
		{
		case IGame.GameType.Classic:
			CUIManager.instance.SaveBreadcrumbCurrent();
			CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
			break;
		case IGame.GameType.Cure:
			if (Main.HasCureDLC())
			{
				CUIManager.instance.SaveBreadcrumbCurrent();
				CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
				break;
			}
			Analytics.Event("Click CureDLC NewGame");
			(gameScreen as CMainMenuScreen).OpenCureDLCWebsite();
			break;
		case IGame.GameType.SpeedRun:
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Menu_Sub_Speedrun"));
			break;
		case IGame.GameType.Official:
			// The cure variant runs the scenario picked in SetGameTypeSTWScenario straight from
			// this menu instead of opening the official list.
			if (cureTheWorld)
			{
				(gameScreen.GetSubScreen("Menu_Sub_Official") as CMainOfficialSubScreen).RunScenarioFromSTWMenu();
				break;
			}
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Menu_Sub_Official"));
			break;
		case IGame.GameType.Custom:
			CUIManager.instance.SaveBreadcrumbCurrent();
			CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Menu_Sub_Custom"));
			break;
		case IGame.GameType.Tutorial:
		{
			// Tutorial options: auto-pause on, pause on back off, and extra popups only once free
			// play is reached. The tutorial system is reset and rewound before the tutorial game
			// is created.
			COptionsManager.instance.mbAutoPause = true;
			COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
			COptionsManager.instance.mbBackPause = false;
			((PIETutorialSystem)TutorialSystem.Instance).ResetAndRewind();
			CGameManager.CreateGame(null, Disease.EDiseaseType.TUTORIAL);
			CGSScreen oScreenInactive = CUIManager.instance.GetScreen("GameSetupScreen") as CGSScreen;
			CUIManager.instance.SetActiveScreen(oScreenInactive);
			break;
		}
		case IGame.GameType.CureTutorial:
		{
			// Same steps as Tutorial, but with the cure tutorial disease type and the cure setup
			// screen.
			COptionsManager.instance.mbAutoPause = true;
			COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
			COptionsManager.instance.mbBackPause = false;
			((PIETutorialSystem)TutorialSystem.Instance).ResetAndRewind();
			CGameManager.CreateGame(null, Disease.EDiseaseType.CURETUTORIAL);
			CGSScreen oScreenInactive2 = CUIManager.instance.GetScreen("GameSetupScreen_Cure") as CGSScreen;
			CUIManager.instance.SetActiveScreen(oScreenInactive2);
			break;
		}
		}
	}

	private IEnumerator SetStartingToggle()
	{
		// Waiting until the end of the frame lets SetActive's own restore finish first; the
		// variant's default selection then replaces it.
		yield return new WaitForEndOfFrame();
		if (cureTheWorld)
		{
			currentToggle = buttonCure;
			currentToggle.value = true;
			SetGameType(IGame.GameType.Cure);
		}
		else
		{
			currentToggle = buttonClassic;
			currentToggle.value = true;
			SetGameType(IGame.GameType.Classic);
		}
	}

	public void OnTutorialBegin(Module withModule)
	{
		// Starting module 1A turns free play off and applies it to the extra-popups option at
		// once, not only at the next launch.
		if (withModule.Name == "1A")
		{
			tutorialFreePlay = false;
			COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
		}
	}

	public void OnTutorialComplete(Module completedModule)
	{
		// Completing module 27B turns free play on, so later tutorial launches enable extra
		// popups.
		if (completedModule.Name == "27B")
		{
			tutorialFreePlay = true;
			COptionsManager.instance.mbExtraPopups = tutorialFreePlay;
		}
	}

	/// <summary>
	/// Skip, mode exit, suspend and resume need no action on this screen.
	/// </summary>
	public void OnTutorialSkip(Module skippedModule)
	{
	}

	public void OnTutorialModeExit(Module currentModule)
	{
	}

	public void OnTutorialSuspend(Module currentModule)
	{
	}

	public void OnTutorialResume(Module currentModule)
	{
	}
}
