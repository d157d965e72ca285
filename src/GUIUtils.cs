using System.Collections.Generic;
using UnityEngine;

public static class GUIUtils
{
    /// <summary>
    ///     Get the child GameObject with the given name from the given GameObject. 
    /// </summary>
    /// <param name="named">
    ///     The name of the child.
    /// </param>
    /// <param name="startingFrom">
    ///     The GameObject to begin looking from.
    /// </param>
    /// <returns>
    ///     The child GameObject with the given name, or null if none exists.
    /// </returns>
    public static GameObject GetChildGameObject(string named, GameObject startingFrom)
    {
        // Depth-first: each child's whole subtree is searched before its next sibling. A deep
        // match under an earlier child therefore wins over a shallower one under a later child.
        for (int i = 0; i < startingFrom.transform.childCount; i++)
        {
            Transform child = startingFrom.transform.GetChild(i);
            if (child.name == named)
            {
                return child.gameObject;
            }

            GameObject recurse = GetChildGameObject(named, child.gameObject);
            if (recurse != null)
            {
                return recurse;
            }
        }
        return null;
    }

    /// <summary>
    ///     Returns the First <T>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="hostingGameObjectName">The name of the GameObject holding the <T></param>
    /// <param name="startingFrom">ParentObject</param>
    /// <returns></returns>
    public static T GetFirstChildComponent<T>(string hostingGameObjectName, GameObject startingFrom) where T : Component
    {
        if (startingFrom == null)
        {
            return default(T);
        }

        GameObject childObject = GetChildGameObject(hostingGameObjectName, startingFrom);

        if (childObject == null)
        {
            Debug.Log("GetFirstChildComponent couldn't find: " + hostingGameObjectName);
            return default(T);
        }

        // Passing true includes inactive objects, and the array can include the found object's own
        // component; the first entry is returned.
        T[] t = childObject.GetComponentsInChildren<T>(true);

        if (t.Length == 0)
        {
            Debug.Log("GetFirstChildComponent couldn't find: " + typeof(T)+ " in children of " + hostingGameObjectName);
            return default(T);
        }
        else
        {
            return t[0];
        }
    }

    /// <summary>
    ///     Gets top->down path of the this gameobject (lineage).
    ///     e.g. /root/parent/child/thisGameObject
    /// </summary>
    /// <param name="item">
    ///     GameObject to visually identify.
    /// </param>
    /// <returns>
    ///     A qualified object identifier string.
    /// </returns>
    public static string GetQualifiedHierarchy(GameObject item)
    {
        // Names are collected from the item upward, then reversed once at the root. For example, C
        // under B under root A gives "/A/B/C".
        List<string> gameObjectsVisited = new List<string>();
        GetHierarchy(item, ref gameObjectsVisited);
        return string.Concat(gameObjectsVisited.ToArray());
    }

    private static void GetHierarchy(GameObject item, ref List<string> gameObjectsVisited)
    {
        gameObjectsVisited.Add("/" + item.name);

        //Keep recursing until there are no more parents
        if (item.transform.parent != null)
        {
            GetHierarchy(item.transform.parent.gameObject, ref gameObjectsVisited);
        }   
        else
        {
            gameObjectsVisited.Reverse();
        }
    }

    public static Texture2D GetTextureFromAtlasSprite(UIAtlas atlas, string spriteName)
    {
        UISpriteData sprite = atlas.GetSprite(spriteName);
        if (sprite == null)
        {
            return null;
        }
        else
        {
            Texture2D texture = (Texture2D)atlas.texture;
            // GetPixels counts y from the bottom of the texture, while the sprite rect counts y
            // from the top, so y is flipped. For example, atlas height 512, sprite y 10 and height
            // 32 give 512 - 32 - 10 = 470. The atlas texture must be readable, or GetPixels
            // throws.
            Color[] pix = texture.GetPixels((int)sprite.x, texture.height - (int)sprite.height - (int)sprite.y, (int)sprite.width, (int)sprite.height);

            Texture2D newTexture = new Texture2D((int)sprite.width, (int)sprite.height);
            newTexture.SetPixels(pix);
            // Apply uploads the copied pixels so the new texture can be drawn.
            newTexture.Apply();
            return newTexture;
        }
    }
}
