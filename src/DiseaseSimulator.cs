/*
 * Holds sixteen adjustable disease stats and moves them between memory, a colon-separated string,
 * player preferences and a disease data file. Each StatValues row is [minimum, current, maximum]
 * and shares its index with the label in statStrings and the tooltip in statToolTips. The setters
 * change only the middle entry. Serialize and the two deserializers round-trip the current values
 * plus the disease type, and SaveSimulatorValues and LoadSimulatorValues store that string under a
 * key built from the type. SetSimulatorValuesFromDisease overwrites most current values with
 * figures read from the type's cure data file.
 */
using Sim;
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public class DiseaseSimulator
{
    public Disease.EDiseaseType diseaseType;
    /// <summary>
    /// Row order is fixed: index i lines up with statStrings[i], statToolTips[i], the position in
    /// the serialized string and the indices used in SetSimulatorValuesFromDisease. Elements 0 and
    /// 2 of a row are only read here, as clamp bounds.
    /// </summary>
    public float[][] StatValues = new float[][]
    {
        new float[]
        {
            0f,
            50f,
            150f
        },
        new float[]
        {
            0f,
            1f,
            50f
        },
        new float[]
        {
            1f,
            1f,
            5f
        },
        new float[]
        {
            0f,
            100f,
            500f
        },
        new float[]
        {
            0f,
            100f,
            500f
        },
        new float[]
        {
            0f,
            100f,
            500f
        },
        new float[]
        {
            0f,
            1f,
            10f
        },
        new float[]
        {
            0f,
            1f,
            20f
        },
        new float[]
        {
            0f,
            1f,
            20f
        },
        new float[]
        {
            0f,
            1f,
            10f
        },
        new float[]
        {
            0f,
            1f,
            10f
        },
        new float[]
        {
            0f,
            1f,
            10f
        },
        new float[]
        {
            0f,
            1f,
            15f
        },
        new float[]
        {
            0f,
            1f,
            15f
        },
        new float[]
        {
            0.01f,
            1f,
            8f
        },
        new float[]
        {
            0.01f,
            1f,
            8f
        }
    };
    public string[] statStrings = new string[]
    {
        "Starting Infectivity",
        "Starting Lethality",
        "Infection Duration",
        "Air Transmission Rate",
        "Land Transmission Rate",
        "Sea Transmission Rate",
        "Hot Country Effectiveness",
        "Humid Country Effectiveness",
        "Arid Country Effectiveness",
        "Cold Country Effectiveness",
        "Wealthy Country Effectiveness",
        "Poor Country Effectiveness",
        "Urban Country Effectiveness",
        "Rural Country Effectiveness",
        "Contact Tracing Effectiveness",
        "Quarantine Effectiveness"
    };
    public string[] statToolTips = new string[]
    {
        "Starting infectivity of the disease.",
        "Starting lethality of the disease.",
        "Typical length of time a person can be infected.",
        "Affects ability of disease to spread via plane.",
        "Affects ability of disease to cross land borders.",
        "Affects ability of disease to spread by boat.",
        "Effectiveness of disease in Hot countries.",
        "Effectiveness of disease in Humid countries.",
        "Effectiveness of disease in Arid countries.",
        "Effectiveness of disease in Cold countries.",
        "Effectiveness of disease in Wealthy countries.",
        "Effectiveness of disease in Poor countries.",
        "Effectiveness of disease in Urban countries.",
        "Effectiveness of disease in Rural countries.",
        "Effectiveness of Contact Tracing against the disease.",
        "Effectiveness of Quarantine Measures against the disease."
    };
    public void SetSimulatorValuePercentage(int index, float percentageValue)
    {
        // The percentage is taken of the maximum, not of the span between minimum and maximum, and
        // then clamped. Row 0 {0, 50, 150} at 40 gives 60, and at 150 gives 225, cut to 150. Row
        // 14 {0.01, 1, 8} at 0 gives 0, raised to 0.01.
        float scaledValue = this.StatValues[index][2] * (percentageValue / 100f);
        scaledValue = Mathf.Clamp(scaledValue, this.StatValues[index][0], this.StatValues[index][2]);
        this.StatValues[index][1] = scaledValue;
    }
    /// <summary>
    /// Same arithmetic as SetSimulatorValuePercentage, but it only returns the result and leaves
    /// StatValues untouched.
    /// </summary>
    public float GetSimulatorValueFromPercentage(int index, float percentageValue)
    {
        float scaledValue = this.StatValues[index][2] * (percentageValue / 100f);
        return Mathf.Clamp(scaledValue, this.StatValues[index][0], this.StatValues[index][2]);
    }
    /// <summary>
    /// No clamping: the value is stored even outside the row's minimum and maximum.
    /// </summary>
    public void SetSimulatorValueDirect(int index, float value)
    {
        this.StatValues[index][1] = value;
    }
    public void SetSimulatorDiseaseType(Disease.EDiseaseType type)
    {
        this.diseaseType = type;
    }
    /// <summary>
    /// Writes the sixteen current values, each followed by ':', then the disease type name and a
    /// final ':', as in "50:1:1:100:...:BACTERIA:". StringBuilder.Append formats floats with the
    /// current culture, which the float.Parse calls below also use.
    /// </summary>
    public string Serialize()
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < this.StatValues.Length; i++)
        {
            stringBuilder.Append(this.StatValues[i][1]).Append(":");
        }
        stringBuilder.Append(this.diseaseType.ToString()).Append(":");
        return stringBuilder.ToString();
    }
    public static DiseaseSimulator Deserialize(string str)
    {
        // The trailing colon leaves an empty last piece. Pieces 0 to 15 are the stats and piece 16
        // is the type name.
        string[] fields = str.Split(new char[]
        {
            ':'
        });
        // The fresh instance keeps its own default bounds; only the current values come from the
        // string.
        DiseaseSimulator diseaseSimulator = new DiseaseSimulator();
        for (int i = 0; i < diseaseSimulator.StatValues.Length; i++)
        {
            diseaseSimulator.StatValues[i][1] = float.Parse(fields[i]);
        }
        Disease.EDiseaseType diseaseType;
        // If the name does not parse, TryParse yields the enum's default value instead of
        // throwing.
        Enum.TryParse<Disease.EDiseaseType>(fields[16], out diseaseType);
        diseaseSimulator.diseaseType = diseaseType;
        return diseaseSimulator;
    }
    public void DeserializeToThis(string str)
    {
        string[] fields = str.Split(new char[]
        {
            ':'
        });
        for (int i = 0; i < this.StatValues.Length; i++)
        {
            this.StatValues[i][1] = float.Parse(fields[i]);
        }
        // TryParse writes straight into diseaseType, so an unreadable name replaces the current
        // type with the enum default.
        Enum.TryParse<Disease.EDiseaseType>(fields[16], out this.diseaseType);
    }
    public void SaveSimulatorValues()
    {
        string value = this.Serialize();
        // The key is the type name followed by "simulatorValues", so each disease type keeps its
        // own saved set.
        PlayerPrefs.SetString(this.diseaseType.ToString() + "simulatorValues", value);
    }
    public void LoadSimulatorValues(Disease.EDiseaseType type)
    {
        // With no saved entry, only the type changes and the current StatValues stay as they were.
        // With one, the stored string also supplies the type.
        if (PlayerPrefs.HasKey(type.ToString() + "simulatorValues"))
        {
            string savedValues = PlayerPrefs.GetString(type.ToString() + "simulatorValues");
            this.DeserializeToThis(savedValues);
        }
        else
        {
            this.diseaseType = type;
        }
    }
    public void SetSimulatorValuesFromDisease()
    {
        string cureFile = "";
        TextAsset textAsset = null;
        // Bacteria read the base cure file, and bio-weapon and nano-virus read fixed scenario
        // folders. Every other type reads a scenario folder named after the lower-cased name from
        // CGameManager.GetDiseaseName.
        switch (this.diseaseType)
        {
            case Disease.EDiseaseType.BACTERIA:
                cureFile = "cure.txt";
                textAsset = EncodedResources.Load("Data/Disease/" + cureFile, null);
                break;
            case Disease.EDiseaseType.BIO_WEAPON:
                cureFile = "cure_bioweapon.scenario/cure.txt";
                textAsset = EncodedResources.Load("Data/OfficialScenarios/" + cureFile, null);
                break;
            case Disease.EDiseaseType.NANO_VIRUS:
                cureFile = "cure_nanovirus.scenario/cure.txt";
                textAsset = EncodedResources.Load("Data/OfficialScenarios/" + cureFile, null);
                break;
            default:
                {
                    string diseaseName = CGameManager.GetDiseaseName(this.diseaseType);
                    cureFile = "cure_" + diseaseName.ToLower() + ".scenario/cure.txt";
                    textAsset = EncodedResources.Load("Data/OfficialScenarios/" + cureFile, null);
                    break;
                }
        }
        if (textAsset != null && textAsset.text != null)
        {
            char[] separator = new char[]
            {
                '\n'
            };
            foreach (string line in textAsset.text.Replace("\r\n", "\n").Split(separator))
            {
                if (!string.IsNullOrEmpty(line) && line[0] != '#')
                {
                    int colon = line.IndexOf(':');
                    // The line needs at least one character before its first colon and at least
                    // one after it.
                    if (colon > 0 && line.Length > colon + 1)
                    {
                        // The key starts at the second character, so the line's first character is
                        // dropped: " hot:2.5" gives key "hot" and value text "2.5". Everything
                        // after the first colon is the value, so a second colon makes the parse
                        // fail and the line is ignored.
                        string key = line.Substring(1, colon - 1);
                        string valueText = line.Substring(colon + 1, line.Length - (colon + 1));
                        if (!string.IsNullOrEmpty(valueText))
                        {
                            float value = 0f;
                            // Invariant culture with NumberStyles.Float and AllowThousands accepts
                            // surrounding spaces, exponents and digit grouping, so "1,000.5" reads
                            // as 1000.5 whatever the player's locale.
                            if (float.TryParse(valueText, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
                            {
                                // Matching keys set values directly, without clamping. Unknown
                                // keys are ignored. Infection Duration (row 2) and rows 14 and 15
                                // are never set from the file.
                                switch (key)
                                {
                                    case "global_infectiousness_max":
                                        this.SetSimulatorValueDirect(0, value);
                                        break;
                                    case "global_lethality_max":
                                        this.SetSimulatorValueDirect(1, value);
                                        break;
                                    case "air_transmission":
                                        this.SetSimulatorValueDirect(3, value);
                                        break;
                                    case "land_transmission":
                                        this.SetSimulatorValueDirect(4, value);
                                        break;
                                    case "sea_transmission":
                                        this.SetSimulatorValueDirect(5, value);
                                        break;
                                    case "hot":
                                        this.SetSimulatorValueDirect(6, value);
                                        break;
                                    case "humid":
                                        this.SetSimulatorValueDirect(7, value);
                                        break;
                                    case "arid":
                                        this.SetSimulatorValueDirect(8, value);
                                        break;
                                    case "cold":
                                        this.SetSimulatorValueDirect(9, value);
                                        break;
                                    case "wealthy":
                                        this.SetSimulatorValueDirect(10, value);
                                        break;
                                    case "poor":
                                        this.SetSimulatorValueDirect(11, value);
                                        break;
                                    case "urban":
                                        this.SetSimulatorValueDirect(12, value);
                                        break;
                                    case "rural":
                                        this.SetSimulatorValueDirect(13, value);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            Debug.LogError("Tried to load file from encodedResources but either file or contents is null");
        }
    }
}
