/*
 * Lets the player save the running game from the pause menu, either into a new slot or over an
 * existing save. SetupButtons builds one list button per save, plus a leading empty entry for a
 * new save, and reuses pooled buttons or swaps them so each entry gets the cure or normal prefab
 * it needs. Confirming an existing save first shows a prompt. ConfirmSelection then shows a saving
 * overlay and starts DoSaveGame, which writes the save, rebuilds the list and reselects the
 * written slot.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
public class CPauseSaveSubScreen : CLoadSaveSubScreen
{
    /// <summary>
    /// Set when a save completes through this screen; nothing here clears it.
    /// </summary>
    public bool isGameSavedDuringThisPlaythrough;
    /// <summary>
    /// True from ConfirmSelection until DoSaveGame finishes, so repeated confirms start only one
    /// save.
    /// </summary>
    private bool isSaving;

    public override void Initialise()
    {
        base.Initialise();
        EventDelegate.Set(deleteGameButton.onClick, OnClickDelete);
    }
    public override void SetActive(bool b)
    {
        base.SetActive(b);
        if (b)
        {
            // Points the shared button class at this screen and preselects the first entry, which
            // SetupButtons makes the empty new-save entry.
            CMainLoadGameButton.subScreen = this;
            SelectSave(buttons[0]);
        }
    }

    protected override void SetupButtons()
    {
        CMainLoadGameButton b;
        List<ISaves.SaveMetaData> saves = CGameManager.saves.GetSavedGames();
        // Index -1 stands for the new-save entry, so entry i uses buttons[i + 1]; with 3 saves the
        // loop runs for i = -1 to 2 and fills four buttons.
        int i = -1;
        while (i < saves.Count)
        {
            bool cure = false;
            if (i >= 0 && saves[i].gameType == IGame.GameType.Cure
                || i < 0 && CGameManager.IsCureGame
                )
            {
                cure = true;
            }

            if (i + 1 < buttons.Count)
            {
                b = buttons[i + 1];
                // A pooled button built from the other prefab is recycled and replaced, since cure
                // and normal entries use different prefabs.
                if (b.isCure != cure)
                {
                    b.transform.parent = null;
                    CMainLoadGameButton.Recycle(b);

                    b = CMainLoadGameButton.Create(cure ? buttonPrefabCure : buttonPrefab);
                    buttons[i + 1] = b;
                }
            }
            else
            {
                b = CMainLoadGameButton.Create(cure ? buttonPrefabCure : buttonPrefab);
                buttons.Add(b);
            }
            b.transform.parent = buttonContainer.transform;
            b.transform.localScale = Vector3.one;
            b.transform.localPosition = Vector3.zero;
            b.gameObject.SetActive(true);
            if (i < 0)
            {
                b.SetSave(null);
                b.name = "000000.Save";
            }
            else
            {
                b.SetSave(saves[i]);
                // Names are zero-padded to six digits so string order matches numeric order: the
                // new entry is 000000, and with 3 saves saves[0] becomes 000003 and saves[2]
                // becomes 000001.
                b.name = (saves.Count - i).ToString("D6") + ".Save";
            }
            b.cursorAnchor.panel = buttonContainer.mPanel;
            UIButtonMessage c = b.gameObject.GetComponent<UIButtonMessage>();
            // Adds the message component only when it is missing, so rebuilding the list does not
            // stack duplicates on reused buttons.
            if (!c)
            {
                c = b.gameObject.AddComponent<UIButtonMessage>();
            }
            c.trigger = UIButtonMessage.Trigger.OnDoubleClick;
            c.target = gameObject;
            c.functionName = "OnDoubleClick";
            i++;
        }

        // After the loop i equals saves.Count, and the increment turns it into the number of
        // buttons in use; every button past that index is recycled and removed.
        i++;
        while (i < buttons.Count)
        {
            b = buttons[i];
            b.transform.parent = null;
            CMainLoadGameButton.Recycle(b);
            buttons.RemoveAt(i);
        }

        buttonContainer.Reposition();
    }


    public override void OnDoubleClick()
    {
        this.OnClickConfirm();
    }

    public override void OnClickConfirm()
    {
        // A selected existing save gets a Yes/No prompt with ConfirmSelection passed as its
        // callback; an empty selection goes straight to saving.
        if (this.selectedSave != null)
        {
            var mpConfirm = this.mpConfirm;

            if (CGameManager.IsCureGame)
            {
                mpConfirm = this.mpConfirmCure;
            }

            mpConfirm.ShowLocalised(
                "IG_Confirm_Save_Title",
                "IG_Confirm_Save_Text",
                "No",
                "Yes",
                null,
                new CConfirmOverlay.PressDelegate(ConfirmSelection),
                null);

            return;
        }

        ConfirmSelection();
    }

    public override void ConfirmSelection()
    {
        if (!this.isSaving)
        {
            var mpConfirm = this.mpConfirm;

            if (CGameManager.IsCureGame)
            {
                mpConfirm = this.mpConfirmCure;
            }

            mpConfirm.ShowLocalised(
                "IG_Saving_Title",
                "IG_Saving_Text",
                null,
                null,
                null,
                null,
                null,
                null
                );

            isSaving = true;
            this.StartCoroutine(DoSaveGame());
        }
    }

    IEnumerator DoSaveGame()
    {
        // Waits one frame before saving so the overlay shown by ConfirmSelection can be drawn
        // first.
        yield return null;


        int newSlot = 0;
        if (selectedButton.save == null)
        {
            // Slot 0 is passed for a new save, and the slot actually used is read back from the
            // returned metadata.
            ISaves.SaveMetaData md = CGameManager.game.SaveGame(0);
            selectedButton.SetSave(md);
            newSlot = md.saveSlot;
        }
        else
        {
            newSlot = selectedButton.save.saveSlot;

            selectedButton.SetSave(CGameManager.game.SaveGame(selectedButton.save.saveSlot));
        }
        isSaving = false;

        isGameSavedDuringThisPlaythrough = true;

        var mpConfirm = this.mpConfirm;

        if (CGameManager.IsCureGame)
        {
            mpConfirm = this.mpConfirmCure;
        }

        mpConfirm.ShowLocalised(
            "FE_Options_Save",
            "FE_Saved_Successfully",
            null,
            "OK",
            null,
            null,
            null,
            null
            );
        
        SetupButtons(); // in case it's a brand new savegame.
        // The rebuild can recreate buttons, so the written save is found again by slot number and
        // not through the old button reference.
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].save != null && buttons[i].save.saveSlot == newSlot)
            {
                SelectSave(buttons[i]);
                break;
            }
        }
    }
}
