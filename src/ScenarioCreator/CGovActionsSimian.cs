/// <summary>
/// Simian variant of the government actions screen, adding one dropdown field.
/// </summary>
public class CGovActionsSimian : CGovActionsBase
{
    public UIDropdownPopupList labStatus;
}
