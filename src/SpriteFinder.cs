/*
 * Pressing the on-screen Search button walks every descendant of searchRoot. Each distinct
 * UISprite sprite name is written, one per line, to GridSprites.txt in the data folder, replacing
 * any earlier file. Nothing is written when searchRoot is unset.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Text;

public class SpriteFinder : MonoBehaviour
{
    public GameObject searchRoot;
    StringBuilder sb;
    HashSet<string> sprites;

    /// <summary>
    /// Depth-first recursion over children only, so a sprite on the root itself is not listed. The
    /// set keeps repeats out of the builder while preserving first-seen order.
    /// </summary>
    void SearchChild(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            UISprite sprite = child.GetComponent<UISprite>();
            if(sprite != null)
            {
                if(!sprites.Contains(sprite.spriteName))
                {
                    sb.Append(sprite.spriteName + "\n");
                    sprites.Add(sprite.spriteName);
                }
            }
            SearchChild(child);
        }

    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(new Vector2(10, 10), new Vector2(100, 30)), "Search"))
        {
            sb = new StringBuilder();
            sprites = new HashSet<string>();

            if (searchRoot != null)
            {
                SearchChild(searchRoot.transform);

                File.WriteAllText(Application.dataPath + "/GridSprites.txt", sb.ToString());
            }
        }
    }
}
