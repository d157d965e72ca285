/*
 * One XML-loaded effect on a named field: an operator, defaulting to SET, applied with a string
 * value, random spec or field reference, optionally gated by parameter conditions and carrying
 * nested child effects. Population types travel through string proxy attributes, and the
 * reflection handles are never serialized.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

public class ParameterEffect
{
    /// <summary>
    /// XmlSerializer reads and writes these by member name, so Op="TIMES" selects 3.
    /// </summary>
    public enum EOperator
    {
        SET = 0,
        PLUS = 1,
        MINUS = 2,
        TIMES = 3,
        DIVIDED_BY = 4,
    }

    [XmlAttribute("MapOp")]    
    public EMapOp mapOperation { get; set; }

    [XmlAttribute("MapReference")]
    public string mapReference { get; set; }

    [XmlAttribute("Target")]
    public EReflectionTarget target { get; set; }

    /// <summary>
    /// An empty or missing attribute maps to null, while an unknown or wrongly cased name makes
    /// Enum.Parse throw during loading.
    /// </summary>
    [XmlAttribute("PopulationFrom")]
    public string popFromString
    {
        get
        {
            if (popFrom.HasValue)
                return popFrom.ToString();
            else
                return string.Empty;
        }
        set
        {
            if (string.IsNullOrEmpty(value))
                this.popFrom = null;
            else
                this.popFrom = (Country.EPopulationType)Enum.Parse(typeof(Country.EPopulationType), value);
        }
    }
    /// <summary>
    /// Ignored by the serializer, so only the string proxy above is read and written.
    /// </summary>
    [XmlIgnore]
    public Country.EPopulationType? popFrom { get; set; }

    [XmlAttribute("PopulationTo")]
    public string popToString
    {
        get
        {
            if (popTo.HasValue)
                return popTo.ToString();
            else
                return string.Empty;
        }
        set
        {
            if (string.IsNullOrEmpty(value))
                this.popTo = null;
            else
                this.popTo = (Country.EPopulationType)Enum.Parse(typeof(Country.EPopulationType), value);
        }
    }
    [XmlIgnore]
    public Country.EPopulationType? popTo { get; set; }


    /// <summary>
    /// No wrapper element, so Parameter and nested Effect children sit directly inside this Effect,
    /// and effects can nest recursively.
    /// </summary>
    [XmlElement("Parameter", typeof(ParameterCondition))]
    public ParameterCondition[] parameters { get; set; } = null;

    [XmlElement("Effect", typeof(ParameterEffect))]
    public ParameterEffect[] effects { get; set; } = null;

    [XmlElement("Random")]
    public RandomVal random = null;

    [XmlElement("FieldVal")]
    public FieldVal field = null;

    /// <summary>
    /// Not serialized, so it stays null after loading until code assigns it.
    /// </summary>
    [NonSerialized, XmlIgnore]
    public FieldInfo fieldInfo = null;

    [NonSerialized, XmlIgnore]
    public PropertyInfo propInfo = null;

    [XmlAttribute("Field")]
    public string fieldName { get; set; } = null;

    /// <summary>
    /// Keeps SET when the Op attribute is absent.
    /// </summary>
    [XmlAttribute("Op")]
    public EOperator op { get; set; } = EOperator.SET;

    [XmlAttribute("Val")]
    public string val { get; set; } = null;


}
