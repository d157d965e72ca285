/*
 * Builds share links for Facebook, Twitter and email, and sends every outbound link, including the
 * fixed social pages, through a localised confirmation overlay before the platform opens it. Awake
 * stores the component in a static field so other code can reach it. Which overlay is used depends
 * on whether CGameManager.game is set, and only the supplied callback opens the URL.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CSocialShare : MonoBehaviour {

	public static CSocialShare instance;

	public string imageBaseURL;

	public string facebookPage;
	public string twitterPage;
	public string discordPage;

	//Called by Unity when the script is first loaded
	void Awake() {
		// If more than one instance exists, the last one to run Awake is the one stored.
		instance = this;
	}

	public void OpenFacebook() {
		SocialMediaPopup(facebookPage);
	}

	public void OpenTwitter() {
		SocialMediaPopup(twitterPage);
	}

	public void OpenDiscord() {
		SocialMediaPopup(discordPage);
	}

	private void SocialMediaPopup(string url) {
		// Uses the standard overlay while CGameManager.game is non-null and the red one otherwise.
		CConfirmOverlay overlay = CGameManager.game != null ? CUIManager.instance.standardConfirmOverlay : CUIManager.instance.redConfirmOverlay;
		overlay.ShowLocalised("IG_Social_Media_warning_Title", "IG_Social_Media_warning_Text", "No", "Yes",
		null, delegate ()
		{
			// The closure captures url, so the browser opens only when this callback runs.
			OpenedBrowser(overlay, url);
		},
		null, null);
	}

	private void OpenedBrowser(CConfirmOverlay confirm, string url) {
		Application.OpenURL(url);
	}

	//Share a message with an available social network
	public void ShareMessageFacebook(string message, string shareLink) {

		string gameNameEN = CLocalisationManager.GetText("Plague Inc.", CLocalisationManager.ETextType.EAllText);

		string name = "dialog/feed";
		//Build the url
		string url = "https://www.facebook.com/" + name + "?" +
			"app_id=" + "YOUR_FACEBOOK_APP_ID" + "&" +
			"display=popup" + "&" +
			"description=" + UnityWebRequest.EscapeURL(message) + "&" +
			"link=" + UnityWebRequest.EscapeURL(shareLink) + "&" +
			"redirect_uri=" + UnityWebRequest.EscapeURL(shareLink) + "&";

		// Each earlier pair ends with "&", so these can be appended directly; picture comes last,
		// so it has no trailing separator.
		url += "caption=" + UnityWebRequest.EscapeURL(gameNameEN) + "&";
		url += "picture=" + UnityWebRequest.EscapeURL("http://cdn.gamestudio.example/plague/logo.jpg");

		//Call the social network
		SocialMediaPopup(url);
	}

	public void ShareMessageTwitter(string message, string shareLink) {
		string url = "http://twitter.com/intent/tweet?" + 
			"url=" + UnityWebRequest.EscapeURL(shareLink) + "&" +
			"text=" + UnityWebRequest.EscapeURL(message);

		//Call the social network
		SocialMediaPopup(url);
	}

	public void ShareMessageEmail(string message, string shareLink) {

		string gameNameEN = CLocalisationManager.GetText("Plague Inc.", CLocalisationManager.ETextType.EAllText);

		// EscapeURL turns spaces into "+", which mailto does not read as a space, so they become
		// %20. A literal "+" is already encoded as %2B, so only spaces change. For example, "hi
		// there" becomes "hi%20there".
		string url = "mailto:?" +
			"subject=" + UnityWebRequest.EscapeURL(gameNameEN).Replace("+", "%20") + "&" +
			"body=" + UnityWebRequest.EscapeURL(message + "\n\n" + shareLink).Replace("+", "%20");

		//Call the social network
		SocialMediaPopup(url);
	}
}
