/*
 * Overlay screen that closes itself when the Back action is pressed, once Initialise has
 * registered the listener against its game object.
 */
using UnityEngine;

public class COverlayWithActions : CGameScreen {
    public override void Initialise() {
        base.Initialise();
        CActionManager.instance.AddListener("Back", Escape, gameObject);
    }

    private void Escape(CActionManager.ActionType type) {
        if (type == CActionManager.ActionType.PRESS) {
            CUIManager.instance.HideOverlay(this);
        }
    }
}
