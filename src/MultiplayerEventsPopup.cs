/*
 * Keeps a buffer of multiplayer popup messages and slides them one at a time into a fixed pool of
 * event entries. Slot 0 always holds the newest entry. SendPopupMessage queues messages, and
 * Update moves the next queued message into the list only after the previous slide animation has
 * finished. Clicking an entry, or scrolling with the input actions, opens a default or warning
 * popup for it and marks it read; opening the same entry again closes the popup. Initialise must
 * run before the other members, because it creates the buffer and the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MPPopupMessage
{
	public string title;

	public string date;

	public string body;

	public string icon;

	public PopupMessage.PopupType popupType;

	public MPPopupMessage(PopupMessage message)
	{
		// The title and body are resolved once, here, from the message's disease and country
		// parameters.
		title = CLocalisationManager.GetParameterisedText(message.title, message.diseases, message.countries);
		body = CLocalisationManager.GetParameterisedText(message.message, message.diseases, message.countries);
		date = message.date;
		icon = message.icon;
		popupType = message.popupType;
	}

	public MPPopupMessage(string icon, string title, string date, string body, PopupMessage.PopupType popupType)
	{
		this.icon = icon;
		this.title = title;
		this.date = date;
		this.body = body;
		this.popupType = popupType;
	}
}
public class MultiplayerEventsPopup : IGameSubScreen
{
	[Header("child UI table")]
	public UIGrid grid;

	public UILabel eventTitle;

	[Header("child UI popup")]
	public GameObject popup;

	public UILabel popupTitle;

	public UILabel popupDate;

	public UILabel popupHelp;

	public UIButton popupClose;

	[Header("child UI popup warning")]
	public GameObject popupWarning;

	public UILabel popupWarningTitle;

	public UILabel popupWarningDate;

	public UILabel popupWarningHelp;

	public UIButton popupWarningClose;

	[Header("Tweakables")]
	public float flashLatestItemForSecs;

	public static MultiplayerEventsPopup instance;

	private Vector3 tableStartPos;

	/// <summary>
	/// Messages waiting to enter the list, shown in first-in, first-out order.
	/// </summary>
	private Queue<MPPopupMessage> messageBuffer;

	/// <summary>
	/// Entries taken from the grid's children in order; filled entries always form a run starting
	/// at index 0.
	/// </summary>
	private List<MPEventObject> eventObjectPool;

	private MPEventObject selectedEvent;

	private Vector3 translation;

	private float durationSecs;

	/// <summary>
	/// Slide progress, which runs from 1 down to 0; at 0 or below, the next queued message may be
	/// shown.
	/// </summary>
	private float timer;

	private bool showingText = true;

	private void Awake()
	{
		instance = this;
	}

	public override void Initialise()
	{
		messageBuffer = new Queue<MPPopupMessage>();
		InitEventItems();
		// ClosePopup runs before the handlers are added, so the popups start hidden.
		ClosePopup();
		InitHandlers();
		CActionManager.instance.AddListener("SC_INPUT_EVENTS_UP", ScrollEventsUp, base.gameObject);
		CActionManager.instance.AddListener("SC_INPUT_EVENTS_DOWN", ScrollEventsDown, base.gameObject);
	}

	public override void Setup()
	{
		for (int i = 0; i < eventObjectPool.Count; i++)
		{
			eventObjectPool[i].root.SetActive(false);
		}
		grid.repositionNow = true;
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			// While a popup is open, no item is added and entry titles stay hidden.
			if (!popup.activeSelf && !popupWarning.activeSelf)
			{
				TryEnqueueItem();
				SetMessageText(true);
				StartCoroutine(CoFlashHighlights());
			}
		}
		else
		{
			StopCoroutine(CoFlashHighlights());
		}
	}

	public void OnGameStarted()
	{
		ClosePopup();
	}

	/// <summary>
	/// Queues the message for display; warning messages also play a sound right away.
	/// </summary>
	public void SendPopupMessage(PopupMessage message)
	{
		messageBuffer.Enqueue(new MPPopupMessage(message));
		if (message.popupType == PopupMessage.PopupType.Warning)
		{
			CSoundManager.instance.PlaySFX("newsping", loop: false, 1f);
		}
	}

	public void SendPopupMessage(string icon, string title, string date, string body, PopupMessage.PopupType popupType = PopupMessage.PopupType.Default)
	{
		messageBuffer.Enqueue(new MPPopupMessage(icon, title, date, body, popupType));
		if (popupType == PopupMessage.PopupType.Warning)
		{
			CSoundManager.instance.PlaySFX("newsping", loop: false, 1f);
		}
	}

	private IEnumerator CoFlashHighlights()
	{
		while (true)
		{
			for (int i = 0; i < eventObjectPool.Count; i++)
			{
				// Stops at the first empty entry, because filled entries are contiguous from slot
				// 0.
				if (eventObjectPool[i].data == null)
				{
					break;
				}
				if (eventObjectPool[i].data.popupType == PopupMessage.PopupType.Warning)
				{
					eventObjectPool[i].FlashHighlight();
				}
			}
			// Re-triggers the warning flash about every 4.1 seconds for as long as the coroutine
			// runs.
			yield return new WaitForSeconds(4.1f);
		}
	}

	private void Update()
	{
		if (timer > 0f)
		{
			// The grid slides from tableStartPos + translation back to tableStartPos. For example,
			// with a cell width of 100 and a duration of 1 second, it sits 50 above the start
			// after 0.5 seconds.
			timer -= Time.deltaTime / durationSecs;
			if (timer <= 0f)
			{
				grid.transform.localPosition = tableStartPos;
				return;
			}
			grid.transform.localPosition = tableStartPos + translation * timer;
		}
		else
		{
			// A new item is taken only when no slide is in progress, so queued messages appear at
			// most one per slide.
			TryEnqueueItem();
		}
	}

	private void TryEnqueueItem()
	{
		if (messageBuffer != null && messageBuffer.Count > 0)
		{
			// Each entry takes the data and read flag of the entry before it, so the last entry's
			// message is dropped.
			for (int slot = eventObjectPool.Count - 1; slot > 0; slot--)
			{
				MPEventObject older = eventObjectPool[slot - 1];
				eventObjectPool[slot].SetMessage(older.data, older.read, showingText);
			}
			MPPopupMessage message = messageBuffer.Dequeue();
			eventObjectPool[0].SetMessage(message, hasRead: false, showingText);
			float cellWidth = grid.cellWidth;
			translation = Vector3.up * cellWidth;
			durationSecs = 1f;
			timer = durationSecs;
			// The grid jumps up by one cell, and Update slides it back down so the new entry
			// appears to move in.
			grid.transform.localPosition = tableStartPos + translation;
		}
	}

	private void InitEventItems()
	{
		// Inactive children stay in the layout, so empty entries keep their positions.
		grid.hideInactive = false;
		tableStartPos = grid.transform.localPosition;
		eventObjectPool = new List<MPEventObject>(grid.transform.childCount);
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			MPEventObject eventObject = grid.transform.GetChild(i).GetComponent<MPEventObject>();
			if (eventObject != null)
			{
				eventObjectPool.Add(eventObject);
				eventObject.SetMessage(null);
			}
		}
		grid.repositionNow = true;
	}

	public void ClosePopup()
	{
		SetMessageText(true);
		popup.SetActive(value: false);
		popupWarning.SetActive(value: false);
		selectedEvent = null;
	}

	private void InitHandlers()
	{
		EventDelegate.Add(popupClose.onClick, ClosePopup);
		EventDelegate.Add(popupWarningClose.onClick, ClosePopup);
		for (int i = 0; i < eventObjectPool.Count; i++)
		{
			// A new local for each loop pass gives each click handler its own entry.
			MPEventObject ei = eventObjectPool[i];
			EventDelegate.Add(ei.button.onClick, delegate
			{
				UpdatePopupContent(ei);
			});
		}
	}

	private void ScrollEventsUp(CActionManager.ActionType actionType)
	{
		// Does nothing unless actionType is 0, or while the multiplayer result overlay is open.
		if (actionType != 0 || (CUIManager.instance.GetOpenOverlay(out CGameOverlay overlay) && overlay.GetType() == typeof(MultiplayerResultOverlay)))
		{
			return;
		}
		// Slots 0 to 4 are indexed directly, so the pool must hold at least five entries. With
		// nothing selected, this opens the filled entry with the highest index, which is the
		// oldest.
		if (selectedEvent == null)
		{
			for (int slot = 4; slot >= 0; slot--)
			{
				MPEventObject item = eventObjectPool[slot];
				if (item.data != null)
				{
					UpdatePopupContent(item);
					break;
				}
			}
			return;
		}
		for (int i = 4; i >= 0; i--)
		{
			if (eventObjectPool[i] == selectedEvent)
			{
				// Moves toward slot 0, the newer entries; stepping above slot 0 closes the popup.
				int previous = i - 1;
				if (previous >= 0)
				{
					UpdatePopupContent(eventObjectPool[previous]);
				}
				else
				{
					ClosePopup();
				}
				break;
			}
		}
	}

	private void ScrollEventsDown(CActionManager.ActionType actionType)
	{
		if (actionType != 0 || (CUIManager.instance.GetOpenOverlay(out CGameOverlay overlay) && overlay.GetType() == typeof(MultiplayerResultOverlay)))
		{
			return;
		}
		MPEventObject item;
		// With nothing selected, this opens the newest entry in slot 0, if it is filled.
		if (selectedEvent == null)
		{
			item = eventObjectPool[0];
			if (item.data != null)
			{
				UpdatePopupContent(item);
			}
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			if (!(eventObjectPool[i] == selectedEvent))
			{
				continue;
			}
			int next = i + 1;
			item = (next < 5) ? eventObjectPool[next] : null;
			// Moves toward older entries, and closes the popup past slot 4 or at an empty entry.
			if (next < 5 && item.data != null)
			{
				UpdatePopupContent(item);
			}
			else
			{
				ClosePopup();
			}
			break;
		}
	}

	private void UpdatePopupContent(MPEventObject item)
	{
		// Opening the entry that is already selected acts as a toggle and closes the popup.
		if (item == selectedEvent)
		{
			ClosePopup();
			return;
		}
		selectedEvent = item;
		selectedEvent.read = true;
		MPPopupMessage data = item.data;
		// Types other than Default and Warning still select the entry and mark it read, but leave
		// the popups unchanged.
		switch (data.popupType)
		{
		case PopupMessage.PopupType.Default:
			popupTitle.text = data.title;
			popupDate.text = data.date;
			popupHelp.text = data.body;
			SetMessageText(showing: false);
			popup.SetActive(value: true);
			popupWarning.SetActive(value: false);
			break;
		case PopupMessage.PopupType.Warning:
			popupWarningTitle.text = data.title;
			popupWarningDate.text = data.date;
			popupWarningHelp.text = data.body;
			SetMessageText(showing: false);
			popup.SetActive(value: false);
			popupWarning.SetActive(value: true);
			break;
		}
	}

	public void SetMessageText(bool showing)
	{
		// The flag is stored even before the pool exists, so entries filled later by
		// TryEnqueueItem use it.
		showingText = showing;
		if (eventObjectPool == null)
		{
			return;
		}
		for (int i = 0; i < eventObjectPool.Count; i++)
		{
			eventObjectPool[i].SetDisplayText(showing);
		}
	}

	public void ClearEvents()
	{
		if (eventObjectPool != null)
		{
			for (int i = 0; i < eventObjectPool.Count; i++)
			{
				eventObjectPool[i].SetMessage(null);
			}
			// The buffer is cleared only once the pool exists, because Initialise creates both.
			messageBuffer.Clear();
		}
	}
}
