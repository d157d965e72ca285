/*
 * Adds opponent-only references to the base slot: the disease name input, the searching panel with
 * its labels and animator, and objects for the pre-friend, editing and ready views.
 */
using UnityEngine;

public class LobbyPlayerOpponentSlotUI : LobbyPlayerBaseSlotUI
{
    public UIInput diseaseNameInput;

    public GameObject searchingInfo;
    public Animator searchingAnim;
    public UILabel searchingTextLabel;
    public UILabel searchingTimeLabel;
    public UILabel avgWaitTimeLabel;

    public GameObject preFriendInfo;

    public GameObject editingInfo;

    public GameObject readyInfo;
}
