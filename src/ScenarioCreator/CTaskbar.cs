/*
 * Toggles the taskbar's blocker object and sends an analytics event on help clicks.
 */
using UnityEngine;

public class CTaskbar : CGameScreen
{

	public GameObject blocker;

    public void SetBlocker(bool b)
    {
        blocker.SetActive(b);
    }

    public void OnHelpTabClick()
    {
        Analytics.Event("Help clicked under Scenario Creator", true);
    }
}
