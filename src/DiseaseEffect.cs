/*
 * XML-loaded disease change: wrapped parameter effects, tech evolve or de-evolve requests, a
 * function name, a flag to set, and event-locked and padlocked techs.
 */
using System.Xml.Serialization;

public class DiseaseEffect
{    
    [XmlArray("Effects")]
    [XmlArrayItem("Effect")]
    public ParameterEffect[] parameterEffects { get; set; }

    [XmlElement("EvolveRandomTech")]
    public bool evolveRandomTech { get; set; }
    [XmlElement("EvolveTech")]
    public string evolveTech { get; set; }

    [XmlElement("DeEvolveRandomTech")]
    public bool deEvolveRandomTech { get; set; }

    /// <summary>
    /// Unlike Effects, these arrays have no wrapper element, so each item is a repeated element
    /// directly inside the parent.
    /// </summary>
    [XmlElement("RandomTech")]
    public string[] randomTech { get; set; }

    [XmlElement("Function")]
    public string function { get; set; }

    [XmlElement("SetFlag")]
    public Disease.EGenericDiseaseFlag setFlag { get; set; }

    [XmlElement("EventLockTech")]
    public EventLockTech[] eventLockTech { get; set; } = null;

    [XmlElement("PadlockTech")]
    public EventLockTech[] padlockTech { get; set; } = null;
}
