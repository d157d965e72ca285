using UnityEngine;

public class BlockerModal : CGameScreen {
    static BlockerModal m_instance;
	
	public static BlockerModal Instance
    {
        get {return m_instance;}
    }
	public Collider blockCollider;
	public override void Initialise() {
        base.Initialise();
        m_instance = this;
    }
	public void Show()
	{
		// The overlay name must match the name this screen is registered under in the UI manager.
		CUIManager.instance.ShowOverlay("Blocker_Modal",-1f);
	}
	
	public void Hide()
	{
		CUIManager.instance.HideOverlay("Blocker_Modal",-1f);
	}
	
}
