/*
 * Drives a titled progress bar. SetTitle looks the given key up in CLocalisationManager and shows
 * the result, and SetProgress sets the foreground sprite's fill, where 0 is empty and 1 is full. A
 * missing label or sprite is logged as an error instead of throwing.
 */
using UnityEngine;

public class UIDownloadProgressBar : MonoBehaviour
{
    public UILabel titleLabel;
    public UISprite foregroundSprite;
    public UISprite backgroundSprite;


    public void SetTitle(string titleText, bool autoLocalise = true)
    {
        if (titleLabel != null)
        {
            // Set the text in the UILabel.
            var text = CLocalisationManager.GetText(titleText, CLocalisationManager.ETextType.EAllText);
            titleLabel.text = text;
        }
        else
        {
            Debug.LogError("Title Label not valid");
        }
    }


    public void SetProgress(float progressValue)
    {
        if (foregroundSprite != null)
        {
            // Set the progress value in the UISprite.
            foregroundSprite.fillAmount = progressValue;
        }
        else
        {
            Debug.LogError("Foreground sprite for progress bar not valid");
        }
    }
}
