using System.Collections.Generic;
using UnityEngine;
using Audio;


/// <summary>
/// Message popup that can chain to a next message and can hide itself when the player leaves its
/// listed screens.
/// </summary>
public class CPopupOverlay : CGameOverlay
{
    public UILabel title;
    public UILabel description;
    public UISprite image;

    // This texture is used instead of an image if it's not null
    // It's meant to be used for alerts that steamworks can send
    // from steam's entitlement page controlled by their servers
    // ex. steam seasonal gifts
    public UITexture customImage;

    public UIImageButton close;
    public GameObject controllerClose;
    public UISprite controllerGlyph;

    public delegate void OnClose();

    public OnClose onClose;

    public delegate void OnNext(CPopupOverlay popupOverlay);

    public OnNext onNext;

    List<IGameScreen> screenContext;

    /// <summary>
    /// True from showing until the popup is dismissed; screen changes adjust visibility only while
    /// it is true.
    /// </summary>
    bool isActive;

    public override void Initialise()
    {
        base.Initialise();

        if (close != null)
        {
            EventDelegate.Set(close.onClick, OnMessageAction);
        }

        // Listen for close button event
        CActionManager.instance.AddListener("INPUT_GOBACK", OnMessageAction, gameObject, -1);
        CActionManager.instance.AddListener("INPUT_EXIT", OnMessageAction, gameObject, 10);

        CUIManager.instance.onChangeScreen += OnScreenChange;
    }

    public void Update()
    {
        // Popups without a controller close button keep their normal close button.
        if (controllerClose == null || controllerGlyph == null)
        {
            return;
        }

        CSteamControllerManager controller = CSteamControllerManager.instance;
        List<string> earlyGlyphs;
        // A controller with a bound back action replaces the close button with that action's
        // glyph.
        if (controller.controllerActive &&
            controller.GetGlyphNames(ESteamControllerDigitalAction.main_back_deselect, out earlyGlyphs, true) > 0)
        {
            controllerGlyph.spriteName = earlyGlyphs[0];
            close.gameObject.SetActive(false);
            controllerClose.SetActive(true);
        }
        else
        {
            controllerClose.SetActive(false);
            close.gameObject.SetActive(true);
        }
    }

    public override void SetActive(bool isActive)
    {
        // Hiding through SetActive leaves isActive set, so OnScreenChange can show the popup again
        // when its screen returns.
        base.SetActive(isActive);

        if (isActive)
        {
            this.isActive = true;
        }
    }

    public void SetScreenContext(List<string> screenNames)
    {
        this.screenContext = new List<IGameScreen>();

        foreach (string item in screenNames)
        {
            IGameScreen screen = CUIManager.instance.GetScreen(item);

            // Unknown screen names are skipped, so an empty list hides the popup on any screen
            // change.
            if (screen != null)
            {
                this.screenContext.Add(screen);
            }
        }
    }

    public void SetScreenContext(List<IGameScreen> screenContext)
    {
        this.screenContext = screenContext;
    }

    /*
        Message includes a new customIcon param meant to be texture of type base64 png
        to handle messages Steamworks backend sends to the app with backend generated (and changeable) stuff
        if icon is not null, icon will be set in the gui and the iconName will be disregarded
    */
    public void SetMessage(string titleText, string messageText, string iconName, Texture2D customIcon = null)
    {

        // if the new element "CustomImage" is null or our param is null, we need to set the legacy image
        // this handles backwards compatibility with old popups that don't use the customIcon
        if ((customImage == null) || (customIcon == null))
        {
            if (customImage != null)
            {
                customImage.gameObject.SetActive(false);
            }
            // Handle the message icon and call a function for legacy support
            SetMessageLegacy(titleText, messageText, iconName);
            return;
        }

        // Title and description will always be updated
        title.text = titleText.ToUpper();
        description.text = messageText;

        if (customIcon != null)
        {
            // If we have our custom texture, hide the old sprite and use the new ui texture image
            image.gameObject.SetActive(false);
            customImage.gameObject.SetActive(true);
            customImage.mainTexture = customIcon;
            return;
        }

        // This still exists for steam entitlements which
        // must use our content store to send id names for sprites
        customImage.gameObject.SetActive(false);

        if (string.IsNullOrEmpty(iconName))
        {
            image.gameObject.SetActive(false);
            return;
        }

        image.gameObject.SetActive(true);
        image.spriteName = iconName;

    }

    // legacy support
    public void SetMessageLegacy(string titleText, string messageText, string iconName)
    {
        // Texts
        title.text = titleText.ToUpper();
        description.text = messageText;

        // Icon
        if (string.IsNullOrEmpty(iconName))
        {
            image.gameObject.SetActive(false);
            return;
        }

        image.gameObject.SetActive(true);
        image.spriteName = iconName;
    }

    public void OnMessageAction(CActionManager.ActionType type)
    {
        if (type == CActionManager.ActionType.Pressed)
        {
            OnMessageAction();
        }
    }

    public void OnMessageAction()
    {
        SetActive(false);

        // onNext wins over onClose; onClose stays set so it fires at the end of the chain.
        if (onNext != null)
        {
            // The popup is still active when we get asked to display another message
            isActive = false;
            // The callback can set up the next message before onNext is cleared, so assign a new
            // onNext only after this returns.
            onNext(this);
            onNext = null;
        }
        else if (onClose != null)
        {
            screenContext = null;
            isActive = false;

            onClose();
            onClose = null;
        }
        else
        {
            screenContext = null;
            isActive = false;
        }
    }

    public void Close()
    {
        SetActive(false);
        screenContext = null;
        isActive = false;

        onNext = null;
        onClose = null;
    }

    public void OnScreenChange(IGameScreen screen)
    {
        // Does nothing without a context, on a null screen, or once the popup has been dismissed.
        if (screenContext == null || screen == null || !isActive)
        {
            return;
        }

        SetActive(screenContext.Exists(x => x == screen));
    }
}
