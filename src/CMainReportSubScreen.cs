/*
 * Drives a support report form where the user enters an email, picks a category and writes a
 * description. Label change callbacks set three readiness flags that CheckSend combines with the
 * cooldown flag to enable the send button, and the two toggles flip flags that set the newsletter
 * field and decide whether system details are attached. SendPOST builds a form and hands it to a
 * coroutine that posts it and treats any reply text other than "ok" as a failure. On success the
 * description is cleared and sending stays blocked for submitCooldown seconds, with the wait
 * started again if the screen is hidden and shown. Initialise must run before use, since it wires
 * every callback and applies the defaults.
 */
using System.Collections;
using UnityEngine;

public class CMainReportSubScreen : CMainSubScreen
{
    /************************************************************************/
    /* INSPECTOR FIELDS                                                     */
    /************************************************************************/

    public UIButton reportButtonSend;
    public UIButton reportButtonPrivacy;

    public UILabel reportFrom;
    public UILabel reportSubject;
    public UILabelAutotranslate reportSubjectAuto;
    public UILabel reportBody;
    public UIInput inputFrom;
    public UIInput inputBody;
    public UIToggle reportSystem;
    public UIToggle reportNewsletter;
    public UIDropdownPopupList reportCatagoryList;

    /// <summary>
    /// Category names that Initialise copies into a new list and adds to the dropdown.
    /// </summary>
    public string[] catagories;
    /// <summary>
    /// Seconds that sending stays blocked after a successful report; Cooldown and ResumeCooldown
    /// both wait this long.
    /// </summary>
    public float submitCooldown;

    public string defaultEmail;
    /// <summary>
    /// Both default tags are localisation tags, not display text: SetDefaults passes the category
    /// tag to the autotranslating subject label and looks the description tag up through
    /// CLocalisationManager.
    /// </summary>
    public string defaultCatagoryTag;
    public string defaultDescriptionTag;

    /// <summary>
    /// Used for the success and error messages; SetActive replaces it with the UI manager's red
    /// confirm overlay each time the screen is shown, so an inspector value only lasts until then.
    /// </summary>
    public CConfirmOverlay mpConfirm;


    ////////////////////////////////////////////////////////////////////////*/
    /// INTERNAL FIELDS                                                    /*/
    ////////////////////////////////////////////////////////////////////////*/

    private bool mbEmailChanged;
    /// <summary>
    /// With mbEmailChanged these record whether each required input is ready; CheckSend needs all
    /// three true and mbSendCooldown false to enable sending.
    /// </summary>
    private bool mbCatagoryChanged;
    private bool mbDescriptionChanged;
    /// <summary>
    /// True from a successful send until a cooldown wait completes; it survives the screen being
    /// hidden, which is how SetActive knows to start the wait again.
    /// </summary>
    private bool mbSendCooldown;

    /// <summary>
    /// Toggle states kept by flipping on each change event rather than by reading the toggles; both
    /// start at false here.
    /// </summary>
    private bool mbSystem;
    private bool mbNewsletter;


	/// <summary>
	/// Wires the buttons, toggles, input and labels, fills the category list and applies defaults;
	/// every handler below depends on this having run once.
	/// </summary>
	public override void Initialise ()
	{
        base.Initialise();

        // button delegates
        EventDelegate.Add( reportButtonSend.onClick, SendPOST);
        // The send handler is appended with Add, while the other registrations use Set, which
        // replaces any handlers already on that event.
        EventDelegate.Set( reportButtonPrivacy.onClick, Privacy );

        // toggle delegates
		EventDelegate.Set( reportSystem.onChange, ReportSystem );
		EventDelegate.Set( reportNewsletter.onChange, Newsletter );

        // new line on user submit (enter press)
		EventDelegate.Set( inputBody.onSubmit, NewLine );

        // label delegates
        reportFrom.onChange = ChangeEmail;
        // Each label callback recomputes one readiness flag and then calls CheckSend; the email
        // and description checks read inputFrom and inputBody, not the label text.
        reportSubject.onChange = ChangeCatagory;
        reportBody.onChange = ChangeDescription;

        // set toggles to false at start
        mbSystem = false;
        mbNewsletter = false;

        // add catagories to list
        reportCatagoryList.AddListElements( null, new System.Collections.Generic.List<string>( catagories ), null );

        // set defaults
        SetDefaults();
    }

