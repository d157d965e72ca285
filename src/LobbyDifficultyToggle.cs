/*
 * Holds a difficulty number together with its toggle and two player indicator objects.
 */
using UnityEngine;

public class LobbyDifficultyToggle : MonoBehaviour
{
    public int difficulty;

    [Header("References")]
    public UIToggle mainToggle;
    public GameObject p1Indicator;
    public GameObject p2Indicator;
}
