/*
 * Shows the newest lines of a game's chat history in a fixed pool of reusable message items,
 * scrolled by an offset counted back from the newest entry. Awake wires the buttons, mute toggle
 * and input field and builds the pool. Init must then be given the game before anything redraws,
 * because Redraw, ScrollUp and the mute handler all read it. Open and Hide flip isOpen, drive the
 * animator triggers and switch the action manager off while typing, turning it back on a frame
 * after hiding. Every state change ends in Redraw, which rebuilds the visible items from
 * chatHistory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CChatOverlay : MonoBehaviour {

	public ChatMessageItem chatItemPfb;
	public UIPanel logParentPanel;
	public Transform logContainer;
	public Animator anim;
	[Header("Variables")]
	public int maxChatEntries = 5;

	[Header("UI")]
	public UIToggledComponents comp;
	public UIToggle mainChatTgl;
	public UIButton mainChatBtn;
	public UIToggle muteChatTgl;
	public UIButton scrollUpBtn;
	public UIButton scrollDownBtn;
	public UIButton scrollToEndBtn;
	public UILabel chatSayLbl;
	public UIInput chatIpt;


	/// <summary>
	/// Pool of maxChatEntries items, created once in Awake; Redraw reuses these instead of
	/// instantiating one per message.
	/// </summary>
	private List<ChatMessageItem> chatMessageItems = new List<ChatMessageItem>();
	private const float ENTRY_GAP = 3;
	private bool isShowChatItemBG;
	private float timestampInit;

	private IGame game;

	public bool isOpen { get; private set; }

	/// <summary>
	/// Number of newest messages skipped when drawing; 0 shows the latest, and ScrollUp caps it at
	/// chatHistory.Count minus maxChatEntries.
	/// </summary>
	public int scrollIndex { get; private set; }


	void Awake () {
		EventDelegate.Set(mainChatBtn.onClick, delegate() { Toggle(true); });

		EventDelegate.Set(muteChatTgl.onChange, delegate() { 
			game.SetChatMute(muteChatTgl.value);

			mainChatTgl.enabled = !game.isChatMuted;

			if (game.isChatMuted) {
				Hide();
			}
		});

		EventDelegate.Set(chatIpt.onSubmit, delegate() { SubmitEnter(); });
		EventDelegate.Set(chatIpt.onEscape, delegate() { Hide(); });

		EventDelegate.Set(scrollDownBtn.onClick, delegate() { ScrollDown(); });
		EventDelegate.Set(scrollUpBtn.onClick, delegate() { ScrollUp(); });
		EventDelegate.Set(scrollToEndBtn.onClick, delegate() { ScrollToEnd(); });

		// The pool size is fixed here, so maxChatEntries must not grow after Awake, since
		// ClearEntries and Redraw index the pool up to that count.
		for (int i = 0; i < maxChatEntries; i++) {
			ChatMessageItem item = Instantiate(chatItemPfb);
			item.transform.parent = logContainer;
			item.gameObject.SetActive(false);
			chatMessageItems.Add(item);
		}
	}

	void OnEnable () {
		// Within 0.5 s of Init this redraw is skipped, because Init already queues a
		// one-frame-delayed redraw.
		if (game != null && Time.time - timestampInit > 0.5f) {
			Redraw();
		}
	}

    void OnDestroy()
    {
        if (game != null)
        {
            game.onChatAdded -= HandleOnChatAdded;
		}
    }

	public void Init (IGame game, bool isShowChatItemBG = false, bool isInitOpen = false, int initScrollIndex = 0, string initText = "") {
        Debug.Log("ChatOverlay.Init");
		CActionManager.instance.enabled = true;

		this.isShowChatItemBG = isShowChatItemBG;

		timestampInit = Time.time;

        // Unhooking the previous game keeps a re-initialised overlay from handling the same chat
        // event twice.
        if (this.game != null)
        {
            this.game.onChatAdded -= HandleOnChatAdded;
        }

		this.game = game;
		scrollIndex = initScrollIndex;
		chatIpt.value = initText;
        game.onChatAdded += HandleOnChatAdded;

        Main.instance.StartCoroutine(DelayedRedrawCo());
	}

    IEnumerator DelayedRedrawCo()
    {
        yield return null;

        Redraw();
    }

	void HandleOnChatAdded (ChatEntry chatEntry) {
		OnAddChatMessage(chatEntry);
	}

	public void Clear () {
		Redraw();
	}

	void ScrollDown () {
		scrollIndex--;

		if (scrollIndex < 0) {
			scrollIndex = 0;
		}

		Redraw();
	}

	void ScrollUp () {
		// Example: with 12 messages and 5 entries the cap is 7, which puts the window on messages
		// 4 down to 0, the oldest five; with 5 or fewer messages the index stays where it was.
		if (game.chatHistory.Count > maxChatEntries) {
			scrollIndex++;
			
			if (scrollIndex > game.chatHistory.Count - maxChatEntries) {
				scrollIndex = game.chatHistory.Count - maxChatEntries;
			}
		}
		Redraw();
	}

	void ScrollToEnd () {
		scrollIndex = 0;

		Redraw();
	}

	/// <summary>
	/// Any new message snaps the view back to the newest entries.
	/// </summary>
	public void OnAddChatMessage (ChatEntry chatEntry) {
		scrollIndex = 0;
		
		Redraw();
	}

	void ClearEntries () {
		for (int t = 0; t < maxChatEntries; t++) {
			chatMessageItems[t].Clear();
			chatMessageItems[t].gameObject.SetActive(false);
		}
	}

	void Redraw () {
		ClearEntries();

		// Example: 12 messages, scrollIndex 0, 5 entries gives startIndex 11 and endIndex 7, so
		// pool items 0 to 4 show messages 11 down to 7, newest first; with 3 messages endIndex is
		// -2, clamped to 0.
		int startIndex = game.chatHistory.Count - scrollIndex - 1;
		int endIndex = startIndex - (maxChatEntries - 1);

		if (endIndex < 0) {
			endIndex = 0;
		}

		int index = 0;

		float currHeight = 0;

		for (int i = startIndex; i >= endIndex; i--) {
			if (i >= 0) {
				ChatMessageItem item = chatMessageItems[index];
				item.gameObject.SetActive(true);
				// Items are told whether the overlay is collapsed (!isOpen) and whether to show
				// their background.
				item.Populate(game.chatHistory[i], !isOpen, isShowChatItemBG);
				// Each item's y is the running height including its own label, so the newest sits
				// lowest and older ones stack above it with ENTRY_GAP between.
				currHeight += item.chatMessageLbl.height;
				Vector3 pos = item.transform.localPosition;
				pos.y = currHeight;
				item.transform.localPosition = pos;
				currHeight += ENTRY_GAP;
			}
			index++;
		}

		currHeight -= ENTRY_GAP;
		Vector3 t = logContainer.transform.localPosition;
		// The container is moved down to the bottom edge of the panel's clip area, half its height
		// below centre.
		t.y = -(logParentPanel.clipRange.w / 2);
		logContainer.transform.localPosition = t;
	}

	public void SubmitEnter () {
		// Whitespace-only input counts as empty and closes the overlay instead of sending.
		string txt = chatIpt.value.Trim();

		if (!string.IsNullOrEmpty(txt)) {
			SubmitChat(txt);
		} else {
			Hide();
		}
	}

	public void Toggle (bool isButtonToggle = false) {
		if (isOpen) {
			Hide(isButtonToggle);
		} else {
			// Opening while muted only plays the Chat_Muted animation and leaves isOpen false.
			if (game.isChatMuted) {
				anim.SetTrigger("Chat_Muted");
			} else {
				Open(isButtonToggle);
			}
		}
	}

	public void Open (bool isManualClick = false) {
		if (isOpen) {
			return;
		}
		// Opening is deferred one frame through a coroutine hosted on CActionManager; isOpen is
		// only set once it runs.
		CActionManager.instance.StartCoroutine(OpenDelayedCo(isManualClick));
	}

	IEnumerator OpenDelayedCo(bool isManualClick = false) {
		yield return null;

		isOpen = true;

		anim.ResetTrigger("Minimize");
		anim.SetTrigger("Expand");

		// When opened from code rather than the button, the main toggle is set to match.
		if (!isManualClick) {
			mainChatTgl.value = true;
		}

		// The action manager stays off while the chat is open; HideDelayedCo turns it back on one
		// frame after Hide.
		CActionManager.instance.enabled = false;

		Vector3 pos = chatIpt.label.transform.localPosition;
		// The input text starts 16 units right of the prompt label and shrinks by the prompt's
		// width, so its right edge stays at 16 + 576 = 592.
		pos.x = 16 + chatSayLbl.width;
		chatIpt.label.transform.localPosition = pos;
		chatIpt.label.width = 576 - chatSayLbl.width;

        Redraw();
	}

	public void Hide (bool isManualClick = false) {
		if (!isOpen) {
			return;
		}

		anim.ResetTrigger("Expand");
		anim.SetTrigger("Minimize");

		isOpen = false;

		if (!isManualClick) {
			mainChatTgl.value = false;
		}

		chatIpt.isSelected = false;

		Redraw();

		CActionManager.instance.StartCoroutine(HideDelayedCo());
	}

	IEnumerator HideDelayedCo () {
		yield return null;

		CActionManager.instance.enabled = true;
	}

	public void SubmitChat (string message) {
		// The local player comes from the game manager, falling back to the network manager. The
		// message is added locally and then sent. If the player or the game is missing, nothing is
		// sent, but the input is still cleared and the overlay hidden.
		IPlayerInfo localPlayerInfo = CGameManager.localPlayerInfo ?? CNetworkManager.network.LocalPlayerInfo;

		if (localPlayerInfo != null && game != null) {
			game.AddChatMessage(localPlayerInfo, message);
			game.SendChat(message);
		}

		if (chatIpt != null) {
			chatIpt.value = "";
		}

		Hide();
	}

	IEnumerator ResetDelayedCo () {
		yield return null;

		chatIpt.isSelected = true;
	}

	void Update () {
		// While open, the input is reselected every frame so typing keeps going to it.
		if (isOpen) {
			if (!chatIpt.isSelected) {
				chatIpt.isSelected = true;
			}
		}
	}

}
