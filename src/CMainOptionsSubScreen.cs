/*
 * Drives the options menu. Five category toggles choose which panel is visible, and most widgets
 * write their settings straight into the options, sound and localisation managers. Control rebinds
 * go through a conflict check into a pending dictionary and reach the action manager only on
 * apply; leaving the screen or switching category while edits are pending opens a confirm prompt
 * first. Video choices are held in local fields and pushed to the live screen and quality
 * settings. They are saved only when the player accepts the countdown overlay, and are rolled back
 * from saved settings otherwise. Initialise runs once to wire the screen; SetActive(true) then
 * fills the widgets from saved values and attaches handlers a frame later, and SetActive(false)
 * detaches them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CMainOptionsSubScreen : CMainSubScreen
{
          /// <summary>
          /// One staged key binding: the action it targets, the new key and whether it belongs in
          /// the primary or alternate slot. Values wait in controlsMapped until ApplyControls hands
          /// each one to the action manager. KeyCode.None is staged when a conflicting binding is
          /// taken away.
          /// </summary>
          protected struct ControlMap
                    {
                              public string actionName { get; private set; }
                              public KeyCode keyCode { get; private set; }
                              public bool isPrimary { get; private set; }

                              public ControlMap(string actionName, KeyCode keyCode, bool isPrimary)
                                        {
                                                  this.actionName = actionName;
                                                  this.keyCode = keyCode;
                                                  this.isPrimary = isPrimary;
                                        }
                    }

          /// <summary>
          /// Countdown overlay used to accept or revert video changes. Initialise picks it by name
          /// according to isCureModeUI.
          /// </summary>
          private CSettingsOverlay settingsOverlay;
          /// <summary>
          /// Yes/no overlay shared by the conflict, pending-apply, reset, translation and
          /// progress-reset prompts.
          /// </summary>
          private CConfirmOverlay confirmOverlay;
          private CConfirmOverlay controlsConfirmOverlay;
          private COptionsManager optionsManager;

          /// <summary>
          /// Its Show trigger fires after each gameplay setting change and when video settings are
          /// applied.
          /// </summary>
          public Animator savingAnimator = null;

          [Header("Category")]
          public UIToggle toggleAccessability = null;
          public UIToggle toggleAudio = null;
          public UIToggle toggleControls = null;
          public UIToggle toggleGameplay = null;
          public UIToggle toggleVideo = null;
          public GameObject catagoryAccessability = null;
          public GameObject catagoryAudio = null;
          public GameObject catagoryControls = null;
          public GameObject catagoryGameplay = null;
          public GameObject catagoryVideo = null;
          /// <summary>
          /// Last panel passed to SetCatagory. A repeat call with the same object returns early.
          /// </summary>
          private GameObject catagoryActive = null;
          /// <summary>
          /// Holds the five panels in the order Initialise adds them. SetCatagory hides every entry
          /// except the chosen one.
          /// </summary>
          protected List<GameObject> categories = new List<GameObject>();

          [Header("Accessability")]
          protected int mnLangCurrent = 0;
          public UIButton accessLangPrev = null;
          public UIButton accessLangNext = null;
          public UILabel accessLangName = null;
          public UIDropdownPopupList accessLanguageDropdown = null;
          public UIButton accessFontPrev = null;
          public UIButton accessFontNext = null;
          public UILabel accessFontName = null;
          public UILabelAutotranslate[] translateLabels = null;

          [Header("Audio")]
          public PercentageSlider audioMasterSlider = null;
          public PercentageSlider audioMusicSlider = null;
          public PercentageSlider audioSFXSlider = null;

          private bool firstAwakeMaster = true;
          private bool firstAwakeMusic = true;
          private bool firstAwakeSFX = true;

          [Header("Controls")]
          public GameObject controlsActionTemplate = null;
          public UITable controlsActionParent = null;
          public UIPanel controlActionPanel = null;
          public UIButton controlsResetButton = null;
          public UIButton controlsApplyButton = null;
          /// <summary>
          /// Holds one row per listed action, in the order AddAction created them.
          /// </summary>
          protected List<ActionLabel> actions = new List<ActionLabel>();
          /// <summary>
          /// Pending rebinds, keyed by action name plus _Primary or _Alternate. Rebinding the same
          /// slot twice keeps only the latest edit. A non-zero count makes Back and category
          /// switches ask to apply first.
          /// </summary>
          protected Dictionary<string, ControlMap> controlsMapped = new Dictionary<string, ControlMap>();

          [Header("General")]
          public OptionsSelector generalInterface = null;
          public OptionsSelector generalTooltip = null;
          public OptionsSelector generalAutopause = null;
          public OptionsSelector generalPopups = null;
          public OptionsSelector generalBackpause = null;
          public OptionsSelector generalPlayVideo = null;
          public OptionsSelector generalPityMode = null;
          public UIButton generalReset = null;
          public PercentageSlider generalMouseSensitivity = null;
          public PercentageSlider generalKeySensitivity = null;

          [Header("Video")]
          public UIDropdownPopupList videoResolutionPopup = null;
          public UIDropdownPopupList videoAAPopup = null;
          public UIDropdownPopupList videoFPSPopup = null;
          public OptionsSelector videoWindowed = null;
          public OptionsSelector videoDynamics = null;
          public OptionsSelector videoParticles = null;
          public OptionsSelector videoVSync = null;
          public OptionsSelector videoAnisotropic = null;
          public UIButton videoApplySettings = null;

          [Header("Language")]
          public UIButton helpTranslateButton = null;

          [Header("Is Cure Mode UI")]
          public bool isCureModeUI = false;


          /// <summary>
          /// Pending resolution. SetActive loads it from saved settings and the resolution dropdown
          /// changes it. It is clamped to at least 800x600 when applied, and only ConfirmApply
          /// writes it back to saved settings. NonSerialized keeps Unity from serializing this
          /// public field with the object.
          /// </summary>
          [NonSerialized]
          public int mnTargetResWidth = 0;
          [NonSerialized]
          public int mnTargetResHeight = 0;

          /// <summary>
          /// Pending video values, copied from saved settings on SetActive and on revert. The
          /// Change handlers edit only these fields, DoApplyVideo applies them and ConfirmApply
          /// stores them.
          /// </summary>
          protected EState meDynamics = EState.Off;
          protected EState meParticles = EState.Off;
          protected EWindowedType meTargetWindowed = EWindowedType.Fullscreen;
          protected EAntiAliasing meTargetAA = EAntiAliasing.AA_0;
          protected ETargetFPS meTargetFPS = ETargetFPS.T_30;
          protected AnisotropicFiltering meAnisotropic = AnisotropicFiltering.Disable;
          protected EVSync meVSync = EVSync.On;

          /// <summary>
          /// Count of rows created so far. Each row's object name starts with it.
          /// </summary>
          protected int mnActions;

          /// <summary>
          /// Toggle that was current when the apply prompt opened. The prompt's callbacks put it
          /// back into UIToggle.current before ChangeCatagory runs again.
          /// </summary>
          private UIToggle currentToggle;
          private bool langHack = false;

          /// <summary>
          /// Lower bounds both for which resolutions are listed and for any resolution that is
          /// applied.
          /// </summary>
          private const int MIN_HEIGHT = 600;
          private const int MIN_WIDTH = 800;
          /// <summary>
          /// Set after the first dropdown fill, so later activations skip the fill unless force is
          /// passed.
          /// </summary>
          private bool resolutionsPopulated = false;

          /// <summary>
          /// Wires the screen once. It collects the category panels, routes every category toggle
          /// to ChangeCatagory, builds a row per rebindable action, picks the overlay set and hooks
          /// the tab actions.
          /// </summary>
          public override void Initialise()
          {
                    base.Initialise();
                    optionsManager = COptionsManager.instance;

                    categories.Add(catagoryAccessability);
                    categories.Add(catagoryAudio);
                    categories.Add(catagoryControls);
                    categories.Add(catagoryGameplay);
                    categories.Add(catagoryVideo);

                    EventDelegate.Set(toggleAccessability.onChange, ChangeCatagory);
                    EventDelegate.Set(toggleAudio.onChange, ChangeCatagory);
                    EventDelegate.Set(toggleControls.onChange, ChangeCatagory);
                    EventDelegate.Set(toggleGameplay.onChange, ChangeCatagory);
                    EventDelegate.Set(toggleVideo.onChange, ChangeCatagory);

                    int actionCount = CActionManager.instance.mAction.Count;
                    for (int n = 0; n < actionCount; n++)
                    {
                              // Actions whose name contains SC_INPUT get no row, and neither do
                              // inactive actions. The actions list can therefore be shorter than
                              // the action manager's list.
                              if (!CActionManager.instance.mAction[n].Contains("SC_INPUT") && CActionManager.instance.IsActionActive(n))
                              {
                                        // Each row starts with the action's localisation key and
                                        // the keys currently held in both action maps at the same
                                        // index.
                                        AddAction(CActionManager.instance.mAction[n], CActionManager.instance.GetLoc(n), CActionManager.instance.ActionMap1KeyCodes()[n], CActionManager.instance.ActionMap2KeyCodes()[n]);
                              }
                    }
                    // isCureModeUI chooses between two named sets of overlays. Because of the as
                    // cast, an overlay of another type leaves the field null.
                    settingsOverlay = isCureModeUI ? CUIManager.instance.GetOverlay("Red_Settings_Overlay_Cure") as CSettingsOverlay : CUIManager.instance.GetOverlay("Red_Settings_Overlay") as CSettingsOverlay;
                    confirmOverlay = isCureModeUI ? CUIManager.instance.GetOverlay("Red_Confirm_Overlay_Cure") as CConfirmOverlay : CUIManager.instance.GetOverlay("Red_Confirm_Overlay") as CConfirmOverlay;
                    controlsConfirmOverlay = isCureModeUI ? CUIManager.instance.GetOverlay("Red_Confirm_Overlay_Single_Cure") as CConfirmOverlay : CUIManager.instance.GetOverlay("Red_Confirm_Overlay_Single") as CConfirmOverlay;

                    // The tab actions stay registered for the life of this object. The widget
                    // handlers, by contrast, are attached and detached with SetActive.
                    CActionManager.instance.AddListener("SC_INPUT_TAB_LEFT", TabLeft, gameObject, -1);
                    CActionManager.instance.AddListener("SC_INPUT_TAB_RIGHT", TabRight, gameObject, -1);
                    langHack = false;
                    helpTranslateButton.gameObject.SetActive(false);
          }

          /// <summary>
          /// Opening always lands on the Gameplay category and loads every widget from the managers
          /// before any handler is attached. Closing detaches the handlers and, in a tutorial,
          /// restores the gameplay widgets that opening forced and hid.
          /// </summary>
          public override void SetActive(bool b)
          {
                    base.SetActive(b);
                    if (b)
                    {
                              SetCatagory(catagoryGameplay);
                              toggleGameplay.value = true;
                              mnLangCurrent = CLocalisationManager.GetCurrentLanguageID();
                              audioMasterSlider.SetValue(CSoundManager.instance.MasterVolume);
                              audioMusicSlider.SetValue(CSoundManager.instance.MusicVolumeBase);
                              audioSFXSlider.SetValue(CSoundManager.instance.SFXVolumeBase);
                              generalMouseSensitivity.SetValue(COptionsManager.instance.mouseSensivity);
                              generalKeySensitivity.SetValue(COptionsManager.instance.keySensivity);
                              generalInterface.SetByName(optionsManager.InterfaceType.ToString());
                              generalTooltip.SetByName(optionsManager.Tooltips.ToString());
                              // Two-state selectors use index 1 for on and 0 for off.
                              generalBackpause.Set((optionsManager.mbBackPause) ? 1 : 0);
                              // Back pause is hidden in multiplayer, where ChangeBackPause keeps
                              // the app running in the background regardless of the setting.
                              generalBackpause.gameObject.SetActive(!CGameManager.IsMultiplayerGame);
                              generalAutopause.Set((optionsManager.mbAutoPause) ? 1 : 0);
                              generalPopups.Set((optionsManager.mbExtraPopups) ? 1 : 0);
                              generalPlayVideo.SetByName(optionsManager.videoSettings.playVideo.ToString());
                              // The pity mode selector is optional. Unity's object truth check
                              // skips it when it is unassigned.
                              if (generalPityMode)
                              {
                                        generalPityMode.Set((optionsManager.mbPityMode) ? 1 : 0);
                              }

                              // In a tutorial these selectors are forced to fixed indexes and
                              // hidden. Only the widgets change here; the managers keep their
                              // saved values.
                              if (CGameManager.IsTutorialGame)
                              {
                                        generalInterface.Set(1);
                                        generalInterface.gameObject.SetActive(false);
                                        generalAutopause.Set(0);
                                        generalAutopause.gameObject.SetActive(false);
                                        generalPopups.Set(1);
                                        generalPopups.gameObject.SetActive(false);
                                        generalBackpause.Set(0);
                                        generalBackpause.gameObject.SetActive(false);
                                        generalPlayVideo.gameObject.SetActive(false);
                                        if (generalPityMode)
                                        {
                                                  generalPityMode.Set(0);
                                                  generalPityMode.gameObject.SetActive(false);
                                        }
                              }
                              else
                              {
                                        // Clears any Show trigger still set, so the saving
                                        // indicator does not play just because the screen opened.
                                        savingAnimator.ResetTrigger("Show");
                              }

                              videoDynamics.SetByName(optionsManager.ShowDynamics.ToString());
                              videoParticles.SetByName(optionsManager.ShowParticles.ToString());
                              videoWindowed.SetByName(optionsManager.videoSettings.windowMode.ToString());
                              videoAnisotropic.SetByName(optionsManager.videoSettings.anisotropicFiltering.ToString());
                              videoVSync.SetByName(optionsManager.videoSettings.vSync.ToString());

                              // The pending video fields start equal to saved settings, so
                              // applying without changes re-applies what is saved.
                              mnTargetResWidth = optionsManager.videoSettings.windowWidth;
                              mnTargetResHeight = optionsManager.videoSettings.windowHeight;
                              meTargetWindowed = optionsManager.videoSettings.windowMode;
                              meTargetAA = optionsManager.videoSettings.msaaLevel;
                              meDynamics = optionsManager.ShowDynamics;
                              meParticles = optionsManager.ShowParticles;
                              meTargetFPS = optionsManager.videoSettings.targetFps;
                              meAnisotropic = optionsManager.videoSettings.anisotropicFiltering;
                              meVSync = optionsManager.videoSettings.vSync;
                              Debug.Log("Set Active: local: " + meTargetFPS.ToString() + " options " + optionsManager.videoSettings.targetFps.ToString());
                              // Both coroutines wait one frame first, so the dropdowns are filled
                              // and the handlers attached only after this method returns.
                              StartCoroutine(PopulateResolutionDropdown());
                              StartCoroutine(AddEventListeners());

                              // Key labels are reloaded from the action manager's committed maps.
                              SetControlsText();
                              // Drops any rebinds still staged from an earlier visit and dims the
                              // apply button.
                              ClearLocalControlMaps();
                    }
                    else
                    {
                              RemoveEventListeners();

                              // Undoes the tutorial overrides made on opening: each hidden
                              // selector gets its real saved value back and is shown again.
                              if (CGameManager.IsTutorialGame)
                              {
                                        generalInterface.SetByName(optionsManager.InterfaceType.ToString());
                                        generalInterface.gameObject.SetActive(true);
                                        generalAutopause.Set((optionsManager.mbAutoPause) ? 1 : 0);
                                        generalAutopause.gameObject.SetActive(true);
                                        generalPopups.Set((optionsManager.mbExtraPopups) ? 1 : 0);
                                        generalPopups.gameObject.SetActive(true);
                                        generalBackpause.Set((optionsManager.mbBackPause) ? 1 : 0);
                                        generalBackpause.gameObject.SetActive(true);
                                        generalPlayVideo.gameObject.SetActive(true);
                                        if (generalPityMode)
                                        {
                                                  generalPityMode.Set((optionsManager.mbPityMode) ? 1 : 0);
                                                  generalPityMode.gameObject.SetActive(true);
                                        }
                              }
                    }
          }

          /// <summary>
          /// Attaches every widget handler one frame after SetActive set the widget values.
          /// EventDelegate.Set replaces whatever the event list held. The selectors register their
          /// callbacks through their own AddCallbackDelegate.
          /// </summary>
          protected IEnumerator AddEventListeners()
          {
                    yield return null;
                    // Catagory Accessability
                    EventDelegate.Set(accessLanguageDropdown.onSelect, LanguageChange);

                    // Catagory Audio
                    EventDelegate.Set(audioMasterSlider.slider.onChange, ChangeMasterVolume);
                    EventDelegate.Set(audioMusicSlider.slider.onChange, ChangeMusicVolume);
                    EventDelegate.Set(audioSFXSlider.slider.onChange, ChangeSFXVolume);

                    // Catagory Gameplay
                    generalInterface.AddCallbackDelegate(ChangeInterface);
                    generalTooltip.AddCallbackDelegate(ChangeTooltip);
                    generalAutopause.AddCallbackDelegate(ChangeAutopause);
                    generalPopups.AddCallbackDelegate(ChangePopups);
                    generalBackpause.AddCallbackDelegate(ChangeBackPause);
                    generalPlayVideo.AddCallbackDelegate(ChangeVideoPlayback);
                    EventDelegate.Set(generalMouseSensitivity.slider.onChange, ChangeMouseSensitivity);
                    EventDelegate.Set(generalKeySensitivity.slider.onChange, ChangeKeySensitivity);
                    EventDelegate.Set(generalReset.onClick, ResetGameProgessPopup);

                    if (generalPityMode)
                    {
                              generalPityMode.AddCallbackDelegate(ChangePityMode);
                    }

                    // Catagory Video
                    videoWindowed.AddCallbackDelegate(ChangeWindowed);
                    videoDynamics.AddCallbackDelegate(ChangeDynamics);
                    videoParticles.AddCallbackDelegate(ChangeParticles);
                    videoAnisotropic.AddCallbackDelegate(ChangeAnisotropic);
                    videoVSync.AddCallbackDelegate(ChangeVSync);
                    EventDelegate.Set(videoResolutionPopup.onSelect, ChangeResolution);
                    EventDelegate.Set(videoAAPopup.onSelect, ChangeAA);
                    EventDelegate.Set(videoFPSPopup.onSelect, ChangeTargetFPS);
                    EventDelegate.Set(videoApplySettings.onClick, ApplyVideo);

                    EventDelegate.Set(helpTranslateButton.onClick, TranslatePopup);

                    // The controls reset and apply buttons are optional, and both are wired
                    // whenever the reset button is assigned.
                    if (controlsResetButton)
                    {
                              EventDelegate.Set(controlsResetButton.onClick, ResetControlsPopup);
                              EventDelegate.Set(controlsApplyButton.onClick, ApplyControls);
                    }
          }

          /// <summary>
          /// Detaches the handlers that AddEventListeners attached. Selectors drop theirs through
          /// RemoveCallbackDelegate, which takes no argument.
          /// </summary>
          protected void RemoveEventListeners()
          {
                    // Catagory Accessability
                    EventDelegate.Remove(accessLanguageDropdown.onSelect, LanguageChange);

                    // Catagory Audio
                    EventDelegate.Remove(audioMasterSlider.slider.onChange, ChangeMasterVolume);
                    EventDelegate.Remove(audioMusicSlider.slider.onChange, ChangeMusicVolume);
                    EventDelegate.Remove(audioSFXSlider.slider.onChange, ChangeSFXVolume);

                    // Catagory Gameplay
                    generalInterface.RemoveCallbackDelegate();
                    generalTooltip.RemoveCallbackDelegate();
                    generalAutopause.RemoveCallbackDelegate();
                    generalPopups.RemoveCallbackDelegate();
                    generalBackpause.RemoveCallbackDelegate();
                    generalPlayVideo.RemoveCallbackDelegate();
                    EventDelegate.Remove(generalMouseSensitivity.slider.onChange, ChangeMouseSensitivity);
                    EventDelegate.Remove(generalKeySensitivity.slider.onChange, ChangeKeySensitivity);
                    EventDelegate.Remove(generalReset.onClick, ResetGameProgessPopup);

                    // Catagory Video
                    videoWindowed.RemoveCallbackDelegate();
                    videoDynamics.RemoveCallbackDelegate();
                    videoParticles.RemoveCallbackDelegate();
                    videoAnisotropic.RemoveCallbackDelegate();
                    videoVSync.RemoveCallbackDelegate();
                    EventDelegate.Remove(videoResolutionPopup.onSelect, ChangeResolution);
                    EventDelegate.Remove(videoAAPopup.onSelect, ChangeAA);
                    EventDelegate.Remove(videoFPSPopup.onSelect, ChangeTargetFPS);
                    EventDelegate.Remove(videoApplySettings.onClick, ApplyVideo);

                    EventDelegate.Remove(helpTranslateButton.onClick, TranslatePopup);

                    if (controlsResetButton)
                    {
                              EventDelegate.Remove(controlsResetButton.onClick, ResetControlsPopup);
                              EventDelegate.Remove(controlsApplyButton.onClick, ApplyControls);
                    }
          }

          /// <summary>
          /// With rebinds pending, either choice in the prompt ends by calling Back again, after
          /// applying or after discarding. That second pass finds controlsMapped empty, saves
          /// preferences and leaves.
          /// </summary>
          protected override void Back()
          {
                    // Check if there are unapplied settings, if so ask the user if they want to keep the changes
                    if (controlsMapped.Count > 0)
                    {
                              ApplyControlsPopup(ApplyControlsBack, CancelControlsBack);
                    }
                    else
                    {
                              // Preferences changed by the gameplay handlers are written out here
                              // on the way out.
                              optionsManager.SavePrefs();

                              // The main menu screen component is disabled before the base class
                              // navigates back.
                              CUIManager.instance.GetScreen("MainMenuScreen").enabled = false;
                              base.Back();
                    }
          }

          /// <summary>
          /// Hides every category panel other than the requested one, then shows it. Null, or the
          /// panel already active, is a no-op. For example, passing catagoryAudio deactivates the
          /// other four panels and activates audio.
          /// </summary>
          public void SetCatagory(GameObject catagory)
          {
                    if (catagory == null || catagoryActive == catagory)
                    {
                              return;
                    }

                    for (int n = 0; n < categories.Count; n++)
                    {
                              if (categories[n] != catagory)
                              {
                                        catagoryActive = catagory;
                                        categories[n].SetActive(false);
                              }
                    }

                    catagory.SetActive(true);
          }

          /// <summary>
          /// Reacts only to the press phase of the action. Each press moves one tab left through
          /// Gameplay, Accessibility, Controls, Video, Audio and back to Gameplay. UIToggle.current
          /// is set by hand because ChangeCatagory reads it to pick the panel.
          /// </summary>
          private void TabLeft(CActionManager.ActionType actionType)
          {
                    if (actionType == CActionManager.ActionType.EPressed)
                    {
                              if (toggleGameplay.value)
                              {
                                        toggleGameplay.value = false;
                                        toggleAccessability.value = true;
                                        UIToggle.current = toggleAccessability;
                              }
                              else if (toggleAudio.value)
                              {
                                        toggleAudio.value = false;
                                        toggleGameplay.value = true;
                                        UIToggle.current = toggleGameplay;
                              }
                              else if (toggleVideo.value)
                              {
                                        toggleVideo.value = false;
                                        toggleAudio.value = true;
                                        UIToggle.current = toggleAudio;
                              }
                              else if (toggleControls.value)
                              {
                                        toggleControls.value = false;
                                        toggleVideo.value = true;
                                        UIToggle.current = toggleVideo;
                              }
                              else if (toggleAccessability.value)
                              {
                                        toggleAccessability.value = false;
                                        toggleControls.value = true;
                                        UIToggle.current = toggleControls;
                              }

                              // Runs even when no toggle was on; it then acts on whatever
                              // UIToggle.current already held.
                              ChangeCatagory();
                    }
          }

          /// <summary>
          /// Mirror of TabLeft. It steps right through Gameplay, Audio, Video, Controls and
          /// Accessibility, then wraps to Gameplay.
          /// </summary>
          private void TabRight(CActionManager.ActionType actionType)
          {
                    if (actionType == CActionManager.ActionType.EPressed)
                    {
                              if (toggleGameplay.value)
                              {
                                        toggleGameplay.value = false;
                                        toggleAudio.value = true;
                                        UIToggle.current = toggleAudio;
                              }
                              else if (toggleAudio.value)
                              {
                                        toggleAudio.value = false;
                                        toggleVideo.value = true;
                                        UIToggle.current = toggleVideo;
                              }
                              else if (toggleVideo.value)
                              {
                                        toggleVideo.value = false;
                                        toggleControls.value = true;
                                        UIToggle.current = toggleControls;
                              }
                              else if (toggleControls.value)
                              {
                                        toggleControls.value = false;
                                        toggleAccessability.value = true;
                                        UIToggle.current = toggleAccessability;
                              }
                              else if (toggleAccessability.value)
                              {
                                        toggleAccessability.value = false;
                                        toggleGameplay.value = true;
                                        UIToggle.current = toggleGameplay;
                              }

                              ChangeCatagory();
                    }
          }

          /// <summary>
          /// Called from each toggle's onChange, from the tab actions and from the apply prompt's
          /// callbacks. With rebinds pending it only opens the apply prompt, remembering
          /// UIToggle.current so the prompt's callbacks can put it back. Otherwise it switches
          /// panels.
          /// </summary>
          protected void ChangeCatagory()
          {
                    // Cleared first so that a toggle remembered by an earlier prompt is not
                    // reused.
                    currentToggle = null;

                    // Check if there are unapplied settings, if so ask the user if they want to keep the changes
                    if (controlsMapped.Count > 0)
                    {
                              currentToggle = UIToggle.current;
                              ApplyControlsPopup(ApplyControlsCategory, CancelControlsCategory);
                    }
                    else
                    {
                              // INPUT_EXIT is removed and then added again with the priority
                              // argument 1 each time a category opens, keeping it bound to Back.
                              CActionManager.instance.RemoveListener("INPUT_EXIT", Back, gameObject);
                              CActionManager.instance.AddListener("INPUT_EXIT", Back, gameObject, 1);

                              // Stops here when the toggle that raised the event is off, so only a
                              // toggle that is on changes the panel.
                              if (!UIToggle.current.value)
                              {
                                        return;
                              }

                              // Panels are matched by the toggle's GameObject name. A toggle whose
                              // name matches none of these cases leaves the panel unchanged.
                              switch (UIToggle.current.name)
                              {
                                        case "Toggle_Options_Accessability":
                                                  SetCatagory(catagoryAccessability);
                                                  break;
                                        case "Toggle_Options_Audio":
                                                  SetCatagory(catagoryAudio);
                                                  break;
                                        case "Toggle_Options_Controls":
                                                  {
                                                            SetCatagory(catagoryControls);
                                                            // Each time the controls panel opens, the table is
                                                            // laid out again and the key labels are refreshed
                                                            // from the action manager.
                                                            controlsActionParent.Reposition();
                                                            SetControlsText();
                                                            break;
                                                  }
                                        case "Toggle_Options_Gameplay":
                                                  SetCatagory(catagoryGameplay);
                                                  break;
                                        case "Toggle_Options_Video":
                                                  SetCatagory(catagoryVideo);
                                                  break;
                              }
                    }
          }

          /// <summary>
          /// Sets the active language from the chosen dropdown value. Each listed label then
          /// translates itself again, so text updates without reopening the screen.
          /// </summary>
          protected void LanguageChange()
          {
                    CLocalisationManager.ActiveLanguage = UIDropdownPopupList.current.value;
                    for (int n = 0; n < translateLabels.Length; n++)
                    {
                              translateLabels[n].AutoTranslate();
                    }
          }

          /// <summary>
          /// The sound manager takes the raw slider value. Unlike the gameplay handlers, volume
          /// changes do not show the saving indicator.
          /// </summary>
          protected void ChangeMasterVolume()
          {
                    // Get the current value of the slider object which invoked this event
                    float f = UISlider.current.value;

                    // Update the Controller and Slider objects so it matches the rest
                    CSoundManager.instance.SetVolumeMaster(f);
                    audioMasterSlider.SetValue(f);
          }

          /// <summary>
          /// Same flow as ChangeMasterVolume, applied to music volume.
          /// </summary>
          protected void ChangeMusicVolume()
          {
                    // Get the current value of the slider object which invoked this event
                    float f = UISlider.current.value;

                    // Update the Controller and Slider objects so it matches the rest
                    CSoundManager.instance.SetVolumeMusic(f);
                    audioMusicSlider.SetValue(f);
          }

          /// <summary>
          /// Same flow as ChangeMasterVolume, applied to sound effect volume.
          /// </summary>
          protected void ChangeSFXVolume()
          {
                    // Get the current value of the slider object which invoked this event
                    float f = UISlider.current.value;

                    // Update the Controller and Slider objects so it matches the rest
                    CSoundManager.instance.SetVolumeSFX(f);
                    audioSFXSlider.SetValue(f);
          }

          /// <summary>
          /// Instantiates one row from the template under the table. The row is labelled with the
          /// localised action name and the text of both key codes, and its key edits go to
          /// TryChangeControl.
          /// </summary>
          protected void AddAction(string actionName, string actionLoc, KeyCode keyCode1, KeyCode keyCode2)
          {
                    // Incremented before use, so numbering starts at 1. For example, the third row
                    // created for an action is named 3_ followed by the action name.
                    mnActions++;

                    ActionLabel newObject = NGUITools.AddChild(controlsActionParent.gameObject, controlsActionTemplate).GetComponent<ActionLabel>();
                    newObject.name = mnActions.ToString() + "_" + actionName;
                    newObject.transform.localScale = Vector3.one;
                    newObject.SetText(actionLoc, CLocalisationManager.GetTextFromKeyCode(keyCode1), CLocalisationManager.GetTextFromKeyCode(keyCode2));

                    for (int n = 0; n < newObject.cursorAnchors.Length; n++)
                    {
                              // Cursor anchors listed on the row are pointed at the scrolling
                              // panel first. Every anchor found among the row's children is then
                              // given the table's panel.
                              newObject.cursorAnchors[n].panel = controlActionPanel;
                    }

                    // Each row reports a new key through onUpdate, passing itself, the key and
                    // whether the primary slot was edited.
                    newObject.onUpdate = TryChangeControl;
                    foreach (CControllerCursorAnchor anchor in newObject.GetComponentsInChildren<CControllerCursorAnchor>())
                    {
                              anchor.panel = controlsActionParent.mPanel;
                    }
                    actions.Add(newObject);
          }

          /// <summary>
          /// Relabels rows from the action manager's committed key maps, pairing row n with entry
          /// n. Staged but unapplied edits are therefore not shown after this runs.
          /// </summary>
          protected void SetControlsText()
          {
                    for (int n = 0; n < actions.Count; n++)
                    {
                              if (CActionManager.instance.IsActionActive(n))
                              {
                                        actions[n].SetText(CActionManager.instance.GetLoc(n), CLocalisationManager.GetTextFromKeyCode(CActionManager.instance.ActionMap1KeyCodes()[n]), CLocalisationManager.GetTextFromKeyCode(CActionManager.instance.ActionMap2KeyCodes()[n]));
                              }
                    }
          }

          /// <summary>
          /// Checks whether the new key already sits on an active action in the same context or the
          /// general context, counting staged edits as if they were applied. With no conflict, the
          /// edit is staged at once. With a conflict, the player is asked first, and OK clears the
          /// first conflicting slot before staging the new key.
          /// </summary>
          protected void TryChangeControl(ActionLabel actionObject, KeyCode keyCode, bool isPrimary)
          {
                    // Localised key text, passed to the conflict prompt.
                    string newBinding = CLocalisationManager.GetTextFromKeyCode(keyCode);
                    int actionIndex = actions.FindIndex(x => x == actionObject);
                    CActionManager.Context actionContext = CActionManager.instance.mActionContext[actionIndex];
                    // The primary and alternate maps are checked separately, each after staged
                    // edits are laid over it. A key freed or taken by an unapplied edit therefore
                    // counts in its pending state.
                    List<int> action1Indexes = FindMatchingActions(CompareCurrentControls(CActionManager.instance.ActionMap1KeyCodes(), true), keyCode, actionContext);
                    List<int> action2Indexes = FindMatchingActions(CompareCurrentControls(CActionManager.instance.ActionMap2KeyCodes(), false), keyCode, actionContext);
                    bool actionFound = false;
                    int currentBinding = -1;
                    string mapping = string.Empty;

                    // Primary conflicts take precedence. If the key is both a primary and an
                    // alternate elsewhere, only the first primary match is reported and cleared.
                    if (action1Indexes.Count > 0)
                    {
                              actionFound = true;
                              currentBinding = 0;
                              mapping = CLocalisationManager.GetText(CActionManager.instance.GetLoc(action1Indexes[0])) + " " + CLocalisationManager.GetText("FE_Options_Controls_Primary");
                    }
                    else if (action2Indexes.Count > 0)
                    {
                              actionFound = true;
                              currentBinding = 1;
                              mapping = CLocalisationManager.GetText(CActionManager.instance.GetLoc(action2Indexes[0])) + " " + CLocalisationManager.GetText("FE_Options_Controls_Alternate");
                    }

                    // Passed to the overlay along with the localised body: the key's text, and the
                    // conflicting action's name followed by the Primary or Alternate label.
                    Dictionary<string, string> keycodes = new Dictionary<string, string>
                              {
                                        {"keycode", newBinding},
                                        {"mapping", mapping}
                              };

                    if (actionFound)
                    {
                              confirmOverlay.ShowLocalised(
                                        "FE_Options_Controls_Assist_Title",
                                        "FE_Options_Controls_Assist_Body",
                                        "OK",
                                        "MP_Cancel",
                                        () =>
                                        {
                                                  // The conflicting slot is staged as KeyCode.None
                                                  // before the requested slot is staged with the new
                                                  // key. Only the first match in the chosen map is
                                                  // cleared.
                                                  ActionLabel conflictObject = null;
                                                  bool conflictIsPrimary = true;
                                                  if (currentBinding == 0)
                                                  {
                                                            conflictObject = actions[action1Indexes[0]];
                                                            conflictIsPrimary = true;
                                                  }
                                                  else if (currentBinding == 1)
                                                  {
                                                            conflictObject = actions[action2Indexes[0]];
                                                            conflictIsPrimary = false;
                                                  }
                                                  DoChangeControl(conflictObject, KeyCode.None, conflictIsPrimary);
                                                  DoChangeControl(actionObject, keyCode, isPrimary);
                                        },
                                        null,
                                        null,
                                        keycodes,
                                        false,
                                        false,
                                        false
                              );
                    }
                    else
                    {
                              DoChangeControl(actionObject, keyCode, isPrimary);
                    }
          }

          /// <summary>
          /// Shows the new key on the row's chosen input, stages it in controlsMapped and deselects
          /// both inputs. A null row does nothing.
          /// </summary>
          private void DoChangeControl(ActionLabel actionObject, KeyCode keyCode, bool isPrimary)
          {
                    if (actionObject == null)
                    {
                              return;
                    }

                    // KeyCode.None is turned into text the same way, so clearing a slot also
                    // updates its label.
                    string newBinding = CLocalisationManager.GetTextFromKeyCode(keyCode);
                    int actionIndex = actions.FindIndex(x => x == actionObject);

                    if (isPrimary)
                    {
                              actionObject.primaryInput.value = newBinding;
                              actionObject.actionPrimary.SetInitialText(newBinding, false);
                    }
                    else
                    {
                              actionObject.alternateInput.value = newBinding;
                              actionObject.actionAlternate.SetInitialText(newBinding, false);
                    }

                    // The action name comes from the action manager at the row's position in the
                    // actions list.
                    string actionName = CActionManager.instance.mAction[actionIndex];
                    // Pending edits are keyed by action name and slot, so each slot of an action
                    // keeps its own pending edit.
                    AddLocalControlMap(actionName + (isPrimary ? "_Primary" : "_Alternate"), new ControlMap(actionName, keyCode, isPrimary));

                    actionObject.primaryInput.isSelected = false;
                    actionObject.alternateInput.isSelected = false;
          }

          /// <summary>
          /// Lays staged edits over a key list from the action manager. Wherever an action has a
          /// staged edit for this slot, the staged key replaces that list entry. The list passed in
          /// is written in place and returned. For example, if action A's primary is staged as
          /// KeyCode.None, A's entry reads None, so FindMatchingActions no longer sees A's old key.
          /// </summary>
          private List<KeyCode> CompareCurrentControls(List<KeyCode> actions, bool isPrimary)
          {
                    for (int n = 0; n < actions.Count; n++)
                    {
                              if (controlsMapped.TryGetValue(CActionManager.instance.mAction[n] + (isPrimary ? "_Primary" : "_Alternate"), out ControlMap localMap) && localMap.isPrimary == isPrimary)
                              {
                                        actions[n] = localMap.keyCode;
                              }
                    }
                    return actions;
          }

          /// <summary>
          /// Returns the indexes of active actions whose key equals keyCode and whose context is
          /// general or equals the edited action's context. General actions therefore clash with
          /// every context.
          /// </summary>
          private List<int> FindMatchingActions(List<KeyCode> actions, KeyCode keyCode, CActionManager.Context context)
          {
                    List<int> indexes = new List<int>();

                    // Returns an empty list for KeyCode.None, so clearing a slot never raises a
                    // conflict prompt.
                    if (keyCode == KeyCode.None)
                    {
                              return indexes;
                    }

                    for (int n = 0; n < actions.Count; n++)
                    {
                              if (actions[n] == keyCode)
                              {
                                        CActionManager.Context actionContext = CActionManager.instance.mActionContext[n];
                                        if (CActionManager.instance.IsActionActive(n))
                                        {
                                                  if (actionContext == CActionManager.Context.EGeneral || actionContext == context)
                                                  {
                                                            indexes.Add(n);
                                                  }
                                        }
                              }
                    }

                    return indexes;
          }

          /// <summary>
          /// Staging an edit enables the apply button and raises its labels to full alpha. The
          /// dictionary indexer overwrites an earlier edit with the same key instead of throwing.
          /// </summary>
          private void AddLocalControlMap(string actionName, ControlMap controlMap)
          {
                    if (controlsApplyButton)
                    {
                              controlsApplyButton.isEnabled = true;
                              foreach (UILabel label in controlsApplyButton.GetComponentsInChildren<UILabel>(true))
                              {
                                        label.alpha = 1f;
                              }
                    }
                    controlsMapped[actionName] = controlMap;
          }

          /// <summary>
          /// Drops all staged edits and dims the apply button labels to half alpha, the look for
          /// nothing pending.
          /// </summary>
          private void ClearLocalControlMaps()
          {
                    if (controlsApplyButton)
                    {
                              controlsApplyButton.isEnabled = false;
                              foreach (UILabel label in controlsApplyButton.GetComponentsInChildren<UILabel>(true))
                              {
                                        label.alpha = 0.5f;
                              }
                    }
                    controlsMapped.Clear();
          }

          /// <summary>
          /// OK runs pressAAction and Cancel runs pressBAction. One pair of callbacks serves
          /// leaving the screen and another serves switching category.
          /// </summary>
          private void ApplyControlsPopup(CConfirmOverlay.PressDelegate pressAAction, CConfirmOverlay.PressDelegate pressBAction)
          {
                    confirmOverlay.ShowLocalised(
                              "FE_Options_Controls_Apply_Title",
                              "FE_Options_Controls_Apply_Text",
                              "OK",
                              "MP_Cancel",
                              pressAAction,
                              pressBAction
                    );
          }

          /// <summary>
          /// Discarding empties controlsMapped first, so the nested Back call saves and leaves
          /// without prompting again.
          /// </summary>
          private void CancelControlsBack()
          {
                    ClearLocalControlMaps();
                    Back();
          }

          /// <summary>
          /// Puts back the toggle remembered when the prompt opened, then reruns ChangeCatagory.
          /// That call finds nothing pending and switches panels.
          /// </summary>
          private void CancelControlsCategory()
          {
                    UIToggle.current = currentToggle;
                    ClearLocalControlMaps();
                    ChangeCatagory();
          }

          /// <summary>
          /// Applying also empties controlsMapped, so Back then proceeds without prompting.
          /// </summary>
          private void ApplyControlsBack()
          {
                    ApplyControls();
                    Back();
          }

          /// <summary>
          /// Same restore-then-switch order as CancelControlsCategory, but the staged edits are
          /// applied instead of dropped.
          /// </summary>
          private void ApplyControlsCategory()
          {
                    UIToggle.current = currentToggle;
                    ApplyControls();
                    ChangeCatagory();
          }

          /// <summary>
          /// Hands every staged edit and its slot to ActionReplace, then clears the staging
          /// dictionary and dims the apply button. Rows already show the new keys from
          /// DoChangeControl, so nothing is relabelled here.
          /// </summary>
          private void ApplyControls()
          {
                    foreach (KeyValuePair<string, ControlMap> map in controlsMapped)
                    {
                              ControlMap cm = map.Value;
                              CActionManager.instance.ActionReplace(cm.actionName, cm.keyCode, cm.isPrimary);
                              Debug.Log("Replace: " + cm.actionName + " " + CLocalisationManager.GetTextFromKeyCode(cm.keyCode) + " " + cm.isPrimary.ToString());
                    }
                    ClearLocalControlMaps();
          }

          /// <summary>
          /// Confirming runs ResetControls; cancelling only closes the prompt.
          /// </summary>
          private void ResetControlsPopup()
          {
                    confirmOverlay.ShowLocalised(
                              "FE_Options_Controls_Reset_Title",
                              "FE_Options_Controls_Reset_Text",
                              "FE_Reset_Controls_Button_Warning",
                              "MP_Cancel",
                              ResetControls
                    );
          }

          /// <summary>
          /// Restores the action manager's default bindings and relabels each row from its
          /// mActions1 and mActions2 lists. It then drops staged edits, which would otherwise put
          /// earlier choices back on top of the defaults.
          /// </summary>
          private void ResetControls()
          {
                    CActionManager.instance.ResetToDefaultActions();
                    for (int n = 0; n < actions.Count; n++)
                    {
                              actions[n].SetText(CActionManager.instance.GetLoc(n), CLocalisationManager.GetTextFromKeyCode(CActionManager.instance.mActions1[n]), CLocalisationManager.GetTextFromKeyCode(CActionManager.instance.mActions2[n]));
                    }
                    ClearLocalControlMaps();
          }


          /// <summary>
          /// The selector handlers share one shape. Move steps the selector forward or back and
          /// returns the new option's name, and Enum.Parse turns that name into the setting's type,
          /// throwing if it is not a member. The value goes straight to the options manager and the
          /// saving indicator shows.
          /// </summary>
          protected void ChangeInterface(bool isNext)
          {
                    COptionsManager.instance.InterfaceType = (EInterfaceType)Enum.Parse(typeof(EInterfaceType), generalInterface.Move(isNext));
                    savingAnimator.SetTrigger("Show");
          }

          protected void ChangeTooltip(bool isNext)
          {
                    COptionsManager.instance.Tooltips = (EState)Enum.Parse(typeof(EState), generalTooltip.Move(isNext));
                    savingAnimator.SetTrigger("Show");
          }

          protected void ChangeAutopause(bool isNext)
          {
                    COptionsManager.instance.AutoPause = (EState)Enum.Parse(typeof(EState), generalAutopause.Move(isNext));
                    savingAnimator.SetTrigger("Show");
          }

          /// <summary>
          /// Besides storing the setting, this decides whether the app keeps running when
          /// unfocused: it does when back pause is off or in multiplayer. PlayerPrefs key isRunInBG
          /// gets 1 when back pause is off and 0 when it is on. For example, turning back pause on
          /// in single player sets runInBackground to false and stores 0.
          /// </summary>
          protected void ChangeBackPause(bool isNext)
          {
                    COptionsManager.instance.BackgroundPause = (EState)Enum.Parse(typeof(EState), generalBackpause.Move(isNext));
                    Application.runInBackground = !COptionsManager.instance.mbBackPause || CGameManager.IsMultiplayerGame;
                    PlayerPrefs.SetInt("isRunInBG", COptionsManager.instance.mbBackPause ? 0 : 1);
                    savingAnimator.SetTrigger("Show");
          }

          /// <summary>
          /// Stored on the video settings object, but unlike the other video options it needs no
          /// apply step.
          /// </summary>
          protected void ChangeVideoPlayback(bool isNext)
          {
                    COptionsManager.instance.videoSettings.playVideo = (EState)Enum.Parse(typeof(EState), generalPlayVideo.Move(isNext));
                    savingAnimator.SetTrigger("Show");
          }

          protected void ChangePopups(bool isNext)
          {
                    COptionsManager.instance.ExtraPopups = (EState)Enum.Parse(typeof(EState), generalPopups.Move(isNext));
                    savingAnimator.SetTrigger("Show");
          }

          /// <summary>
          /// Reads the firing slider from UISlider.current, stores the value and echoes it to the
          /// percentage display.
          /// </summary>
          protected void ChangeMouseSensitivity()
          {
                    float newVal = UISlider.current.value;
                    COptionsManager.instance.mouseSensivity = newVal;
                    generalMouseSensitivity.SetValue(newVal);
                    savingAnimator.SetTrigger("Show");
          }

          /// <summary>
          /// Same flow as ChangeMouseSensitivity, applied to key sensitivity.
          /// </summary>
          protected void ChangeKeySensitivity()
          {
                    float newVal = UISlider.current.value;
                    COptionsManager.instance.keySensivity = newVal;
                    generalKeySensitivity.SetValue(newVal);
                    savingAnimator.SetTrigger("Show");
          }

          /// <summary>
          /// Only registered when the pity mode selector exists.
          /// </summary>
          protected void ChangePityMode(bool isNext)
          {
                    COptionsManager.instance.PityMode = (EState)Enum.Parse(typeof(EState), generalPityMode.Move(isNext));
                    savingAnimator.SetTrigger("Show");
          }

          /// <summary>
          /// The video selector handlers only update pending fields. Nothing reaches the screen
          /// until ApplyVideo, and nothing reaches saved settings until ConfirmApply.
          /// </summary>
          protected void ChangeDynamics(bool isNext)
          {
                    meDynamics = (EState)Enum.Parse(typeof(EState), videoDynamics.Move(isNext));
          }

          protected void ChangeParticles(bool isNext)
          {
                    meParticles = (EState)Enum.Parse(typeof(EState), videoParticles.Move(isNext));
          }

          protected void ChangeVSync(bool isNext)
          {
                    meVSync = (EVSync)Enum.Parse(typeof(EVSync), videoVSync.Move(isNext));
          }

          protected void ChangeAnisotropic(bool isNext)
          {
                    meAnisotropic = (AnisotropicFiltering)Enum.Parse(typeof(AnisotropicFiltering), videoAnisotropic.Move(isNext));
          }

          protected void ChangeWindowed(bool isNext)
          {
                    meTargetWindowed = (EWindowedType)Enum.Parse(typeof(EWindowedType), videoWindowed.Move(isNext));
          }

          /// <summary>
          /// The dropdown's None entry maps to AA_0. Any other value is parsed as an EAntiAliasing
          /// member name and throws if it is not one.
          /// </summary>
          protected void ChangeAA()
          {
                    if (UIDropdownPopupList.current.value == "None")
                    {
                              meTargetAA = (EAntiAliasing)Enum.Parse(typeof(EAntiAliasing), EAntiAliasing.AA_0.ToString());
                    }
                    else
                    {
                              meTargetAA = (EAntiAliasing)Enum.Parse(typeof(EAntiAliasing), UIDropdownPopupList.current.value);
                    }
          }

          /// <summary>
          /// Trims the dropdown value, then lets GetResolution set the pending size; its bool
          /// result is not used here.
          /// </summary>
          protected void ChangeResolution()
          {
                    string text = UIDropdownPopupList.current.value;
                    text = text.Trim(); // required to trim off excess spaces
                    GetResolution(text);
          }

          /// <summary>
          /// The value must be an ETargetFPS member name, matching how PopulateResolutionDropdown
          /// selects the list by targetFps.ToString().
          /// </summary>
          protected void ChangeTargetFPS()
          {
                    string text = UIDropdownPopupList.current.value;
                    meTargetFPS = (ETargetFPS)Enum.Parse(typeof(ETargetFPS), text);
          }

          /// <summary>
          /// Parses a WIDTHxHEIGHT string into the pending size. It returns true only when the
          /// string is well formed and differs from saved settings; otherwise it resets the pending
          /// size to the saved one and returns false. For example, with 1920x1080 saved, 1280x720
          /// sets 1280 by 720 and returns true, while 1920x1080 again, or text without two numbers,
          /// gives the saved size and false.
          /// </summary>
          protected bool GetResolution(string resolutionString)
          {
                    string[] split = resolutionString.Split('x');
                    if (split.Length == 2 && int.TryParse(split[0], out int width) && int.TryParse(split[1], out int height)
                              && (width != optionsManager.videoSettings.windowWidth || height != optionsManager.videoSettings.windowHeight))
                    {
                              mnTargetResWidth = width;
                              mnTargetResHeight = height;
                              return true;
                    }
                    mnTargetResWidth = optionsManager.videoSettings.windowWidth;
                    mnTargetResHeight = optionsManager.videoSettings.windowHeight;
                    return false;
          }

          /// <summary>
          /// The apply spans several frames: buffering, a one-frame wait, then the change.
          /// </summary>
          private void ApplyVideo()
          {
                    StartCoroutine(DoApplyVideo());
          }

          /// <summary>
          /// Applies the pending values to the live screen and quality settings without saving
          /// them. It then shows the settings overlay with a countdown of 10. The accept callback
          /// calls ConfirmApply, and BCallback and TCallback both call CancelApply.
          /// </summary>
          private IEnumerator DoApplyVideo()
          {
                    CInterfaceManager.instance.BufferRenderTextures();
                    savingAnimator.SetTrigger("Show");
                    yield return null;

                    // Clamps each axis separately. For example, a pending 640x480 becomes 800x600
                    // and 1024x576 becomes 1024x600.
                    mnTargetResWidth = Mathf.Max(mnTargetResWidth, MIN_WIDTH);
                    mnTargetResHeight = Mathf.Max(mnTargetResHeight, MIN_HEIGHT);

                    Debug.Log("Setting screen resolution for vid: " + mnTargetResWidth + "x" + mnTargetResHeight);
                    // Only EWindowedType.Fullscreen requests fullscreen; every other mode passes
                    // false.
                    Screen.SetResolution(mnTargetResWidth, mnTargetResHeight, (meTargetWindowed == EWindowedType.Fullscreen) ? true : false);

                    // Each enum is cast straight to int, so its numeric values are what Unity
                    // receives for antialiasing samples, target frame rate and vSync count.
                    QualitySettings.antiAliasing = (int)meTargetAA;
                    Application.targetFrameRate = (int)meTargetFPS;
                    QualitySettings.vSyncCount = (int)meVSync;
                    QualitySettings.anisotropicFiltering = meAnisotropic;

                    settingsOverlay.SetButtonText(CLocalisationManager.GetText("FE_Options_Screen_Resolution_Accept"), CLocalisationManager.GetText("FE_Options_Screen_Resolution_Revert"));
                    settingsOverlay.SetText(CLocalisationManager.GetText("FE_Options_Screen_Resolution_Title"), CLocalisationManager.GetText("FE_Options_Screen_Resolution_Message"));
                    settingsOverlay.ACallback = ConfirmApply;
                    settingsOverlay.BCallback = CancelApply;
                    settingsOverlay.TCallback = CancelApply;

                    settingsOverlay.ResetCountdown(10f);
                    CUIManager.instance.ShowOverlay(settingsOverlay);
                    yield return null;
                    // Render textures are restored one frame after the overlay is shown.
                    CInterfaceManager.instance.RestoreRenderTextures();
          }

          private void CancelApply()
          {
                    StartCoroutine(DoCancelApply());
          }

          /// <summary>
          /// Reverts to saved settings. It reloads every pending field, resets each video widget to
          /// match and reapplies the screen and quality settings. Render textures are buffered
          /// around the change as in DoApplyVideo.
          /// </summary>
          private IEnumerator DoCancelApply()
          {
                    CInterfaceManager.instance.BufferRenderTextures();
                    yield return null;
                    mnTargetResWidth = optionsManager.videoSettings.windowWidth;
                    mnTargetResHeight = optionsManager.videoSettings.windowHeight;
                    meTargetWindowed = optionsManager.videoSettings.windowMode;
                    meTargetAA = optionsManager.videoSettings.msaaLevel;
                    meDynamics = optionsManager.ShowDynamics;
                    meParticles = optionsManager.ShowParticles;
                    meVSync = optionsManager.videoSettings.vSync;
                    meTargetFPS = optionsManager.videoSettings.targetFps;
                    meAnisotropic = optionsManager.videoSettings.anisotropicFiltering;

                    // Widgets are matched by the same strings they were filled with. For example,
                    // the resolution popup is matched by width, x, then height text.
                    videoResolutionPopup.SetByValue(mnTargetResWidth.ToString() + "x" + mnTargetResHeight.ToString());
                    videoAAPopup.SetByValue(meTargetAA.ToString());
                    videoFPSPopup.SetByValue(meTargetFPS.ToString());
                    videoDynamics.SetByName(meDynamics.ToString());
                    videoParticles.SetByName(meParticles.ToString());
                    videoWindowed.SetByName(meTargetWindowed.ToString());
                    videoAnisotropic.SetByName(meAnisotropic.ToString());
                    videoVSync.SetByName(meVSync.ToString());

                    // Clamped after the widgets are set, so the dropdown shows the saved size even
                    // when the applied size is raised to the minimum.
                    mnTargetResWidth = Mathf.Max(mnTargetResWidth, MIN_WIDTH);
                    mnTargetResHeight = Mathf.Max(mnTargetResHeight, MIN_HEIGHT);

                    Debug.Log("Setting screen resolution: " + mnTargetResWidth + "x" + mnTargetResHeight);
                    Screen.SetResolution(mnTargetResWidth, mnTargetResHeight, (meTargetWindowed == EWindowedType.Fullscreen) ? true : false);
                    QualitySettings.antiAliasing = (int)meTargetAA;
                    QualitySettings.vSyncCount = (int)meVSync;
                    Application.targetFrameRate = (int)meTargetFPS;
                    QualitySettings.anisotropicFiltering = meAnisotropic;

                    // Dynamics and particles are pushed to the options manager here on revert;
                    // DoApplyVideo itself does not apply them.
                    optionsManager.SetDynamics(meDynamics == EState.On);
                    optionsManager.SetParticles(meParticles == EState.On);
                    yield return null;
                    CInterfaceManager.instance.RestoreRenderTextures();
          }

          /// <summary>
          /// Copies every pending video value into the saved video settings and the options
          /// manager, then SavePrefs persists them. The resolution stored is the clamped one from
          /// DoApplyVideo.
          /// </summary>
          private void ConfirmApply()
          {
                    optionsManager.videoSettings.windowWidth = mnTargetResWidth;
                    optionsManager.videoSettings.windowHeight = mnTargetResHeight;
                    optionsManager.videoSettings.windowMode = meTargetWindowed;
                    optionsManager.videoSettings.msaaLevel = meTargetAA;
                    optionsManager.ShowDynamics = meDynamics;
                    optionsManager.ShowParticles = meParticles;
                    optionsManager.videoSettings.targetFps = meTargetFPS;
                    optionsManager.videoSettings.anisotropicFiltering = meAnisotropic;
                    optionsManager.videoSettings.vSync = meVSync;
                    optionsManager.videoSettings.targetFps = meTargetFPS;

                    optionsManager.SavePrefs();
          }

          /// <summary>
          /// Fills the antialiasing, frame rate, language and resolution dropdowns once and skips
          /// the fill on later activations unless force is true. Each list is selected to match
          /// saved or pending values.
          /// </summary>
          public IEnumerator PopulateResolutionDropdown(bool force = false)
          {
                    // Waits one frame, so the fill happens after SetActive has returned.
                    yield return null;

                    if (!resolutionsPopulated || force)
                    {
                              // Populate the AA drop down
                              videoAAPopup.CreateNameListFromEnum<EAntiAliasing>("FE_Options_");
                              videoAAPopup.SetByValue(optionsManager.videoSettings.msaaLevel.ToString());

                              videoFPSPopup.CreateValueListFromEnum<ETargetFPS, int>();
                              videoFPSPopup.SetByValue(optionsManager.videoSettings.targetFps.ToString());

                              // Populate languages
                              List<string> langNames = new List<string>();
                              // Two parallel lists are built: langLocalisedNames gets each
                              // language name as returned and langNames gets its localised form.
                              // Both go to the dropdown, which is then selected by the active
                              // language.
                              List<string> langLocalisedNames = new List<string>();
                              for (int n = 0; n < CLocalisationManager.GetLanguageNum(); n++)
                              {
                                        string langName = CLocalisationManager.GetLanguageName(n);
                                        langLocalisedNames.Add(langName);
                                        langNames.Add(CLocalisationManager.GetLanguageNameLocalised(langName));
                              }
                              accessLanguageDropdown.AddListElements(null, langNames, langLocalisedNames);

                              accessLanguageDropdown.SetByValue(CLocalisationManager.ActiveLanguage);

                              // Populate the resolution drop down
                              Dictionary<string, List<string>> ratios = new Dictionary<string, List<string>>();
                              // Groups each resolution of at least 800x600 by aspect ratio, using
                              // 100 times width over height truncated to an int. For example,
                              // 1920x1080 gives 177 and lands in 16:9, 1680x1050 gives 160 for
                              // 16:10, 1024x768 gives 133 for 4:3 and 1280x1024 gives 125 for 5:4.
                              // Anything outside these bands goes to Other.
                              for (int n = 0; n < Screen.resolutions.Length; n++)
                              {
                                        if (Screen.resolutions[n].height >= MIN_HEIGHT && Screen.resolutions[n].width >= MIN_WIDTH)
                                        {
                                                  int temp = (int)(100.0f * Screen.resolutions[n].width / Screen.resolutions[n].height);
                                                  string resolution = Screen.resolutions[n].width.ToString() + "x" + Screen.resolutions[n].height.ToString();
                                                  string state;

                                                  if (temp >= 175 && temp < 180)
                                                  {
                                                            state = "16:9";
                                                  }
                                                  else if (temp >= 158 && temp < 162)
                                                  {
                                                            state = "16:10";
                                                  }
                                                  else if (temp >= 131 && temp < 135)
                                                  {
                                                            state = "4:3";
                                                  }
                                                  else if (temp >= 122 && temp < 128)
                                                  {
                                                            state = "5:4";
                                                  }
                                                  else
                                                  {
                                                            state = "Other";
                                                  }

                                                  if (!ratios.ContainsKey(state))
                                                  {
                                                            ratios[state] = new List<string>();
                                                  }
                                                  // The same size can appear more than once in
                                                  // Screen.resolutions, for example at different
                                                  // refresh rates, so repeats are skipped.
                                                  if (!ratios[state].Contains(resolution))
                                                  {
                                                            ratios[state].Add(resolution);
                                                  }
                                        }
                              }

                              // Each ratio becomes a group in the dropdown, with its sizes in the
                              // order they were found.
                              foreach (var category in ratios)
                              {
                                        videoResolutionPopup.AddListElements(category.Key, category.Value, null);
                              }

                              // The popup is selected by the pending size, and its title label is
                              // also set to that text directly.
                              videoResolutionPopup.SetByValue(mnTargetResWidth + "x" + mnTargetResHeight);
                              videoResolutionPopup.titleLabel.text = mnTargetResWidth + "x" + mnTargetResHeight;
                              videoResolutionPopup.Reposition();

                              resolutionsPopulated = true;
                              langHack = true;
                    }
          }

          /// <summary>
          /// Confirming opens the translation site; declining only closes the prompt.
          /// </summary>
          private void TranslatePopup()
          {
                    confirmOverlay.ShowLocalised(
                              "FE_Options_Translations_Assist_Title",
                              "FE_Options_Translations_Assist_Text",
                              "FE_Options_Translations_Assist_Translate_Yes_Button",
                              "FE_Options_Translations_Assist_Translate_No_Button",
                              ShowTranslateWebsite
                    );
          }

          /// <summary>
          /// Opens a fixed address in the system browser through Unity.
          /// </summary>
          private void ShowTranslateWebsite()
          {
                    Application.OpenURL("http://l.studio.example/?http://translation.studio.example/");
          }

          /// <summary>
          /// Confirming runs DoResetGameProgess; cancelling leaves progress untouched.
          /// </summary>
          private void ResetGameProgessPopup()
          {
                    confirmOverlay.ShowLocalised(
                              "FE_Options_Reset_Progress_Title",
                              "FE_Confirm_Progress_Reset",
                              "OK",
                              "MP_Cancel",
                              DoResetGameProgess
                    );
          }

          /// <summary>
          /// Clears stored stats through CPlayerInfoSteam and resets pity mode in the options
          /// manager.
          /// </summary>
          private void DoResetGameProgess()
          {
                    CPlayerInfoSteam.ClearAllSteamStats();
                    COptionsManager.instance.ResetPityMode();
          }
}
