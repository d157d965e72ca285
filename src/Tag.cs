/*
 * Holds a tag name read from an XML "name" attribute.
 */
using System.Xml.Serialization;

public class Tag
{
	[XmlAttribute("name")]
	public string tagName { get; set; }
}
