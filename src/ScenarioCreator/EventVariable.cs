using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Maps a scenario event variable to a field or property of World, Country, Disease or
/// LocalDisease, found by reflection.
/// </summary>
public class EventVariable
{
    public string id;                           // id from user
    public string variable;
    public string iosMap;
    public int include;
    public string appearance;
    public string file;
    public string diseaseType;
    public int condition;                       // Disease / LocalDisease / Country / World
    public int outcome;                         // Disease / LocalDisease / Country / World
    public int expression;                      // Disease / LocalDisease / Country / World
    public string conditionOperations;
    public string outcomeNoExpression;
    public string outcomeOperations;
    public string outcomeToggleDescription;
    public string outcomeListData;

    public string category;                     // Condition / Outcome 
    public string complexity;                   // 0, 1, 2 for Simple, Moderate, Hard
    public string variableString;               // id, as used in the event text, with underscores: [$_:=_ ... _$]
    public string tooltip;                      // custom tooltip
    internal string lastTranslation;

    public bool isProperty = true;
    public bool isField = true;

    /// <summary>
    /// Any nonzero include counts as included.
    /// </summary>
    public bool Include { get { return include != 0; } }

    // convert some alternate names that might be given by the user
    // instead of asking for everything to be the pascal-cased class member names
    static Dictionary<string, Dictionary<string, string>> pcVariableConversion = new Dictionary<string, Dictionary<string, string>>
    {
        { "Country", new Dictionary<string, string>
                     {
                        { "name", "id" },
                     }
        },
    };
    /// <summary>
    /// Replaces a user alias with the member name. For example, file "Country" with variable "name"
    /// gives "id". Other variables pass through unchanged.
    /// </summary>
    string pcID
    {
        get
        {
            if (pcVariableConversion.ContainsKey(file) && pcVariableConversion[file].ContainsKey(variable))
            {
                return pcVariableConversion[file][variable];
            }
            return variable;
        }
    }
    public string CamelCaseID
    {
        get
        {
            return DataImporter.ConvertParameterName(pcID);
        }
    }
    // convert some alternate disease names that might be given by the user
    static Dictionary<string, Disease.EDiseaseType> diseaseFallback = new Dictionary<string, Disease.EDiseaseType>
    {
        { "zombie", Disease.EDiseaseType.NECROA },
        { "necroa", Disease.EDiseaseType.NECROA },
        { "simian", Disease.EDiseaseType.SIMIAN_FLU },
        { "ape", Disease.EDiseaseType.SIMIAN_FLU },
        { "vampire", Disease.EDiseaseType.VAMPIRE },
    };
    /// <summary>
    /// Splits on commas with no trimming. Each entry is parsed upper-cased as an enum name, then
    /// looked up lower-cased as an alias. An entry matching neither, including an empty one,
    /// becomes BACTERIA rather than throwing. A null diseaseType throws.
    /// </summary>
    public IEnumerable<Disease.EDiseaseType> DiseaseTypes
    {
        get
        {
            var diseaseTypes = new List<Disease.EDiseaseType>();
            foreach (string dt in diseaseType.Split(new char[] { ',' }))
            {
                Disease.EDiseaseType parsedDiseaseType = Disease.EDiseaseType.BACTERIA;
                try
                {
                    // first we try a normal parse
                    parsedDiseaseType = (Disease.EDiseaseType)Enum.Parse(typeof(Disease.EDiseaseType), dt.ToUpper());
                }
                catch (ArgumentException)
                {
                    // something isn't a valid disease type. perhaps the user gave us a common alias
                    if (diseaseFallback.ContainsKey(dt.ToLower()))
                    {
                        parsedDiseaseType = diseaseFallback[dt.ToLower()];
                    }
                }
                diseaseTypes.Add(parsedDiseaseType);
            }
            return diseaseTypes;
        }
    }

    // a lot of the path junk is in DataImporter
    static Dictionary<string, Type> classes = new Dictionary<string, Type>
    {
        { "world", typeof(World) },
        { "World", typeof(World) },
        { "country", typeof(Country) },
        { "Country", typeof(Country) }
    };

