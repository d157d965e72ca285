/*
 * XML-loaded game end message: an icon name plus parameterised title and body text.
 */
using System.Xml.Serialization;

public class GameEndMessageSettings
{
    [XmlElement("Icon")]
    public string icon { get; set; }

    [XmlElement("Title")]
    public ParameterisedString title { get; set; }

    [XmlElement("Text")]
    public ParameterisedString text { get; set; }
}
