/*
 * Shows one news entry as a bar sprite chosen by priority plus a localised headline. Assigning
 * News picks the sprite and builds the text. The object also listens for language changes for as
 * long as it exists, so the headline is rebuilt in the new language.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsHistoryObject : MonoBehaviour
{
    public UILabel newsText;
    public UISprite newsSprite;
    private IGame.NewsItem news;

    public IGame.NewsItem News
    {
        get
        {
            return news;
        }
        set
        {
            news = value;
            // An unknown priority uses the sprite for priority 0; for example, priority 5 gives
            // "News_Bar_Realistic".
            if (!prioritySprites.TryGetValue(news.priority, out var value2))
            {
                value2 = prioritySprites[0];
            }
            newsSprite.spriteName = value2;
            newsSprite.MarkAsChanged();
            ChangeLanguage();
        }
    }

    private Dictionary<int, string> prioritySprites = new Dictionary<int, string>
    {
        {
            0,
            "News_Bar_Realistic"
        },
        {
            1,
            "News_Bar_Normal"
        },
        {
            2,
            "News_Bar_Medium"
        },
        {
            3,
            "News_Bar_Important"
        }
    };

    public void Awake()
    {
        CLocalisationManager.languageChangeEvent += ChangeLanguage;
    }

    public void OnDestroy()
    {
        // Unsubscribing stops the static event from calling this object after it is destroyed.
        CLocalisationManager.languageChangeEvent -= ChangeLanguage;
    }

    /// <summary>
    /// The default arguments let the News setter call this with no arguments.
    /// </summary>
    private void ChangeLanguage(string language = null, string code = null)
    {
        string headline = CLocalisationManager.GetParameterisedText(News.news, News.diseases, News.countries);
        string evolutionName = null;
        // The evolution name comes from the disease's last history entry, and only when that entry
        // is a TechHistory. Otherwise it stays null. When there is no disease or nothing has
        // evolved, the "IG_No_Evolution" text is used.
        if (News.disease != null && News.disease.techEvolved.Count > 0)
        {
            TechHistory techHistory = News.disease.history[News.disease.history.Count - 1] as TechHistory;
            if (techHistory != null)
            {
                evolutionName = CLocalisationManager.GetText(News.disease.GetTechnology(techHistory.id).name);
            }
        }
        else
        {
            evolutionName = CLocalisationManager.GetText("IG_No_Evolution");
        }
        if (News.country != null)
        {
            headline = headline.Replace("%C", CLocalisationManager.GetText(News.country.name));
        }
        if (News.disease != null)
        {
            // The disease name is inserted as it is, while the country name goes through the
            // localisation lookup.
            headline = headline.Replace("%D", News.disease.name);
        }
        headline = headline.Replace("%E", CLocalisationManager.GetText(evolutionName));
        newsText.text = headline;
    }
}
