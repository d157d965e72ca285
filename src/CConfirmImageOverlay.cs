/*
 * Confirmation overlay that shows either an atlas sprite or a runtime texture as its picture. The
 * anchor of the text is moved to whichever image is visible. On activation, button A is placed
 * beside or in place of button B.
 */
using UnityEngine;

public class CConfirmImageOverlay : CConfirmOverlay {
	public UISprite messageImage;
	public UITexture messageCustomImage;
	public UIAnchor textAnchor;

	public string SpriteName {
		get {
			return messageImage.spriteName;
		} set {
			// A non-null name shows the sprite at its native size and hides the custom texture;
			// null only hides the sprite and leaves the texture as it was.
			if (value != null) {
				messageImage.spriteName = value;
				messageImage.MakePixelPerfect();
				messageImage.enabled = true;
				messageCustomImage.enabled = false;
				messageCustomImage.gameObject.SetActive(false);
				textAnchor.container = messageImage.gameObject;
			} else {
				messageImage.enabled = false;
			}
		}
	}

	public Texture2D CustomImage {
		set {
			// Null hides the texture and resizes the sprite but does not re-enable the sprite.
			if (value == null) {
				messageImage.MakePixelPerfect();
				messageCustomImage.enabled = false;
				messageCustomImage.gameObject.SetActive(false);
			} else {
				messageImage.enabled = false;
				messageCustomImage.enabled = true;
				messageCustomImage.gameObject.SetActive(true);
				messageCustomImage.mainTexture = value;
				textAnchor.container = messageCustomImage.gameObject;
			}
		}
	}

	public override void SetActive (bool b) {
		base.SetActive(b);

		if (b) {
			float xOffset = 0;
			// With button B visible, A moves to x = -200; otherwise A sits centred at 0.
			if (buttonB.gameObject.activeInHierarchy) {
				xOffset = -200;
			}

			Vector3 pos = buttonA.transform.localPosition;
			pos.x = xOffset;
			buttonA.transform.localPosition = pos;
		}
	}
}
