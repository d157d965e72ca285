/*
 * Registers its GameObject as a dynamics object with the options manager, then removes itself.
 */
using UnityEngine;

public class RegisteredDynamicEffect : MonoBehaviour
{
    private void Awake()
    {
        if ((bool)COptionsManager.instance)
        {
            COptionsManager.instance.AddDynamicsObject(base.gameObject);
            Object.DestroyImmediate(this);
        }
    }
}
