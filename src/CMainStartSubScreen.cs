/*
 * Runs the main start menu. Initialise binds the fixed buttons once. SetActive resets the game
 * type to Classic, enables Load only when saved games exist, applies the stored run-in-background
 * preference, and shows or hides the extra objects. Most buttons save a breadcrumb before hiding
 * "Start" and opening another sub-screen by name. The scenario creator and Quit buttons first show
 * the shared red confirmation overlay, whose OK delegate starts an external program or quits. Back
 * is overridden as empty.
 */
using UnityEngine;

public class CMainStartSubScreen : CMainSubScreen
{
	public UIButton buttonSinglePlayer;
	public UIButton buttonMultiPlayer;
	public UIButton buttonScenarioCreator;
	public UIButton buttonLeaderboard;
	public UIButton buttonOptions;
	public UIButton buttonQuit;
	public UIButton buttonLoad;
	/// <summary>
	/// These objects follow this screen's visibility both when it is shown and when it is hidden.
	/// </summary>
	public GameObject[] otherObjects;
	/// <summary>
	/// Replaced with the shared red overlay each time a confirmation is shown, so any value set on
	/// the component is overwritten.
	/// </summary>
	public CConfirmOverlay mpConfirm;
	public Transform upperTable;
	public Transform header;
	public UISprite background;

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(buttonSinglePlayer.onClick, SinglePlayer);
		EventDelegate.Set(buttonMultiPlayer.onClick, MultiPlayer);
		EventDelegate.Set(buttonScenarioCreator.onClick, ScenarioCreator);
		EventDelegate.Set(buttonLeaderboard.onClick, Leaderboard);
		EventDelegate.Set(buttonOptions.onClick, Options);
		EventDelegate.Set(buttonQuit.onClick, Quit);
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			CGameManager.gameType = IGame.GameType.Classic;
			// With no saves, the click handler is cleared as well as the button disabled.
			bool flag = CGameManager.saves.GetSavedGames().Count > 0;
			buttonLoad.isEnabled = flag;
			if (flag)
			{
				EventDelegate.Set(buttonLoad.onClick, Load);
			}
			else
			{
				EventDelegate.Set(buttonLoad.onClick, (EventDelegate.Callback)null);
			}
			// The -1 default means no stored value, and runInBackground is then left unchanged.
			// The current setting is then written back as 1 or 0.
			if (PlayerPrefs.GetInt("isRunINBG", -1) > -1)
			{
				Application.runInBackground = PlayerPrefs.GetInt("isRunINBG") == 1;
			}
			PlayerPrefs.SetInt("isRunInBG", Application.runInBackground ? 1 : 0);
		}
		for (int i = 0; i < otherObjects.Length; i++)
		{
			otherObjects[i].SetActive(b);
		}
	}

	private void SinglePlayer()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Main_Sub_NewGame"));
	}

	public void ScenarioCreator()
	{
		mpConfirm = CUIManager.instance.redConfirmOverlay;
		CConfirmOverlay.PressDelegate cancelDelegate = delegate
		{
			Analytics.Event("Scenario Creator Launch Cancel", logToDevelopmentAnalytics: true);
		};
		CConfirmOverlay.PressDelegate okDelegate = delegate
		{
			try
			{
				Analytics.Event("Scenario Creator Main Game Launch", logToDevelopmentAnalytics: true);
				string fileName = string.Empty;
				fileName = "PlagueIncSC.exe";
				// Looks for a running process named by the first 11 characters of the file name,
				// which is the name without its ".exe" extension.
				BravoVel.Proc proc = BravoVel.ProcessChecker.CheckIfProcessIsRunning(fileName.Substring(0, 11));
				// A relative path to the executable inside a "ScenarioCreator" folder.
				fileName = System.IO.Path.Combine("ScenarioCreator", fileName);
				if (proc == null)
				{
					// No running instance: starts a new one with no arguments. With ErrorDialog
					// false, a failed start raises an exception instead of showing a dialog.
					new System.Diagnostics.Process
					{
						StartInfo = 
						{
							FileName = fileName,
							ErrorDialog = false,
							Arguments = string.Empty
						}
					}.Start();
				}
				else
				{
					// Running instance: asks its main window to close, then calls Start on the
					// same Process object with the new start settings.
					System.Diagnostics.Process processById = System.Diagnostics.Process.GetProcessById(proc.pid);
					processById.StartInfo.FileName = fileName;
					processById.StartInfo.ErrorDialog = false;
					processById.StartInfo.Arguments = string.Empty;
					processById.CloseMainWindow();
					processById.Start();
				}
			}
			catch (System.Exception ex)
			{
				// Any launch failure is only logged, and the menu stays as it is.
				Debug.Log(ex.Message);
			}
		};
		string text = string.Empty;
		text = "UI_Scenario_Creator_Info_Text_Windows";
		mpConfirm.ShowLocalised("UI_Scenario_Creator_Info_Title", text, "MP_Cancel", "UI_Launch", cancelDelegate, okDelegate, null, null, true, false, false);
	}

	private void MultiPlayer()
	{
		// The network object is checked as a Unity object, so a missing or destroyed manager shows
		// the connection error just as no internet does.
		if (!CNetworkManager.network || !CNetworkManager.network.IsInternetAvailable)
		{
			(gameScreen as CMainMenuScreen).OnNetworkConnectionError();
			return;
		}
		Debug.Log("---(CNetworkManager.network as CNetworkSteam).GameNetworkVersion:" + (CNetworkManager.network as CNetworkSteam).GameNetworkVersion + ", CGameManager.multiplayerVersionRequired:" + CGameManager.multiplayerVersionRequired + ", CGameManager.betaMultiplayerVersionRequired:" + CGameManager.betaMultiplayerVersionRequired);
		// Only the required version blocks entry. The beta requirement is logged but not checked.
		if ((CNetworkManager.network as CNetworkSteam).GameNetworkVersion < CGameManager.multiplayerVersionRequired)
		{
			Debug.Log("NOPE");
			(gameScreen as CMainMenuScreen).OnMultiplayerVersionError();
			return;
		}
		Analytics.Event("Start Multiplayer", logToDevelopmentAnalytics: true);
		CGameManager.gameType = IGame.GameType.Classic;
		CUIManager.instance.SaveBreadcrumbCurrent();
		gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Main_Sub_Multi"));
	}

	private void Load()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Menu_Sub_Load"));
	}

	private void Leaderboard()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Main_Sub_Stats_Select"));
	}

	private void Options()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		gameScreen.HideSubScreen("Start");
		CUIManager.instance.SetSubScreen(gameScreen.GetSubScreen("Main_Sub_Options"));
	}

	private void Quit()
	{
		mpConfirm = CUIManager.instance.redConfirmOverlay;
		// "No" has no callback and just closes the overlay. "Yes" runs QuitGame.
		mpConfirm.ShowLocalised("IG_Confirm_Exit_Title", "FE_Are_You_Sure", "No", "Yes", null, QuitGame, null, null, true, false, false);
	}

	private void QuitGame()
	{
		// The analytics event is sent before Application.Quit.
		Analytics.Event("Game Closed", logToDevelopmentAnalytics: true);
		Application.Quit();
	}

	/// <summary>
	/// Empty, so a back request does nothing on the start screen.
	/// </summary>
	protected override void Back()
	{
	}
}
