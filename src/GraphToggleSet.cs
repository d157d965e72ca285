/*
 * MonoBehaviour that only exposes a public draggable panel field named content.
 */
using UnityEngine;

public class GraphToggleSet : MonoBehaviour
{
    public UIDraggablePanel content;
}
