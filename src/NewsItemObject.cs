/*
 * Scrolling news ticker item on a UILabel. SetNewsItem localises the text, fills in its
 * placeholders and restarts the item at the origin. Update then moves it left in game time until
 * the whole label has passed offset, at which point the item hides itself and calls
 * onFinishMovement.
 */
using UnityEngine;

public class NewsItemObject : MonoBehaviour 
{
	//Scroll speed
	public float speed = 100.0f;

	private UILabel mpNewsText;

	//Position to scroll to and offset in which to start
	private float mfTarget;
	public float offset;

	private IGame.NewsItem mpNewsItem;

	public delegate void OnFinishMovement();

	public OnFinishMovement onFinishMovement;

	void Awake() 
	{
		// The component stays disabled, so Update does not run, until an item is set.
		this.enabled = false;
		mpNewsText = this.GetComponent<UILabel> ();
		CLocalisationManager.languageChangeEvent += LanguageChanged;
	}

	public bool IsDisplaying
	{
		get 
		{
			return this.enabled;
		}
	}

    public IGame.NewsItem NewsItemData
    {
        get
        {
            return mpNewsItem;
        }
    }

	public void SetNewsItem(IGame.NewsItem news)
	{
		if (mpNewsText == null)
			return;

		NGUITools.SetActive(mpNewsText.gameObject, true);
		mpNewsItem = news;
		string evolutionFrm = null;
	    // The else below belongs to this outer if: with no disease or no evolved technology, the
	    // no-evolution text is used. If the last history entry is not a TechHistory, evolutionFrm
	    // stays null.
	    if (news.disease != null && news.disease.techEvolved.Count > 0)
	    {
			var techHistory = news.disease.history[news.disease.history.Count - 1] as TechHistory;

			if (techHistory != null) {
	            evolutionFrm = CLocalisationManager.GetText (news.disease.GetTechnology (techHistory.id).name, CLocalisationManager.ETextType.EAllText);
				}
			}
			else
			{
				evolutionFrm = CLocalisationManager.GetText ("IG_No_Evolution", CLocalisationManager.ETextType.EAllText);
			}
	
		// %C becomes the localised country name, %D the disease name as it stands, and %E the
		// evolution text.
		string translatedText = CLocalisationManager.GetParameterisedText (mpNewsItem.news, news.diseases, news.countries);
	
	    if (news.country != null)
	    {
	        translatedText = translatedText.Replace("%C", CLocalisationManager.GetText (news.country.name, CLocalisationManager.ETextType.EAllText));
	    }
	
	    if (news.disease != null) {
	        translatedText = translatedText.Replace("%D", news.disease.name);
	    }
	
	
		translatedText = translatedText.Replace ("%E", CLocalisationManager.GetText (evolutionFrm, CLocalisationManager.ETextType.EAllText));
	
		mpNewsText.text = translatedText;
	
	    transform.localPosition = Vector3.zero;
		// The end point lies one label width to the left of offset, so the full text passes it
		// before the item finishes.
		mfTarget = offset - mpNewsText.localSize.x;
		this.enabled = true;
	}

	public void StopNewsItem() 
	{
		enabled = false;
		if (mpNewsText != null)
			NGUITools.SetActive(mpNewsText.gameObject, false);
	}

	void Update () 
	{
		if(!CGameManager.game)
			return;

		transform.localPosition += Vector3.left * speed * CGameManager.game.DeltaGameTime;

		// Without an onFinishMovement handler, the item keeps scrolling and stays enabled.
		if (transform.localPosition.x < mfTarget && onFinishMovement != null)
		{
			this.enabled = false;
			NGUITools.SetActive(mpNewsText.gameObject, false);
			onFinishMovement ();
		}
	}

	/// <summary>
	/// This is not Unity's OnDestroy, so the language subscription remains until this method is
	/// called.
	/// </summary>
	public void Destroy() 
	{
		CLocalisationManager.languageChangeEvent -= LanguageChanged;
	}

    void LanguageChanged(string language, string code)
    {
        if (mpNewsItem != null)
        {
            SetNewsItem(mpNewsItem);
        }
    }
}
