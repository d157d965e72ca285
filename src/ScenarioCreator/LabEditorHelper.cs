/*
 * Holds a title, a text and an arrow object as inspector data, with no behaviour.
 */
using UnityEngine;

public class LabEditorHelper : MonoBehaviour
{
    public string title;
    public string text;
    public GameObject arrow;
}
