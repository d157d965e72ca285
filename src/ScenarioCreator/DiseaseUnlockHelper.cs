using UnityEngine;
using static Disease;

/// <summary>
/// Links a disease UIToggle to a single callback that receives buttonDiseaseType and the new toggle
/// state.
/// </summary>
public class DiseaseUnlockHelper : MonoBehaviour
{
    // Cached variable references
    public UIToggle toggle;
    public UIToggledObjects toggledObjects;

    public Disease.EDiseaseType buttonDiseaseType;

    // The delegate we'll be calling
    public delegate void DiseaseCallback(EDiseaseType d, bool b);
    private DiseaseCallback diseaseCallback = null;

    void Awake()
    {
        // Falls back to a UIToggle on the same object when none is assigned in the inspector.
        if (toggle == null)
            toggle = GetComponent<UIToggle>();

        // subscribe to the event delegate for when our diseases are toggled
        EventDelegate.Add(toggle.onChange, DiseaseToggled);
    }

    // Add a callback for this delegate
    public void AddCallback(DiseaseCallback callback)
    {
        // Only one callback is held, so adding a callback replaces the previous one.
        diseaseCallback = callback;
        if (toggledObjects != null)
        {
            toggledObjects.AddDelegate();
        }
    }

    /// <summary>
    /// Remove a disease callback from the UIToggle
    /// </summary>
    public void RemoveCallback()
    {
        diseaseCallback = null;
        if (toggledObjects != null)
        {
            toggledObjects.RemoveDelegate();
        }
    }

    /// <summary>
    /// Set the state of this toggle
    /// </summary>
    /// <param name="b"></param>
    public void SetState(bool b)
    {
        toggle.value = b;
        // toggledObjects is optional here, as in AddCallback and
        // RemoveCallback.
        if (toggledObjects != null)
        {
            toggledObjects.Force(b);
        }
    }

    public bool GetState()
    {
        return toggle.value;
    }

    /// <summary>
    /// Invoke the diease call back
    /// </summary>
    private void DiseaseToggled()
    {
        // With no callback, toggling only changes the toggle itself.
        if (diseaseCallback != null)
        {
            diseaseCallback(buttonDiseaseType, toggle.value);
        }
    }
}
