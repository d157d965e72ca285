/*
 * Declares the XmlSerializer mapping for event data. It covers conditions on the disease, a
 * country or a locality, argument types derived from BaseArgument, event outcomes with their
 * effects and messages, and strings that carry parameters. XmlAttribute members read from
 * attributes and XmlElement members from child elements. Each XmlArray/XmlArrayItem pair reads a
 * wrapper element holding repeated items, such as <Conditions> with <Cond> children. Apart from
 * constructors and two list-backed convenience properties on EventOutcome, the classes hold data
 * only, and their initializers and constructors supply the values kept when the XML leaves
 * something out.
 */
using Sim;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Xml.Serialization;
using static PopupMessage;

public class TypeCondition
{
    /// <summary>
    /// Each &lt;Type&gt; child is read straight into the set with no wrapper element, and a type
    /// listed twice is kept once.
    /// </summary>
    [XmlElement("Type")]
    public HashSet<Disease.EDiseaseType> types = new HashSet<Disease.EDiseaseType>();
}

public class EnableEventCondition
{
    [XmlArrayItem("Cond")]
    [XmlArray("Conditions")]
    public ParameterCondition[] parameterConditions { get; set; }
}
public class DiseaseCondition
{
    [XmlElement("AnyTechResearched")]
    public bool anyTechResearched = false;
    [XmlElement("AnyEventFired")]
    public bool anyEventFired = false;
    /// <summary>
    /// RandomChance defaults to 0 when the attribute is absent. RandomRoll has no initializer, so
    /// it is also 0 unless given.
    /// </summary>
    [XmlAttribute("RandomChance")]
    public int randomChance = 0;
    [XmlAttribute("RandomRoll")]
    public int randomRoll;

    [XmlArrayItem("Cond")]
    [XmlArray("Conditions")]
    public ParameterCondition[] parameterConditions { get; set; }
    [XmlArrayItem("Tech")]
    [XmlArray("TechNotResearched")]
    public string[] techNotResearched { get; set; }
    [XmlArrayItem("TechSelect")]
    [XmlArray("HasTech")]
    public TechSelect[] hasTech { get; set; }
    [XmlArrayItem("TechSelect")]
    [XmlArray("NotHasTech")]
    public TechSelect[] notHasTech { get; set; }
    [XmlArrayItem("Tech")]
    [XmlArray("TechResearched")]
    public string[] techResearched { get; set; }
    [XmlArrayItem("Tech")]
    [XmlArray("SelectPreemptiveTech")]
    public string[] preemptiveTech { get; set; }
    [XmlArrayItem("Event")]
    [XmlArray("EventsNotFired")]
    public string[] eventsNotFired { get; set; }
    [XmlArrayItem("Event")]
    [XmlArray("EventsFired")]
    public string[] eventsFired { get; set; }
    [XmlArrayItem("Flag")]
    [XmlArray("HasFlags")]
    public Disease.EGenericDiseaseFlag[] hasFlags { get; set; }
}
public class CountryCondition
{
    [XmlArrayItem("Cond")]
    [XmlArray("Conditions")]
    public ParameterCondition[] parameterConditions { get; set; }
}

public class LocalCondition
{
    [XmlAttribute("RandomChance")]
    public int randomChance = 0;
    [XmlAttribute("RandomRoll")]
    public int randomRoll;

    [XmlArrayItem("Cond")]
    [XmlArray("Conditions")]
    public ParameterCondition[] parameterConditions { get; set; }
}
public class RandomVal:BaseArgument
{
    [XmlAttribute("IsFloat")]
    public bool isFloat { get; set; }
    [XmlAttribute("Min")]
    public float min { get; set; }
    [XmlAttribute("Max")]
    public float max { get; set; }
}
public class LiteralVal : BaseArgument
{
    [XmlAttribute("DataType")]
    public string dataType { get; set; }
    [XmlAttribute("Val")]
    public string val { get; set; }
}
public class FieldVal:BaseArgument
{
    [XmlAttribute("Val")]
    public string val;
    [XmlAttribute("Field")]
    public string fieldName { get; set; }
    [XmlAttribute("Op")]
    public ParameterEffect.EOperator op { get; set; }
    [XmlAttribute("Target")]
    public EReflectionTarget target { get; set; }

    [XmlAttribute("Reference")]
    public string reference { get; set; }
    /// <summary>
    /// Random and nested FieldVal elements repeat directly under this element. The nesting can go
    /// to any depth because FieldVal refers to itself.
    /// </summary>
    [XmlElement("Random")]
    public List<RandomVal> randoms;
    [XmlElement("FieldVal")]
    public List<FieldVal> fields;

    [System.NonSerialized]
    public FieldInfo fieldInfo;
    [System.NonSerialized]
    public PropertyInfo propInfo;
}
public class TechVal : BaseArgument
{
    [XmlAttribute("isTriggered")]
    public bool triggered { get; set; }

    [XmlAttribute("tech")]
    public string techID
    {
        get;
        set;
    }
}
public class EventVal : BaseArgument
{
    [XmlAttribute("isTriggered")]
    public bool triggered { get; set; }

