/// <summary>
/// Name-entry overlay for creating an item. Show remembers the target list, pre-fills the name and
/// focuses the input. Submitting the input (wired in Initialise) or pressing create hides the
/// overlay and passes the typed text to that list's CreateNew. Cancel only hides it.
/// </summary>
public class GameItemCreateNewOverlay : CGameScreen
{
    [UnityEngine.HeaderAttribute("UI Elements")]
    [UnityEngine.SerializeField]
    protected UIInput nameEntry;

    protected GameItemList itemList;

    public override void Initialise()
    {
        base.Initialise();
        EventDelegate.Add(this.nameEntry.onSubmit, new EventDelegate.Callback(this.OnCreateButtonClicked));
    }

    public void Show(GameItemList list, string initialName)
    {
        this.nameEntry.value = initialName;
        this.itemList = list;
        CUIManager.instance.ShowOverlay(this, -1f);
        this.nameEntry.isSelected = true;
    }

    public virtual void OnCreateButtonClicked()
    {
        CUIManager.instance.HideOverlay(this, -1f);
        this.itemList.CreateNew(this.nameEntry.value);
    }

    public void OnCancelButtonClicked()
    {
        CUIManager.instance.HideOverlay(this, -1f);
    }
}
