/*
 * Pause screen that closes any open HUD chat and suspends the active tutorial while it is shown,
 * and resumes the tutorial when it is hidden. It forwards save, load and quit requests to its main
 * sub-screen.
 */
using UnityEngine;

public class CPauseScreen : IGameScreen
{	
    public override void SetActive(bool b)
	{
        base.SetActive(b);
        if (b)
        {
            if( CHUDScreen.instance != null )
                CHUDScreen.instance.AutoCloseChat();
            BravoVel.PIETutorialSystem.SuspendActiveTutorial();
        }
        else
        {
            BravoVel.PIETutorialSystem.ResumeActiveTutorial();
        }
	}

	public void SetSaveState (bool canSave)
	{
		(GetSubScreen("Pause_Sub_Main") as CPauseMainSubScreen).SetSaveEnabled (canSave);
	}

	/// <summary>
	/// Loading stays disabled in tutorial games, whatever canLoad says.
	/// </summary>
	public void SetLoadState (bool canLoad)
	{
		(GetSubScreen("Pause_Sub_Main") as CPauseMainSubScreen).SetLoadEnabled (canLoad && CGameManager.gameType != IGame.GameType.Tutorial);
	}

	public void QuitToMenu()
	{
		(GetSubScreen("Pause_Sub_Main") as CPauseMainSubScreen).QuitDirectly ();
	}

	public void OnEnable()
	{

	}

	public void OnDisable()
	{
	}
}
