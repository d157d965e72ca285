using UnityEngine;

public class StringListSetter : ListSetter
{
    /// <summary>
    /// Writes the selected option's value, converted to the bound member's type.
    /// </summary>
    protected override void OnSelect()
    {
        SetValue(UIDropdownPopupList.current.Value);
    }
}
