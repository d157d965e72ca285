/*
 * Registers its game object with the options manager on Awake.
 */
using UnityEngine;

public class InterfaceRegister : MonoBehaviour
{
    void Awake()
    {
        COptionsManager.instance.RegisterInterface(gameObject);
    }
}
