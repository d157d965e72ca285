using UnityEngine;

/// <summary>
/// One stats row: name label, value label and a highlight object.
/// </summary>
public class CStatsObject : MonoBehaviour
{
    public UILabel stat;
    public UILabel value;
    public GameObject highlight;
}
