/*
 * Binds a long variable to a text input and an optional sign toggle. Each input change that parses
 * as a long is written to the target, and SetState pushes a value back into both controls.
 */
using UnityEngine;

public class LongSetter : VariableSetter
{
    public ToggleSelector signToggle;
    public UIInput input;

    #region Methods
    public override void AddCallbacks()
    {
        EventDelegate.Add(input.onChange, TextInput);
    }

    public override void RemoveCallbacks()
    {
        EventDelegate.Remove(input.onChange, TextInput);
    }

    public override void SetState(object o)
    {
        if (signToggle != null)
            signToggle.SetState((long)o >= 0);
        
        if (input != null)
            input.value = o.ToString();
    }

    #endregion

    #region Input
    private void SignInput(bool b, string v)
    {
        long val = (long)GetValue();

        // Strips the sign first so that the toggle alone decides it: -5 becomes 5 when b is true
        // and stays -5 when b is false.
        if (val < 0)
            val = -val;

        val *= b ? 1 : -1;

        SetValue(val);
    }

    private void TextInput()
    {
        long val;

        if (long.TryParse(input.value, out val))
        {
            SetValue(val);
        }
    }

    #endregion
}
