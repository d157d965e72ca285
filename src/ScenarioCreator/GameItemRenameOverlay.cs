/*
 * Modal that renames one GameItemElement. Show builds its title and prompt localisation keys from
 * the element's Type, translates them, copies the element's current name into the input and shows
 * the overlay. Accept writes the input back through the element's Name setter and reselects the
 * element through its ParentList, so the list's listeners see the change. Cancel only hides the
 * overlay.
 */
using System;
using UnityEngine;

public class GameItemRenameOverlay : CGameScreen
{
    public GameItemElement Element
    {
        get
        {
            return this._element;
        }
        set
        {
            this._element = value;
            // value must not be null, and its current Name pre-fills the input.
            this.nameEntry.value = value.Name;
        }
    }

    public void Show(GameItemElement element)
    {
        // For Type "Action" the keys become "UI_Rename_Title_Action" and
        // "UI_Rename_Prompt_Action".
        this.title.text = string.Format(GameItemRenameOverlay.titleFormat, element.Type);
        this.prompt.text = string.Format(GameItemRenameOverlay.promptFormat, element.Type);
        // The raw keys are captured before AutoTranslate so that the labels are translated from
        // those keys.
        this.titleAutoTranslate.CaptureInitialText();
        this.promptAutoTranslate.CaptureInitialText();
        this.titleAutoTranslate.AutoTranslate(null, null);
        this.promptAutoTranslate.AutoTranslate(null, null);
        this.Element = element;
        CUIManager.instance.ShowOverlay(this, -1f);
    }

    public void ClickedAccept()
    {
        // For an ActionsListElement this also renames the GovernmentAction.
        this._element.Name = this.nameEntry.value;
        // ParentList must be set. Reselecting raises ElementSelected again, so the owning screen
        // reloads the renamed item.
        this._element.ParentList.Select(this._element);
        CUIManager.instance.HideOverlay(this, -1f);
    }

    public void ClickedCancel()
    {
        CUIManager.instance.HideOverlay(this, -1f);
    }

    private static string titleFormat = "UI_Rename_Title_{0}";

    private static string promptFormat = "UI_Rename_Prompt_{0}";

    [HeaderAttribute("UI Elements")]
    [SerializeField]
    protected UILabel title;

    [SerializeField]
    protected UILabel prompt;

    [SerializeField]
    protected UIInput nameEntry;

    [SerializeField]
    protected UILabelAutotranslate titleAutoTranslate;

    [SerializeField]
    protected UILabelAutotranslate promptAutoTranslate;

    private GameItemElement _element;
}
