/*
 * Main menu screen. Initialise wires the link buttons; each activation hides the board-game
 * button, turns off the port renderer and caches overlays, and the first activation alone runs
 * ShowDynamicPopup and a pending lobby-invite check. ShowDynamicPopup parses JSON popup text,
 * records its id in player prefs, can stream an icon into the image overlay, and routes its action
 * button to DynamicURL, which opens a web link or rebuilds a breadcrumb trail to an in-app screen.
 * Without a popup, control goes on to ShowVersionPopup, which shows the DLC popup when the stored
 * version is not current. The other handlers show localised confirm overlays or open external
 * pages.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine.Networking;
using BravoVel;
using BravoVel.Plague;

public class CMainMenuScreen : IGameScreen
{

    public UIPromoRotation promoRotation;

    public UIButton buttonDiscord;
    public UIButton buttonMobile;
    public UIButton buttonSoundtrack;
    public UIButton buttonCureDLC;
    public UIButton buttonCovidInfo;

    [Header("Unused UI")]
    public UIButton buttonFacebook;
    public UIButton buttonTwitter;
    public UIButton buttonMerchandise;
    public UIButton buttonMerchandise2;
    public UIButton buttonBoardGame;

    private CConfirmOverlay mpConfirm;
    private CConfirmOverlay mpConfirmSingle;
    private CConfirmLocalisationOverlay mpLocalisation;

    /// <summary>
    /// Cleared on first activation so the popup and the invite check run once per instance.
    /// </summary>
    private bool firstShow = true;

    public override void Initialise()
    {
        base.Initialise();

        EventDelegate.Set(buttonDiscord.onClick, Discord);
        EventDelegate.Set(buttonMobile.onClick, Mobile);
        EventDelegate.Set(buttonSoundtrack.onClick, ClickSoundtrack);
        EventDelegate.Set(buttonCureDLC.onClick, CureDLC);
        EventDelegate.Set(buttonCovidInfo.onClick, CovidInfo);
    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);

        if (b)
        {
            buttonBoardGame.gameObject.SetActive(false);

            CInterfaceManager.instance.SetPortRendererState(false);

            // Overlays are looked up again on every activation.
            mpConfirm = CUIManager.instance.redConfirmOverlay;
            mpConfirmSingle = CUIManager.instance.redSingleButtonConfirmOverlay;
            mpLocalisation = (CConfirmLocalisationOverlay)CUIManager.instance.GetOverlay("Red_Translation_Overlay");

            if (firstShow)
            {
                firstShow = false;
                ShowDynamicPopup();
                // The invite check runs only when the network is a CNetworkSteam; other network
                // types skip it.
                CNetworkSteam steamNetwork = CNetworkManager.network as CNetworkSteam;
                if (steamNetwork != null)
                {
                    steamNetwork.CheckForPreStartupLobyInvite();
                }
            }
        }
    }

    private void ShowDynamicPopup()
    {
        // With no popup text, or text that does not parse, control falls through to
        // ShowLocalisationPopup.
        if (!string.IsNullOrEmpty(CGameManager.dynamicPopupText))
        {
            JSONNode parsedInfo = JSON.Parse(CGameManager.dynamicPopupText);
            if (parsedInfo != null)
            {
                // An unset first-time key marks a first run, and then the popup shows even if its
                // id was recorded before.
                bool isFirstTime = string.IsNullOrEmpty(PlayerPrefs.GetString("Player_FirstTime", string.Empty));

                string popupsSaved = PlayerPrefs.GetString("Dynamic_Popups_Shown", "");

                // Contains searches the whole comma-joined string rather than separate ids.
                if (popupsSaved.Contains((string)parsedInfo["id"]) && !isFirstTime) 
                    return;

                //add this one to our saved... and tidy up first (in case)
                if(!string.IsNullOrEmpty(popupsSaved))
                    popupsSaved += ",";
                popupsSaved += (string)parsedInfo["id"];

                // Rebuilds the list with duplicates removed and first occurrences kept in order,
                // e.g. "a,b,a" becomes "a,b".
                string[] pWords = popupsSaved.Split(',');
                HashSet<string> wordSet = new HashSet<string>();

                bool firstRun = true;
                popupsSaved = "";
                foreach (string word in pWords)
                {
                    if (!wordSet.Contains(word))
                    {
                        if(!firstRun)
                            popupsSaved += ",";

                        popupsSaved += word;
                        wordSet.Add(word);
                        firstRun = false;
                    }
                }

                PlayerPrefs.SetString("Dynamic_Popups_Shown", popupsSaved);
                // Marks the player as no longer first-time, so later runs skip ids already
                // recorded.
                PlayerPrefs.SetString("Player_FirstTime", "1");

                CConfirmOverlay overlay = CUIManager.instance.redConfirmOverlay;
                string imageURL = (string)parsedInfo["icon"];
                IEnumerator imageLoader = null;
                // An icon URL switches to the image overlay; its sprite is cleared and the image
                // streams in while the popup is already showing.
                if (!string.IsNullOrEmpty(imageURL))
                {
                    overlay = CUIManager.instance.redConfirmImageOverlay;
                    ((CConfirmImageOverlay)overlay).SpriteName = null;
                    imageLoader = LoadDynamicPopupImage(imageURL, (CConfirmImageOverlay)overlay);
                    StartCoroutine(imageLoader);
                }
                
                // Close stops any pending image download and hides the overlay; the action button
                // stops it and runs DynamicURL.
                CUIManager.instance.RawConfirmOverlay(overlay, (string)parsedInfo["title"], (string)parsedInfo["text"], (string)parsedInfo["close"], (string)parsedInfo["button"],
                    () =>
                    {
                        if (imageLoader != null)
                        { 
                            StopCoroutine(imageLoader);
                        }
                        CUIManager.instance.HideOverlay(overlay);
                    },
                    () =>
                    {
                        if (imageLoader != null)
                        { 
                            StopCoroutine(imageLoader);
                        }
                        DynamicURL();
                    });

                // Here and at the already-shown check the method returns before
                // ShowLocalisationPopup, so the version popup is not reached on those paths.
                return;
            }
        }

        ShowLocalisationPopup();
    }

    IEnumerator LoadDynamicPopupImage(string url, CConfirmImageOverlay overlay)
    {
        using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url, true))
        {
            yield return www.SendWebRequest();
            // Only a finished request with no error text assigns the texture; failures are logged
            // and the overlay gets no custom image.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = DownloadHandlerTexture.GetContent(www);
                if (tex != null)
                {
                    overlay.CustomImage = tex;
                }
            }
            else
            {
                Debug.LogError("ERROR LOADING CUSTOM POPUP FROM '" + url + "' - " + www.error);
            }
        }
    }

    private void DynamicURL()
    {
        // Re-parses the stored popup text; a non-empty link wins over applink.
        JSONNode parsedInfo = JSON.Parse(CGameManager.dynamicPopupText);
        JSONNode internalLink = parsedInfo["link"];
        JSONNode internalAppLink = parsedInfo["applink"];

        if (internalLink != null && !string.IsNullOrEmpty(internalLink.Value))
        {
            // The link is appended to a fixed redirect address, and the version popup check
            // follows.
            Application.OpenURL("http://links.example/?" + (string)internalLink);
            ShowVersionPopup();
        }
        else if (internalAppLink != null && !string.IsNullOrEmpty(internalAppLink.Value))
        {
            IList<string> journey = null;
            // Looks up the screen path for the applink key; an unknown key leaves journey null, so
            // only the history clear below takes effect.
            UIFlowData.aurochUIHistoryMap.TryGetValue(internalAppLink.Value, out journey);

            CUIManager.instance.ClearHistory();

            IGameScreen mmScreen = CUIManager.instance.GetScreen("MainMenuScreen");
            IGameScreen gmScreen = CUIManager.instance.GetScreen("GameSetupScreen");

            bool newGame = false;
            // A path needs at least two entries: all but the last become breadcrumbs and, when no
            // new game starts, the last is the sub-screen opened.
            if (journey != null && journey.Count > 1)
            {
                if (journey.Contains("GameSetupScreen"))
                    newGame = true;
                for (int i=0; i < journey.Count-1; i++)
                {
                    string screenName = journey[i];
                    List<IGameSubScreen> subscreens = new List<IGameSubScreen>();
                    // GameSetupScreen is not a main-menu sub-screen, so it is skipped as a
                    // breadcrumb; its presence in the path already set newGame.
                    if (screenName == "GameSetupScreen")
                        continue;
                    // Each breadcrumb holds one main-menu sub-screen, e.g. path [A, B, C] saves
                    // crumbs for A and B and then opens C.
                    subscreens.Add(mmScreen.GetSubScreen(screenName));

                    CUIManager.instance.SaveBreadcrumb(mmScreen, subscreens);
                }
                if (newGame)
                {
                    // A new-game path creates a default classic bacteria game before the setup
                    // screen is shown.
                    CGameManager.gameType = IGame.GameType.Classic;
                    CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
                    CUIManager.instance.SetActiveScreen(gmScreen);
                }
                else
                {
                    // Only these two keys change the game type; any other key keeps the current
                    // one.
                    if (internalAppLink.Value == "speedruns")
                    {
                        CGameManager.gameType = IGame.GameType.SpeedRun;
                    }
                    else if (internalAppLink.Value == "scenarios")
                    {
                        CGameManager.gameType = IGame.GameType.Official;
                    }
                    CUIManager.instance.SetActiveScreen(mmScreen);
                    mmScreen.SetActiveSubScreen(null);
                    mmScreen.SetActiveSubScreen(mmScreen.GetSubScreen(journey[journey.Count - 1]));
                }
            }
        }
    }

    private void ShowLocalisationPopup()
    {
        string language = CLocalisationManager.ActiveLanguage;
        ShowVersionPopup();
    }

    private void AcceptLocalisationMessage()
    {
        // Hides the translation overlay only while localisation is not yet accepted, then goes on
        // to the version check.
        if (!COptionsManager.instance.IsLocalisationAccepted())
        {
            CUIManager.instance.HideOverlay("Red_Translation_Overlay");
        }

        ShowVersionPopup();
    }

    private void ShowVersionPopup()
    {
        if (!COptionsManager.instance.IsCurrentVersion())
        {
            // The version is recorded before the popup shows, so it appears again only after the
            // stored version stops matching.
            COptionsManager.instance.SetVersion();

            CureDLC();
        }
    }

    private void BoardGame()
    {                        
        Analytics.Event("Click BoardGame", true);
        CUIManager.instance.HideAllOverlays();

        CConfirmOverlay confirm = CUIManager.instance.kickstarterConfirmOverlay;
        CUIManager.instance.LocalisedConfirmOverlay(confirm, "FE_Board_Game_Popup_Header", "FE_Board_Game_Popup_Text", "Close", "FE_Getitnow", null, OpenBoardGameWebsite);
    }

    private void OpenBoardGameWebsite()
    {
        ElvotixAnalytics.OpenURL("www.game.example/gettheboardgame");
    }

    private void CureDLC()
    {
        Analytics.Event("Click CureDLC", true);
        CUIManager.instance.HideAllOverlays();

        // Owners get a Play button that jumps into a cure game; others get a button that opens the
        // store page.
        if (Main.HasCureDLC())
        {
            CUIManager.instance.LocalisedConfirmOverlay(CUIManager.instance.cureDLCOverlay, "FE_Cure_DLC_Popup_Header", "FE_Cure_DLC_Popup_Text", "Close", "Play", null, JumpToCureGame);
        }
        else
        {
            CUIManager.instance.LocalisedConfirmOverlay(CUIManager.instance.cureDLCOverlay, "FE_Cure_DLC_Popup_Header", "FE_Cure_DLC_Popup_Text", "Close", "FE_Getitnow", null, OpenCureDLCWebsite);
        }
    }

    public void JumpToCureGame()
    {
        // Same steps as the applink new-game path, but with the cure game type and the cure setup
        // screen.
        IGameScreen screen = CUIManager.instance.GetScreen("GameSetupScreen_Cure");

        CGameManager.gameType = IGame.GameType.Cure;
        CGameManager.CreateGame(null, Disease.EDiseaseType.BACTERIA);
        CUIManager.instance.SetActiveScreen(screen);
    }

    public void OpenCureDLCWebsite()
    {
        Application.OpenURL("http://game.example/getcureevolved");
    }
    private void CovidInfo()
    {
        Analytics.Event("Click Covid", true);
        CUIManager.instance.HideAllOverlays();

        CUIManager.instance.LocalisedConfirmOverlay(CUIManager.instance.cureConfirmOverlay, "FE_Covid_Popup_Header", "FE_Covid_Popup_Text", "Close", "Find out more", null, OpenCovidInfoWebsite);
    }

    private void OpenCovidInfoWebsite()
    {
        Application.OpenURL("http://game.example/cureinfo");
    }

    private void Mobile()
    {
        Analytics.Event("Click Mobile", true);
        CUIManager.instance.HideAllOverlays();

        CConfirmOverlay confirm = CUIManager.instance.mobileConfirmOverlay;
        CUIManager.instance.LocalisedConfirmOverlay(confirm, "FE_Mobile_Phone_Title", "FE_Mobile_Phone_Text", "FE_Mobile_Phone_Cancel", "FE_Mobile_Phone_Open", null, OpenPlagueWebsite);
    }

    private void OpenPlagueWebsite()
    {
        Analytics.Event("Visit Mobile", true);
        Application.OpenURL("http://links.example/?http://www.game.example");
    }

    private void ClickSoundtrack()
    {
        Analytics.Event("Visit Soundtrack", true);
        Application.OpenURL("steam://store/315960");
    }

    private void Facebook()
    {
        CSocialShare.instance.OpenFacebook();
    }

    private void Twitter()
    {
        CSocialShare.instance.OpenTwitter();
    }

    private void Discord()
    {
        CSocialShare.instance.OpenDiscord();
    }

    private void Merchandise()
    {
        Analytics.Event("Click Merchandise", true);
        CUIManager.instance.HideAllOverlays();

        IGameScreen screen = CUIManager.instance.GetScreen("MainMenuScreen");
        // The breadcrumb is saved before switching, so the merchandise sub-screen is entered with
        // the current screen recorded.
        CUIManager.instance.SaveBreadcrumbCurrent();
        CUIManager.instance.SetSubScreen(screen.GetSubScreen("Menu_Sub_Merchandise"));
    }

    /// <summary>
    /// The three network error handlers share the single-button red overlay, and its OK button just
    /// hides it.
    /// </summary>
    public void OnNetworkConnectionError()
    {
        CConfirmOverlay overlay = CUIManager.instance.redSingleButtonConfirmOverlay;
        CUIManager.instance.LocalisedConfirmOverlay(overlay, "FE_Multiplayer_PopUp_Network_Connection_Error_Title", "FE_Multiplayer_PopUp_Network_Connection_Error_Text",
            "OK", null, () => { CUIManager.instance.HideOverlay(overlay); });
    }

    public void OnFriendMultiplayerMismatchVersionError()
    {
        CConfirmOverlay overlay = CUIManager.instance.redSingleButtonConfirmOverlay;
        CUIManager.instance.LocalisedConfirmOverlay(overlay, "FE_Multiplayer_PopUp_Network_Friend_Mismatch_Version_Title", "FE_Multiplayer_PopUp_Network_Friend_Mismatch_Version_Text",
            "OK", null, () => { CUIManager.instance.HideOverlay(overlay); });
    }

    public void OnMultiplayerVersionError()
    {
        CConfirmOverlay overlay = CUIManager.instance.redSingleButtonConfirmOverlay;
        CUIManager.instance.LocalisedConfirmOverlay(overlay, "FE_Multiplayer_PopUp_Version_Error_Title", "FE_Multiplayer_PopUp_Version_Error_Text",
            "OK", null, () => { CUIManager.instance.HideOverlay(overlay); });
    }
}
