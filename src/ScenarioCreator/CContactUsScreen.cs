/*
 * Collects a contact form (email, category, description and, when the toggle asks, system details)
 * and posts it as a web form. Start wires the controls, fills the category dropdown and resets the
 * fields. The send button is enabled only when the email is valid, a category was picked, the
 * description is non-empty and no cooldown runs. A reply of exactly "ok" clears the form and
 * starts a cooldown behind a one-button notice. Any other reply re-enables sending.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

/// <summary>
/// Unity adds a ConfirmationModal to this object when it has none; Cooldown shows the one held in
/// mpConfirm.
/// </summary>
[RequireComponent(typeof(ConfirmationModal))]
public class CContactUsScreen : COverlayWithActions
{
    public UIButton cancelButton;
    public UIButton closeButton;
    public UIButton sendButton;
    public UIButton privacyButton;

    public UIInput emailInput;
    public UIInput textInput;

    public UIToggle optInToggle;

    public UIDropdownPopupList reportCatagoryList;

   /// <summary>
   /// Seconds after a successful send before sending is allowed again.
   /// </summary>
   public float submitCooldown;

    public string defaultEmail;
    public string defaultCatagoryTag;
    public string defaultDescriptionTag;
    /// <summary>
    /// Each flag records whether its input is currently valid; CheckSend needs all three plus no
    /// cooldown.
    /// </summary>
    private bool mbEmailChanged;
    private bool mbCatagoryChanged;
    private bool mbDescriptionChanged;
    private bool mbSendCooldown;
    private bool mbSystem;
    private bool mbNewsletter;

    public string[] catagories;

    public ConfirmationModal mpConfirm;

    
    public override void Initialise()
    {
        base.Initialise();

    }

    void Start()
    {
        EventDelegate.Add(cancelButton.onClick, closeOverlay);
        EventDelegate.Add(closeButton.onClick, closeOverlay);
        EventDelegate.Add(emailInput.onChange, ChangeEmail);
        EventDelegate.Add(reportCatagoryList.onSelect, ChangeCatagory);
        EventDelegate.Add(textInput.onChange, ChangeDescription);
        EventDelegate.Add(optInToggle.onChange, System);
        EventDelegate.Add(sendButton.onClick, SendPOST);
        EventDelegate.Add(privacyButton.onClick, ShowPrivacyPolicy);

        // Fills the dropdown from catagories; any selection then counts as a chosen category.
        reportCatagoryList.AddListElements(null, new global::System.Collections.Generic.List<string>(catagories), null, false, true);
        SetDefaults();
    }

    public void SendPOST()
    {
        // Disabled at once so a second click cannot post again while the request runs.
        sendButton.isEnabled = false;
        WWWForm form = new WWWForm();
        string post_url = "https://www.support-portal.example/gamesupport.php";
        form.AddField("email", emailInput.value);
        form.AddField("news", mbNewsletter ? 1 : 0);
        // The category sent is the text the dropdown shows.
        form.AddField("cat", reportCatagoryList.titleLabel.text);
        form.AddField("desc", textInput.value);
        // System details are attached only while mbSystem is true, which the toggle flips.
        if (mbSystem)
        {
            string sysinfo;
            sysinfo =  "PC OS - " + SystemInfo.operatingSystem + "  \nPC CPU - " + SystemInfo.processorType + "  \nPC memory - " + SystemInfo.systemMemorySize + "  \ngraphics device - " + SystemInfo.graphicsDeviceName + "  \ngraphics texture - " + SystemInfo.maxTextureSize + "  \ngraphics shader - " + SystemInfo.graphicsShaderLevel + "  \ngraphics memory - " + SystemInfo.graphicsMemorySize;
            form.AddField("sysinfo", sysinfo);
        }

        StartCoroutine(POSTCo(post_url, form));
    }

    IEnumerator POSTCo(string url, WWWForm form)
    {
        
        WWW www = new WWW(url, form);
        yield return www;
        if(www.text != null)
        {
            // Any reply other than "ok" counts as a failure.
            if (www.text.CompareTo("ok") != 0)
            {
                SendFail();
            }
            else
            {
                SetDefaults();
                StartCoroutine(Cooldown());

            }
        }
    }

    void ChangeEmail()
    {
        mbEmailChanged = IsValidEmail(emailInput.value);
        CheckSend();
    }
    
    void ChangeCatagory()
    {
        mbCatagoryChanged = true;
        CheckSend();
    }

    void ChangeDescription()
    {
        mbDescriptionChanged = textInput.value.Length > 0;
        CheckSend();
    }


    private static bool IsValidEmail(string email)
    {
        // Letter or digit runs joined by single "-", "." or "_", then "@", hyphenated domain
        // labels each ending in ".", and a final label of 2 to 4 letters.
        if (!Regex.IsMatch(email, @"\A[a-z0-9]+([-._][a-z0-9]+)*@([a-z0-9]+(-[a-z0-9]+)*\.)+[a-z]{2,4}\z", RegexOptions.IgnoreCase))
            return false;
        // Length limits: 1–64 characters before "@", 4–64 after it, 6–100 in all.
        return Regex.IsMatch(email,
                @"^(?=.{1,64}@.{4,64}$)(?=.{6,100}$).*");
    }

    void CheckSend()
    {
        sendButton.isEnabled = (mbEmailChanged && mbCatagoryChanged && mbDescriptionChanged && !mbSendCooldown);
       
    }

    IEnumerator Cooldown()
    {
        mpConfirm.ForceShow(CLocalisationManager.GetText("FE_Bug_Report_Title"), CLocalisationManager.GetText("FE_Bug_Report_Text"), null);
        // Hiding the decline button leaves the modal as a one-button notice.
        mpConfirm.m_declineButton.gameObject.SetActive(false);
        mbSendCooldown = true;
        sendButton.isEnabled = false;
        yield return new WaitForSeconds(submitCooldown);
        mbSendCooldown = false;
        sendButton.isEnabled = true;
        CheckSend();
    }

    // Closing the overlay stops the cooldown; it waits again when the overlay is shown.
    void OnEnable()
    {
        // ResumeCooldown waits a full submitCooldown again, not what was left.
        if (mbSendCooldown)
            StartCoroutine(ResumeCooldown());
    }

    IEnumerator ResumeCooldown()
    {
        yield return new WaitForSeconds(submitCooldown);
        mbSendCooldown = false;
        CheckSend();
    }

    void SendFail()
    {
        sendButton.isEnabled = true;
    }

    void closeOverlay()
    {
        CUIManager.instance.HideOverlay("Contact_Overlay");
    }
    void System()
    {
        // Flips on each change instead of reading the toggle's value; mbSystem starts false.
        mbSystem = !mbSystem;
    }
    public void SetDefaults()
    {
         emailInput.value = defaultEmail;
        textInput.value = CLocalisationManager.GetText(defaultDescriptionTag);
        sendButton.isEnabled = false;
        // Clearing the flags keeps send disabled until each input is changed again.
        mbEmailChanged = false;
        mbCatagoryChanged = false;
        mbDescriptionChanged = false;
    }

    private void ShowPrivacyPolicy()
    {
        // Only the privacy overlay stays shown; the contact overlay is hidden first.
        CUIManager.instance.HideOverlay("Contact_Overlay");
        CUIManager.instance.ShowOverlay("Privacy_Overlay");
    }
}
