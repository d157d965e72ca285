/*
 * Pools and fills rows for a friends table. CreateObject reuses the oldest pooled cell or
 * instantiates the prefab, and Populate binds a friend's avatar, name and online status and sends
 * clicks back with the friend's Steam ID. PoolObject hides a cell, returns it to one static list
 * shared by all cells and clears its click handlers, so a reused cell cannot fire an old callback.
 */
using UnityEngine;
using Steamworks;
using System.Collections.Generic;
using System;

public class MPFriendTableCell : MonoBehaviour
{
    static List<MPFriendTableCell> objectPool = new List<MPFriendTableCell>();
    public UIButton button;
    public UILabel buttonLabel;
    public UITexture avatar;
    public UISprite invitedIcon;
    public GameObject[] statusIcons;
    CSteamID steamID = CSteamID.Nil;

    public void Populate(CSteamID friendSteamID, string friendName, Texture friendAvatar, bool isOnline, Action<CSteamID> onButtonClick )
    {
        //cache steam ID
        steamID = friendSteamID;
        avatar.mainTexture = friendAvatar;
        buttonLabel.text = friendName;
        // Set replaces any earlier handler, and the delegate reads steamID when clicked, so a
        // later Populate changes which ID is sent.
        EventDelegate.Set(button.onClick, delegate
        {
            onButtonClick(steamID);
        });

        //Set status icons
        statusIcons[0].SetActive(!isOnline);
        statusIcons[1].SetActive(isOnline);
    }

    public static void PoolObject( MPFriendTableCell ob )
    {
        ob.gameObject.SetActive(false);
        objectPool.Add(ob);

        //remove all event delegates for the button when adding back to the pool
        ob.button.onClick.Clear();
    }

    public static MPFriendTableCell CreateObject(Component prefab)
    {
        MPFriendTableCell newTableCell;
        if (objectPool.Count > 0)
        {
            newTableCell = objectPool[0];
            objectPool.RemoveAt(0);
            newTableCell.gameObject.SetActive(true);
        }
        else
        {
            //Make new game table cell
            newTableCell = GameObject.Instantiate(prefab.gameObject).GetComponent<MPFriendTableCell>(); ;
        }

        return newTableCell;
    }
}
