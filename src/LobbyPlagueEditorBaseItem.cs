/*
 * Tracks whether an editor item is selected and mirrors that onto its toggle; the flag can only be
 * changed through UpdateSelectedState.
 */
using UnityEngine;

public class LobbyPlagueEditorBaseItem : MonoBehaviour
{
    public UIButton coreBtn;
    public UIToggle coreTgl;
    public Animator anim;
    public UILabel nameLbl;

    public bool isSelected { get; private set; }

    public void UpdateSelectedState(bool isSelected)
    {
        this.isSelected = isSelected;

        coreTgl.value = isSelected;
    }
}
