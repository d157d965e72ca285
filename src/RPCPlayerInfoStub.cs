/*
 * Serializable holder for the player ID used in RPC calls.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RPCPlayerInfoStub
{
    public string playerID;
}
