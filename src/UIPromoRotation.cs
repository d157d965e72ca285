using System;
using UnityEngine;

/// <summary>
/// Shows one promotion panel at a time; prev and next wrap around the ends.
/// </summary>
public class UIPromoRotation : MonoBehaviour
{
    [Serializable]
    public struct PanelInfo
    {
        public UIImageButton panel;

        public string link;

        public string analyticsEvent;

        public UIImageButton selectionButton;
    }

    public PanelInfo[] panels;

    public UIButton prev;

    public UIButton next;

    private int currentIndex;

    private void Awake()
    {
        EventDelegate.Set(this.prev.onClick, new EventDelegate.Callback(this.Previous));
        EventDelegate.Set(this.next.onClick, new EventDelegate.Callback(this.Next));
        for (int i = 0; i < this.panels.Length; i++)
        {
            // Copied per iteration so each click handler opens its own panel's link, not the final
            // index.
            int index = i;
            (this.panels[i].panel).gameObject.SetActive(i == this.currentIndex);
            this.panels[i].selectionButton.isEnabled = (i == this.currentIndex);
            EventDelegate.Set(this.panels[i].panel.onClick, delegate
            {
                this.OpenLink(index);
            });
        }
    }

    private void Previous()
    {
        // Wraps below zero to the last panel, e.g. with 5 panels index 0 goes to 4.
        int num = this.currentIndex - 1;
        if (num < 0)
        {
            num = this.panels.Length - 1;
        }
        this.Select(num);
    }

    private void Next()
    {
        int num = this.currentIndex + 1;
        if (num >= this.panels.Length)
        {
            num = 0;
        }
        this.Select(num);
    }

    private void OpenLink(int index)
    {
        Analytics.Event(this.panels[index].analyticsEvent, true);
        Application.OpenURL(this.panels[index].link);
    }

    private void Select(int index)
    {
        // Reselecting the current index does nothing, so a single panel never toggles.
        if (index != this.currentIndex)
        {
            (this.panels[this.currentIndex].panel).gameObject.SetActive(false);
            (this.panels[index].panel).gameObject.SetActive(true);
            this.panels[this.currentIndex].selectionButton.isEnabled = false;
            this.panels[index].selectionButton.isEnabled = true;
            this.currentIndex = index;
        }
    }

    private void Update()
    {
    }
}
