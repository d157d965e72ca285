/*
 * Counts down whole seconds and invokes a callback once when the count runs out. Initialize stores
 * the time and callback and starts the countdown coroutine. Reset cancels it, and the enable hooks
 * pause and resume it while the object is inactive.
 */
using System.Collections;
using System;
using UnityEngine;

public class AutoDismiss : MonoBehaviour
{
    public bool Initialized { get; set; }
    private float cachedTimeInSeconds;
    private Action onDismiss;
    private Coroutine triggerDismiss;

    public void Initialize(int timerInSeconds, Action onDismiss)
    {
        this.cachedTimeInSeconds = timerInSeconds;
        this.onDismiss = onDismiss;

        this.Initialized = true;
        if (this.triggerDismiss != null)
        {
            this.StopCoroutine(this.triggerDismiss);
        }
        // Stopping any earlier run first keeps a re-initialized timer from ticking twice per
        // second.
        this.triggerDismiss = this.StartCoroutine(this.TriggerDismiss());
    }

    public void Reset()
    {
        this.Initialized = false;
        this.cachedTimeInSeconds = 0;
        this.onDismiss = null;
        if (this.triggerDismiss != null)
        {
            this.StopCoroutine(this.triggerDismiss);
        }
    }

    void OnEnable()
    {
        if (Initialized)
        {
            this.StopCoroutine(this.triggerDismiss);
            // The new coroutine continues from the stored remaining count, so any partial second
            // already waited is dropped.
            this.triggerDismiss = this.StartCoroutine(this.TriggerDismiss());
        }
    }

    void OnDisable()
    {
        if (Initialized)
        {
            this.StopCoroutine(this.triggerDismiss);
        } else {
            this.cachedTimeInSeconds = 0;
            this.onDismiss = null;
        }
    }

    IEnumerator TriggerDismiss() {
        while(Initialized) {
            yield return new WaitForSeconds(1f);
            this.cachedTimeInSeconds--;
            if (this.cachedTimeInSeconds <= 0)
            {
                // State is cleared before the callback runs, so the callback can call Initialize
                // again; a timer of 3 fires after three one-second waits.
                Action callback = this.onDismiss;
                Initialized = false;
                this.onDismiss = null;
                this.cachedTimeInSeconds = 0;
                callback();
                break;
            }
        }
    }
}
