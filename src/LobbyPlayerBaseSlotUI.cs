/*
 * Holds the widget references shared by a lobby player slot and its own-player and opponent
 * subclasses; it has no behaviour of its own.
 */
using UnityEngine;

public class LobbyPlayerBaseSlotUI : MonoBehaviour
{
    public Animator slotAnimator;
    public UITexture avatar;
    public GameObject badgeInfo;
    public Animator badgeAnimator;
    public UISprite badgeSprite;
    public UILabel headerLabel;
    public UIToggle statsToggle;
    public LobbyPlayerStatsUI statsUI;
    public LobbyPlayerPlagueDetailsUI plagueDetailsUI;
}
