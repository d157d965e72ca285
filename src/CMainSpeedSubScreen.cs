/*
 * Runs a speed-run selection screen. Initialise clones one select button per active disease from a
 * template and wires its click. SetActive clears the rank rows, recomputes locks, selects the
 * first button and requests personal scores. Selecting a disease fills in its name, sprite,
 * best-score panel and continue button, then requests leaderboard rows for the current rank
 * filter. The score callbacks arrive later and fill the rank rows and per-button scores.
 * Initialise must run before SetActive, because the button list is built only there.
 */
using UnityEngine;

public class CMainSpeedSubScreen : CMainSubScreen
{
	public UIPanel listPanel;
	public UILabel diseaseTypeText;
	public UISprite diseaseTypeSprite;
	public UITable diseaseParent;
	public CMainDiseaseSelectButton diseaseTemplate;
	public UIScrollBar diseaseScroll;
	public UITable scoreParent;
	public UIButton rankPrev;
	public UIButton rankNext;
	public UIButton continueButton;
	public OptionsSelector rankSelector;
	/// <summary>
	/// Selected disease, set only by SetCurrentDisease. Continue and both leaderboard requests read
	/// it.
	/// </summary>
	private Disease.EDiseaseType diseaseType;
	public SpeedRankObject[] ranks;
	public UILabel bestScoreText;
	public GameObject bestScoreInfo;
	public GameObject bestScoreLocked;
	public GameObject continueLockedIcon;
	public GameObject continueReadyIcon;
	public CControllerCursorAnchor backButtonCursorAnchor;

	/// <summary>
	/// Filled once in Initialise, in the same order as allDiseases, so buttons[0] is the first
	/// active disease.
	/// </summary>
	private System.Collections.Generic.List<CMainDiseaseSelectButton> buttons = new System.Collections.Generic.List<CMainDiseaseSelectButton>();

	public Disease.EDiseaseType[] allDiseases
	{
		get
		{
			return CGameManager.ActiveDiseases;
		}
	}

	public override void Initialise()
	{
		base.Initialise();
		EventDelegate.Set(continueButton.onClick, new EventDelegate.Callback(Continue));
		rankSelector.AddCallbackDelegate(ChangeRank);
		bestScoreText.text = "";
		int num = 0;
		for (int i = 0; i < allDiseases.Length; i++)
		{
			_ = allDiseases[i];
			GameObject gameObject = NGUITools.AddChild(diseaseParent.gameObject, diseaseTemplate.gameObject);
			// The zero-padded counter prefix, such as "000003" for the fourth disease, makes name
			// order match creation order.
			gameObject.name = (num++).ToString("D6") + ".Disease Select button - " + allDiseases[i];
			CMainDiseaseSelectButton component = gameObject.GetComponent<CMainDiseaseSelectButton>();
			component.SetDisease(allDiseases[i]);
			// Ties each button's controller cursor to the scrolling list panel, and moving left
			// from it reaches the back button.
			component.cursorAnchor.panel = listPanel;
			component.cursorAnchor.left = backButtonCursorAnchor;
			buttons.Add(component);
			EventDelegate.Add(component.uiButton.onClick, OnDiseaseClick);
		}
	}

