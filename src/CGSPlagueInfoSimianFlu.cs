/*
 * Info panel with three views (main content, synopsis, developer), of which only content is shown
 * on Initialise, Setup and activation; the synopsis and developer buttons switch to their view,
 * and every close button returns to content. Activation also hides the ticket button and loads a
 * title texture for the active language, falling back to English. The trailer, info and ticket
 * buttons each ask for confirmation in an overlay before opening their link.
 */
using UnityEngine;

public class CGSPlagueInfoSimianFlu : IPlagueInfoPanel
{
    public UIImageButton[] watchTrailerButton;
    public UIImageButton[] closeButton;

    public UIImageButton buyTicketsButton;
    public UIImageButton synopsisButton;
    public UIImageButton infoButton;
    public UIImageButton developerButton;

    public GameObject content;
    public GameObject synopsis;
    public GameObject developer;

    public UITexture potaTexture;

    public override void Initialise()
    {
        base.Initialise();
        content.SetActive(true);
        synopsis.SetActive(false);
        developer.SetActive(false);

        // The trailer and close actions can each be wired to several buttons, so all entries in
        // these arrays share one handler.
        for (int i = 0; i < watchTrailerButton.Length; ++i)
        {
            EventDelegate.Add(watchTrailerButton[i].onClick, OnClickTrailer);
        }

        for (int i = 0; i < closeButton.Length; ++i)
        {
            EventDelegate.Add(closeButton[i].onClick, OnClickClose);
        }

        EventDelegate.Add(buyTicketsButton.onClick, OnClickTickets);
        EventDelegate.Add(infoButton.onClick, OnClickInfo);
        EventDelegate.Add(synopsisButton.onClick, OnClickSynopsis);
        EventDelegate.Add(developerButton.onClick, OnClickDeveloper);
    }

    public override void Setup()
    {
        base.Setup();
        content.SetActive(true);
        synopsis.SetActive(false);
        developer.SetActive(false);
    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);

        if (b)
        {
            content.SetActive(true);
            synopsis.SetActive(false);
            developer.SetActive(false);

            CLocalisationManager.GetLanguageCode(CLocalisationManager.ActiveLanguage);
            buyTicketsButton.gameObject.SetActive(false);

            // Spaces in the language name become underscores to form the resource name; if no
            // texture exists under that name, the English title is loaded instead.
            Texture2D title = Resources.Load("Textures/Titles/POTA_Title_" + CLocalisationManager.ActiveLanguage.Replace(" ", "_")) as Texture2D;
            if (title != null)
            {
                potaTexture.mainTexture = title;
            }
            else
            {
                potaTexture.mainTexture = Resources.Load("Textures/Titles/POTA_Title_English") as Texture2D;
            }
        }
    }

    private void OnClickTrailer()
    {
        string link = "http://links.example/pota_trailer";
        Debug.Log(link);
        if (CLocalisationManager.IsValidString(link))
        {
            // The standard overlay is used while a game exists and the red one when
            // CGameManager.game is null.
            CConfirmOverlay overlay = CGameManager.game != null ? CUIManager.instance.standardConfirmOverlay : CUIManager.instance.redConfirmOverlay;
            // The link is opened only inside the delegate passed after null, so nothing opens
            // until the user confirms in the overlay.
            overlay.ShowLocalised("IG_Social_Media_warning_Title", "IG_Social_Media_warning_Text", "No", "Yes", null, delegate
            {
                Application.OpenURL(link);
            });
        }
    }

    private void OnClickInfo()
    {
        string link = "http://links.example/pota_info";
        if (CLocalisationManager.IsValidString(link))
        {
            CConfirmOverlay overlay = CGameManager.game != null ? CUIManager.instance.standardConfirmOverlay : CUIManager.instance.redConfirmOverlay;
            overlay.ShowLocalised("IG_Social_Media_warning_Title", "IG_Social_Media_warning_Text", "No", "Yes", null, delegate
            {
                Application.OpenURL(link);
            });
        }
    }

    private void OnClickTickets()
    {
        string link = "http://links.example/pota_buy_tickets";
        if (CLocalisationManager.IsValidString(link))
        {
            CConfirmOverlay overlay = CGameManager.game != null ? CUIManager.instance.standardConfirmOverlay : CUIManager.instance.redConfirmOverlay;
            overlay.ShowLocalised("IG_Social_Media_warning_Title", "IG_Social_Media_warning_Text", "No", "Yes", null, delegate
            {
                Application.OpenURL(link);
            });
        }
    }

    /// <summary>
    /// Only content is hidden here, so the view that closes again through OnClickClose is the one
    /// opened.
    /// </summary>
    private void OnClickSynopsis()
    {
        content.SetActive(false);
        synopsis.SetActive(true);
    }

    private void OnClickDeveloper()
    {
        content.SetActive(false);
        developer.SetActive(true);
    }

    /// <summary>
    /// Resets to the same three-view state that Setup and SetActive establish.
    /// </summary>
    private void OnClickClose()
    {
        content.SetActive(true);
        synopsis.SetActive(false);
        developer.SetActive(false);
    }
}
