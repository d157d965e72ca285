/*
 * Turns a toggle change or button click into one of the ETabActionType actions: opening a tab
 * menu, a screen or an overlay, or calling a public method by name through reflection. Awake takes
 * the toggle or button from the same GameObject when none is assigned and hooks their events. For
 * CallFunction, it resolves the method named by data on TabManager.instance unless one was set
 * earlier. When requireScenario is set, Update disables the entry every frame while no scenario is
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class TabItem : MonoBehaviour
{
    public ETabActionType actionType;
    public string data;
    public List<string> dataParams;
    public UIToggle toggle;
    public UIButton button;
    public UIButtonColor buttonColor;

    public bool requireScenario;
    public bool requireChanges;

    private object functionObject;
    private MethodInfo method;

    private bool buttonEnabled = true;

    void Awake()
    {
        if (toggle == null)
        {
            toggle = GetComponent<UIToggle>();
        }

        // A button is only looked up when there is no toggle, so an entry normally reacts through
        // one of the two, not both.
        if (toggle == null && button == null)
        {
            button = GetComponent<UIButton>();
        }

        AddEventDelegates();

        // method is still null here unless SetFunctionObject already ran, so a target set earlier
        // is kept.
        if (actionType == ETabActionType.CallFunction && method == null)
        {
            SetFunctionObject(TabManager.instance);
        }
    }

    private void AddEventDelegates()
    {
        if (toggle != null)
        {
            EventDelegate.Add(toggle.onChange, OnChange);
        }

        if (button != null)
        {
            EventDelegate.Add(button.onClick, OnClickTab);
        }
    }

    private void RemoveEventDelegates()
    {
        if (toggle != null)
        {
            EventDelegate.Remove(toggle.onChange, OnChange);
        }

        if (button != null)
        {
            EventDelegate.Remove(button.onClick, OnClickTab);
        }
    }

    /// <summary>
    /// Re-enables only when the entry is currently disabled, so it does not call SetEnabled(true)
    /// every frame. With requireScenario off, the enabled state is left to the callers.
    /// </summary>
    private void CheckButtonState()
    {
        if (requireScenario)
        {
            if (ScenarioCreatorAPI.Instance.ScenarioData == null)
            {
                SetEnabled(false);
            }
            else
            {
                if (!buttonEnabled)
                    SetEnabled(true);
            }
        }
    }

    void Update()
    {
        CheckButtonState();
    }

    /// <summary>
    /// Toggles act only for OpenTab: switching on opens the tab menu named by data, and switching
    /// off closes it.
    /// </summary>
    private void OnChange()
    {
        switch (actionType)
        {
            case ETabActionType.OpenTab:
                if (UIToggle.current.value == true)
                {
                    TabManager.instance.OpenTabMenu(data, false);
                }
                else
                {
                    TabManager.instance.CloseTabMenu(data);
                }
                break;
        }
    }

    /// <summary>
    /// Clicks are ignored while the entry is disabled. Every action except OpenTab closes any open
    /// tab menus first. CallFunction passes dataParams as string arguments, or makes a
    /// parameterless call when the list is empty.
    /// </summary>
    private void OnClickTab()
    {
        if (buttonEnabled == false)
        {
            return;
        }

        switch (actionType)
        {
            case ETabActionType.OpenScreen:
                TabManager.instance.CloseAllTabMenus();
                CUIManager.instance.SetActiveScreen(data);
                break;
            case ETabActionType.OpenOverlay:
                TabManager.instance.CloseAllTabMenus();
                CUIManager.instance.ShowOverlay(data);
                break;
            case ETabActionType.CallFunction:
                TabManager.instance.CloseAllTabMenus();
                if (method != null)
                {
                    if (dataParams.Count > 0)
                    {
                        method.Invoke(functionObject, dataParams.ToArray());
                    }
                    else
                    {
                        method.Invoke(functionObject, null);
                    }
                }
                break;
            case ETabActionType.OpenTab:
                break;
        }
    }

    /// <summary>
    /// The handlers are detached while the value is set, so toggling from code does not trigger
    /// OnChange.
    /// </summary>
    public void SetToggle(bool b)
    {
        RemoveEventDelegates();
        if (toggle != null)
            toggle.value = b;
        AddEventDelegates();
    }

    /// <summary>
    /// Requires button to be set. It updates the guard in OnClickTab and forces the visual state on
    /// the button and, when present, on the extra colour component.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
        button.isEnabled = enabled;
        buttonEnabled = enabled;
        UIButtonColor.State state = (enabled) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        button.SetState(state, true);
        if (buttonColor)
            buttonColor.SetState(state, true);
    }

    /// <summary>
    /// Looks up a public method named by data on the runtime type of o. If no method matches,
    /// method becomes null and clicks do nothing.
    /// </summary>
    public void SetFunctionObject(object o)
    {
        functionObject = o;
        System.Type type = functionObject.GetType();
        method = type.GetMethod(data);
    }
}
