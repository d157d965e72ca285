/*
 * Runs a standalone tutorial by showing one popup overlay per tutorial module and advancing
 * through the modules. Start hides every module's scene object and waits two frames. It then
 * fetches four overlays from CUIManager by name and wires their OK buttons to UpdateTutorial.
 * OnModuleUpdate picks the overlay for the module's popup type, moves it under that module's scene
 * object, fills in its title, controller glyphs, message and button, and shows it. A click or an
 * auto-dismiss timeout runs UpdateTutorial, which saves the module as complete in PlayerPrefs,
 * hides its objects, and then either triggers the next module in tutorialModuleObjects order or
 * only notifies listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BravoVel.Tutorial;
using System.Linq;
using BravoVel;

namespace BravoVel {

    /// <summary>
    /// Adds per-module scene objects and four shared popup overlays to the base tutorial system;
    /// Start registers this object as the base Instance so static and callback code can cast it
    /// back.
    /// </summary>
    public class PIETutorialSystem : TutorialSystem {
        
        /// <summary>
        /// Resolved by name in Start once CUIManager has run; each module uses exactly one of
        /// these, and the same overlay object is reused and reparented for every module of its
        /// type.
        /// </summary>
        private TutorialPopupOverlay majorPopupOverlay;
        private TutorialPopupOverlay minorRedPopupOverlay;
        private TutorialPopupOverlay minorBluePopupOverlay;
        private TutorialPopupOverlay minorCurePopupOverlay;
        
        /// <summary>
        /// Matched to modules by moduleName, which must be unique because lookups use
        /// SingleOrDefault, which throws on duplicates. Array order also defines the "next" module
        /// in UpdateTutorial.
        /// </summary>
        public TutorialModuleObject[] tutorialModuleObjects;
        
        /// <summary>
        /// Within this class these four flags are only cleared, in ResetAndRewind; nothing here
        /// sets them to true.
        /// </summary>
        public bool JustPlayedTutorial { get; set; }
        public bool DidWinTutorial { get; set; }
        public bool CompletedGeneTutorial { get; set; }
        public bool CompletedDifficultyTutorial { get; set; }

        /// <summary>
        /// Holds the module that was current when the pointer or select action went down, so the
        /// release can tell whether the click changed the module.
        /// </summary>
        private string highlightModuleName;
        
        [SerializeField]
        private IList<string> completedModuleNames;

        IEnumerator Start() {
            // Standalone mode is set before initialization here and again in ResetAndRewind,
            // keeping the same order in both paths.
            StandaloneTutorialMode = true;

            base.Initialize();

            // The static Suspend/Resume methods and the auto-dismiss callback reach this object
            // through Instance.
            Instance = this;

            // Every module object starts inactive; OnModuleUpdate activates only the one for the
            // current module.
            foreach (TutorialModuleObject t in tutorialModuleObjects) {
                t.gameObject.SetActive(false);
            }

            completedModuleNames = new List<string>();

            // Wait for one frame to give time for CUIManager's awake() to be called
            yield return null;

            // Wait one more frame to give time for CUIManager's Start() to be called as well
            yield return null;

            // The "as" cast turns a missing or wrong-typed overlay into null, which the check
            // below catches.
            majorPopupOverlay = CUIManager.instance.GetOverlay("Tut_Major_Overlay") as TutorialPopupOverlay;
            minorBluePopupOverlay = CUIManager.instance.GetOverlay("Tut_Minor_Overlay_Blue") as TutorialPopupOverlay;
            minorRedPopupOverlay = CUIManager.instance.GetOverlay("Tut_Minor_Overlay_Red") as TutorialPopupOverlay;
            minorCurePopupOverlay = CUIManager.instance.GetOverlay("Tut_Minor_Overlay_Cure") as TutorialPopupOverlay;


            // If any of the four overlays is missing, the whole tutorial is disabled and no click
            // callbacks are registered.
            if (majorPopupOverlay == null || minorBluePopupOverlay == null || minorRedPopupOverlay == null ||
                minorCurePopupOverlay == null) {
                Debug.LogError("Tutorial popups not found! disabling tutorial system!");
                DisableTutorial();
            }
            else {
                // The major and minor handlers do the same thing: each starts UpdateTutorial.
                majorPopupOverlay.RegisterClickCallbacks(OnMajorPopupOkButtonClick);
                minorBluePopupOverlay.RegisterClickCallbacks(OnMinorPopupOkButtonClick);
                minorRedPopupOverlay.RegisterClickCallbacks(OnMinorPopupOkButtonClick);
                minorCurePopupOverlay.RegisterClickCallbacks(OnMinorPopupOkButtonClick);
            }

            // move it set and forget
            this.transform.localPosition = Vector3.back*1000;
        }

        /// <summary>
        /// Temporary highlight method
        /// </summary>
        void Update( ) {
            // A press records the current module, and a release starts HighlightModule. If the
            // click moved the tutorial to another module within two frames, the names differ and
            // nothing pulses. If the module is unchanged, the visible popup pulses to draw
            // attention.
            if (Input.GetMouseButtonDown(0) || CSteamControllerManager.instance.GetActionDown(CSteamControllerManager.instance.currentSelectAction)) {
                highlightModuleName = currentModuleName;
            }
            else if (Input.GetMouseButtonUp(0) || CSteamControllerManager.instance.GetActionUp(CSteamControllerManager.instance.currentSelectAction)) {
                // On a release with no recorded press, highlightModuleName is null, so the
                // coroutine does nothing.
                StartCoroutine(HighlightModule(highlightModuleName));
            }
        }

        /// <summary>
        /// Waits two frames to highlight popup so the go will activate.
        /// </summary>
        /// <param name="moduleName"></param>
        /// <returns></returns>
        IEnumerator HighlightModule(string moduleName) {
            // The two frames let a popup that was just activated report activeInHierarchy before
            // the checks below.
            yield return null;
            yield return null;

            // Check that the trigger led to the same module being displayed.
            if (moduleName != null && moduleName == currentModuleName) {
                // Only overlays that are currently visible are pulsed.
                if(majorPopupOverlay.gameObject.activeInHierarchy)
                    majorPopupOverlay.PlayHighlight();
                if(minorRedPopupOverlay.gameObject.activeInHierarchy)
                    minorRedPopupOverlay.PlayHighlight();
                if(minorBluePopupOverlay.gameObject.activeInHierarchy)
                    minorBluePopupOverlay.PlayHighlight();
                if(minorCurePopupOverlay.gameObject.activeInHierarchy)
                    minorCurePopupOverlay.PlayHighlight();
            }

            // Cleared so that a later release without a new press does not reuse this name.
            highlightModuleName = null;
        }

        protected override void OnModuleUpdate(Module module) {
            // Only the first popup of the module is displayed.
            var popup = module.Popup[0];
            TutorialPopupOverlay currentPopupOverlay;

            // Determine which overlay to use
            if (popup.PopupType == PopupType.Major) {
                currentPopupOverlay = majorPopupOverlay;
            }
            else if (popup.PopupType == PopupType.MinorBlue) {
                currentPopupOverlay = minorBluePopupOverlay;
            }
            else if (popup.PopupType == PopupType.MinorRed) {
                currentPopupOverlay = minorRedPopupOverlay;
            }
            else if (popup.PopupType == PopupType.Cure) {
                currentPopupOverlay = minorCurePopupOverlay;
            }
            else {
                Debug.LogError("Could not determine popuptype! therefore not updating");
                return;
            }

            // Only Major popups get an image, chosen by whether this is a cure game.
            if (CGameManager.IsCureGame) {
                if(popup.PopupType == PopupType.Major)
                    currentPopupOverlay.SetMajorPopupImage("event_newgame_cure");
            }
            else {
                if(popup.PopupType == PopupType.Major)
                    currentPopupOverlay.SetMajorPopupImage("popup_disease");
            }
           

            // Returns null when no object has this name; the error branch below then skips the
            // rest of the update.
            var tutorialModuleObject = tutorialModuleObjects.SingleOrDefault(x => x.moduleName == module.Name);

            if (tutorialModuleObject !=null && tutorialModuleObject.moduleName == module.Name) {

                // activate all relevant objects (can be multiple Gos)
                if(!isSuspended)
                    tutorialModuleObject.gameObject.SetActive(true);
               
                // Reparenting and resetting the local transform places the overlay at the module's
                // anchor at unit scale, whatever its previous parent was. Because the overlay is
                // now a child, deactivating the module object also hides it.
                currentPopupOverlay.transform.parent = tutorialModuleObject.tutorialPopupTransform;
                currentPopupOverlay.transform.localPosition = Vector3.zero;
                currentPopupOverlay.transform.localScale = Vector3.one;
                
                // highlight
                if (currentPopupOverlay == minorCurePopupOverlay) {
                    // The cure overlay pulses as soon as it is shown; other overlays pulse only
                    // through the click path in Update.
                    currentPopupOverlay.PlayHighlight();
                }
                
                if (tutorialModuleObject.tutorialHighlightTransforms != null) {
                    foreach (var highlight in tutorialModuleObject.tutorialHighlightTransforms) {
                        highlight.gameObject.SetActive(true);
                    }
                }
            }
            else {
                // Returning here skips the achievement, text setup and showing the overlay.
                Debug.LogError("Could not find module :" + module.Name + " therefore not updating");
                return;
            }

            // The achievement is awarded every time this module is shown, not only the first time.
            if (module.Achievement.HasValue) {
                Debug.Log("AWARD ACHIEVEMENT: " + module.Achievement.Value);
                CGameManager.AwardAchievement(module.Achievement.Value);
            }



            // Title
            var title = string.Empty;
            if (popup.PopupType == PopupType.Major) {
                // Only Major popups receive a title.
                title = CLocalisationManager.GetText(popup.Title, CLocalisationManager.ETextType.EAllText);
                currentPopupOverlay.SetTitle(title);
            }

            // The list stays empty unless a controller is active, the overlay has a glyph area and
            // the popup has controller text. An empty list later selects the normal Description.
            var glyphs = new List<string>();
            var steamController = CSteamControllerManager.instance;
            if (steamController.controllerActive && currentPopupOverlay.glyphsGameObject != null && !string.IsNullOrEmpty(popup.SCDescription)) {
                var actionList = new List<string>();

                // Up to four digital action names are collected in order, and blank slots are
                // skipped.
                if (!string.IsNullOrEmpty(popup.ControllerDigitalAction1)) {
                    actionList.Add(popup.ControllerDigitalAction1);
                }

                if (!string.IsNullOrEmpty(popup.ControllerDigitalAction2)) {
                    actionList.Add(popup.ControllerDigitalAction2);
                }

                if (!string.IsNullOrEmpty(popup.ControllerDigitalAction3)) {
                    actionList.Add(popup.ControllerDigitalAction3);
                }

                if (!string.IsNullOrEmpty(popup.ControllerDigitalAction4)) {
                    actionList.Add(popup.ControllerDigitalAction4);
                }

                foreach (var actionName in actionList) {
                    ESteamControllerDigitalAction digitalAction;
                    List<string> digitalGlyphs;
                    // Each name is parsed to the action enum, and its glyphs are added only when
                    // GetGlyphNames reports at least one.
                    digitalAction = (ESteamControllerDigitalAction) System.Enum.Parse(typeof(ESteamControllerDigitalAction), actionName);
                    if (System.Enum.IsDefined(typeof(ESteamControllerDigitalAction), digitalAction) && steamController.GetGlyphNames(digitalAction, out digitalGlyphs, false) > 0)
                        glyphs.AddRange(digitalGlyphs);
                }


                // At most one analog action is handled, and its glyphs go after the digital ones.
                if (!string.IsNullOrEmpty(popup.ControllerAnalogAction)) {
                    List<string> analogGlyphs;
                    var analogAction = (ESteamControllerAnalogAction) System.Enum.Parse(typeof(ESteamControllerAnalogAction), popup.ControllerAnalogAction);

                    if (System.Enum.IsDefined(typeof(ESteamControllerAnalogAction), analogAction) && steamController.GetGlyphNames(analogAction, out analogGlyphs, false) > 0)
                        glyphs.AddRange(analogGlyphs);
                }

                // replace with a single joystick icon
                if (glyphs.Count >= 4) {
                    // The four directions of one control collapse into one icon, and only the
                    // first matching set is replaced. For example, [X, stick_dpad_e, stick_dpad_n,
                    // stick_dpad_s, stick_dpad_w] becomes [X, stick_move], with the new icon at
                    // the end.
                    if (glyphs.Contains("stick_dpad_e") && glyphs.Contains("stick_dpad_n") && glyphs.Contains("stick_dpad_s") && glyphs.Contains("stick_dpad_w")) {
                        glyphs.Remove("stick_dpad_e");
                        glyphs.Remove("stick_dpad_n");
                        glyphs.Remove("stick_dpad_s");
                        glyphs.Remove("stick_dpad_w");
                        glyphs.Add("stick_move");
                    }
                    else if (glyphs.Contains("pad_l_dpad_e") && glyphs.Contains("pad_l_dpad_n") && glyphs.Contains("pad_l_dpad_s") && glyphs.Contains("pad_l_dpad_w")) {
                        glyphs.Remove("pad_l_dpad_e");
                        glyphs.Remove("pad_l_dpad_n");
                        glyphs.Remove("pad_l_dpad_s");
                        glyphs.Remove("pad_l_dpad_w");
                        glyphs.Add("pad_l");
                    }
                    else if (glyphs.Contains("pad_r_dpad_e") && glyphs.Contains("pad_r_dpad_n") && glyphs.Contains("pad_r_dpad_s") && glyphs.Contains("pad_r_dpad_w")) {
                        glyphs.Remove("pad_r_dpad_e");
                        glyphs.Remove("pad_r_dpad_n");
                        glyphs.Remove("pad_r_dpad_s");
                        glyphs.Remove("pad_r_dpad_w");
                        glyphs.Add("pad_r");
                    }

                }

                // Only the first two glyphs are displayed; any further entries are ignored.
                // Showing glyphs also switches the frame to the controller padding.
                if (glyphs.Count > 0) {
                    currentPopupOverlay.glyphsGameObject.SetActive(true);
                    currentPopupOverlay.frameStretch.borderPadding.y = currentPopupOverlay.controllerFramePadding;

                    currentPopupOverlay.glyph1GameObject.SetActive(true);
                    currentPopupOverlay.glyph1Tex.spriteName = glyphs[0];
                    currentPopupOverlay.glyph1Tex.MakePixelPerfect();
                }

                // With exactly one glyph the second slot is hidden, so a glyph from a previous
                // module does not linger there.
                if (glyphs.Count > 1) {
                    currentPopupOverlay.glyph2GameObject.SetActive(true);
                    currentPopupOverlay.glyph2Tex.spriteName = glyphs[1];
                    currentPopupOverlay.glyph2Tex.MakePixelPerfect();
                }
                else {
                    currentPopupOverlay.glyph2GameObject.SetActive(false);
                }
            }

            string description;
            // Controller text is used only when at least one glyph was found. With a controller
            // active but no glyphs, the else branch hides the glyph area and restores the standard
            // padding.
            if (glyphs.Count > 0) {
                description = CLocalisationManager.GetLocalisedText(popup.SCDescription, module.LocalisedDictionary);
            }
            else {
                if (currentPopupOverlay.glyphsGameObject != null) {
                    currentPopupOverlay.glyphsGameObject.SetActive(false);
                    currentPopupOverlay.frameStretch.borderPadding.y = currentPopupOverlay.standardFramePadding;
                }

                description = CLocalisationManager.GetLocalisedText(popup.Description, module.LocalisedDictionary);
            }
            
            currentPopupOverlay.SetMessage(description);

            // Only the first button's text is used. With no buttons the button is turned off, so
            // closing depends on the timeout or other code.
            if (popup.Buttons.Count > 0) {
                var dismissMessage = CLocalisationManager.GetText(popup.Buttons[0].Description, CLocalisationManager.ETextType.EAllText);
                currentPopupOverlay.SetButtonTitle(dismissMessage);
                currentPopupOverlay.SetButtonState(true);
            }
            else {
                currentPopupOverlay.SetButtonTitle(string.Empty);
                currentPopupOverlay.SetButtonState(false);
            }


            // A timeout of -1 means no auto-dismiss. When it fires, the callback hides the current
            // overlay and runs UpdateTutorial on Instance, which is the same path as clicking OK.
            // tutorialModuleObject is non-null here because the null case returned earlier.
            if (popup.DismissTimeout != -1) {
                tutorialModuleObject.autoDismiss.Initialize(popup.DismissTimeout, () =>  {
                    CUIManager.instance.HideOverlay(TutorialPopupOverlay.Current, -1f);
                    var tutSys = Instance as PIETutorialSystem;
                    tutSys.StartCoroutine(tutSys.UpdateTutorial());
                });
            }

            // base.OnModuleUpdate runs after the overlay has been filled. The overlay is shown
            // only if it is not already the active one, so an open overlay is just refreshed in
            // place.
            base.OnModuleUpdate(module);
            if (!CUIManager.instance.IsActiveOverlay(currentPopupOverlay.name))
                CUIManager.instance.ShowOverlay(currentPopupOverlay, -1f);

            // Runs only while a controller is active, after the overlay has been shown.
            if(steamController.controllerActive)
                StartCoroutine(ResetPopup(currentPopupOverlay.gameObject));
        }
        
        /// <summary>
        /// Deactivating now and reactivating on the next frame makes Unity run the object's disable
        /// and enable handling once.
        /// </summary>
        IEnumerator ResetPopup(GameObject popupGameObject) {
            popupGameObject.SetActive(false);
            yield return null;
            popupGameObject.SetActive(true);
        }

        void OnMinorPopupOkButtonClick() {
            // Logs this component's object name before advancing.
            Debug.Log(this);
            StartCoroutine(UpdateTutorial());
        }

        void OnMajorPopupOkButtonClick() {
            Debug.Log(this);
            StartCoroutine(UpdateTutorial());
        }

        /// <summary>
        /// Hides three overlays, clears each auto-dismiss timer's initialized state and deactivates
        /// every module object. It then clears the completed list, reinitializes the base in
        /// standalone mode and clears the four flags. Saved PlayerPrefs progress is left unchanged
        /// here.
        /// </summary>
        public override void ResetAndRewind() {
            CUIManager.instance.HideOverlay(majorPopupOverlay, -1f);
            CUIManager.instance.HideOverlay(minorBluePopupOverlay, -1f);
            CUIManager.instance.HideOverlay(minorRedPopupOverlay, -1f);

            foreach (var t in tutorialModuleObjects) {
                t.autoDismiss.Initialized = false;
                t.gameObject.SetActive(false);
            }

            completedModuleNames.Clear();

            DisableTutorial();
            StandaloneTutorialMode = true;
            Initialize();

            DidWinTutorial = false;
            JustPlayedTutorial = false;
            CompletedDifficultyTutorial = false;
            CompletedGeneTutorial = false;
        }

        /// <summary>
        /// Sets Complete to 0, in memory and in PlayerPrefs under the module name, for every module
        /// outside the "Genes" and "GameDifficultyScreen" sections. Modules in those two sections
        /// keep their saved progress.
        /// </summary>
        public void ResetInGameTutorials() {
            foreach (KeyValuePair<string, Module> item in modules) {
                var section = item.Value.SectionName;
                if (section != "Genes" && section != "GameDifficultyScreen") {
                    item.Value.Complete = 0;
                    PlayerPrefs.SetInt(item.Value.Name, item.Value.Complete);
                }
            }
        }

        /// <summary>
        /// Shows or hides a module's object and all its highlights by module name, without changing
        /// tutorial progress or the overlays.
        /// </summary>
        public void TutorialHighlightSetActive(string moduleName, bool isActive) {
            Module currentModule;
            modules.TryGetValue(moduleName, out currentModule);

            var tutorialModuleObject = tutorialModuleObjects.SingleOrDefault(x => x.moduleName == currentModule.Name);
            if (tutorialModuleObject != null) {
                tutorialModuleObject.gameObject.SetActive(isActive);

                if (tutorialModuleObject.tutorialHighlightTransforms != null) {
                    foreach (var highlight in tutorialModuleObject.tutorialHighlightTransforms) {
                        highlight.gameObject.SetActive(isActive);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the current module's first popup type to an overlay in the same way as
        /// OnModuleUpdate. Returns null when no module is current or the type is not Major,
        /// MinorBlue or MinorRed.
        /// </summary>
        public TutorialPopupOverlay GetCurrentPopupOverlay() {
            Module currentModule;
            modules.TryGetValue(currentModuleName, out currentModule);
            if (currentModule != null) {
                var popup = currentModule.Popup[0];
                TutorialPopupOverlay currentPopupOverlay = null;
                if (popup.PopupType == PopupType.Major) {
                    currentPopupOverlay = majorPopupOverlay;
                }
                else if (popup.PopupType == PopupType.MinorBlue) {
                    currentPopupOverlay = minorBluePopupOverlay;
                }
                else if (popup.PopupType == PopupType.MinorRed) {
                    currentPopupOverlay = minorRedPopupOverlay;
                }

                return currentPopupOverlay;
            }
            return null;
        }

        public IEnumerator UpdateTutorial() {
            // Everything below runs at the end of the frame in which the click or timeout
            // happened.
            yield return new WaitForEndOfFrame();
            
            Debug.Log(this);
            // Nothing happens when no module is current.
            if (currentModuleName != string.Empty) {
                Module currentModule;
                modules.TryGetValue(currentModuleName, out currentModule);

                // save that this module had completed
                currentModule.Complete = 1;
                // Completion is saved as 1 under the module's name, so it persists across sessions
                // until ResetInGameTutorials or other code clears it.
                PlayerPrefs.SetInt(currentModule.Name, currentModule.Complete);
                completedModuleNames.Add(currentModule.Name);

                // refresh for NEXT module
                Refresh();

                // Refresh has already run, but currentModuleName still names the finished module,
                // so this lookup finds the object being closed.
                var tutorialModuleObject = tutorialModuleObjects.SingleOrDefault(x => x.moduleName == currentModule.Name);
                if (tutorialModuleObject != null && tutorialModuleObject.moduleName == currentModule.Name) {
                    if (tutorialModuleObject.autoDismiss != null) {
                        tutorialModuleObject.autoDismiss.Reset();
                    }

                    // Highlights that carry HighlightCustomDismiss stay on. If any exist, the
                    // module object also stays active and the game is not unpaused here.
                    bool keepGoActive = false;
                    if (tutorialModuleObject.tutorialHighlightTransforms != null) {
                        foreach (var highlight in tutorialModuleObject.tutorialHighlightTransforms) {
                            if (highlight.GetComponent<HighlightCustomDismiss>() == null) {
                                highlight.gameObject.SetActive(false);
                            }
                            else {
                                keepGoActive = true;
                            }
                        }
                    }

                    // the highlights on this Go require custom dismiss, so dont disable the gameobject
                    if (!keepGoActive) {
                        tutorialModuleObject.gameObject.SetActive(false);

                        // resume game
                        if (CureTutorialModulesPauseSimulation) {
                            // The game is unpaused only when the pause flag is set and the module
                            // object was actually hidden.
                            CGameManager.SetPaused(false, true);
                        }
                    }

                    
                }
                else {
                    Debug.LogError("Could not find module :" + currentModule.Name + " to disable");
                }

              
                // at the end of the popup, set triggering condition
                if (currentModule.LinkType == LinkType.Next) {
                    // Notify Tutorial Interfaces that current module has completed
                    foreach (ITutorial tutorialInterface in tutorialInterfaces.ToList()) {
                        // For Next links, listeners are told about the completion before the next
                        // module is triggered.
                        tutorialInterface.OnTutorialComplete(currentModule);
                    }

                    // Picks the element after the current one in tutorialModuleObjects. For
                    // example, with three objects and the current one at index 1 the result is 2.
                    // If the current one is at index 2 the result stays 2, pointing back at
                    // itself. If the current one is not found, the result is 0.
                    var moduleListIndex = 0;
                    for (int i = 0; i < tutorialModuleObjects.Length; i++) {
                        if (currentModuleName.Equals(tutorialModuleObjects[i].moduleName)) {
                            if (i + 1 < tutorialModuleObjects.Length) {
                                moduleListIndex = i + 1;
                                break;
                            }

                            moduleListIndex = i;
                            break;
                        }
                    }

                    // As we do not call ResetStandAloneTutorial()
                    // we need to manually clear the current module name(or conditions will fail)
                    currentModuleName = string.Empty;
                    // Because the section name is cleared first, the third argument below compares
                    // the next module's section against an empty string. That is true for any next
                    // module with a non-empty section.
                    currentModuleSectionName = string.Empty;

                    // Trigger next Algorithm
                    Module nextModule;
                    modules.TryGetValue(tutorialModuleObjects[moduleListIndex].moduleName, out nextModule);
                    if (nextModule != null) {
                        // The always-true condition asks the base system to check the next module
                        // unconditionally.
                        CheckModule(() => true, nextModule.Name, nextModule.SectionName != currentModuleSectionName);
                    }
                    else {
                        Debug.LogError("Could not find next module to trigger");
                    }
                }
                else if (currentModule.LinkType == LinkType.Tutorial) {
                    // hide the overlay
                    CUIManager.instance.HideOverlay(TutorialPopupOverlay.Current, -1f);

                    // get next module before calling OnTutorialComplete callback on interfaces
                    // so that tutorialInterface objects know what the next active module will be
                    var moduleListIndex = 0;
                    // Uses the same next-index rule as the Next branch, and the result is used
                    // only to look up the next module's section.
                    for (int i = 0; i < tutorialModuleObjects.Length; i++) {
                        if (currentModuleName.Equals(tutorialModuleObjects[i].moduleName)) {
                            if (i + 1 < tutorialModuleObjects.Length) {
                                moduleListIndex = i + 1;
                                break;
                            }

                            moduleListIndex = i;
                            break;
                        }
                    }

                    // As we are not going to the next module and (possibly) displaying the algorithm
                    // We need to manually clear the current module name(or conditions will fail)
                    currentModuleName = string.Empty;

                    // this condition fixes a bug for bounce back/quick tips
                    // need to update the current section name so that it will not complete on its own without a redundant module since this module used to check for the sectionName to be different
                    Module nextModule;
                    // The section name is cleared only when the next module is in a different
                    // section. Within the same section it is kept, so that section's conditions
                    // still match.
                    modules.TryGetValue(tutorialModuleObjects[moduleListIndex].moduleName, out nextModule);
                    if (nextModule == null) {
                        Debug.LogError("ERROR: Could not retrieve next module to update current module section name");
                    }
                    else if (nextModule.SectionName != currentModuleSectionName) {
                        currentModuleSectionName = string.Empty;
                    }

                    // Notify Tutorial Interfaces that current module has completed
                    foreach (ITutorial tutorialInterface in tutorialInterfaces.ToList()) {
                        // Unlike the Next branch, this branch triggers no module itself.
                        tutorialInterface.OnTutorialComplete(currentModule);
                    }
                }
            }
        }


        /// <summary>
        /// Suspends the active tutorial by disabling all Gameobjects related to it (popup, module, etc).
        /// </summary>
        public static void SuspendActiveTutorial( ) {
            var _instance = Instance as PIETutorialSystem;
            // Suspending is a no-op unless a module is in progress.
            if (_instance.TutorialState != Module.EModuleState.eInProgress)
                return;

            Module currentModule;
            _instance.modules.TryGetValue(_instance.currentModuleName, out currentModule);

            // Notify Tutorial Interfaces that current module has suspended
            foreach (ITutorial tutorialInterface in _instance.tutorialInterfaces.ToList()) {
                // Listeners are notified even when the lookup fails, in which case they receive
                // null.
                tutorialInterface.OnTutorialSuspend(currentModule);
            }

            if (_instance.currentModuleName != string.Empty) {
                // Hiding the module object also hides the overlay, because OnModuleUpdate parented
                // the overlay under this object.
                TutorialModuleObject tutorialModuleObject = _instance.tutorialModuleObjects.FirstOrDefault(x => x.moduleName == _instance.currentModuleName);
                if (tutorialModuleObject != null) {
                    tutorialModuleObject.gameObject.SetActive(false);
                }
            }

            // This flag is static. While it is set, OnModuleUpdate still fills and shows overlays
            // but does not activate module objects.
            isSuspended = true;
        }


        /// <summary>
        /// Mirrors SuspendActiveTutorial: it has the same in-progress guard and listener
        /// notification, reactivates the current module's object and clears the suspended flag.
        /// </summary>
        public static void ResumeActiveTutorial( ) {
            var _instance = Instance as PIETutorialSystem;
            if (_instance.TutorialState != Module.EModuleState.eInProgress)
                return;

            Module currentModule;
            _instance.modules.TryGetValue(_instance.currentModuleName, out currentModule);

            // Notify Tutorial Interfaces that current module has resumed
            foreach (ITutorial tutorialInterface in _instance.tutorialInterfaces.ToList()) {
                tutorialInterface.OnTutorialResume(currentModule);
            }

            if (_instance.currentModuleName != string.Empty) {
                TutorialModuleObject tutorialModuleObject = _instance.tutorialModuleObjects.FirstOrDefault(x => x.moduleName == _instance.currentModuleName);
                if (tutorialModuleObject != null) {
                    // Reactivating the object brings back the overlay parented under it as well.
                    tutorialModuleObject.gameObject.SetActive(true);
                }
            }

            isSuspended = false;
        }

    }
}
