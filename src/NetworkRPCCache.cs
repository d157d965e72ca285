/*
 * Maps RPC method names to integer IDs and back, using each name's position in a list set on a
 * scene component reached through a static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkRPCCache : MonoBehaviour
{
    public static NetworkRPCCache instance;
    public List<string> rpcMethodNames;

    public void Awake()
    {
        // Each Awake overwrites the static reference, so the last instance to wake is the one
        // used.
        instance = this;
    }

    public string GetMethodName(int id)
    {
        // An out-of-range ID, negative or at least the list count, gives an empty string instead
        // of throwing.
        if (id >= 0 && rpcMethodNames.Count > id)
        {
            return rpcMethodNames[id];
        }

        return "";
    }

    public int GetMethodID(string methodName)
    {
        if (rpcMethodNames.Contains(methodName))
        {
            // A name listed twice always resolves to its first index.
            return rpcMethodNames.IndexOf(methodName);
        }
        else
        {
            Debug.LogError("Unknown RPC Method: " + methodName);
            return -1;
        }
    }
}
