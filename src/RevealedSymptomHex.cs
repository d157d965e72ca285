/*
 * Shows one revealed symptom as a hex on the disease control screen. Setup picks the background,
 * overlay, number and icon sprites from the symptom. SetSelected swaps the selected and unselected
 * frames. Clicks go to the control screen only while the hex is marked visible.
 */
using UnityEngine;

public class RevealedSymptomHex : MonoBehaviour
{
    public CDiseaseControlSubScreen controlScreen;

    public PetriDishSymptom symptom;

    public UISprite unselected;
    public UISprite selected;
    public UISprite background;
    public UISprite icon;
    public UISprite overlay;
    public UISprite number;

    public bool visible;

    public TooltipObject tooltip;

    public void Setup(PetriDishSymptom symptom)
    {
        // The _0 suffix is added to the overlay and icon sprite names but not to the number
        // sprite.
        string suffix = "_0";

        this.tooltip.LocalisationTag = symptom.name;

        this.symptom = symptom;

        // Only tile_vamp_white gets its own background; tile_red and every other type use
        // Hex_Evolved.
        switch (symptom.techHexType)
        {
            case PetriDishSymptom.EHexType.tile_red:
                background.spriteName = "Hex_Evolved";
                break;
            case PetriDishSymptom.EHexType.tile_vamp_white:
                background.spriteName = "Hex_Evolved_Vampire_White";
                break;
            default:
                background.spriteName = "Hex_Evolved";
                break;
        }

        // The local overlay hides the field of the same name, so the sprite is reached through
        // this.overlay; it and the number sprite are hidden when the symptom returns null for
        // them.
        string overlay = symptom.GetOverlay();
        NGUITools.SetActive(this.overlay.gameObject, (overlay != null));
        if (overlay != null)
        {
            this.overlay.spriteName = overlay + suffix;
        }

        string number = symptom.GetNumber();

        NGUITools.SetActive(this.number.gameObject, (number != null));
        if (number != null)
        {
            this.number.spriteName = number;
        }

        NGUITools.SetActive(icon.gameObject, true);
        icon.spriteName = symptom.GetGraphic() + suffix;
    }

    public void SetSelected(bool b)
    {
        // Either frame may be unassigned, and is then skipped.
        if (unselected) NGUITools.SetActive(unselected.gameObject, !b);
        if (selected) NGUITools.SetActive(selected.gameObject, b);
    }

    public void SetVisibility(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        visible = isVisible;
    }

    public void OnClick()
    {
        if (visible)
        {
            controlScreen.HexSelected(this.symptom, this);
        }
    }
}
