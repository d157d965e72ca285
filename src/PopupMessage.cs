/*
 * Holds the content of one popup: icon, title, date, message, the diseases and countries it
 * concerns, and a default or warning type. Both constructors replace a null or empty icon with
 * "popup_news".
 */
using UnityEngine;

public class PopupMessage
{
    public enum PopupType
    {
        Default,
        Warning
    }


    public string icon;
    public ParameterisedString title;
    public string date;
    public ParameterisedString message;
    public Disease[] diseases;
    public Country[] countries;
    public PopupType popupType;

    /// <summary>
    /// Returns the first disease, or null when there are none; the country property works the same
    /// way.
    /// </summary>
    public Disease disease
    {
        get
        {
            if (diseases == null || diseases.Length == 0) {
                return null;
            }
            return diseases[0];
        }
    }

    public Country country
    {
        get
        {
            if (countries == null || countries.Length == 0) {
                return null;
            }
            return countries[0];
        }
    }


    public PopupMessage(string icon, ParameterisedString title, string date, ParameterisedString message, Disease disease, Country country = null, PopupType popupType = PopupType.Default)
    {
        this.icon = string.IsNullOrEmpty(icon)? "popup_news" : icon;
        this.title = title;
        this.date = date;
        this.message = message;
        // Wraps the single values in one-element arrays, so a null argument gives an array holding
        // null, which disease and country still return as null.
        this.diseases = new Disease[] { disease };
        this.countries = new Country[] { country };

        this.popupType = popupType;
    }
    public PopupMessage(string icon, ParameterisedString title, string date, ParameterisedString message, Disease[] diseases, Country[] countries = null, PopupType popupType = PopupType.Default)
    {
        this.icon = string.IsNullOrEmpty(icon) ? "popup_news" : icon;
        this.title = title;
        this.date = date;
        this.message = message;
        this.diseases = diseases;
        // Stored as given, so countries may stay null.
        this.countries = countries;

        this.popupType = popupType;
    }
}