    /// <summary>
    /// Showing the screen refreshes the overlay reference and, if a cooldown was cut short, starts
    /// a new wait; hiding stops every coroutine on this component, including a pending post or
    /// focus restore.
    /// </summary>
    public override void SetActive(bool b)
    {
        base.SetActive(b);

        if (b)
        {
            mpConfirm = CUIManager.instance.redConfirmOverlay;
            if (mbSendCooldown)
                StartCoroutine( ResumeCooldown() );
        }
        else
            StopAllCoroutines();
    }

    /*--------------------------------------------------------------------------
        dis bish makes the POST :)
    --------------------------------------------------------------------------*/
    public void SendPOST()
    {
        // Disabled at once so further clicks cannot start another post while this one runs; it is
        // enabled again only by SendFail, the end of Cooldown, or CheckSend.
        reportButtonSend.isEnabled = false;

        WWWForm form = new WWWForm();
        string url = "https://www.support-studio.example/gamesupport.php";

        form.AddField( "email", reportFrom.text );
        // The newsletter choice is sent as "1" or "0".
        form.AddField( "news", ( mbNewsletter ? 1 : 0 ).ToString() );
        form.AddField( "cat", reportSubject.text );
        form.AddField( "desc", reportBody.text );

        // System details are attached only when the system toggle is on; each entry is a label and
        // a SystemInfo value, separated by two spaces and a newline.
        if ( mbSystem )
        {
            string info = "PC OS - " + SystemInfo.operatingSystem + "  \n" +
                "PC CPU - " + SystemInfo.processorType + "  \n" +
                "PC memory - " + SystemInfo.systemMemorySize + "  \n" +
                "graphics device - " + SystemInfo.graphicsDeviceName + "  \n" +
                "graphics texture - " + SystemInfo.maxTextureSize + "  \n" +
                "graphics shader - " + SystemInfo.graphicsShaderLevel + "  \n" +
                "graphics memory - " + SystemInfo.graphicsMemorySize;

        form.AddField( "sysinfo", info );
        }


        // The request runs in a coroutine, so SendPOST returns at once with the button still
        // disabled.
        StartCoroutine( POSTCo(url, form) );
    }

    /// <summary>
    /// Posts the form and waits for the reply before judging it by the downloaded text.
    /// </summary>
    private IEnumerator POSTCo( string url, WWWForm form )
    {
        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post( url, form );

        yield return www.SendWebRequest();

        if ( www.downloadHandler.text != null )
        {

            // Only text that compares equal to "ok" counts as success; anything else, including an
            // empty reply, goes to SendFail.
            if ( www.downloadHandler.text.CompareTo("ok") != 0 )
            {
                SendFail();
            }
            else
            {
                // Only the description is cleared; the email and category stay as entered for the
                // next report.
                inputBody.value = "";
                inputBody.isSelected = false;
                StartCoroutine( Cooldown() );
            }
        }
    }


    public void SetDefaults()
    {
        reportFrom.text = defaultEmail;
        // The subject is set from a tag through the autotranslating label, while the body text is
        // looked up once here; the flags cleared below keep sending disabled until the inputs are
        // checked again.
        reportSubjectAuto.SetInitialText(defaultCatagoryTag, true);
        reportBody.text = CLocalisationManager.GetText(defaultDescriptionTag);

        reportButtonSend.isEnabled = false;
        mbEmailChanged = false;
        mbCatagoryChanged = false;
        mbDescriptionChanged = false;
    }


    /************************************************************************/
    /* BUTTONS                                                              */
    /************************************************************************/

    private void Privacy()
    {
        // The breadcrumb is saved before the switch, so it records this report screen rather than
        // the privacy one.
        CUIManager.instance.SaveBreadcrumbCurrent();
        CUIManager.instance.SetSubScreen( gameScreen.GetSubScreen( "Menu_Sub_Privacy" ) );
    }


    /************************************************************************/
    /* TOGGLES                                                              */
    /************************************************************************/

    private void ReportSystem()
    {
        // Each change event flips the stored state, starting from the false set in Initialise.
        mbSystem = !mbSystem;
    }

    private void Newsletter()
    {
        mbNewsletter = !mbNewsletter;
    }


