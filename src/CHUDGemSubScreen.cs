/*
 * Lists the gems of a versus multiplayer game as buttons and lets the player pick one and place
 * it. Opening the screen builds one button per gem from the game's gemAbilities and registers each
 * gem with the help sub-screen; a coroutine then repositions the table one frame later and plays a
 * show animation. Clicking a gem puts the HUD into PlaceGem mode and records it as current.
 * UseAbility later creates that gem at a position in the selected country, and AbilityExit clears
 * the highlights and the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CHUDGemSubScreen : IGameSubScreen {
	public UILabel title;
	public GemButton abilityTemplate;
	public UITable gemParent;
	public UIButton gemHelp;
	public Animator gemAnimator;
  public CHUDGemsHelpSubScreen gemHelpSubScreen;

	/// <summary>
	/// Set after the first "Show" trigger, so later openings use "ForceShow" until Cleanup resets
	/// it.
	/// </summary>
	private bool mbHasAnimated;

  private List<GemButton> gemButtons = new List<GemButton>();
  /// <summary>
  /// Keyed by gem type, so each type gets one button even though PopulateGemList runs on every
  /// activation.
  /// </summary>
  private Dictionary<string, GemButton> gemMap = new Dictionary<string, GemButton>();

  private GemButton currentGem;

  public override void Initialise() {
    base.Initialise();
    EventDelegate.Set(gemHelp.onClick, ShowHelp);
  }


  public override void Setup() {
    base.Setup();
    Cleanup();
  }

  public override void SetActive(bool b) {
    // Shows the gem bar only in a versus game, whose gems (MultiplayerGame) it lists and places.
    bool isMP = CGameManager.IsVersusMPGame;
    base.SetActive(b && isMP);
    if (b && isMP) {
      PopulateGemList();
      StartCoroutine(CheckAbilities());
    }
  }

  IEnumerator CheckAbilities() {
    // Waits one frame so the table repositions after the newly added children exist.
    yield return null;
    if (gemButtons.Count > 0) {
      gemParent.Reposition();
      if (!mbHasAnimated) {
        mbHasAnimated = true;
        gemAnimator.SetTrigger("Show");
      } else {
				gemAnimator.SetTrigger("ForceShow");
			}
    }
  }

  void PopulateGemList() {
    // get the available gems
    foreach (KeyValuePair<string, GemAbility> kvp in (CGameManager.game as MultiplayerGame).gemAbilities) {
      AddGem(kvp.Key, kvp.Value);
    }
  }

  public void AddGem(string type, GemAbility g) {
    // Duplicate types are ignored, so repeated PopulateGemList calls add no extra buttons or help
    // entries.
    if (gemMap.ContainsKey(type)) {
      return;
    }

    GameObject go = NGUITools.AddChild(gemParent.gameObject, abilityTemplate.gameObject);
    GemButton ability = go.GetComponent<GemButton>();
    
    gemButtons.Add(ability);
    gemMap.Add(type, ability);

    gemHelpSubScreen.AddGem(g);

    // Buttons are numbered from 1 in the order they are added; the third gem is named "3.Gem".
    string postfix = gemButtons.Count.ToString();
    ability.name = postfix + ".Gem";

    ability.SetAbility(type, g, 0f, "");
    EventDelegate.Set(ability.button.onClick, ClickAbility);

    if (gameObject.activeSelf) {
      StartCoroutine(CheckAbilities());
    }
  }

  void ClickAbility() {
    if (UIButton.current != null) {
      GemButton g = UIButton.current.GetComponent<GemButton>();
      StartAbility(g);
    }
  }

  public void StartAbility(GemButton button) {
    CHUDScreen hud = (CHUDScreen)gameScreen;
    // Clicking the gem type that is already selected returns the HUD to default instead of
    // selecting it again.
    if (currentGem != null && currentGem.gemType == button.gemType) {
      hud.Default();
      return;
    }
    hud.HudInterfaceMode = EHudMode.PlaceGem;
    currentGem = button;
    button.highlight.SetActive(true);
  }

  public void UseAbility(Vector3 position) {
    // Needs a gem selected through StartAbility; AbilityExit sets currentGem back to null.
    string type = currentGem.gemType;
    Disease localPlayer = CInterfaceManager.instance.localPlayerDisease;
    Country currentCountry = CInterfaceManager.instance.SelectedCountryView.GetCountry();
    
    MultiplayerGame game = (MultiplayerGame)CGameManager.game;
    game.CreateGem(game.gemAbilities[type], localPlayer, currentCountry, position);

    CHUDScreen hud = (CHUDScreen)gameScreen;
    hud.Default();
  }

  public void AbilityExit() {
    for (int i = 0; i < gemButtons.Count; i++) {
      gemButtons[i].highlight.SetActive(false);
    }
    currentGem = null;
  }

  public void ShowHelp() {
    CHUDScreen hud = (CHUDScreen)gameScreen;
    hud.ClosePopup();
		// Pauses the game while the help is open; CloseHelp, set as the help's close callback,
		// clears both flags.
		CGameManager.pausePopup = true;
    CGameManager.SetPaused(true, false);
		gemHelpSubScreen.onClose = CloseHelp;
    gameScreen.SetActiveSubScreen(gemHelpSubScreen);
  }

  public void CloseHelp() {
		CGameManager.pausePopup = false;
		CGameManager.SetPaused(false, false);
	}

  public void Cleanup() {
    while (gemButtons.Count > 0) {
      Destroy(gemButtons[0].gameObject);
      gemButtons.RemoveAt(0);
    }
    gemMap.Clear();
		mbHasAnimated = false;
  }

  /// <summary>
  /// Returns the cost of the selected gem, so it needs a current gem just as UseAbility does.
  /// </summary>
  public int GetGemCost() {
    return currentGem.Cost;
  }

}
