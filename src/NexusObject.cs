/*
 * Shows a country's nexus marker. Its scale follows camera zoom, and its animator shows or removes
 * it as its status moves from hidden to found or destroyed.
 */
using UnityEngine;
using System.Collections;

public class NexusObject : ScaleObject
{
    [HideInInspector]
    public CountryView countryView;
    [HideInInspector]
    public Country country;
    [HideInInspector]
    public Disease localDisease;
    [HideInInspector]
    public Disease disease;
    [HideInInspector]
    public NexusStatus nexusStatus;
    public Animator animator;

    /// <summary>
    /// Attaches the marker to the country view, applies the current zoom scale and starts hidden;
    /// the show trigger fires only when isShow is set.
    /// </summary>
    public void Initialise(Disease d, CountryView parent, bool isShow)
    {
        countryView = parent;
        country = countryView.GetCountry();

        SetScaleFactor(Camera_Zoom.instance.currentZoomFactor);

        localDisease = CGameManager.localPlayerInfo.disease;
        disease = d;

        countryView.AttachNexus(this);

        nexusStatus = NexusStatus.Hidden;

        if (isShow)
        {
            animator.SetTrigger("show");
        }
    }

    public void SetFound()
    {
        nexusStatus = NexusStatus.Found;

        // When the nexus is found, the owning player or a replay sees the death animation, while
        // the other player sees it appear.
        if ((object)localDisease == (object)disease || CGameManager.game.IsReplayActive)
        {
            animator.SetTrigger("death");
        }
        else
        {
            animator.SetTrigger("show");
        }
    }

    /// <summary>
    /// The status changes at once; the death trigger fires after the delay in seconds.
    /// </summary>
    public void DestroyNexus(float delay = 0.0f)
    {
        nexusStatus = NexusStatus.Destroyed;

        StartCoroutine(CoDestroyNexus(delay));
    }

    private IEnumerator CoDestroyNexus(float delay)
    {
        yield return new WaitForSeconds(delay);
        animator.SetTrigger("death");
    }

    public override void SetScaleFactor(float factor)
    {
        // Scale is linear in factor from min to max; for example min 0.5, max 1.5 and factor 0.5
        // give 1.
        float scale = min + (factor * (max - min));

        Vector3 scaleVector = new Vector3(scale, scale, scale);

        this.transform.localScale = scaleVector;
    }

    public void Cleanup()
    {
        CInterfaceManager.instance.RemoveScaleObject(this);
    }
}