    [XmlAttribute("event")]
    public string eventID
    {
        get;
        set;
    }
}
public class EventOutcome
{
    /// <summary>
    /// Chance defaults to 1 and LogicalOp to NONE when their attributes are missing.
    /// </summary>
    [XmlAttribute("Chance")]
    public int chance = 1;
    [XmlAttribute("LogicalOp")]
    public ELogicalOp logicalOp { get; set; } = ELogicalOp.NONE;
    [XmlElement("DiseaseEffect")]
    public DiseaseEffect diseaseEffect { get; set; }
    [XmlElement("CountryEffect")]
    public CountryEffect countryEffect { get; set; }
    [XmlElement("LocalEffect")]
    public LocalEffect localEffect { get; set; }
    /// <summary>
    /// Nullable, so an absent element can be told apart from the enum's first value; popupType,
    /// achievement and visibility stay null unless the XML supplies them.
    /// </summary>
    [XmlElement("PopupType")]
    public PopupType? popupType;
    [XmlElement("Achievement")]
    public EAchievement? achievement;
    [XmlElement("PopupIcon")]
    public string popupIcon { get; set; }
    [XmlElement("PopupTitle")]
    public ParameterisedString popupTitle { get; set; }
    [XmlElement("PopupMessage")]
    public ParameterisedString popupMessage{ get; set; }
    [XmlElement("NewsVisibility")]
    public EEventNewsVisibility? visibility;
    [XmlElement("DebugOut")]
    public string debugMessage { get; set; }
    [XmlElement("NewsMessage")]
    public List<ParameterisedString> newsMessages { get; set; }
    /// <summary>
    /// Single-message view over newsMessages that the serializer skips. Getting returns the first
    /// entry, or null for an empty list. Setting replaces the first entry, or appends when the list
    /// is empty. Both need newsMessages to hold a list, since it has no initializer.
    /// </summary>
    [XmlIgnore]
    public ParameterisedString newsMessage
    {
        get
        {
            if (newsMessages.Count > 0)
            {
                return newsMessages[0];
            }
            return null;
        }
        set
        {
            if (newsMessages.Count > 0)
            {
                newsMessages[0] = value;
            }
            else
            {
                newsMessages.Add(value);
            }
        }
    }
    [XmlElement("DynamicNewsItem")]
    public bool dynamicNewsItem{ get; set; }
    [XmlElement("NewsPriority")]
    public List<int> newsPriorities { get; set; }
    /// <summary>
    /// Same pattern for priorities: getting returns the first entry or 0 for an empty list, and
    /// setting replaces or appends. Both need newsPriorities to hold a list first.
    /// </summary>
    [XmlIgnore]
    public int newsPriority
    {
        get
        {
            if (newsPriorities.Count > 0)
            {
                return newsPriorities[0];
            }
            return 0;
        }
        set
        {
            if (newsPriorities.Count > 0)
            {
                newsPriorities[0] = value;
            }
            else
            {
                newsPriorities.Add(value);
            }
        }
    }
    [XmlElement("DiseaseCondition")]
    public DiseaseCondition diseaseCondition { get; set; }
    [XmlElement("CountryCondition")]
    public CountryCondition countryCondition { get; set; }
    [XmlElement("LocalCondition")]
    public LocalCondition localCondition { get; set; }
    [XmlElement("GameEndMessage")]
    public GameEndMessageSettings gameEndMessage { get; set; }
    public enum EEventNewsVisibility
    {
        Public,
        Private,
        Other
    }
    public enum ELogicalOp
    {
        NONE,
        ELSE,
        ALWAYS,
        IF,
        ELSEIF
    }
}
/// <summary>
/// Common base of RandomVal, LiteralVal, FieldVal, TechVal and EventVal. The derived classes
/// declare no constructor, so each gets the public parameterless one that XmlSerializer needs.
/// </summary>
public abstract class BaseArgument
{
    protected BaseArgument()
    {

    }
}

public class ParameterisedString
{
    /// <summary>
    /// The element's own text content becomes text, and each &lt;Parameter&gt; child adds one
    /// entry. useLocalisation has no XML attribute, so as a public field the serializer maps it to
    /// an element of its own name, defaulting to true.
    /// </summary>
    [XmlText]
    public string text;
    [XmlElement("Parameter")]
    public List<StringParameter> parameters;
    [XmlAttribute("OnlyIfNotNoticed")]
    public bool onlyIfNotNoticed = false;
    public bool useLocalisation = true;

    /// <summary>
    /// Used by the serializer. parameters stays null here, while the other constructors start it as
    /// an empty list.
    /// </summary>
    public ParameterisedString()
    {

    }

    public ParameterisedString(string text)
    {
        this.text = text;
        this.parameters = new List<StringParameter>();
    }

    /// <summary>
    /// Each string becomes a StringParameter whose field is that string and whose literal is null.
    /// </summary>
    public ParameterisedString(string text, params string[] parameters) : this(text)
    {
        foreach(string p in parameters)
        {
            this.parameters.Add(new StringParameter(p));
        }
    }

    public ParameterisedString(string text, params StringParameter[] parameters) : this(text)
    {
        this.parameters.AddRange(parameters);
    }
}

public class StringParameter
{
    [XmlAttribute("Field")]
    public string field;
    [XmlAttribute("Literal")]
    public string literal;
    [XmlAttribute("Reference")]
    public string reference;
    [XmlElement("TechSelect")]
    public TechSelect techSelect { get; set; }

    public StringParameter()
    {

    }

    public StringParameter(string str = null, string literal = null)
    {
        field = str;
        this.literal = literal;
    }
}

public class TechSelect
{
    [XmlArrayItem("Cond")]
    [XmlArray("Conditions")]
    public ParameterCondition[] conditions;
    [XmlAttribute("Researched")]
    public bool researched;
    [XmlAttribute("Random")]
    public bool random;

    /// <summary>
    /// Researched starts true and Random false, and these values stay when the XML omits the
    /// attributes.
    /// </summary>
    public TechSelect()
    {
        researched = true;
        random = false;
    }
}
