/*
 * Base screen lifecycle: Enter optionally blocks the taskbar overlay, then refreshes the UI from
 * data with event handlers detached; Exit unblocks it and detaches handlers. Subclasses override
 * the empty hooks.
 */
using UnityEngine;
using System.Collections;

public class CGameScreen : MonoBehaviour
{
	public  bool blockTaskbar;
    public  float mfFadeOutTime = -1.0f;
    public  float mfFadeInTime = -1.0f;


    public virtual void Initialise()
    {

    }

    public virtual void Enter()
    {
        if (blockTaskbar)
        {
            ((CTaskbar)CUIManager.instance.GetOverlay("Taskbar")).SetBlocker(true);
        }
        RunWithoutEvents(InitialiseUIFromData);
    }
    public virtual void Exit()
    {
        if (blockTaskbar)
        {
            ((CTaskbar)CUIManager.instance.GetOverlay("Taskbar")).SetBlocker(false);
        }
        RemoveEventDelegates();
    }

    public virtual void PreSaveHook()
    {

    }
    protected virtual void InitialiseUIFromData()
    {

    }
    protected virtual void AddEventDelegates()
    {

    }
    protected virtual void RemoveEventDelegates()
    {

    }
    public virtual void OnUnhandledClick()
    {

    }

    protected void RunWithoutEvents(System.Action toRun)
    {
        StartCoroutine(DoActionWithoutEvents(toRun));
    }

    /// <summary>
    /// Handlers are removed first and re-added only after the refresh at the end of the frame, so
    /// UI changes made by InitialiseUIFromData do not fire the screen's own event callbacks.
    /// </summary>
    IEnumerator DoActionWithoutEvents(System.Action toRun)
    {
        RemoveEventDelegates();
        yield return new WaitForEndOfFrame();
        if (toRun != null)
        {
			toRun();
		}
        AddEventDelegates();
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
