/*
 * Shows the scrollbar objects only while the draggable panel can scroll along an axis that is
 * enabled here. The check runs again on every panel change.
 */
using UnityEngine;

public class ScrollbarAutoHide : MonoBehaviour
{
    public UIDraggablePanel contents;

    [Tooltip("The objects which should be hidden when no scrolling can take place.")]
    public GameObject[] scrollbarElements;

    public bool horizontal;

    public bool vertical;

    public void Awake()
    {
        contents.panel.onChange += OnPanelChange;
    }

    public void OnDestroy()
    {
        contents.panel.onChange -= OnPanelChange;
    }

    private void OnPanelChange()
    {
        // If vertical is on, horizontal is off and the content overflows only sideways, the result
        // is false and the elements are hidden.
        bool active = (contents.shouldMoveVertically && vertical) || (contents.shouldMoveHorizontally && horizontal);
        GameObject[] array = scrollbarElements;
        foreach (GameObject gameObject in array)
        {
            gameObject.SetActive(active);
        }
    }
}
