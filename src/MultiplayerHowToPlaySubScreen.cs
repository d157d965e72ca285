/*
 * Runs the multiplayer how-to-play page as a scrolling panel. Buttons jump to matching scroll
 * positions in locations, the up and down buttons step by a tenth, and Update eases the panel
 * toward the target each frame. A finished scrollbar drag resets both values to where the user
 * left it. An instant jump is applied on the next SetActive(true), which snaps the panel straight
 * to its target.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerHowToPlaySubScreen : CMainSubScreen
{
    public List<UIButton> buttons;
    public List<float> locations;

    public UIDraggablePanel dragPanel;
    public UIScrollBar dragScroll;

    public UIButton buttonUp;
    public UIButton buttonDown;

    /// <summary>
    /// Vertical drag amounts, current and target, in the 0 to 1 range used by SetDragAmount.
    /// </summary>
    float mnCurrent = 0, mnTarget = 0;

    bool isInstant = false;

    public override void Initialise()
    {
        base.Initialise();

        for (int i = 0; i < buttons.Count; i++)
            EventDelegate.Add(buttons[i].onClick, GoTo);

        dragScroll.onDragFinished = UpdateTargets;

        EventDelegate.Set(buttonUp.onClick, MoveUp);
        EventDelegate.Set(buttonDown.onClick, MoveDown);
    }

    public override void SetActive(bool b)
    {
        base.SetActive(b);

        //if the screen was set to be instant, then we're now reseting it back to it's top position
        if (b && isInstant)
        {
            mnCurrent = mnTarget;
            dragPanel.SetDragAmount(0, mnCurrent, false);
            isInstant = false;
        }
    }

    void GoTo()
    {
        // IndexOf gives -1 when the clicked button is not in the list, and the range check below
        // then ignores the click.
        GoTo(buttons.IndexOf(UIButton.current));
    }
    /// <summary>
    /// buttons and locations are matched by index; an index outside locations does nothing.
    /// </summary>
    public void GoTo(int index, bool instant = false)
    {
        if (index >= 0 && index < locations.Count)
        {
            mnTarget = locations[index];

            isInstant = instant;

            //don't play a swish sound if we're skipping to this screen
            if (!isInstant)
            {
                CSoundManager.instance.PlaySFX("helppage_swish", false, 1);
            }
        }
    }

    void Update()
    {
        if (mnCurrent != mnTarget)
        {
            // Moves a fraction of the remaining gap each frame: at 60 fps a gap of 0.5 shrinks by
            // 0.5 × (1/60) × 7 ≈ 0.058.
            mnCurrent += (mnTarget - mnCurrent) * Time.deltaTime * 7.0f;

            // Snaps once within 0.005, because the easing alone only ever gets closer and would
            // never land on the target.
            if (Mathf.Abs(mnCurrent - mnTarget) < 0.005)
                mnCurrent = mnTarget;

            dragPanel.SetDragAmount(0, mnCurrent, false);
        }
    }

    void UpdateTargets()
    {
        // Setting both values stops Update from pulling the panel back toward an older target
        // after a manual drag.
        mnCurrent = mnTarget = dragScroll.value;
    }

    void MoveUp()
    {
        // Steps from the current position rather than the target, clamped to the top or bottom of
        // the scroll range.
        mnTarget = Mathf.Clamp(mnCurrent - 0.1f, 0, 1);
    }
    void MoveDown()
    {
        mnTarget = Mathf.Clamp(mnCurrent + 0.1f, 0, 1);
    }
}
