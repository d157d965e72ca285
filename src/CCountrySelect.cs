/*
 * Runs the screen where the player picks the disease's starting country on the world map. Each
 * full activation through SetActive clears earlier selections and shows the start date. It then
 * either preselects a fixed or random start country, or clears the map and queues two intro
 * popups: scenario or default text in single player, or the shared popup overlay in multiplayer.
 * Each popup's close or next callback leads to the next, ending in AllowInteraction, which unlocks
 * OnCountryClick. Clicks update the info panel and place a start bubble, and CountrySelected
 * commits the choice through the game. GoToPause clears isResetStuff so that returning from pause
 * keeps the current state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BravoVel;
using BravoVel.Tutorial;

/// <summary>
/// The scene that allows the game's initial country to be selected.
/// </summary>
public class CCountrySelect : BaseMapScreen, ITutorial
{
		public UIButton pauseButton;
		public UILabel mpDate;
		public UILabel mpContextTitleText;
		public UILabel mpHealthyText;
		public TooltipPopulationBarObject mpHealthyTooltip;
		public UIScrollBar mpZoomScroll;
		public GameObject mpInfoPanel;
		/// <summary>
		/// Flag icons shown for the clicked country; SetContextWorld hides them and
		/// SetContextCountry shows them and fills them from the country.
		/// </summary>
		public List<CountryIcon> mpIcons;
		/// <summary>
		/// Border views that SetContextCountry points at the clicked country; SetContextWorld hides
		/// them.
		/// </summary>
		public List<CountryBorder> mpBorders;
		public CHUDPopupSubScreen popupSubscreen;
		public CHUDMPPopupSubScreen mpPopupSubscreen;
		public GameObject mpPanels;

		public UILabel mpInstructionLabel;
		public UISlider mpCountdown;
		public UILabel mpBonusDNALabel;
		public GameObject mpBonusDNAContainer;

		[Header("Chat")]
		public Transform chatHolder;
		public CChatOverlay chatOverlayPfb;
		/// <summary>
		/// Created once in Setup from chatOverlayPfb under chatHolder; SetActive shows it only in
		/// multiplayer games that are not AI games.
		/// </summary>
		public CChatOverlay chatOverlay { get; private set; }

		/// <summary>
		/// Set only when a fixed start country is preselected; right-click or back clears it only
		/// when the start country is not fixed.
		/// </summary>
		CountryView mpSelectedCountry;

		/// <summary>
		/// Gate for OnCountryClick. Each full activation sets it false, and AllowInteraction or the
		/// tutorial checks in SetActive set it true again.
		/// </summary>
		bool mbAllowInteraction;

		/// <summary>
		/// Texts and icons for the two intro pages. Page one is shown at once, while the
		/// second-page fields are read later by SecondMessage or SecondMPMessage, so they must keep
		/// their values between calls.
		/// </summary>
		string title1;
		string text1;
		string title2;
		string text2;
		string icon1;
		string icon2;

		/// <summary>
		/// Set in Awake and again on each activation, so it refers to the screen that was activated
		/// most recently.
		/// </summary>
		public static CCountrySelect instance;

		void Awake()
		{
			CCountrySelect.instance = this;
		}

		void Update()
		{
			// Right mouse button or the controller back action clears the highlight and shows
			// world totals. The user bubble stays when the start country is fixed.
			if (Input.GetMouseButtonDown(1) || CSteamControllerManager.instance.GetActionDown(ESteamControllerDigitalAction.main_back_deselect)) {
				WorldMapController.instance.SetSelectedCountry(null);

				this.SetContextWorld();

				if (!CGameManager.game.SetupParameters.fixedStartCountry) {
						CInterfaceManager.instance.SetUserBubble(null);
						this.mpSelectedCountry = null;
				}
			}
		}

		public override void Setup()
		{
				base.Setup();

				// Makes the first SetActive(true) do a full reset and lets the multiplayer intro
				// popup show.
				this.isResetStuff = true;
				this.popupIndex = 0;

				// Instantiates the overlay only once, even if Setup runs again. Assigning
				// transform.parent keeps the world transform, so position and scale are reset to
				// sit at the holder's origin at unit scale.
				if (this.chatOverlayPfb && this.chatOverlay == null) {
					this.chatOverlay = UnityEngine.Object.Instantiate<CChatOverlay>(this.chatOverlayPfb);
					this.chatOverlay.transform.parent = this.chatHolder;
					this.chatOverlay.transform.localPosition = Vector3.zero;
					this.chatOverlay.transform.localScale = Vector3.one;
				}
		}

		public override void Initialise ()
		{
			base.Initialise();

			// NGUI's EventDelegate.Add appends to the existing handlers, while Set replaces them,
			// so the pause button has only GoToPause.
			EventDelegate.Add(mpZoomScroll.onChange, ZoomCamera);
			EventDelegate.Set(pauseButton.onClick, GoToPause);
			Camera_Zoom.instance.RegisterScrollBar (mpZoomScroll);
			mpPopupSubscreen.SetActive (false);

			// Registration is what makes the tutorial system call the OnTutorial* handlers below.
			TutorialSystem.RegisterInterface(this);
		}

		public override void SetActive (bool b)
		{
				base.SetActive(b);

				if (b) {
						if(instance != this) {
								instance = this;
						}

						if (CHUDScreen.instance != null) {
								CHUDScreen.instance.AutoCloseChat();
						}

						// After GoToPause the flag is false. This activation then only restores
						// the flag and returns, so the selections, bubbles and popups from before
						// the pause stay as they were.
						if (!isResetStuff) {
								isResetStuff = true;
								return;
						}

						ClearCountrySelections();

						CInterfaceManager.instance.SetUserBubble(null);
						CInterfaceManager.instance.SetP2UserBubble(null);

						// Both listeners are tied to this gameObject: exit opens the pause screen
						// and continue closes the chat.
						CActionManager.instance.AddListener("INPUT_EXIT", new Action<CActionManager.ActionType>(this.PressReturn), this.gameObject, 0);
						CActionManager.instance.AddListener("INPUT_CONTINUE", new Action<CActionManager.ActionType>(this.PressContinue), this.gameObject, 1);

						CUIManager.instance.ClearHistory();
						
						CInterfaceManager.instance.SetUserBubble(null);
						// startDate is passed to DateTime as a tick count.
						string startTime = CUtils.FormatDateShort(new DateTime(World.instance.startDate));

						mpDate.text = startTime;

						mpSelectedCountry = null;

						if (CGameManager.game.SetupParameters.fixedStartCountry) {

								CountryView link = null;
								
								// For "random", Random.Range with int bounds excludes the maximum,
								// so the index runs from 0 to Count-1 over all countries.
								if (CGameManager.game.SetupParameters.startCountryID == "random") {
										link = CInterfaceManager.instance.GetCountryView(World.instance.countries[UnityEngine.Random.Range(0, World.instance.countries.Count)].id);
								} else {
										link = CInterfaceManager.instance.GetCountryView(CGameManager.game.SetupParameters.startCountryID);
								}

								if (link != null) {
										this.mpSelectedCountry = link;
										this.SpawnCountryBubble(this.mpSelectedCountry, this.mpSelectedCountry.transform.position);
										WorldMapController.instance.SetSelectedCountry(this.mpSelectedCountry);
										this.SetContextCountry(this.mpSelectedCountry.GetCountry());
								} else {
										// If no view matches the id, the fixed start is turned off
										// so that the player chooses by hand.
										CGameManager.game.SetupParameters.fixedStartCountry = false;
								}

						} else {
								// Ensure nothing is selected at all!
								this.mpSelectedCountry = null;
								// Clears the local selection and both player-two overlays (full
								// choice and intent).
								WorldMapController.instance.SetSelectedCountry(null);

								WorldMapController.instance.SetSelectedCountry(null, CountryView.EOverlayState.P2);
								WorldMapController.instance.SetSelectedCountry(null, CountryView.EOverlayState.P2_INTENT);
								
								SetContextWorld();

								if (CGameManager.gameType == IGame.GameType.VersusMP) {
									(CGameManager.game as MultiplayerGame).ChooseCountry("notRandom", false);
								} else if (CGameManager.gameType == IGame.GameType.CoopMP) {
									(CGameManager.game as CooperativeGame).ChooseCountry("notRandom", false);
								}
						}

						// Resets the camera, hides the info panel and locks map clicks until the
						// intro popups or the tutorial unlock them.
						Camera_Zoom.instance.SetCameraToDefault();

						mpInfoPanel.SetActive (false);

						mbAllowInteraction = false;

						CUIManager.instance.popupOverlay.SetActive (false);
						popupIndex = 0;
						
						// Single-player games other than the tutorials build two intro pages.
						// Scenario text is used only when it passes IsValidScenarioText, with %D
						// replaced by the disease's name; otherwise default localisation keys are
						// used.
						if (!CGameManager.IsMultiplayerGame) {
							
								if (CGameManager.gameType != IGame.GameType.Tutorial && CGameManager.gameType != IGame.GameType.CureTutorial) {
									
									title1 = string.Empty;
									text1 = string.Empty;
									title2 = string.Empty;
									text2 = string.Empty;
									icon1 = string.Empty;
									icon2 = string.Empty;
									
									Scenario currentLoadedScenario = CGameManager.game.CurrentLoadedScenario;
									
									if (currentLoadedScenario != null && CUtils.IsValidScenarioText(currentLoadedScenario.scenarioInformation.scenInitPopup1Title)) {
										title1 = CLocalisationManager.GetText(currentLoadedScenario.scenarioInformation.scenInitPopup1Title, CLocalisationManager.ETextType.EAllText).Replace("%D", CGameManager.localPlayerInfo.disease.name);
									} else {
										title1 = CLocalisationManager.GetText("IG_Start_Pop_Up_Text_Title", CLocalisationManager.ETextType.EAllText);
									}
									
									if (currentLoadedScenario != null && CUtils.IsValidScenarioText(currentLoadedScenario.scenarioInformation.scenInitPopup1Text)) {
										text1 = CLocalisationManager.GetText(currentLoadedScenario.scenarioInformation.scenInitPopup1Text, CLocalisationManager.ETextType.EAllText).Replace("%D", CGameManager.localPlayerInfo.disease.name);
									} else {
										// The default first text replaces %s with the localised
										// name of the disease type.
										text1 = CLocalisationManager.GetText("You are a new %s. To win, you must evolve and spread across the world - wiping out all humans in the ultimate Plague!", CLocalisationManager.ETextType.EAllText).Replace("%s", CGameManager.GetDiseaseNameLoc(CGameManager.localPlayerInfo.disease.diseaseType));
									}
									
									if (currentLoadedScenario != null && CUtils.IsValidScenarioText(currentLoadedScenario.scenarioInformation.scenInitPopup2Title)) {
										title2 = CLocalisationManager.GetText(currentLoadedScenario.scenarioInformation.scenInitPopup2Title, CLocalisationManager.ETextType.EAllText).Replace("%D", CGameManager.localPlayerInfo.disease.name);
									} else {
										title2 = CLocalisationManager.GetText("IG_Start_Title", CLocalisationManager.ETextType.EAllText);
									}
									
									if (currentLoadedScenario != null && CUtils.IsValidScenarioText(currentLoadedScenario.scenarioInformation.scenInitPopup2Text)) {
										text2 = CLocalisationManager.GetText(currentLoadedScenario.scenarioInformation.scenInitPopup2Text, CLocalisationManager.ETextType.EAllText).Replace("%D", CGameManager.localPlayerInfo.disease.name);
									} else {
										text2 = CLocalisationManager.GetText("IG_Start_Message", CLocalisationManager.ETextType.EAllText);
									}
									
									icon2 = "popup_infected";
									
									Texture2D texture = null;
									
									// A custom scenario texture takes priority, and icon1 is
									// chosen only when there is none. The order is the scenario
									// icon, then the cure icon for official scenarios in cure
									// games, then popup_disease if empty. For example, an official
									// scenario in a cure game always shows event_newgame_cure.
									if (currentLoadedScenario != null)
									{
										texture = currentLoadedScenario.customScenarioIcon;
										if(texture == null)
										{
											icon1 = currentLoadedScenario.scenarioInformation.scenIcon;
											
											if (CGameManager.IsCureGame && currentLoadedScenario.isOfficial) {
												icon1 = "event_newgame_cure";
											}
											
											if(string.IsNullOrEmpty(icon1))
											{
												icon1 = "popup_disease";
											}
										}
									} else {
										// Without a scenario, the defaults apply. A vampire
										// disease replaces all four texts and both icons.
										icon1 = "popup_disease";

                                        if (CGameManager.localPlayerInfo.disease.diseaseType == Disease.EDiseaseType.VAMPIRE) {
                                            title1 = CLocalisationManager.GetText("Something is waking...", CLocalisationManager.ETextType.EAllText);
                                            text1 = CLocalisationManager.GetText("Centuries ago, a human close to death was infected by a sentient pathogen, the Shadow Plague. Buried deep underground, the human was slowly consumed and transformed...", CLocalisationManager.ETextType.EAllText);
                                            icon1 = "vamp_shadow_plague";

                                            title2 = CLocalisationManager.GetText("Choose where your vampire emerges", CLocalisationManager.ETextType.EAllText);
                                            text2 = CLocalisationManager.GetText("The Shadow Plague has fully mutated the DNA of its host into a being of great power. Now, driven by eternal hunger, it is time to re-join the world. This time, humanity will fall!", CLocalisationManager.ETextType.EAllText);
                                            icon2 = "popup_hand";
                                        }
									}
									
									// Closing page one calls SecondMessage. The zoom bar stays
									// hidden until AllowInteraction shows it.
									popupSubscreen.SetMessage(title1, text1, icon1, texture);
									popupSubscreen.SetActive (true);
									popupSubscreen.onClose = SecondMessage;
									
									SetActiveSubScreen(popupSubscreen);

                                    mpZoomScroll.gameObject.SetActive(false);
								}
								
								else if(CGameManager.gameType == IGame.GameType.Tutorial)
								{
									// Starts module 1A. Interaction is unlocked here only in
									// tutorial state 1 with 1A done and neither 1B nor 2A done.
									TutorialSystem.CheckModule(() => { return true; }, "1A", true);

                                    mpZoomScroll.gameObject.SetActive(true);
									mpInfoPanel.SetActive (true);
									Camera_Zoom.instance.enabled = true;
									
									if (TutorialSystem.Instance.TutorialState == 1 && TutorialSystem.IsModuleComplete("1A") && !TutorialSystem.IsModuleComplete("1B") && !TutorialSystem.IsModuleComplete("2A")) {
										this.mbAllowInteraction = true;
									}
								} 
								
								else if(CGameManager.gameType == IGame.GameType.CureTutorial)
								{
									// Until C1 is complete it is started, and its completion calls
									// AllowInteraction through OnTutorialComplete; after that,
									// clicks are unlocked at once.
									if (!TutorialSystem.IsModuleComplete("C1")) {
										TutorialSystem.CheckModule(() => { return true; }, "C1", true);

                                        mpZoomScroll.gameObject.SetActive(true);
										mpInfoPanel.SetActive (true);
										Camera_Zoom.instance.enabled = true;
									} else {
										this.mbAllowInteraction = true;
									}
								}
						} 
						
						else if (popupIndex == 0)
						{						
								// Coop and versus use different text keys but the same icons. The
								// shared overlay is limited to this screen and the multiplayer
								// HUD, and its Next button leads to SecondMPMessage.
								if (CGameManager.IsCoopMPGame) {
									title1 = CLocalisationManager.GetLocalisedText("MP_Coop_Game_Start_Message1_Title");
									text1 = CLocalisationManager.GetLocalisedText("MP_Coop_Game_Start_Message1_Text");
                                    title2 = CLocalisationManager.GetLocalisedText("MP_Coop_Game_Start_Message2_Title");
                                    text2 = CLocalisationManager.GetLocalisedText("MP_Coop_Game_Start_Message2_Text");
                                } else {
    								title1 = CLocalisationManager.GetLocalisedText("MP_Start_Game_Popup1_Title");
    								text1 = CLocalisationManager.GetLocalisedText("MP_Start_Game_Popup1_Text");
    								title2 = CLocalisationManager.GetLocalisedText("MP_Start_Game_Popup2_Title");
    								text2 = CLocalisationManager.GetLocalisedText("MP_Start_Game_Popup2_Text");
                                }
								icon1 = "MP_popup_vs";
								icon2 = "MP_popup_nexus";

								var popupOverlay = CUIManager.instance.popupOverlay;
								popupOverlay.SetMessage(title1, text1, icon1, null);
								popupOverlay.SetActive(true);
								popupOverlay.SetScreenContext(new List<string> { this.name, "HUDScreenMP" });
								popupOverlay.onNext = SecondMPMessage;

								// Counts the multiplayer intro pages shown; SecondMPMessage raises
								// it again for page two.
								popupIndex++;
						}

            			SetContextWorld();

						// Chat is set up and emptied on each activation only for human
						// multiplayer, but the multiplayer panels are shown for every multiplayer
						// game.
						if (CGameManager.IsMultiplayerGame && !CGameManager.IsAIGame) {
							this.chatOverlay.gameObject.SetActive(true);
							this.chatOverlay.Init(CGameManager.game, false);
							this.chatOverlay.Clear();
							this.mpInstructionLabel.SetText(CLocalisationManager.GetText("MP_Nexus_PickNexus"));
						} else {
							this.chatOverlay.gameObject.SetActive(false);
						}
						this.mpPanels.SetActive(CGameManager.IsMultiplayerGame);

				} else if(this.isResetStuff) {

						// Deactivating normally clears all selections and both bubbles. When
						// leaving for pause, isResetStuff is false and they are left in place.
						ClearCountrySelections();

						CInterfaceManager.instance.SetUserBubble(null);
						CInterfaceManager.instance.SetP2UserBubble(null);
				}
		}

		bool isResetStuff;
		public void ClearCountrySelections() {
			// Does nothing until a local player and the map controller both exist.
			if (CGameManager.localPlayerInfo != null && WorldMapController.instance != null) {
				WorldMapController.instance.SetSelectedCountry(null);
				WorldMapController.instance.SetSelectedCountry(null, CountryView.EOverlayState.P2);
				WorldMapController.instance.SetSelectedCountry(null, CountryView.EOverlayState.P2_INTENT);
			}
		}

		int popupIndex;
		/// <summary>
		/// Title and message are filled from the message's disease and country parameters. Closing
		/// it leads to SecondMessage, which shows the page-two fields stored by the last
		/// activation.
		/// </summary>
		public void ShowPopup(PopupMessage message) {
				string t = CLocalisationManager.GetParameterisedText(message.title, message.diseases, message.countries);
				string m = CLocalisationManager.GetParameterisedText(message.message, message.diseases, message.countries);
				popupSubscreen.SetMessage(t, m, message.icon);
				popupSubscreen.SetActive(true);
				popupSubscreen.onClose = SecondMessage;
				this.SetActiveSubScreen(popupSubscreen);
		}

		public void Cancel()
		{
				WorldMapController.instance.SetSelectedCountry(null);
				
				SetContextWorld();
		}

		/// <summary>
		/// A null view is ignored. In coop, the partner is sent the choice first. The bubble is
		/// then fixed at bubblePos, also stored as the country's initial spawn position, and the
		/// user bubbles are released before the game is told the country.
		/// </summary>
		public void CountrySelected (CountryView cv, Vector3 bubblePos)
		{
				if(cv != null)
				{
					if (CGameManager.gameType == IGame.GameType.CoopMP) {
						(CGameManager.game as CooperativeGame).SendSelectedCountry(cv.countryID, bubblePos);
					}

						Country country = cv.GetCountry ();

						CInterfaceManager.instance.SelectedCountryView = cv;
						CInterfaceManager.instance.AddForcedPositionBubble (country, bubblePos, BonusIcon.EBonusIconType.INFECT);
						country.initialSpawnPosition = bubblePos;
						CInterfaceManager.instance.ReleaseUserBubbles ();

						CGameManager.game.ChooseCountry(cv.name, false);

						if (CGameManager.localPlayerInfo.disease.HasCheat(Disease.ECheatType.DOUBLE_STRAIN) && CGameManager.localPlayerInfo.disease.secondNexus == null) {
							// Invoke looks the method up by name one second later, so renaming
							// SecondNexusCheatMessage breaks this call without a compiler error.
							this.Invoke("SecondNexusCheatMessage", 1f);
						}
				}
		}

		/// <summary>
		/// Tells the player that the double-strain cheat needs a second start country; closing it
		/// unlocks map clicks again.
		/// </summary>
		private void SecondNexusCheatMessage() {
			string t = CLocalisationManager.GetText("Double Strain Cheat", CLocalisationManager.ETextType.EAllText);
			string m = CLocalisationManager.GetText("There are two Patient Zeroes this time! Select a second country for your disease to start in, then pop the start bubble to confirm.", CLocalisationManager.ETextType.EAllText);
			string i = "biohazard_bonus_icon";
			popupSubscreen.SetMessage(t, m, i);
			popupSubscreen.SetActive(true);
			popupSubscreen.onClose = AllowInteraction;
			this.SetActiveSubScreen(popupSubscreen);
		}

		/// <summary>
		/// Page two of the single-player intro; closing it unlocks interaction.
		/// </summary>
		void SecondMessage()
		{
				popupSubscreen.SetMessage (this.title2, this.text2, this.icon2);
				popupSubscreen.SetActive(true);
				popupSubscreen.onClose = AllowInteraction;
				this.SetActiveSubScreen(popupSubscreen);
		}

		/// <summary>
		/// If the player already asked for a random game, page two is skipped: the overlay closes,
		/// clicks unlock, and "random" is chosen. Otherwise page two is shown and closing it
		/// unlocks interaction.
		/// </summary>
		void SecondMPMessage(CPopupOverlay popupOverlay)
		{
				// If the player chooses random before this?
				if(CGameManager.gameType == IGame.GameType.VersusMP && (CGameManager.game as MultiplayerGame).WantRandomGame || CGameManager.gameType == IGame.GameType.CoopMP && (CGameManager.game as CooperativeGame).WantRandomGame) {
						popupOverlay.Close();
						this.AllowInteraction();
						CGameManager.game.ChooseCountry("random", false);
				} else {
						popupOverlay.SetMessage(this.title2, this.text2, this.icon2, null);
						popupOverlay.SetActive(true);
						popupOverlay.onClose = AllowInteraction;
						popupIndex++;
				}
		}

		/// <summary>
		/// Final step of every intro chain. It hides the popup category, shows the zoom bar and
		/// info panel, enables camera zoom and allows OnCountryClick.
		/// </summary>
		public void AllowInteraction()
		{
				HideSubScreen(popupSubscreen.category);
				mpZoomScroll.gameObject.SetActive(true);

				mpInfoPanel.SetActive (true);
				mbAllowInteraction = true;
				Camera_Zoom.instance.enabled = true;
		}

		/// <summary>
		/// Ignored while the camera is scrolling or before interaction is unlocked. The highlight
		/// is applied before any other check, so even clicks that cannot place a bubble still
		/// select and show the country.
		/// </summary>
		public override void OnCountryClick (CountryView cv, Vector3 hit, bool downCountrySameAsUp )
		{
				if(Camera_Zoom.instance.IsScrolling || !mbAllowInteraction)
				{
						return;
				}

				WorldMapController.instance.SetSelectedCountry(cv);
            if (!CGameManager.game.SetupParameters.fixedStartCountry) {
                CInterfaceManager.instance.SetUserBubble(null);
            }
				if(cv == null)
				{
						// A null view means a click outside any country, which returns the panel
						// to world totals.
						SetContextWorld();
				}
				else if (cv == CInterfaceManager.instance.P2IntentSelectedCountryView || cv == CInterfaceManager.instance.P2SelectedCountryView || (
						CGameManager.gameType == IGame.GameType.VersusMP && (CGameManager.game as MultiplayerGame).WantRandomGame || 
						CGameManager.gameType == IGame.GameType.CoopMP && (CGameManager.game as CooperativeGame).WantRandomGame ))
				{
						// Player two's country, or any country in a random game, can only be
						// inspected, not picked.
						SetContextCountry(cv.GetCountry());
				}
				else
				{
						SetContextCountry(cv.GetCountry());

						var currentPlayer = CGameManager.localPlayerInfo;

						var fixedStartCounty = CGameManager.game.SetupParameters.fixedStartCountry;
						var doubleNexusCheat = currentPlayer.disease.HasCheat(Disease.ECheatType.DOUBLE_STRAIN) && currentPlayer.disease.secondNexus == null;
						// A bubble may be placed when the start is not fixed, or when the
						// double-strain cheat still needs its second country after the first is
						// set. For example, with a fixed start, a cheat, a first nexus and no
						// second nexus, the condition is true.
						if (!fixedStartCounty || (doubleNexusCheat && currentPlayer.disease.nexus != null)) {
								if (currentPlayer.disease == null || currentPlayer.disease.nexus == null || doubleNexusCheat) {
										// In multiplayer, picking also needs the mode's
										// permission.
										if (CGameManager.gameType == IGame.GameType.VersusMP && !(CGameManager.game as MultiplayerGame).IsAlowedToPickNexus) {
												return;
										}
										if (CGameManager.gameType == IGame.GameType.CoopMP && !(CGameManager.game as CooperativeGame).IsAlowedToPickNexus) {
												return;
										}
										// Clicking the country that is already the nexus does not
										// spawn a new bubble.
										if(currentPlayer.disease.nexus == null || currentPlayer.disease.nexus.id != cv.countryID) {
												SpawnCountryBubble(cv, hit);

												// While module 1B is active, module 2A gets the
												// clicked country's localised name and the tutorial
												// coroutine is restarted; C2 fills C3 the same way
												// but starts no coroutine.
												if (TutorialSystem.IsModuleActive("1B")) {
													var moduleName = "2A";
													TutorialSystem.SetLocalisedDictionary(moduleName,
														new Dictionary<string, string>(){
															{"country", CLocalisationManager.GetText(cv.GetCountry().name)}
													});

													var tutorial = TutorialSystem.Instance as PIETutorialSystem;
													tutorial.StartCoroutine(tutorial.UpdateTutorial());
												}

												if (TutorialSystem.IsModuleActive("C2")) {
													var moduleName = "C3";
													TutorialSystem.SetLocalisedDictionary(moduleName,
														new Dictionary<string, string>(){
															{"country", CLocalisationManager.GetText(cv.GetCountry().name)}
													});
												}
										}
								}
						}
				}
		}

		/// <summary>
		/// Shows player two's tentative pick with the intent overlay and a bubble that cannot be
		/// clicked, replacing any earlier player-two bubble.
		/// </summary>
		public void OnP2PreselectCountry(Country country, Vector3 position)
		{
				var cv = CInterfaceManager.instance.GetCountryView(country.id);
				WorldMapController.instance.SetSelectedCountry(cv, CountryView.EOverlayState.P2_INTENT);
				var iconObj = new BonusIcon()
				{
						disableAutoHide = true,
						type = BonusIcon.EBonusIconType.COUNTRY_SELECT_P2_INTENTION
				};
				p2BonusObject = BonusObject.CreateBonus(iconObj.type, iconObj.disease);
				p2BonusObject.Initialise(iconObj, cv, position);
				p2BonusObject.SetUnclickable(true);
				CInterfaceManager.instance.SetP2UserBubble(p2BonusObject);
		}

		/// <summary>
		/// Same as the preselect, but with the full player-two overlay and the selected-bubble
		/// type.
		/// </summary>
		public void OnP2FullySelectCountry(Country country, Vector3 position)
		{
				var cv = CInterfaceManager.instance.GetCountryView(country.id);
				WorldMapController.instance.SetSelectedCountry(cv, CountryView.EOverlayState.P2);
				var iconObj = new BonusIcon()
				{
						disableAutoHide = true,
						type = BonusIcon.EBonusIconType.COUNTRY_SELECT_P2_SELECTED
				};
				p2BonusObject = BonusObject.CreateBonus(iconObj.type, iconObj.disease);
				p2BonusObject.Initialise(iconObj, cv, position);
				p2BonusObject.SetUnclickable(true);
				CInterfaceManager.instance.SetP2UserBubble(p2BonusObject);
		}

		/// <summary>
		/// The player-two bubble made most recently by the two methods above.
		/// </summary>
		BonusObject p2BonusObject;
        /// <summary>
        /// Replaces the local player's bubble with a new country-select bubble at the click point.
        /// In coop, the partner is sent this intent.
        /// </summary>
        private void SpawnCountryBubble(CountryView countryView, Vector3 position)
        {
			var type = BonusIcon.EBonusIconType.COUNTRY_SELECT;
			var iconObj = new BonusIcon()
			{
					disableAutoHide = true,
					type = type
			};

            BonusObject bonusObject = BonusObject.CreateBonus(iconObj.type, iconObj.disease);
			bonusObject.Initialise(iconObj, countryView, position);
			CInterfaceManager.instance.SetUserBubble(bonusObject);

			if (CGameManager.gameType == IGame.GameType.CoopMP) {
				(CGameManager.game as CooperativeGame).SendIntentCountry(countryView.countryID, position);
			}
        }
					
		
        /// <summary>
        /// Shows world totals. The tooltip formats the population with group separators, for
        /// example 7000000 becomes 7,000,000, and is hidden in multiplayer. The DNA label is reset
        /// to "-", and all icons and borders are hidden.
        /// </summary>
        public void SetContextWorld()
        { 
				mpContextTitleText.text = CLocalisationManager.GetText ("World", CLocalisationManager.ETextType.EAllText);
				mpHealthyText.text = World.instance.totalPopulation.ToString ();

				if (CGameManager.IsMultiplayerGame) {
					this.mpHealthyTooltip.gameObject.SetActive(false);
				} else {
					this.mpHealthyTooltip.gameObject.SetActive(true);
					this.mpHealthyTooltip.Variables = new Dictionary<string, string>() {
						{ "population", string.Format("{0:#,##0}", World.instance.totalPopulation) }
					};
				}

            	SetBonusDNA (null);

            	foreach (CountryIcon countryIcon in mpIcons) {
                		countryIcon.gameObject.SetActive (false);
            	}
            	foreach (CountryBorder countryBorder in mpBorders) {
                		countryBorder.gameObject.SetActive (false);
            	}
        }
			
		/// <summary>
		/// Sets up the panel for the selected Country.
		/// </summary>
		public void SetContextCountry(Country country)
		{
				// Countries with an original population of zero are ignored, leaving the panel as
				// it was.
				if(country.originalPopulation == 0)
				{
						return;
				}

				SetCountryTitle(country);
				
				mpHealthyText.text = country.totalHealthy.ToString();

				if (CGameManager.IsMultiplayerGame) {
					this.mpHealthyTooltip.gameObject.SetActive(false);
				} else {
					this.mpHealthyTooltip.gameObject.SetActive(true);
					this.mpHealthyTooltip.Variables = new Dictionary<string, string>() {
						{ "population", string.Format("{0:#,##0}", country.totalHealthy) }
					};
				}

                // Borders are given the country and all icons are switched on before SetIcons
                // fills them.
                foreach (CountryBorder countryBorder in mpBorders) {
                    countryBorder.Country = country;
                }

                for (int i = 0; i < mpIcons.Count; i++) {
                    mpIcons[i].gameObject.SetActive(true);
                }
                CountryIcon.SetIcons(mpIcons, country);
                CountryStateCamera.instance.UpdateCountryState(country);
        }

		/// <summary>
		/// Virtual so that subclasses can change the title format.
		/// </summary>
		public virtual void SetCountryTitle(Country country) {
			 mpContextTitleText.text = CLocalisationManager.GetText(country.name, CLocalisationManager.ETextType.EAllText);
		}

		/// <summary>
		/// Null shows "-"; otherwise the label shows the country's starting evolution bonus.
		/// </summary>
		public void SetBonusDNA(CountryView countryView)
		{
				if(countryView == null)
				{
						mpBonusDNALabel.text = "-";
				}
				else
				{
						mpBonusDNALabel.text = countryView.GetCountry().startCountryEvoBonus.ToString();
				}
		}

		/// <summary>
		/// Passes the scroll bar value to the camera as the zoom factor.
		/// </summary>
		void ZoomCamera()
		{
				Camera_Zoom.instance.SetZoomFactor(mpZoomScroll.value);
		}

		void ClickReturn(CActionManager.ActionType type)
		{
			if (type == CActionManager.ActionType.BUTTON_DOWN) {
				if (this.popupSubscreen.gameObject.activeSelf) {
					this.popupSubscreen.OnMessageClose();
				}
			}
		}

		/// <summary>
		/// Acts only on button-down, so holding the key does not reopen the pause screen.
		/// </summary>
		void PressReturn(CActionManager.ActionType type)
		{
				if (type == CActionManager.ActionType.BUTTON_DOWN) {
						GoToPause();
				}
		}

		/// <summary>
		/// Closes the chat on button-down.
		/// </summary>
		void PressContinue(CActionManager.ActionType type)
		{
			if (type == CActionManager.ActionType.BUTTON_DOWN) {
				chatOverlay.Toggle(false);
			}
		}

    	/// <summary>
    	/// Clearing the flag makes the upcoming deactivation and the next activation skip their
    	/// reset, so the pick survives a round trip to the pause screen.
    	/// </summary>
    	void GoToPause()
		{
			this.isResetStuff = false;
				if (CGameManager.IsMultiplayerGame) {
						CUIManager.instance.OpenMultiplayerPauseScreen(true);
				} else {
						CUIManager.instance.OpenPauseScreen(false);
				}
    	}

		public void SetMPMessage(string text) {
			this.mpInstructionLabel.text = text;
		}

		/// <summary>
		/// The countdown is a slider value, and clearing it sets it to full (1).
		/// </summary>
		public void SetMPCountdown(float timer) {
			this.mpCountdown.value = timer;
		}

		public void ClearMPCountdown() {
			this.mpCountdown.value = 1f;
		}

		/// <summary>
		/// While the opening modules 1A or C1 run, the exit listener is removed so that exit input
		/// cannot open the pause screen.
		/// </summary>
		public void OnTutorialBegin(Tutorial.Module withModule) {
			if (withModule.Name == "1A" || withModule.Name == "C1") {
				CActionManager.instance.RemoveListener("INPUT_EXIT", new Action<CActionManager.ActionType>(this.PressReturn), this.gameObject);
			}
		}

		/// <summary>
		/// Finishing 1A or C1 unlocks the map; 1B leads to 2A and C2 leads to C3; other modules
		/// need nothing here.
		/// </summary>
		public void OnTutorialComplete(Tutorial.Module completedModule) {

			switch(completedModule.Name) {
				case "1A":
				case "C1":
					AllowInteraction();
					break;
				case "1B":
					TutorialSystem.CheckModule(() => { return true; }, "2A", false);
					break;
				case "C2":
					TutorialSystem.CheckModule(() => { return true; }, "C3", false);
					break;
				case "2A":
					break;
				case "4A":
					break;
			}
		}

		/// <summary>
		/// Left empty; the remaining tutorial events need no handling on this screen.
		/// </summary>
		public void OnTutorialModeExit(Tutorial.Module currentModule) {}
		public void OnTutorialSkip(Tutorial.Module skippedModule) {}
		public void OnTutorialSuspend (Tutorial.Module currentModule) {}
		public void OnTutorialResume (Tutorial.Module currentModule) {}
}
