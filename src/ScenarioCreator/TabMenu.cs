/*
 * One drop-down tab menu that registers itself by id with TabManager.instance in Awake and then
 * hides itself. Opening, closing and toggling go through TabManager, which tracks open menus.
 * ToggleAt places the menu at an anchor or at the mouse and hands an owner object to each item
 * first.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabMenu : MonoBehaviour
{
    public string id;
    public TabItem openingButton;
    public List<TabItem> items;

    [Comment("IF THIS CHECKBOX IS ON PLEASE LEAVE THE GAMEOBJECT ENABLED")]
    public bool shouldBeEnabled;

    void Awake()
    {
        // Awake runs only once the GameObject is active, so a menu that starts inactive is not
        // registered until it is enabled.
        TabManager.instance.RegisterTabMenu(id, this);
        SetMenu(false);
    }

    public void SetMenu(bool b)
    {
        gameObject.SetActive(b);
    }

    public void SetToggle(bool b)
    {
        if (openingButton != null)
            openingButton.SetToggle(b);
    }

    public void SetFunctionObject(Object object_)
    {
        foreach (var item in items)
        {
            item.SetFunctionObject(object_);
        }
    }

    public void ToggleAt(Object owner, Transform anchor =null, bool setToggle=false)
    {
        if(anchor != null)
        {
            transform.position = anchor.transform.position;
        }
        else
        {
            // Without an anchor, the menu moves to the mouse position in world space and keeps its
            // own depth.
            var mPos = UICamera.current.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
            mPos.z = transform.position.z;
            transform.position = mPos;
        }

        if (owner != null)
            SetFunctionObject(owner);

        TabManager.instance.ToggleTabMenu(this, setToggle);
    }




}
