/*
 * On click, tells the air routes screen which route the dropdown currently shows, looking the
 * screen up by name if it is not set.
 */
using UnityEngine;

public class RouteHelper : MonoBehaviour
{
    public CAirRoutesScreen routeScreen;
    public UIDropdownPopupList list;

    private void OnClick()
    {
        if (list == null)
            return;

        if (routeScreen == null)
        {
            routeScreen = (CAirRoutesScreen)CUIManager.instance.GetScreen("Air_Routes_Panel");
        }

        routeScreen.SetLastRoute(list.thisCurrent.Value);
    }
}
