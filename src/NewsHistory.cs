/*
 * Keeps a scrolling history of news items grouped under date headers, and toggles the panel open
 * and closed. AddNewsHistory starts a new date object whenever the date string changes, adds the
 * news item under it, and trims whole oldest dates once more than MAX_NEWS items are stored.
 * ToggleNews flips visibility, pauses single-player games while the panel is open, steps certain
 * tutorial modules, plays the expand or collapse animation, and repositions the tables one frame
 * later. Awake records the panel's clip range and offset so Init can restore them. Init must run
 * before any toggle because it fetches the Animator.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using BravoVel;

public class NewsHistory 
    : MonoBehaviour
{
	public GameObject newsTemplate;
	public GameObject dateTemplate;

	public UIScrollBar newsSlider;

	public UITable newsItemParent;

    public GameObject iconContract;
    public GameObject iconExpand;

    private Animator mpAnimator;

	private bool mbIsDisplayingNews = false;

	private List<GameObject> newsObjects = new List<GameObject>();
	private List<NewsDateObject> dateObjects = new List<NewsDateObject>();

	private int mnDates;
	private int mnNews;
	private int mnTotalNews;
	private int mnGameSpeed;
	private string mDate = "";

	public NewsDateObject currentDate;

    private UIPanel newsPanel;
    private Vector4 panelClipRange;
    private Vector3 panelOffset;

    public bool isActive
    {
        get { return mbIsDisplayingNews; }
    }

    private const int MAX_NEWS = 200;

    void Awake()
    {
        newsPanel = GetComponentInChildren<UIPanel>();
        if(newsPanel != null)
        {
            panelClipRange = newsPanel.clipRange;
            panelOffset = newsPanel.transform.localPosition;
        }
    }

	public void Init()
    {
        mpAnimator = GetComponent<Animator>();

		mbIsDisplayingNews = false;

        ResetClipping();
		
		Hide();
    }

    void ResetClipping()
    {
        if(newsPanel != null)
        {
            newsPanel.clipRange = panelClipRange;
            newsPanel.transform.localPosition = panelOffset;
        }
    }

    public void ToggleNews(CActionManager.ActionType type)
    {
        Debug.Log("TOGGLE NEWS: " + type.ToString());
        if(type == CActionManager.ActionType.ATInsight)
        {
            CGameOverlay overlay;
            // Only the insight action toggles the news, and not while the multiplayer result
            // overlay is open.
            if(!CUIManager.instance.GetOpenOverlay(out overlay) || overlay.GetType() != typeof(MultiplayerResultOverlay)) ToggleNews();
        }
    }

    public void ToggleNews()
    {
        // Don't allow the tutorial to toggle the news
        if ((CGameManager.IsTutorialGame && TutorialSystem.IsModuleActive("") && !TutorialSystem.IsModuleActive("25A") && !TutorialSystem.IsModuleActive("26B")) || TutorialSystem.IsModuleSectionActive("Controlling Time/Pausing")) {
            return;
        }

        mbIsDisplayingNews = !mbIsDisplayingNews;

        if (!CGameManager.IsMultiplayerGame) {
		    // In multiplayer, the game keeps running while the news is open.
		    CGameManager.SetPaused(mbIsDisplayingNews, false);
        }

		if (mbIsDisplayingNews)
        {
            if(CGameManager.IsTutorialGame && TutorialSystem.IsModuleSectionComplete("Getting DNA")) {
                if(TutorialSystem.IsModuleActive("25A")) {
                    PIETutorialSystem pie = (PIETutorialSystem)PIETutorialSystem.Instance;
                    pie.StartCoroutine(pie.UpdateTutorial());
                } else {
                    TutorialSystem.MarkModuleComplete("25A");
                    TutorialSystem.CheckModule(()=> {
                        return true;
                    }, "26A", true);
                }
            }

            gameObject.SetActive(true);
            iconContract.SetActive(true);
            iconExpand.SetActive(false);

            // If the collapse clip is still playing, the expand clip is sampled at the difference
            // between the out and in clip times before it is played.
            if(mpAnimator.GetComponent<Animation>().isPlaying)
            {
                float offset = mpAnimator.GetComponent<Animation>()["News_Expanded_Out"].time - mpAnimator.GetComponent<Animation>()["News_Expanded_In"].time;
                mpAnimator.GetComponent<Animation>()["News_Expanded_In"].clip.SampleAnimation(this.gameObject, offset);
                mpAnimator.Play("News_Expanded_In");
            }

            StartCoroutine(RepositionItems());
		}
		else
        {
            if(CGameManager.IsTutorialGame && TutorialSystem.IsModuleActive("26B")) {
                PIETutorialSystem pie = (PIETutorialSystem)PIETutorialSystem.Instance;
                pie.StartCoroutine(pie.UpdateTutorial());
            }

            Debug.Log("EXPAND OUT");
            mpAnimator.Play("News_Expanded_Out");
            iconContract.SetActive(false);
            iconExpand.SetActive(true);
        }
	}

	IEnumerator RepositionItems()
	{
		// Waits one frame after activation, then repositions every date table and the outer table
		// and scrolls back to the top.
		yield return null;

		for (int i = 0; i < dateObjects.Count; i++)
			dateObjects [i].newsParent.Reposition();

		newsItemParent.Reposition();
		
		newsSlider.value = 0f;
		lastSliderVal = 0f;
	}

    public void SetInactivate()
    {
        // Invoke with zero delay defers Hide rather than calling it inline.
        Invoke("Hide", 0);
    }

    void Hide()
    {        
        mpAnimator.StopPlayback();
	    gameObject.SetActive(false);
	    mbIsDisplayingNews = false;
    }

    float lastSliderVal;
    public void AddNewsHistory(IGame.NewsItem news, string date)
    {
		lastSliderVal = newsSlider.value;

		// The first item, or any date string that differs from the last, opens a new date header.
		// Unity treats a destroyed header as null, so this also holds after CleanUp.
		if (currentDate == null || date != mDate)
		{
			mDate = date;

			mnDates++;

			if (currentDate != null)
				currentDate.newsParent.ForceReposition();

			currentDate = NGUITools.AddChild(newsItemParent.gameObject, dateTemplate).GetComponent<NewsDateObject>();
			currentDate.SetData(date);
			currentDate.transform.localScale = Vector3.one;
			// Names are zero-padded counts such as 000003_Date, which sort in creation order.
			currentDate.name = mnDates.ToString("D6") + "_Date";

			dateObjects.Add(currentDate);

			mnNews = 0;
		}

		GameObject newsItem = NGUITools.AddChild(currentDate.newsParent.gameObject, newsTemplate);
		newsItem.GetComponent<NewsHistoryObject>().News = news;
		newsItem.transform.localScale = Vector3.one;
		// Items count down from 1000 (001000_News, then 000999_News), so within a date the newer
		// items sort first by name.
		newsItem.name = (1000 - mnNews).ToString("D6") + "_News";
		mnNews++;

		newsObjects.Add(newsItem);

		mnTotalNews++;
		
		// Trimming removes whole dates. When a new item pushes the count past 200, the oldest date
		// and all its items are removed, which can leave the count well below the limit.
		while (mnTotalNews > MAX_NEWS)
		{
			mnTotalNews -= dateObjects[0].newsParent.transform.childCount;
			Destroy(dateObjects [0].gameObject);
			dateObjects.RemoveAt(0);
		}
    }

	public void Reposition()
	{
		// Assumes at least one date exists, because currentDate is used directly.
		currentDate.newsParent.ForceReposition();
		newsItemParent.Reposition();

		// move scrollbar to top if the news is hidden or the game is not running
		if (!mbIsDisplayingNews || CGameManager.game.ActualSpeed <= 0)
			newsSlider.value = 0;
	}
	
	public void CleanUp()
	{
		// The counters reset, so the next header is named 000001_Date again.
		for (int i = 0; i < dateObjects.Count; i++)
			Destroy(dateObjects[i].gameObject);

		dateObjects.Clear();
		newsObjects.Clear();

		mnTotalNews = 0;
		mnDates = 0;
		mnNews = 0;
	}

}
