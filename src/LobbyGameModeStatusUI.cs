/*
 * Holds inspector references for the lobby's game mode status panel: mode labels and icons, a
 * player status toggle, starting and status displays with a timer, search, quit, match, invite,
 * practice and menu buttons, a debug label, and difficulty preset and toggle widgets. The class
 * has no methods, so all of its work is done by whatever reads and sets these fields.
 */
using UnityEngine;

public class LobbyGameModeStatusUI : MonoBehaviour
{
    public UILabel VSLabel;
    public UILabel COOPLabel;

    public UISprite gameModeIcon_A;
    public UISprite gameModeIcon_B;

    public UIToggle p1StatusToggle;

    public GameObject startingGameRoot;
    public UILabel startingGameLbl;

    public GameObject gameStatusRoot;
    public UILabel gameStatusLabel;
    public UILabel gameStatusTimerLabel;
    public GameObject gameStatusPlaceholder;

    public UIButton cancelSearchButton;
    public UIButton quitGameButton;
    public UILabel cancelSearchLabel;

    public UIButton quickMatchButton;
    public UIButton practiceMatchButton;

    public UIButton inviteFriendButton;
    public UIButton backToMenuButton;

    public UIButton sendInviteButton;
    public UIButton startPracticeGameButton;
    public GameObject sendInviteLoadingWidget;

    public UILabel debugLabel;

    [Header("Difficulty")]
    public GameObject difficultyPresetRoot;
    public UISprite difficultyPresetIcon;
    public UILabel difficultyPresetLabel;

    public GameObject difficultyTogglesRoot;
    /// <summary>
    /// Each entry pairs a difficulty number with its own toggle and player indicators.
    /// </summary>
    public LobbyDifficultyToggle[] difficultyToggles;
    public UILabel difficultyStatusLabel;
}
