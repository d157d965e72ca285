/// <summary>
/// Necroa variant of the government actions screen, adding two dropdown fields.
/// </summary>
public class CGovActionsNecroa : CGovActionsBase
{
    public UIDropdownPopupList zday;

    public UIDropdownPopupList zdaydone;
}
