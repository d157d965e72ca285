/*
 * Empty component marked obsolete; it adds no behaviour at all.
 */
using UnityEngine;

[System.Obsolete("This is now default behaviour for tooltips.")]
public class TooltipRegister : MonoBehaviour
{
}