	/// <summary>
	/// Starts at Friends and is kept across activations, because only ChangeRank changes it.
	/// </summary>
	private ERank rankType = ERank.Friends;

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			// Blanks every row before new leaderboard data arrives, so rows from an earlier
			// disease never stay visible.
			for (int i = 0; i < ranks.Length; i++)
			{
				ranks[i].SetText("", "", "");
			}
			for (int j = 0; j < buttons.Count; j++)
			{
				// Lock state is recomputed on each activation from the local player's unlocked
				// list, so newly unlocked diseases show at once.
				bool locked = !CNetworkManager.network.LocalPlayerInfo.GetUnlockedDiseases().Contains(buttons[j].diseaseType);
				buttons[j].SetLocked(locked);
			}
			// With no buttons nothing is selected, and diseaseType keeps whatever value it had
			// before.
			CMainDiseaseSelectButton cMainDiseaseSelectButton = ((buttons.Count > 0) ? buttons[0] : null);
			if (cMainDiseaseSelectButton != null)
			{
				SetCurrentDisease(cMainDiseaseSelectButton);
			}
			diseaseParent.Reposition();
			scoreParent.Reposition();
			// Asynchronous: SetButtonScores runs when the personal data is loaded, after the first
			// disease is already shown.
			CGameManager.scores.LoadPersonalData(IGame.GameType.SpeedRun, allDiseases, SetButtonScores);
		}
	}

	private void OnDiseaseClick()
	{
		// UIButton.current is the button whose onClick is firing. A sender without the component
		// is ignored.
		CMainDiseaseSelectButton component = UIButton.current.GetComponent<CMainDiseaseSelectButton>();
		if (component != null)
		{
			SetCurrentDisease(component);
		}
	}

	private void SetCurrentDisease(CMainDiseaseSelectButton button)
	{
		diseaseType = button.diseaseType;
		diseaseTypeText.text = CGameManager.GetDiseaseNameLoc(diseaseType);
		string text = diseaseType.ToString();
		// Builds the sprite name by capitalising only the first letter of the enum name, so a name
		// like "sAMPLE" becomes "Sample".
		text = text.Substring(0, 1).ToUpper() + text.Substring(1).ToLower();
		diseaseTypeSprite.spriteName = text;
		button.GetComponent<UIToggle>().value = true;
		continueButton.isEnabled = !button.locked;
		SetPersonalScore(button.score, button.locked);
		// The board name is "speedrun_" followed by the upper-cased disease name. The result
		// arrives later through SetTopScores.
		CGameManager.scores.LoadLeaderboardData(IGame.GameType.SpeedRun.ToString().ToLower() + "_" + diseaseType.ToString().ToUpper(), rankType, SetTopScores);
	}

	private void Continue()
	{
		CUIManager.instance.SaveBreadcrumbCurrent();
		CGameManager.gameType = IGame.GameType.SpeedRun;
		CGameManager.CreateGame(null, diseaseType);
	}

	protected void ChangeRank(bool isNext)
	{
		// Move returns the newly shown option's text, which Enum.Parse turns into an ERank. Text
		// that matches no member throws.
		rankType = (ERank)System.Enum.Parse(typeof(ERank), rankSelector.Move(isNext));
		CGameManager.scores.LoadLeaderboardData(IGame.GameType.SpeedRun.ToString().ToLower() + "_" + diseaseType.ToString().ToUpper(), rankType, SetTopScores);
	}

	private void SetTopScores(System.Collections.Generic.List<IScores.Score> scores)
	{
		// Fills one row per returned score, with a 1-based rank label. Rows past the score count
		// are blanked, and scores past the row count are dropped.
		for (int i = 0; i < ranks.Length; i++)
		{
			if (i < scores.Count)
			{
				ranks[i].SetScore(scores[i], (i + 1).ToString());
			}
			else
			{
				ranks[i].SetText("", "", "");
			}
		}
	}

	private void SetPersonalScore(long score, bool locked)
	{
		// When locked, the text is left as it was, because the info panel holding it is hidden
		// below.
		if (!locked)
		{
			if (score > 0)
			{
				bestScoreText.text = score.ToString();
			}
			else
			{
				bestScoreText.text = "---";
			}
		}
		bestScoreLocked.gameObject.SetActive(locked);
		bestScoreInfo.gameObject.SetActive(!locked);
		continueLockedIcon.gameObject.SetActive(locked);
		continueReadyIcon.gameObject.SetActive(!locked);
	}

	protected void SetButtonScores(System.Collections.Generic.List<IScores.Score> scores)
	{
		foreach (IScores.Score item in scores)
		{
			// Skips scores of zero or less and scores from other game types.
			if (item.score <= 0 || item.game != IGame.GameType.SpeedRun)
			{
				continue;
			}
			// A score for a disease with no button, one that is not active, is skipped.
			CMainDiseaseSelectButton cMainDiseaseSelectButton = buttons.Find((CMainDiseaseSelectButton b) => b.diseaseType == item.disease);
			if (!(cMainDiseaseSelectButton != null))
			{
				continue;
			}
			// Passes both the raw score and the value GetSpeedrunScore derives from it for that
			// disease.
			cMainDiseaseSelectButton.SetScore(item.score, CGameManager.GetSpeedrunScore(item.disease, item.score));
			// Only the selected disease's score updates the best-score panel.
			if (cMainDiseaseSelectButton.diseaseType == diseaseType)
			{
				SetPersonalScore(item.score, cMainDiseaseSelectButton.locked);
			}
		}
	}
}
