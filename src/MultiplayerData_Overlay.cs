using UnityEngine;

public class MultiplayerData_Overlay : CGameOverlay 
{
    public UILabel[] playerLabels;

    /// <summary>
    /// Whatever state is requested, the overlay stays hidden.
    /// </summary>
    public override void SetActive(bool b)
    {
        // Never actually show this GUI
        base.SetActive(false);
    }
}
