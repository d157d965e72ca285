/*
 * Scrollable, pooled list of GameItemElements with a single selection. Initialise creates the
 * element set and the pool, and adds an "add new" button that calls ClickedCreate. Subclasses make
 * elements with NewElement, which takes one from the pool or instantiates it and wires its click
 * to Select, then place them in the table with AddElement. RemoveElement and ClearElements return
 * elements to the pool through DiscardElement. Select sets Selected and raises ElementSelected,
 * which is how the owning screen learns of every selection change, including deselection with
 * null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameItemList : MonoBehaviour
{
    public GameItemElement Selected
    {
        get;
        protected set;
    }

    public event GameItemList.Element ElementSelected;

    public virtual void Initialise()
    {
        this.elements = new HashSet<GameItemElement>();
        this.elementPool = new Queue<GameItemElement>();
        this.blankCount = 0;
        // Instantiated on every call, so calling Initialise twice adds a second add button.
        UIDropdownPopupElement element = UnityEngine.Object.Instantiate<UIDropdownPopupElement>(this.addNewPrefab);
        element.transform.parent = this.table.transform;
        element.transform.localScale = UnityEngine.Vector3.one;
        // The add button is never put in elements, so ClearElements and RemoveElement leave it
        // alone.
        element.name = "ZZ_Action_Add";
        this.Refresh();
        EventDelegate.Add(element.Button.onClick, new EventDelegate.Callback(this.ClickedCreate));
    }

    protected virtual GameItemElement NewElement(string name)
    {
        GameItemElement gameItemElement;
        // Pooled elements had their click handlers cleared in DiscardElement, so the handler added
        // below is their only one.
        if (this.elementPool.Count > 0)
        {
            gameItemElement = this.elementPool.Dequeue();
            gameItemElement.gameObject.SetActive(true);
        }
        else
        {
            gameItemElement = UnityEngine.Object.Instantiate<GameItemElement>(this.elementPrefab);
        }
        gameItemElement.name = string.Format("{0}: {1}", this.baseItemName, name);
        gameItemElement.SetName(name, true, true);
        // The closure captures this element, so a click selects exactly it. The element is not yet
        // in elements or the table; the caller must AddElement it.
        EventDelegate b = new EventDelegate(delegate
        {
            this.Select(gameItemElement);
        });
        EventDelegate.Add(gameItemElement.Button.onClick, b);
        return gameItemElement;
    }

    /// <summary>
    /// This does not remove the element from elements; the callers do that.
    /// </summary>
    protected virtual void DiscardElement(GameItemElement element)
    {
        element.GetComponent<UIToggle>().value = false;
        element.Button.onClick.Clear();
        element.gameObject.SetActive(false);
        this.elementPool.Enqueue(element);
    }

    public virtual void Select(GameItemElement element)
    {
        if (this.Selected != null)
        {
            this.Selected.GetComponent<UIToggle>().value = false;
        }
        this.Selected = element;
        if (this.Selected != null)
        {
            this.Selected.GetComponent<UIToggle>().value = true;
        }
        // Raised on every call, including null and reselecting the current element; ClickedAccept
        // in the rename overlay relies on this to refresh listeners.
        if (this.ElementSelected != null)
        {
            this.ElementSelected(element);
        }
    }

    public virtual string RenameBlank()
    {
        this.blankCount++;
        // blankCount is incremented first and padded to two digits: with baseItemName "Action",
        // the first call after Initialise gives "New Action: 01", and 100 gives "100".
        return string.Format("New {0}: {1:D2}", this.baseItemName, this.blankCount);
    }

    public virtual string RenameDuplicate(string name)
    {
        bool listed = false;
        foreach (GameItemElement element in this.elements)
        {
            if (element.Name == name)
            {
                listed = true;
                break;
            }
        }
        string baseName = "";
        string suffix = "";
        // Traces: listed "Foo" becomes "Foo - Copy", then "Foo - Copy 01", then "Foo - Copy 02".
        // An unlisted name without " - Copy" is returned unchanged. "Foo - Copy me" becomes "Foo -
        // Copy me - Copy 01", since "me" is not a number.
        if (name.Contains(" - Copy"))
        {
            if (name.EndsWith(" - Copy"))
            {
                name = string.Format("{0} {1:D2}", name, 1);
            }
            else
            {
                if (name.Contains(" "))
                {
                    suffix = name.Substring(name.LastIndexOf(" ") + 1);
                    baseName = name.Substring(0, name.LastIndexOf(" "));
                }
                if (baseName.EndsWith(" - Copy"))
                {
                    // Seven is the length of " - Copy", so this leaves the base name before the
                    // copy tag.
                    baseName = baseName.Substring(0, baseName.Length - 7);
                }
                int copyNumber;
                if (int.TryParse(suffix, out copyNumber))
                {
                    name = string.Format("{0} - Copy {1:D2}", baseName, copyNumber + 1);
                }
                else
                {
                    name = string.Format("{0} - Copy {1:D2}", name, 1);
                }
            }
        }
        else if (listed)
        {
            name = string.Format("{0} - Copy", name);
        }
        return name;
    }

    protected virtual void AddElement(GameItemElement element)
    {
        this.elements.Add(element);
        element.transform.parent = this.table.transform;
        element.transform.localScale = UnityEngine.Vector3.one;
        this.Refresh();
    }

    public virtual void RemoveElement(GameItemElement element)
    {
        // Clamped at zero. After creating 01 and 02 and deleting one element, the next blank name
        // is 02 again.
        this.blankCount = Mathf.Clamp(this.blankCount - 1, 0, int.MaxValue);
        this.elements.Remove(element);
        this.DiscardElement(element);
        this.Refresh();
    }

    protected virtual void ClearElements()
    {
        // The set is emptied after the loop, since it cannot be changed while it is being
        // enumerated. blankCount is left as it is.
        foreach (GameItemElement element in this.elements)
        {
            this.DiscardElement(element);
        }
        this.elements.Clear();
        this.Refresh();
    }

    public virtual void DeleteElements()
    {
        this.blankCount = 0;
        this.Clear();
    }

    protected virtual void Refresh()
    {
        this.table.Reposition();
        // Releases any drag in progress before the scroll view recalculates for the new content.
        this.scrollView.Press(false);
        if (this.scrollView.shouldMoveVertically)
        {
            this.scrollView.UpdatePosition();
        }
        this.scrollView.panel.Refresh();
    }

    public virtual void ClickedCreate()
    {
    }

    public virtual void CreateNew(string itemName)
    {
        // Moves the view to the end of the content, where AddElement puts new elements, but only
        // when the list overflows vertically.
        if (this.scrollView.shouldMoveVertically)
        {
            this.scrollView.SetDragAmount(0f, 1f, true);
        }
    }

    public virtual void ClickedDelete()
    {
        if (this.Selected != null)
        {
            this.RemoveElement(this.Selected);
            // Deselecting after removal raises ElementSelected(null), so listeners hide their
            // editors.
            this.Select(null);
        }
    }

    public virtual void ClickedRename()
    {
        if (this.Selected == null)
        {
            return;
        }
        this.Selected.ClickedRename();
    }

    public virtual void ClickedDuplicate()
    {
    }

    public virtual void ClickedDeleteAll()
    {
        // Deletion happens only in the callback, and only after the player confirms.
        ConfirmationModal.Instance.ForceShow("FE_Are_You_Sure", this.deleteAllTag, delegate(bool delete)
        {
            if (delete)
            {
                this.DeleteElements();
            }
        }, "UI_Yes", "UI_No");
    }

    public void Clear()
    {
        this.ClearElements();
        this.Select(null);
        // Clear always hides the options panel, since nothing is selected afterwards.
        this.optionsPanel.gameObject.SetActive(false);
    }

    [HeaderAttribute("Element Prefabs")]
    [SerializeField]
    protected GameItemElement elementPrefab;

    [SerializeField]
    protected UIDropdownPopupElement addNewPrefab;

    [HeaderAttribute("UI Elements")]
    [SerializeField]
    protected UITable table;

    [SerializeField]
    protected UIScrollBar scrollBar;

    [SerializeField]
    protected UIScrollView scrollView;

    [SerializeField]
    protected UIPanel optionsPanel;

    [HeaderAttribute("Localisation Tags")]
    [SerializeField]
    protected string deleteAllTag;

    protected int blankCount;

    /// <summary>
    /// A HashSet, so elements have no order here; the on-screen order comes from the table.
    /// </summary>
    protected HashSet<GameItemElement> elements;

    protected Queue<GameItemElement> elementPool;

    public string baseItemName = "Game Item";

    public GameItemCreateNewOverlay createNewOverlay;

    public delegate void Element(GameItemElement element);
}
