/*
 * A MonoBehaviour with no fields or methods; attaching it adds only its type.
 */
using UnityEngine;

public class UI_Tech_Requirement_03_List : MonoBehaviour {
}
