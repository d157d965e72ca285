/*
 * Two plain data holders with the same public fields, one for news items and one for popup items;
 * @ref is the verbatim form needed to name a field ref.
 */
using Sim;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;

public class DynamicNewsItem
{
    public string id;
    public int @ref;
    public string title;
    public string content;
    public bool popup;
    public string icon;
    public int priority;
    public string group;
    public string moreinfo ;
}

public class DynamicPopupItem
{
    public string id;
    public int @ref;
    public string title;
    public string content;
    public bool popup;
    public string icon;
    public int priority;
    public string group;
    public string moreinfo;
}
