public class CMultiplayerScreen : IGameScreen
{
    public override void Initialise()
    {
        base.Initialise();
    }

    public override void SetActive(bool state)
    {
        base.SetActive(state);
        if (state)
        {
            // Every activation resets to the Multi_Prototype subscreen.
            this.SetActiveSubScreen(this.GetSubScreen("Multi_Prototype"));
        }
    }
}
