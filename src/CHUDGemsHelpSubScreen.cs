/*
 * Shows a help list with one GemInformation entry for each gem the gem bar adds. Each time it
 * opens, it repositions the list, sets the localised title and refreshes every cost. Closing hides
 * the "popup" sub-screen and then calls onClose. Setup destroys all entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHUDGemsHelpSubScreen : IGameSubScreen {

	public UIButton close;
	public OnClose onClose;
	public UITable abilityParent;
	public GemInformation abilityTemplate;
  public UILabel abilityTitle;

	private List<GemInformation> abilities = new List<GemInformation>();

  public delegate void OnClose();

	public override void Initialise() {
    base.Initialise();
    EventDelegate.Set(close.onClick, OnMessageClose);
	}

  public override void SetActive(bool b) {
    base.SetActive(b);
    if (b) {
      abilityParent.Reposition();
      abilityTitle.text = CLocalisationManager.GetText("MP_Gems_Help_Title", CLocalisationManager.ETextType.EAllText);
      for (int i = 0; i < abilities.Count; i++) {
        abilities[i].UpdateCost();
      }
    }
  }

  public override void Setup() {
    base.Setup();
    Cleanup();
  }

	void OnMessageClose() {
		Debug.Log("CLOSE ME");
		gameScreen.HideSubScreen("popup");
		// The callback is optional; the gem bar sets it so that closing the help unpauses the
		// game.
		if (onClose != null) {
			onClose();
		}
	}

	public void AddGem(GemAbility g) {
		GameObject go = NGUITools.AddChild(abilityParent.gameObject, abilityTemplate.gameObject);
    GemInformation ability = go.GetComponent<GemInformation>();
    ability.SetGem(g);
    abilities.Add(ability);
    abilityParent.Reposition();
	}

	public void Cleanup() {
		while (abilities.Count > 0) {
			Destroy(abilities[0].gameObject);
			abilities.RemoveAt(0);
		}
	}
}
