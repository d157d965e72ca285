using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marker attribute with no data, so only its presence on a member matters.
/// </summary>
public class DataImporterIgnore : Attribute
{
    public DataImporterIgnore() { }
}


/// <summary>
/// A class used to store the data associated with a single scenario.
/// </summary>
[Serializable()]
public class ScenarioMetaData
{
    /// <summary>
    /// The meta data
    /// </summary>
    public IDictionary<MetaKeyType, string> metaData;

    /// <summary>
    /// Leaves metaData null, so it must be assigned before use.
    /// </summary>
    public ScenarioMetaData()
    {
    }
}
