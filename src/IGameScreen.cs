/*
 * Manages one screen built from named subscreens, where each category shows at most one subscreen
 * at a time and an empty category counts as "main". Initialise finds the main panel, then
 * registers, initialises and hides every subscreen. Setup clears name substitutions and sets each
 * subscreen up. SetActive(true) then fades in either a one-shot override list or the initial list.
 * The currentSubScreen map is the shared state that the show, hide, refresh and get methods all
 * read or change.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class IGameScreen : MonoBehaviour
{
    public UIPanel mainPanel;

    public float mfFadeOutTime = -1f;

    public float mfFadeInTime = -1f;

    [Header("Subscreens")]
    public List<IGameSubScreen> subScreens = new List<IGameSubScreen>();

    public List<IGameSubScreen> initialSubScreens = new List<IGameSubScreen>();

    /// <summary>
    /// Subscreens keyed by GameObject name, filled in Initialise; if two subscreens share a name,
    /// only the later one can be looked up.
    /// </summary>
    private IDictionary<string, IGameSubScreen> subScreenLookup = new Dictionary<string, IGameSubScreen>();

    [Header("Camera Settings")]
    public List<string> enabledRenderEffectCameras = new List<string>();

    /// <summary>
    /// Category to the subscreen currently shown in it; an entry can hold a destroyed object, so
    /// readers test it with the bool conversion.
    /// </summary>
    private IDictionary<string, IGameSubScreen> currentSubScreen = new Dictionary<string, IGameSubScreen>();

    /// <summary>
    /// One-shot list for the next SetActive(true); that call sets it back to null, so later
    /// activations fall back to initialSubScreens.
    /// </summary>
    internal List<IGameSubScreen> overrideSubScreens;

    /// <summary>
    /// When set, the next SetActive(true) clears it and calls GoBack instead of showing any
    /// subscreen.
    /// </summary>
    internal bool reloadHistory;

    public bool enableZoomCamera;

    private IDictionary<string, string> subScreenSubstitutions = new Dictionary<string, string>();

    public virtual float Alpha
    {
        get
        {
            return mainPanel.alpha;
        }
        set
        {
            mainPanel.SetAlphaRecursive(value, false);
        }
    }

    public virtual void Initialise()
    {
        // Panel search order is the assigned field, then a UIPanel on this object, then one on the
        // first child; if all fail, only a log message is written.
        if (!mainPanel)
        {
            mainPanel = GetComponent<UIPanel>();
            if (!mainPanel)
            {
                mainPanel = base.transform.GetChild(0).GetComponent<UIPanel>();
                if (!mainPanel)
                {
                    Debug.Log(base.name + " has no main panel");
                }
            }
        }
        foreach (IGameSubScreen subScreen in subScreens)
        {
            if ((bool)subScreen)
            {
                subScreenLookup[subScreen.name] = subScreen;
                subScreen.gameScreen = this;
                subScreen.Initialise();
                subScreen.gameObject.SetActive(value: false);
            }
            else
            {
                Debug.LogError(base.name + " has a missing subscreen.");
            }
        }
    }

    public virtual void Setup()
    {
        ClearSubScreenSubstitutions();
        foreach (IGameSubScreen subScreen in subScreens)
        {
            if ((bool)subScreen)
            {
                subScreen.Setup();
            }
        }
    }

    public void RefreshSubScreens()
    {
        foreach (KeyValuePair<string, IGameSubScreen> item in currentSubScreen)
        {
            if ((bool)item.Value)
            {
                item.Value.Refresh();
            }
        }
    }

    public virtual void Refresh()
    {
        RefreshSubScreens();
    }

    public virtual void SetActive(bool b)
    {
        NGUITools.SetActive(base.gameObject, b);
        if (b)
        {
            // Returning here skips subscreen selection, so any override list stays set for a later
            // activation.
            if (reloadHistory)
            {
                reloadHistory = false;
                CUIManager.instance.GoBack();
                return;
            }
            if (overrideSubScreens == null)
            {
                overrideSubScreens = initialSubScreens;
            }
            // Null fades out every current subscreen and empties the map, so only the listed ones
            // end up shown; if two listed entries share a category, the later one stays visible.
            SetActiveSubScreen(null);
            foreach (IGameSubScreen overrideSubScreen in overrideSubScreens)
            {
                SetActiveSubScreen(overrideSubScreen);
            }
            overrideSubScreens = null;
        }
        else
        {
            UITooltip.ShowText(null);
        }
    }

    public virtual void SetActiveSubScreen(IGameSubScreen subScreen)
    {
        // If B is shown in "main" and A has an empty category, A fades in, B fades out and A takes
        // the "main" slot. Asking for the subscreen already shown does nothing, so it is not faded
        // in again.
        if ((Object)subScreen != (Object)null)
        {
            string category = subScreen.category;
            if (string.IsNullOrEmpty(category))
            {
                category = "main";
            }
            if (currentSubScreen.ContainsKey(category) && (bool)currentSubScreen[category])
            {
                if ((Object)currentSubScreen[category] == (Object)subScreen)
                {
                    return;
                }
                currentSubScreen[category].FadeOut();
            }
            subScreen.FadeIn();
            currentSubScreen[category] = subScreen;
            return;
        }
        foreach (KeyValuePair<string, IGameSubScreen> item in currentSubScreen)
        {
            if ((bool)item.Value)
            {
                item.Value.FadeOut();
            }
        }
        currentSubScreen.Clear();
    }

    public virtual void HideSubScreen(string category)
    {
        if (string.IsNullOrEmpty(category))
        {
            category = "main";
        }
        // Removing the entry means a later SetActiveSubScreen for this category fades nothing out
        // first.
        if (currentSubScreen.ContainsKey(category) && (bool)currentSubScreen[category])
        {
            currentSubScreen[category].FadeOut();
            currentSubScreen.Remove(category);
        }
    }

    public virtual IGameSubScreen GetActiveSubScreen(string category)
    {
        if (string.IsNullOrEmpty(category))
        {
            category = "main";
        }
        if (currentSubScreen.ContainsKey(category))
        {
            return currentSubScreen[category];
        }
        return null;
    }

    /// <summary>
    /// Needs at least one active subscreen, because First throws on an empty map; with several
    /// categories, the result follows the dictionary's enumeration order.
    /// </summary>
    public IGameSubScreen GetActiveSubScreen()
    {
        return currentSubScreen.First().Value;
    }

    public virtual void ShowInitialSubScreen()
    {
        // This does not clear the current map first, and subscreens outside the initial list are
        // switched off directly instead of being faded.
        foreach (IGameSubScreen subScreen in subScreens)
        {
            if ((bool)subScreen)
            {
                if (initialSubScreens.Contains(subScreen))
                {
                    SetActiveSubScreen(subScreen);
                }
                else
                {
                    subScreen.SetActive(enable: false);
                }
            }
            else
            {
                Debug.LogError(base.name + " has a missing subscreen.");
            }
        }
    }

    public virtual IGameSubScreen GetSubScreen(string name)
    {
        // A substitution is applied only once: if A maps to B and B maps to C, asking for A
        // returns B.
        if (subScreenSubstitutions.ContainsKey(name))
        {
            name = subScreenSubstitutions[name];
        }
        if (subScreenLookup.ContainsKey(name))
        {
            return subScreenLookup[name];
        }
        return null;
    }

    public void AddSubScreenSubstitution(string screen1, string screen2)
    {
        subScreenSubstitutions[screen1] = screen2;
    }

    public void ClearSubScreenSubstitutions()
    {
        subScreenSubstitutions.Clear();
    }

    public void HideAllSubScreens()
    {
        // The keys are copied first because HideSubScreen removes entries, and changing a
        // dictionary while enumerating it throws.
        List<string> list = new List<string>(currentSubScreen.Keys);
        foreach (string item in list)
        {
            HideSubScreen(item);
        }
    }

    public void DestroySelf()
    {
        Object.DestroyImmediate(base.gameObject);
    }
}
