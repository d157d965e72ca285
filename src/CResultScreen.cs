/*
 * Shows the end-of-game result: a background chosen by disease type, one ending sprite picked by
 * id, and a victory or defeat title with a description chosen by disease flags. SetEnding fills
 * these before the screen is used. The continue button, or a controller select or back action,
 * leads to the end screen for single-player or multiplayer games. Description branches are checked
 * in a fixed order, so when more than one flag is set the earliest matching branch wins. Every
 * description has the disease name put in place of its placeholder.
 */
using UnityEngine;

public class CResultScreen : IGameScreen
{
    public UIButton continueButton;

    public GameObject[] endingSprites;

    public UILabel resultTitle;
    public UILabel resultDescription;

    public GameObject bgVamp;
    public GameObject bgStandard;

    public override void Initialise()
    {
        base.Initialise();

        if (continueButton != null)
        {
            // Set rather than Add, so initialising again keeps a single handler on the button.
            EventDelegate.Set(continueButton.onClick, GoToEndScreen);
        }
    }

    /// <summary>
    /// Polled each frame while the screen runs. Select and back both continue, so either controller
    /// button leaves the screen.
    /// </summary>
    void Update()
    {
        // Check for exit button
        CSteamControllerManager controller = CSteamControllerManager.instance;

        if (controller.GetActionDown(ESteamControllerDigitalAction.menu_select) ||
            controller.GetActionDown(ESteamControllerDigitalAction.menu_back))
        {
            GoToEndScreen();
        }
    }