    /************************************************************************/
    /* LABELS                                                               */
    /************************************************************************/

    private void ChangeEmail()
    {
        // The email counts as ready only while IsValidEmail accepts the input's value, so an edit
        // that breaks the address disables sending again.
        mbEmailChanged = IsValidEmail(inputFrom.value);
        CheckSend();
    }

    private void ChangeCatagory()
    {
        // Any category change marks it ready, whichever entry was picked, and it stays ready until
        // SetDefaults clears it.
        mbCatagoryChanged = true;
        CheckSend();
    }

    private void ChangeDescription()
    {
        // The description is ready once it has at least one character; whitespace alone counts.
        mbDescriptionChanged = inputBody.value.Length > 0;
        CheckSend();
    }


	/************************************************************************/
	/* INPUT                                                              	*/
	/************************************************************************/

	private void NewLine()
	{

		// Submitting the body field appends the platform newline to the text, and the coroutine
		// then gives the field focus back after the frame ends.
		inputBody.value += System.Environment.NewLine;
		StartCoroutine( InputFocus( inputBody ) );
	}

    /// <summary>
    /// Waiting until the frame ends lets this run after the current frame's input handling; setting
    /// both the current input and the camera's selected object puts focus back on the field.
    /// </summary>
    private IEnumerator InputFocus( UIInput input )
    {
        yield return new WaitForEndOfFrame();
        UIInput.current = input;
        UICamera.selectedObject = input.gameObject;
    }

    /************************************************************************/
    /* REGEX                                                                */
    /************************************************************************/

    private static bool IsValidEmail(string email)
	{
        // The first pattern accepts letters of either case, digits and single "-", "." or "_"
        // separators, with a 2 to 4 letter top-level part. The second limits the length: 1 to 64
        // characters before "@", 4 to 64 after it, and 6 to 100 in total.
        return  System.Text.RegularExpressions.Regex.IsMatch( email, @"\A[a-z0-9]+([-._][a-z0-9]+)*@([a-z0-9]+(-[a-z0-9]+)*\.)+[a-z]{2,4}\z", System.Text.RegularExpressions.RegexOptions.IgnoreCase ) &&
                System.Text.RegularExpressions.Regex.IsMatch( email, @"^(?=.{1,64}@.{4,64}$)(?=.{6,100}$).*" );
	}

    /************************************************************************/
    /* HELPERS                                                              */
    /************************************************************************/

    private void CheckSend()
    {
        // For example a valid email, a chosen category and a non-empty body still leave the button
        // disabled while mbSendCooldown is true.
        reportButtonSend.isEnabled = mbEmailChanged && mbCatagoryChanged && mbDescriptionChanged && !mbSendCooldown;
    }


    /************************************************************************/
    /* COROUTINES                                                           */
    /************************************************************************/

    private IEnumerator Cooldown()
    {
        // The success message is shown as soon as the cooldown begins.
        mpConfirm.ShowLocalised( "FE_Bug_Report_Title", "FE_Bug_Report_Text" );
        mbSendCooldown = true;
        reportButtonSend.isEnabled = false;

        // The cooldown time is in seconds. Stopping coroutines when the screen is hidden also
        // stops this one, and the wait is started again when the screen is shown.
        yield return new WaitForSeconds( submitCooldown );

        mbSendCooldown = false;
        // The button is enabled, then CheckSend recomputes it from the readiness flags, so it ends
        // enabled only if every input is still ready.
        reportButtonSend.isEnabled = true;
        CheckSend();
    }

    /// <summary>
    /// Waits the full submitCooldown again rather than the time left when the screen was hidden,
    /// and shows no message; SetActive starts it only while mbSendCooldown is still true.
    /// </summary>
    private IEnumerator ResumeCooldown()
    {
        yield return new WaitForSeconds( submitCooldown );

        mbSendCooldown = false;
        CheckSend();
    }


    /************************************************************************/
    /* Error Handling                                                       */
    /************************************************************************/

    private void SendFail()
    {
        // Enables sending directly so the user can retry at once, without going through CheckSend,
        // and shows the localised error message.
        reportButtonSend.isEnabled = true;
        mpConfirm.ShowLocalised("FE_Bug_Send_Error_Title", "FE_Bug_Send_Error_Text" );
    }
}
