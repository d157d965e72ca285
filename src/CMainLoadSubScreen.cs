/*
 * Load-game sub-screen built on the shared load/save screen. Activation selects the last listed
 * save and enables the load and delete buttons only when there are saves. Confirming asks first if
 * a game is in progress, then shows a loading overlay and runs DoLoadGame a frame later, with
 * isLoading blocking repeat requests until that coroutine ends.
 */
using BravoVel;
using BravoVel.Plague;
using System.Collections;
using UnityEngine;

public class CMainLoadSubScreen : CLoadSaveSubScreen
{
    private bool isLoading = false;

    public override void Initialise()
    {
        base.Initialise();

        EventDelegate.Add(deleteGameButton.onClick, OnClickDelete);
    }

    public override void SetActive(bool active) {
        base.SetActive(active);

        if (active)
        {
            // buttons[Count - 1] is the last entry; with no entries the buttons are disabled so no
            // load starts without a selection.
            if (buttons.Count > 0)
            {
                SelectSave(buttons[buttons.Count - 1]);
                loadGameButton.isEnabled = true;
                loadGameButtonCure.isEnabled = true;
                deleteGameButton.isEnabled = true;
            }
            else
            {
                loadGameButton.isEnabled = false;
                loadGameButtonCure.isEnabled = false;
                deleteGameButton.isEnabled = false;
            }
        }
    }

    public override void OnDoubleClick()
    {
        OnClickConfirm();
    }

    public override void OnClickConfirm()
    {
        if (CGameManager.game != null)
        {
            CConfirmOverlay confirm = mpConfirm;
            if (CGameManager.IsCureGame)
                confirm = mpConfirmCure;

            confirm.ShowLocalised("IG_Confirm_Exit_Title", "IG_Confirm_Exit_Text", "No", "Yes", null, ConfirmSelection);
        }
        else
        {
            ConfirmSelection();
        }
    }

    public override void ConfirmSelection()
    {
        if (!isLoading)
        {
            CConfirmOverlay confirm = mpConfirm;
            // Cure saves use the cure-styled overlay.
            if (selectedSave.gameType == IGame.GameType.Cure)
                confirm = mpConfirmCure;
            confirm.ShowLocalised("IG_Loading_Title", "IG_Loading_Text");
            isLoading = true;
            StartCoroutine(DoLoadGame());
        }
    }

    IEnumerator DoLoadGame()
    {
        // Waiting one frame lets the loading overlay appear before LoadGame runs.
        yield return null;
        bool bFile = false;
        CConfirmOverlay confirm = mpConfirm;
        if (selectedSave.gameType == IGame.GameType.Cure)
            confirm = mpConfirmCure;
        if (!CGameManager.LoadGame(selectedSave.saveSlot, ref bFile))
        {
            // The error overlay is shown only when the load fails with bFile still false.
            if (!bFile)
            {
                confirm.ShowLocalised("IG_Error_Loading_Title", "IG_Error_Loading_Text", null, "OK");
            }
        } else {
            CUIManager.instance.HideOverlay(confirm);
        }
        // Cleared whatever the outcome, so a later load can be started.
        isLoading = false;

        TutorialSystem.Instance.ResetAndRewind();
    }}
