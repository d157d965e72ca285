/*
 * Multiplayer popup that turns its panel on or off together with the base popup activation.
 */
using UnityEngine;

public class CHUDMPPopupSubScreen : CHUDPopupSubScreen {

  public float fadeOffDelay = 5.0f;
  public float fadeOffDuration = 1.5f;

  public override void Initialise() {
    base.Initialise();
  }

  void OnEnable() {
  }

  void OnFadeOff() {
  }

  public override void SetActive(bool b) {
    panel.enabled = b;
    base.SetActive(b);
  }
}