    // split out this way for the various classes that derive from Disease
    static Dictionary<Type, Type> classBackups = new Dictionary<Type, Type>
    {
        { typeof(World), typeof(Disease) },
        { typeof(Country), typeof(LocalDisease) }
    };

    PropertyInfo prop;                          // PropertyInfo for this variable
    /// <summary>
    /// Looks on the file's class first, then on its backup (World→Disease, Country→LocalDisease). A
    /// hit is cached. A miss logs once and clears isProperty, so later calls return null with no
    /// lookup. A file other than world/World/country/Country throws KeyNotFoundException.
    /// </summary>
    public PropertyInfo PropertyInfo 
    { 
        get
        {
            if (prop != null || !isProperty)
                return prop;

            string camel = CamelCaseID;
            prop = classes[file].GetProperty(camel);
            if (prop == null)
            {
                prop = classBackups[classes[file]].GetProperty(camel);
            }
            if (prop == null)
            {
                Debug.LogWarning(string.Format("NO PROPERTY FOUND FOR: {0} / {1} ({2})", file, id, camel));
                isProperty = false;
            }
            return prop;
        }
    }
    FieldInfo field;                            // FieldInfo for this variable
    /// <summary>
    /// Same lookup, caching and single warning as PropertyInfo, but for fields.
    /// </summary>
    public FieldInfo FieldInfo
    {
        get
        {
            if (field != null || !isField)
                return field;

            string camel = CamelCaseID;
            field = classes[file].GetField(camel);
            if (field == null)
            {
                field = classBackups[classes[file]].GetField(camel);
            }
            if (field == null)
            {
                Debug.LogWarning(string.Format("NO FIELD FOUND FOR: {0} / {1} ({2})", file, id, camel));
                isField = false;
            }
            return field;
        }
    }
    Type declaringClass;
    /// <summary>
    /// Fields win over properties, and for each the file's class wins over its backup. A null
    /// result is not cached, so every call repeats the search.
    /// </summary>
    public Type DeclaringClass
    {
        get
        {
            if (declaringClass != null)
                return declaringClass;

            string camel = CamelCaseID;
            if (classes[file].GetField(camel) != null)
            {
                return declaringClass = classes[file];
            }
            if (classBackups[classes[file]].GetField(camel) != null)
            {
                return declaringClass = classBackups[classes[file]];
            }
            if (classes[file].GetProperty(camel) != null)
            {
                return declaringClass = classes[file];
            }
            if (classBackups[classes[file]].GetProperty(camel) != null)
            {
                return declaringClass = classBackups[classes[file]];
            }
            return null;
        }
    }
    /// <summary>
    /// World and Disease both map to DISEASE. LocalDisease, or a null DeclaringClass, maps to
    /// LOCALDISEASE.
    /// </summary>
    public EReflectionTarget ReflectionTarget
    {
        get
        {
            Type dc = DeclaringClass;
            if (dc == typeof(Disease))
                return EReflectionTarget.DISEASE;
            if (dc == typeof(Country))
                return EReflectionTarget.COUNTRY;
            if (dc == typeof(World))
                return EReflectionTarget.DISEASE;
            return EReflectionTarget.LOCALDISEASE;
        }
    }
    /// <summary>
    /// A property is preferred over a field. If neither is found, this logs an error and returns
    /// null.
    /// </summary>
    public Type Type
    {
        get
        {
            if (PropertyInfo != null)
            {
                return PropertyInfo.PropertyType;
            }
            if (FieldInfo != null)
            {
                return FieldInfo.FieldType;
            }
            Debug.LogError(string.Format("Couldn't get type for EventVariable '{0}'.", id));
            return null;
        }
    }

    /// <summary>
    /// Appearance "bool" gives false whatever the member type. Only int, uint, long, ulong, float
    /// and double count as numbers, and a null Type gives false.
    /// </summary>
    public bool NumberType
    {
        get
        {
            if (appearance == "bool")
            {
                return false;
            }
            Type t = Type;
            bool isnum = t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(ulong) || t == typeof(float) || t == typeof(double);
            return isnum;
        }
    }
    /// <summary>
    /// A plain comma split with no trimming; a null description throws.
    /// </summary>
    public string[] ToggleLabels
    {
        get
        {
            return outcomeToggleDescription.Split(new char[] { ',' });
        }
    }
}
