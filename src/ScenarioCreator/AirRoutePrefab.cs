using UnityEngine;

/// <summary>
/// One editable air-route row: destination, importance and a remove button.
/// </summary>
public class AirRoutePrefab : RecycleHelper
{
    public UIButton removeButton;
    public UIDropdownPopupList destination;
    public UIInput routeImportance;
    public string countryID;

    CAirRoutesScreen airRouteScreen;

    void Awake () 
    {
        // The button is disabled at the end of the frame, not here, because HideRemoveButton runs
        // a coroutine.
        HideRemoveButton();

        EventDelegate.Add(removeButton.onClick, OnRemoveClicked);
    }

    // Use this for initialization
    void Start () 
    {
        // airRouteScreen is null until Start runs, so a remove click before then would throw.
        airRouteScreen = (CAirRoutesScreen)CUIManager.instance.GetScreen("Air_Routes_Panel");
    }

    void OnRemoveClicked()
    {
        airRouteScreen.DeleteRoute(this);
    }

    public void ShowRemoveButton()
    {
        StartCoroutine(DoShowRemoveButton());
    }    

    public void HideRemoveButton()
    {
        StartCoroutine(DoHideRemoveButton());
    }

    /// <summary>
    /// Both show and hide wait for end of frame, so the last call made in a frame decides the
    /// state.
    /// </summary>
    System.Collections.IEnumerator DoShowRemoveButton()
    {
        yield return new WaitForEndOfFrame();

        removeButton.isEnabled = true;
    }

    System.Collections.IEnumerator DoHideRemoveButton()
    {
        yield return new WaitForEndOfFrame();

        removeButton.isEnabled = false;
    }
}
