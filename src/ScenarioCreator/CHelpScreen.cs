/*
 * Help overlay whose two close buttons hide it and whose two link buttons ask for confirmation
 * before opening an external web page in the browser.
 */
using UnityEngine;

[RequireComponent(typeof(ConfirmationModal))]
public class CHelpScreen : COverlayWithActions {

    public UIButton cancelButton;
    public UIButton closeButton;
    public UIButton steamWorkshopButton;
    public UIButton elvotixButton;

    public override void Initialise()
   {
        base.Initialise();
    }

    void Start() {
        // Handlers are wired in Start rather than Initialise, so they are registered once when the
        // component first runs.
        EventDelegate.Add(cancelButton.onClick, CloseOverlay);
        EventDelegate.Add(closeButton.onClick, CloseOverlay);
        EventDelegate.Add(steamWorkshopButton.onClick, ClickSteamWorkshop);
        EventDelegate.Add(elvotixButton.onClick, ClickElvotix);
    }

    void ClickSteamWorkshop() {
        ConfirmationModal.Instance.ForceShow("UI_Open_New_Window_Title", "UI_Open_New_Window", OpenSteamworkshop, "UI_Yes", "UI_No");
   }
    void ClickElvotix() {
        ConfirmationModal.Instance.ForceShow("UI_Open_New_Window_Title", "UI_Open_New_Window", OpenElvotix, "UI_Yes", "UI_No");
    }

    void OpenSteamworkshop(bool isAccepted) {
        // Declining the confirmation does nothing; only acceptance opens the page.
        if (!isAccepted) { return; }
        Application.OpenURL("http://steamcommunity.com/workshop/browse/?appid=YOUR_APP_ID");
    }
    void OpenElvotix(bool isAccepted) {
        if (!isAccepted) { return; }
        Application.OpenURL("http://forum.support-portal.example/forumdisplay.php?fid=9");
    }

    void CloseOverlay() {
        // Hides by overlay name, whereas the Back action in the base class hides by reference.
        CUIManager.instance.HideOverlay("Help_Overlay");
    }
}
