/*
 * Drives one tutorial popup widget: callers fill its title, message, button label and image,
 * optionally play a highlight tween, and register one ok-button callback. Back input and the
 * controller close glyph both end in the same ok-button delegates. Update swaps between the
 * on-screen button and the controller glyph each frame. The static Current is cleared in
 * Initialise and set to the clicked popup just before the registered callback runs.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BravoVel.Tutorial
{
	public class TutorialPopupOverlay : CGameOverlay
	{
		[SerializeField] private PopupType popupType; 
		[SerializeField] private UILabel popupTitle;
		[SerializeField] private UILabel popupMessage;
		[SerializeField] private TweenAlpha popupHighlight;
		[SerializeField] private UIButton okButton;
		[SerializeField] private UILabel okButtonTitle;
		[SerializeField] private UISprite majorPopupSprite;
		public ButtonType ButtonType { get; set; }
		public UIStretch frameStretch;
		public int standardFramePadding = -60;
		public int controllerFramePadding;
		public GameObject glyphsGameObject;
		public GameObject glyph1GameObject;
		public GameObject glyph2GameObject;
		public UISprite glyph1Tex;
		public UISprite glyph2Tex;
		
		public GameObject controllerClose;
		public UISprite controllerGlyph;
		
		/// <summary>
		/// Uses activeSelf, so it reports the button's own flag even when a parent is hidden.
		/// </summary>
		public bool hasButton => okButton.gameObject.activeSelf;

		public static TutorialPopupOverlay Current;

		public override void Initialise()
		{
			Current = null;

			// Only Cure popups keep their highlight visible; every other type starts hidden until
			// PlayHighlight, and OnEnable repeats this each time the popup is re-shown.
			if (popupType != PopupType.Cure)
			{
				popupHighlight.gameObject.SetActive(false);
			}


			base.Initialise();

			// Both inputs route to DoClickAction, which acts only on BACK.
			CActionManager.instance.AddListener("INPUT_GOBACK", DoClickAction, gameObject, 1);
			CActionManager.instance.AddListener("INPUT_EXIT", DoClickAction, gameObject, 10);
		}

		private void OnEnable()
		{
			if (popupType != PopupType.Cure)
			{
				popupHighlight.gameObject.SetActive(false);
			}
		}

		public void Update()
		{
			// Show close button if needed
			if (controllerClose == null || controllerGlyph == null)
				return;
			
			var controller = CSteamControllerManager.instance;
			List<string> glyphs;
			// Needs at least one glyph for the back action; the first is shown and the ok button
			// hidden, so only one close control is visible at a time.
			if (controller.controllerActive && controller.GetGlyphNames(ESteamControllerDigitalAction.main_back_deselect, out glyphs, true) > 0)
			{
				controllerGlyph.spriteName = glyphs[0];
				okButton.gameObject.SetActive(false);
				controllerClose.SetActive(true);
			}
			else
			{
				controllerClose.SetActive(false);
				okButton.gameObject.SetActive(true);
			}
		}

		public void SetButtonState(bool state)
		{
			if (okButton != null)
			{
				okButton.gameObject.SetActive(state);
			}
			else
			{
				Debug.LogWarning("Trying to set button state when not available for" + Current);
			}
		}

		public void SetTitle(string titleText)
		{
			if (popupTitle != null)
			{
				popupTitle.text = titleText;
			}
			else
			{
				Debug.LogWarning("Trying to set title when not available for" + Current);
			}
		}

		public void SetMessage(string messageText)
		{
			if (popupMessage != null)
			{
				popupMessage.text = messageText;
			}
			else
			{
				Debug.LogWarning("Trying to set text when not available for" + Current);
			}
		}

		public void PlayHighlight()
		{
			if (popupHighlight != null)
			{
				popupHighlight.gameObject.SetActive(true);
				popupHighlight.Reset(true);
				popupHighlight.PlayForward();
			}
			else
			{
				Debug.LogWarning("Trying to play highlight when not available for" + Current);
			}
		}
		
		// Update the default button title
		public void SetButtonTitle(string buttonText)
		{
			if (okButtonTitle != null)
			{
				okButtonTitle.text = buttonText;
			}
			else
			{
				Debug.LogWarning("Trying to set button title when not available for" + Current);
			}
		}

		private void DoClickAction(CActionManager.ActionType action)
		{
			if (action == CActionManager.ActionType.BACK)
			{
				// Clicks when either the ok button or the controller close object is active in the
				// hierarchy; if both are missing or hidden, back is ignored.
				if (!((okButton == null || !okButton.gameObject.activeInHierarchy) && (controllerClose == null || !controllerClose.activeInHierarchy)))
				{
					DoClick();
				}
			}
		}

		public void DoClick()
		{
			// Runs the onClick delegates directly, so back input triggers the same callback as a
			// tap; okButton must be assigned.
			foreach (var eventDelegate in okButton.onClick)
			{
				// Directly execute the event delegate
				eventDelegate.Execute();
			}
		}

		public void RegisterClickCallbacks(EventDelegate.Callback okButtonCallback)
		{
			EventDelegate.Callback okCallback = null;
			okCallback = delegate
			{
				// Set before the caller's callback so it can read which popup was clicked.
				Current = this;
				okButtonCallback();
				ButtonType = ButtonType.Invalid;

				if (popupType != PopupType.Cure)
				{
					popupHighlight.gameObject.SetActive(false);
				}
			};

			// EventDelegate.Set replaces any earlier delegates, so only the latest registered
			// callback runs.
			EventDelegate.Set(okButton.onClick, okCallback);
		}


		public void SetMajorPopupImage(string spriteName)
		{
			// Other popup types ignore the sprite name.
			if (popupType == PopupType.Major)
			{
				majorPopupSprite.spriteName = spriteName;
				majorPopupSprite.GetAtlasSprite();
			}
		}
	}
}
