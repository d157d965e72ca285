/*
 * Declares a MonoBehaviour with no members; attaching it adds only its type.
 */
using UnityEngine;

public class UI_Air_Route_Country_List : MonoBehaviour {
}
