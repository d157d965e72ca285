/*
 * Adds the own player's disease name input and button, and the edit-plague button, to the base
 * slot references.
 */
using UnityEngine;

public class LobbyPlayerMySlotUI : LobbyPlayerBaseSlotUI
{
    public UIInput diseaseNameInput;
    public UIButton diseaseNameBtn;
    public UIButton editPlagueBtn;
}
