using System;
using System.Globalization;

/// <summary>
/// A dropdown row bound to an int member: the options' values are numbers. A number the list does
/// not hold (as the reset's -1337) shows the failed text and stores failedValue.
/// </summary>
public class IntListSetter : ListSetter
{
    public override void SetState(object o)
    {
        base.SetState(Convert.ToString(o, CultureInfo.InvariantCulture));
    }

    protected override void OnSelect()
    {
        SetValue(int.Parse(UIDropdownPopupList.current.Value, CultureInfo.InvariantCulture));
    }
}
