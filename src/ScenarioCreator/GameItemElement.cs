/*
 * List element with a name label, a type tag and a back-reference to its owning GameItemList. Name
 * is virtual so subclasses can store the name elsewhere as well as on the label. ClickedRename
 * opens the rename overlay only when it is called twice within 1.5 seconds.
 */
using System;
using UnityEngine;

public class GameItemElement : UIDropdownPopupElement
{
    /// <summary>
    /// Used by GameItemRenameOverlay to build its localisation keys.
    /// </summary>
    public virtual string Type { get; set; }

    public virtual string Name
    {
        get
        {
            return this.nameLabel.text;
        }
        set
        {
            this.nameLabel.text = value;
        }
    }

    public GameItemList ParentList
    {
        get
        {
            return this.parentList;
        }
        set
        {
            this.parentList = value;
        }
    }

    public void Awake()
    {
    }

    public virtual void ClickedRename()
    {
        // The first call starts a pair. A second call within 1.5 seconds of real time opens the
        // overlay, and a slower one just resets, so the next call starts a new pair.
        if (!this.secondClick)
        {
            this.firstClickTime = Time.realtimeSinceStartup;
            this.secondClick = true;
        }
        else if (Mathf.Abs(Time.realtimeSinceStartup - this.firstClickTime) < 1.5f)
        {
            this.secondClick = false;
            (CUIManager.instance.GetOverlay("Edit_Name_Modal") as GameItemRenameOverlay).Show(this);
        }
        else
        {
            this.secondClick = false;
        }
    }

    protected GameItemList parentList;

    private bool secondClick;

    private float firstClickTime;
}
