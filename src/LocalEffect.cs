/*
 * XML-loaded local effect: wrapped parameter effects plus an optional function name.
 */
using System.Xml.Serialization;

public class LocalEffect
{
    [XmlArray("Effects")]
    [XmlArrayItem("Effect")]
    public ParameterEffect[] parameterEffects { get; set; }

    [XmlElement("Function")]
    public string function { get; set; }
}
