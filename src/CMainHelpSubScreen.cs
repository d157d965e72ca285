/*
 * Help sub-screen with two actions: the tutorial button asks for confirmation through the red
 * confirm overlay, then hands off to the new-game sub-screen; the how-to-play button saves a
 * breadcrumb and switches to the how-to-play sub-screen.
 */
using UnityEngine;

public class CMainHelpSubScreen : CMainSubScreen
{
    public UIButton buttonTutorial;
    public UIButton buttonHowToPlay;

    public CConfirmOverlay mpConfirm;

    public override void Initialise()
    {
        base.Initialise();

        EventDelegate.Set(buttonTutorial.onClick, ConfirmTutorial);
        EventDelegate.Set(buttonHowToPlay.onClick, HowToPlay);
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);

        if (active)
        {
            // The overlay is fetched on each activation, so ConfirmTutorial relies on
            // SetActive(true) having run first.
            mpConfirm = CUIManager.instance.redConfirmOverlay;
        }
    }

    private void ConfirmTutorial()
    {
        mpConfirm.ShowLocalised("XML Title", "XML Start Tutorial?", "No", "Yes", null, StartTutorial);
    }

    private void HowToPlay()
    {
        // The breadcrumb is saved before the start sub-screen is hidden, so it records the screen
        // as it stood.
        CUIManager.instance.SaveBreadcrumbCurrent();
        gameScreen.HideSubScreen("Start");
        CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Main_Sub_HowToPlay"));
    }

    private void StartTutorial()
    {
        (gameScreen.GetSubScreen("Main_Sub_NewGame") as CMainNewSubScreen).StartTutorial();
    }
}
