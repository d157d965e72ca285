using System;

/// <summary>
/// A yes/no row of a variable table: its on and off toggles set the bound bool member, and onToggle
/// hears of each change after the value is stored.
/// </summary>
public class BoolSetter : VariableSetter
{
    public ToggleSelector toggleSelector;

    public Action<bool> onToggle;

    public override void AddCallbacks()
    {
        toggleSelector.selectionCallback = Toggled;
    }

    public override void RemoveCallbacks()
    {
        toggleSelector.selectionCallback = null;
    }

    public override void SetState(object o)
    {
        toggleSelector.SetState((bool)o);
    }

    private void Toggled(bool b, string v)
    {
        SetValue(b);
        if (onToggle != null)
        {
            onToggle(b);
        }
    }
}
