/*
 * Each time it is enabled, the screen waits until the frame ends, then asks its privacy table to
 * reposition.
 */
using UnityEngine;
using System.Collections;

public class CMainPrivacySubScreen : CMainSubScreen
{
    public UITable privacyPolicyTable;


    public void OnEnable()
    {
        StartCoroutine(waitToReposition());
    }

    private IEnumerator waitToReposition()
    {
        yield return new WaitForEndOfFrame();
        privacyPolicyTable.repositionNow = true;
    }
}
