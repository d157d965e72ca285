using UnityEngine;

public class CMainSubScreen : IGameSubScreen
{
    public UIButton buttonBack;

    public override void Initialise()
    {
        base.Initialise();
        // The back button is optional; without one, no click handler is wired.
        if (this.buttonBack != null)
        {
            EventDelegate.Set(this.buttonBack.onClick, new EventDelegate.Callback(this.Back));
        }
    }
}
