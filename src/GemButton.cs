/*
 * Ability button on the HUD. SetAbility fills it from a GemAbility with a shortcut key, cost, icon
 * sprite and cooldown length. DoAbility disables the button; for a positive cooldown it also shows
 * the cooldown overlay and starts a coroutine that re-enables the button once that time has
 * passed.
 */
using UnityEngine;
using System.Collections;

public class GemButton : MonoBehaviour
{
    public UILabel shortcutKey;
    public UIImageButton button;
    public UISprite icon;
    public UITexture customIcon;

    public Cooldown cooldown;

    public UISprite keyBackground;
    public GameObject highlight;
	
	private Material customIconMaterialCopy;
	private bool useAlpha;

    public int Cost
    {
        get;
        private set;
    }

    public float cooldownTime;

    public string gemType;

    void Awake ()
    {
        // The cooldown overlay starts hidden and is shown only while a cooldown is running.
        cooldown.gameObject.SetActive(false);
    }

    public void SetAbility(string type, GemAbility ga, float cooldownSeconds = 0f, string key = "")
    {
        shortcutKey.text = key;
        cooldownTime = cooldownSeconds;
        gemType = type;
        Cost = ga.cost;
        // Switches to the built-in sprite icon and hides the custom texture icon.
        NGUITools.SetActive (customIcon.gameObject, false);
        NGUITools.SetActive (icon.gameObject, true);
        icon.spriteName = ga.icon;
        highlight.SetActive(false);
    }

    /// <summary>
    /// The button is disabled at once. Only a positive cooldownTime schedules re-enabling;
    /// otherwise SetEnabled(true) must be called.
    /// </summary>
    public void DoAbility ()
    {
        button.isEnabled = false;
        if(cooldownTime > 0)
        {
            cooldown.SetCooldownTime(cooldownTime);
            cooldown.gameObject.SetActive(true);

            StartCoroutine(ReactivateAbility());
        }
    }

    public void SetEnabled (bool state)
    {
        button.isEnabled = state;
    }

    IEnumerator ReactivateAbility()
    {
        // cooldownTime is read when the coroutine starts, so later changes do not alter a wait
        // that is already running.
        yield return new WaitForSeconds(cooldownTime);
        cooldown.gameObject.SetActive(false);
        button.isEnabled = true;
    }
}
