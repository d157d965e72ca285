/*
 * Links one sidebar disease section to the disease types it applies to and to the objects it shows
 * or hides. The sidebar asks it whether any scenario disease type matches, then sets its active
 * state and its tree line sprite.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object holding settings for active state, gameobject and bits in disease type bitmask 
/// </summary>
[System.Serializable]
public class DiseaseObject
{
    public UIToggledObjectStates toggleStateManager;

    public List<Disease.EDiseaseType> diseaseType;
    public bool allTypes;
    public UISprite tabLine;

    public List<GameObject> gameObjects;

    private HashSet<Disease.EDiseaseType> diseases;

    public bool IsActive
    {
        // Each object goes through the toggle state manager when one is assigned, otherwise it is
        // switched directly with SetActive.
        set
        {
            isActive = value;
            foreach (var go in gameObjects)
            {
                if (toggleStateManager != null)
                {   
                    toggleStateManager.SetObjectState(go, isActive);
                }
                else
                {
                    go.SetActive(isActive);
                }
            }
        }
        get { return isActive;  }
    }

    private bool isActive;

    /// <summary>
    /// The set is built once on first query, so later edits to diseaseType are not seen.
    /// </summary>
    public void CreateHash()
    {
        if (diseases != null)
            return;

        diseases = new HashSet<Disease.EDiseaseType>();
        foreach (var d in diseaseType)
        {
            diseases.Add(d);
        }
    }

    public bool HasType(Disease.EDiseaseType type)
    {
        CreateHash();
        return diseases.Contains(type);
    }

    /// <summary>
    /// Returns true on the first shared type. For example, types {Virus} against a list holding
    /// Virus gives true, and an empty set gives false.
    /// </summary>
    public bool HasTypes(HashSet<Disease.EDiseaseType> types)
    {
        CreateHash();
        foreach (var d in types)
        {
            if (diseases.Contains(d))
            {
                return true;
            }
        }
        return false;
    }

    public void SetIsEndButton(bool isEnd)
    {
        // The last active section gets the closing tree line; the others get the middle line.
        tabLine.spriteName = isEnd ? "Tree_Sidebar_Last" : "Tree_Sidebar_Middle";
    }
}