    // End screen based on win state
    public virtual void SetEnding(Disease d, int endID)
    {
        // Figure out background
        if (d.diseaseType == Disease.EDiseaseType.VAMPIRE)
        {
            // Only bgVamp is checked, so bgStandard must be assigned whenever bgVamp is.
            if (bgVamp)
            {
                bgVamp.SetActive(true);
                bgStandard.SetActive(false);
            }
        }
        else
        {
            if (bgVamp)
            {
                bgVamp.SetActive(false);
                bgStandard.SetActive(true);
            }
        }

        // Disable other endings
        UpdateEndingSprite(endID);

        // Figure out description
        if (World.instance.gameWon && World.instance.winner == d)
        {
            resultTitle.text = CLocalisationManager.GetText("FE_EndGame_Title_Victory", CLocalisationManager.ETextType.EAllText);

            // For the CURE type, cureFlag picks the text that says the disease was eradicated with
            // a vaccine; otherwise the text says it was done without one.
            if (d.diseaseType == Disease.EDiseaseType.CURE)
            {
                if (d.cureFlag)
                {
                    resultDescription.text =
                        CLocalisationManager.GetText(
                        "%s has been eradicated by your vaccine. The world is saved!",
                            CLocalisationManager.ETextType.EAllText).Replace("%s", d.name);
                }
                else
                {
                    resultDescription.text =
                        CLocalisationManager.GetText(
                        "%s has been eradicated without the use of a vaccine. The world is saved!",
                            CLocalisationManager.ETextType.EAllText).Replace("%s", d.name);
                }
            }
            else if (d.shadowDayDone == true)
            {
                resultDescription.text =
                    CLocalisationManager.GetText("%@ has corrupted humanity.\\nVampires rule the world now!",
                        CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
            }
            else if(d.diseaseType == Disease.EDiseaseType.VAMPIRE)
            {
                resultDescription.text =
                    CLocalisationManager.GetText("%@ has corrupted humanity.\\nThe world falls into shadow.",
                        CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
            }
            else if (d.zdayOrDone == true)
            {
                resultDescription.text =
                    CLocalisationManager.GetText("FE_EndGame_Victory_Necroa_2",
                        CLocalisationManager.ETextType.EAllText).Replace("%name", d.name);
            }
            else if (d.daysToGameWin <= 0)
            {
                if (d.diseaseType == Disease.EDiseaseType.NEURAX)
                {
                    resultDescription.text =
                        CLocalisationManager.GetText("FE_EndGame_Victory_Neurax_Enslaved",
                            CLocalisationManager.ETextType.EAllText).Replace("%name", d.name);
                }
                // This for case of Old Scenarios, not in use anymore
                else if (d.diseaseType == Disease.EDiseaseType.SIMIAN_FLU)
                {
                    resultDescription.text =
                        CLocalisationManager.GetText("%@ has created The Planet of the Apes",
                            CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
                }
                else
                {
                    resultDescription.text =
                        CLocalisationManager.GetText("FE_EndGame_Victory_Default_2",
                            CLocalisationManager.ETextType.EAllText).Replace("%name", d.name);
                }

                // this overrides the above texts for custom scenarios
                Scenario scenario = CGameManager.game.CurrentLoadedScenario;
                // A scenario tagline replaces the text chosen just above, but only inside this
                // branch. An empty tagline or "0" counts as unset.
                if (scenario != null)
                {
                    if(!string.IsNullOrEmpty(scenario.scenarioInformation.scenEndGameTagline)
                        && scenario.scenarioInformation.scenEndGameTagline != "0")
                    {
                        resultDescription.text =
                            CLocalisationManager.GetText(scenario.scenarioInformation.scenEndGameTagline,
                                CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
                    }
                }
            } 
            else if (d.diseaseType == Disease.EDiseaseType.SIMIAN_FLU && d.apeTotalInfected > 100) {
                resultDescription.text = CLocalisationManager.GetText("%@ has destroyed all of humanity.\\nThe planet belongs to the apes now!", CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
            }
            else
            {
                resultDescription.text =
                        CLocalisationManager.GetText("FE_EndGame_Victory_Default_2",
                            CLocalisationManager.ETextType.EAllText).Replace("%name", d.name);
            }
        }
        else
        {
            resultTitle.text = CLocalisationManager.GetText("FE_EndGame_Title_Defeat", CLocalisationManager.ETextType.EAllText);

            // Diease specific defeats
            if (d.diseaseType == Disease.EDiseaseType.CURE)
            {
                // The first loss reason from GetAuthorityLossReasons(0) picks the text. A reason
                // type with no case leaves the description as it was before this call.
                switch (d.GetAuthorityLossReasons(0)[0].type)
                {
                    case Disease.EAuthLoss.AUTH_LOSS_PANIC:
                        {
                            resultDescription.text =
                                CLocalisationManager.GetText(
                                "Your Authority collapsed, primarily from infected people panicking about dying from %s",
                                    CLocalisationManager.ETextType.EAllText).Replace("%s", d.name);
                        }
                        break;
                    case Disease.EAuthLoss.AUTH_LOSS_COMPLIANCE:
                        {
                            resultDescription.text =
                                CLocalisationManager.GetText(
                                "Your Authority collapsed, primarily from too much Non-Compliance",
                                    CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
                        }
                        break;
                    case Disease.EAuthLoss.AUTH_LOSS_DEATHS:
                        {
                            resultDescription.text =
                                CLocalisationManager.GetText(
                                "Your Authority collapsed, primarily from too many people dying of %s",
                                    CLocalisationManager.ETextType.EAllText).Replace("%s", d.name);
                        }
                        break;
                    case Disease.EAuthLoss.AUTH_LOSS_SPREAD:
                        {
                            resultDescription.text =
                                CLocalisationManager.GetText(
                                "Your Authority collapsed, primarily from too many countries being infected by %s",
                                    CLocalisationManager.ETextType.EAllText).Replace("%s", d.name);
                        }
                        break;
                }
            }
            else if (d.shadowPlagueActive == true)
            {
                resultDescription.text = CLocalisationManager.GetText("The Vampires and %@ have been eradicated", CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
            
            }
            else if (d.diseaseType == Disease.EDiseaseType.VAMPIRE)
            {
                resultDescription.text = CLocalisationManager.GetText("Humanity defeats the Vampires", CLocalisationManager.ETextType.EAllText);
            }
            else if (d.zdayOrDone == true)
            {
                resultDescription.text =
                    CLocalisationManager.GetText("FE_EndGame_Defeat_Necroa_5",
                        CLocalisationManager.ETextType.EAllText).Replace("%name", d.name);
            }
            else if (d.diseaseType == Disease.EDiseaseType.SIMIAN_FLU && d.apeTotalInfected > 100 && d.cureCompletePercent < 0.99f)
            {
                //apes killed off all other life before being themselves killed by the simian flu
                resultDescription.text = CLocalisationManager.GetText("%@ has killed all its hosts!\\nApes and humans face an uncertain future", CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
            }
            else if (!d.cureFlag)
            {
                resultDescription.text =
                    CLocalisationManager.GetText("FE_EndGame_Defeat_Neurax",
                        CLocalisationManager.ETextType.EAllText).Replace("%name", d.name);
            }
            else if (d.diseaseType == Disease.EDiseaseType.SIMIAN_FLU && d.apeTotalInfected > 100)
            {
                //any other human disease killed off the apes
                resultDescription.text = CLocalisationManager.GetText("%@ has been eradicated.\\nApes and humans face an uncertain future", CLocalisationManager.ETextType.EAllText).Replace("%@", d.name);
            }
            else
            {
                resultDescription.text =
                    CLocalisationManager.GetText("FE_EndGame_Defeat",
                        CLocalisationManager.ETextType.EAllText).Replace("%name", d.name);
            }
        }

        // Replace disease name
        resultDescription.text = resultDescription.text.Replace("%@", d.name);
    }

    // Change ending animation
    void UpdateEndingSprite(int endID)
    {
        // An out-of-range id becomes -1, which matches no index, so every ending sprite is hidden.
        // Example: id 3 with 3 sprites hides all three and logs an error.
        if (endID < 0 || endID >= endingSprites.Length)
        {
            endID = -1;
            Debug.LogError("Incorrect Ending ID");
        }

        for (int i = 0; i < endingSprites.Length; i++)
        {
            endingSprites[i].SetActive(i == endID);
        }
    }

    // Go to end screen
    public void GoToEndScreen()
    {
        // In multiplayer the interface manager is cleaned up before the switch to the multiplayer
        // end screen; single-player goes straight to EndScreen.
        if (CGameManager.IsMultiplayerGame)
        {
            CInterfaceManager.instance.Cleanup();
            CUIManager.instance.SetActiveScreen("MP_EndScreen");
        }
        else
        {
            CUIManager.instance.SetActiveScreen("EndScreen");
        }
        
    }
}
