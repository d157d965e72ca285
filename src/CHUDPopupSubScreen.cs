/*
 * Generic HUD popup with a title, a description, and either a sprite or a custom texture as its
 * icon. It closes through the close button, the INPUT_EXIT action or Back, and each of these ends
 * in OnMessageClose, which deactivates the screen and then calls onClose if it is set. Each frame,
 * while a Steam controller is active and reports a glyph for the back action, the close button is
 * replaced by that glyph.
 */
using UnityEngine;
using System.Collections.Generic;

public class CHUDPopupSubScreen : IGameSubScreen {

  public UILabel title;
  public UILabel description;
  public UISprite image;
  public UITexture customImage;

  public UIImageButton close;
  public GameObject controllerClose;
  public UISprite controllerGlyph;
  public OnClose onClose;
  public delegate void OnClose();

  public override void Initialise() {
    base.Initialise();
    if (close != null)
      EventDelegate.Set(close.onClick, OnMessageClose);
    CActionManager.instance.AddListener("INPUT_EXIT", OnMessageClose, gameObject, 10);
  }

  public void Update() {
    if (controllerClose == null || controllerGlyph == null)
      return;
    CSteamControllerManager controllerManager = CSteamControllerManager.instance;
    List<string> glyph;
    // GetGlyphNames must report more than zero glyphs; only the first one is shown.
    if (controllerManager.controllerActive && CSteamControllerManager.instance.GetGlyphNames(ESteamControllerDigitalAction.main_back_deselect, out glyph, true) > 0) {
      controllerGlyph.spriteName = glyph[0];
      close.gameObject.SetActive(false);
      controllerClose.SetActive(true);
    } else {
      controllerClose.SetActive(false);
      close.gameObject.SetActive(true);
    }
  }


  public void SetMessage(string titleText, string messageText, string iconName, Texture2D customIcon = null) {
		// The custom-texture path needs both a texture slot and a texture; otherwise the slot is
		// hidden and the legacy sprite path runs.
		if(customImage == null || customIcon == null) {
			if(customImage != null) {
				customImage.gameObject.SetActive(false);
			}
			SetMessageLegacy(titleText, messageText, iconName);
			return;
		}
		
    title.text = titleText.ToUpper();
    description.text = messageText;

    if (customIcon != null) {
      image.gameObject.SetActive(false);
      customImage.gameObject.SetActive(true);
      customImage.mainTexture = customIcon;
    } else {
      customImage.gameObject.SetActive(false);
      if (string.IsNullOrEmpty(iconName)) {
        image.gameObject.SetActive(false);
      } else {
        image.gameObject.SetActive(true);
        image.spriteName = iconName;
      }
    }
  }
  
  public void SetMessageLegacy(string titleText, string messageText, string iconName) {
    title.text = titleText.ToUpper();
    description.text = messageText;

    // A null or empty icon name hides the sprite, but the title and text are still set.
    if (string.IsNullOrEmpty(iconName)) {
      image.gameObject.SetActive(false);
      return;
    }

    image.gameObject.SetActive(true);
    image.spriteName = iconName;
  }

  protected override void Back() {
    OnMessageClose();
  }

	public void OnMessageClose(CActionManager.ActionType type) {
		// Only the UI exit action closes the popup; other action types are ignored.
		if (type == CActionManager.ActionType.Action_UIExit) {
			OnMessageClose();
		}
	}

  public void OnMessageClose() {
		SetActive(false);
		if(onClose != null) {
			onClose();
		}
  }
}
