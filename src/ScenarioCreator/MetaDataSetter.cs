/*
 * Binds a text input to one entry of the scenario creator's metadata dictionary, keyed by metaKey,
 * instead of a reflected member. GetValue and SetValue read and write that entry directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetaDataSetter : StringSetter
{
    public MetaKeyType metaKey;

    protected IDictionary<MetaKeyType, string> metaData { get { return ScenarioCreatorAPI.Instance.MetaData; } }

    #region Methods
    public override void Initialise(object to)
    {
        Debug.Log("Attemping Meta Data Binding " + to.GetType());

        // A missing key stops the initial fill, but SetValue can still add the key later through
        // the indexer.
        if (!metaData.ContainsKey(metaKey))
        {
            Debug.Log("couldn't find: " + metaKey + " in ScenarioCreatorAPI.Instance.MetaData");
            return;
        }

        if (autoSet)
        {
            SetState(metaData[metaKey]);
        }
    }

    public override object GetValue()
    {
        return metaData == null || !metaData.ContainsKey(metaKey) ? null : metaData[metaKey];
    }

    protected override void SetValue(object o)
    {
        if (metaData != null && o is string)
            metaData[metaKey] = (string)o;
    }

    #endregion
}
