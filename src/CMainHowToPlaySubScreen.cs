/*
 * Scrolls a how-to-play panel toward a target position between 0 and 1, easing the current value
 * toward it each frame in Update. Topic buttons pick a stored location by their list index, the up
 * and down buttons step the target by 0.1, and finishing a scrollbar drag adopts the dragged
 * value. A jump asked for with instant set is applied in one step when SetActive(true) runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMainHowToPlaySubScreen : CMainSubScreen
{
    public List<UIButton> buttons;
    public List<float> locations;

    public UIDraggablePanel dragPanel;
    public UIScrollBar dragScroll;

    public UIButton buttonUp;
    public UIButton buttonDown;

    private float mnCurrent;
    private float mnTarget;
    private bool isInstant;

    public override void Initialise()
    {
        base.Initialise();

        for (int i = 0; i < buttons.Count; ++i)
        {
            // All buttons share one handler that finds the clicked one through UIButton.current,
            // so buttons[i] must line up with locations[i].
            EventDelegate.Add(buttons[i].onClick, GoTo);
        }

        dragScroll.onDragFinished = UpdateTargets;

        EventDelegate.Set(buttonUp.onClick, MoveUp);
        EventDelegate.Set(buttonDown.onClick, MoveDown);
    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);

        if (b)
        {
            // An instant jump snaps without animating; the flag is then cleared so later GoTo
            // calls animate unless they ask otherwise.
            if (isInstant)
            {
                mnCurrent = mnTarget;
                dragPanel.SetDragAmount(0, mnCurrent, false);
            }
            isInstant = false;
        }
    }

    private void GoTo()
    {
        GoTo(buttons.IndexOf(UIButton.current));
    }

    public void GoTo(int index, bool instant = false)
    {
        // Out-of-range indices are ignored, including -1 when the clicked button is not in the
        // list.
        if (index >= 0 && index < locations.Count)
        {
            mnTarget = locations[index];
            isInstant = instant;
            if (!isInstant)
                CSoundManager.instance.PlaySFX("helppage_swish", false);
        }
    }

    private void Update()
    {
        if (mnCurrent != mnTarget)
        {
            // Closes deltaTime * 7 of the remaining gap each frame, e.g. about 11.7% per frame at
            // 60 fps; within 0.005 it snaps to the target so the easing stops.
            mnCurrent += (mnTarget - mnCurrent) * Time.deltaTime * 7f;
            if (Mathf.Abs(mnCurrent - mnTarget) < 0.005f)
            {
                mnCurrent = mnTarget;
            }
            dragPanel.SetDragAmount(0, mnCurrent, false);
        }
    }

    private void UpdateTargets()
    {
        // Both are set so Update does not pull the panel back to an older target after a manual
        // drag.
        mnCurrent = mnTarget = dragScroll.value;
    }

    private void MoveUp()
    {
        // Steps from the current position, not the pending target, so repeated presses before the
        // panel moves give the same target.
        mnTarget = Mathf.Clamp(mnCurrent - 0.1f, 0f, 1f);
    }

    private void MoveDown()
    {
        mnTarget = Mathf.Clamp(mnCurrent + 0.1f, 0f, 1f);
    }
}
