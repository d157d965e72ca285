/*
 * Every frame, stretches a selection widget over a container and all of its active descendants.
 * Top and left anchors stay on the container, while the right and bottom anchors go to the
 * descendant whose widget reaches furthest right and lowest. BestDescendant walks the hierarchy
 * depth-first, and a comparison delegate decides which transform is better.
 */
using UnityEngine;

public class SelectionSizer : MonoBehaviour
{
    public void Update()
    {
        this.Refresh();
    }

    public void Refresh()
    {
        // All four anchors are reset to the container first, because BestDescendant only replaces
        // best when something beats it; otherwise a target chosen in an earlier frame would stick.
        this.selection.topAnchor.target = this.container;
        this.selection.leftAnchor.target = this.container;
        this.selection.bottomAnchor.target = this.container;
        this.selection.rightAnchor.target = this.container;
        SelectionSizer.BestDescendant(this.container, ref this.selection.rightAnchor.target, new SelectionSizer.Improved(SelectionSizer.Rightmost));
        SelectionSizer.BestDescendant(this.container, ref this.selection.bottomAnchor.target, new SelectionSizer.Improved(SelectionSizer.Bottommost));
        this.selection.ResetAnchors();
    }

    private static float Right(Transform transform)
    {
        UIWidget component = transform.GetComponent<UIWidget>();
        if (component != null)
        {
            // A transform with a UIWidget counts its bounds; one without counts only its position.
            return transform.position.x + component.CalculateBounds().max.x;
        }
        return transform.position.x;
    }

    private static float Bottom(Transform transform)
    {
        UIWidget component = transform.GetComponent<UIWidget>();
        if (component != null)
        {
            return transform.position.y + component.CalculateBounds().min.y;
        }
        return transform.position.y;
    }

    private static bool Rightmost(Transform a, Transform b)
    {
        return SelectionSizer.Right(a) > SelectionSizer.Right(b);
    }

    private static bool Bottommost(Transform a, Transform b)
    {
        // Lower on screen means a smaller y, so smaller wins here.
        return SelectionSizer.Bottom(a) < SelectionSizer.Bottom(b);
    }

    private static void BestDescendant(Transform transform, ref Transform best, SelectionSizer.Improved improvesOn)
    {
        // Only a strict improvement replaces best, so on a tie the transform found first stays.
        if (improvesOn(transform, best))
        {
            best = transform;
        }
        foreach (object obj in transform)
        {
            Transform transform2 = (Transform)obj;
            // An inactive child and its whole subtree are skipped, so hidden content does not
            // stretch the selection.
            if (transform2.gameObject.activeSelf)
            {
                SelectionSizer.BestDescendant(transform2, ref best, improvesOn);
            }
        }
    }

    [HeaderAttribute("UI Elements")]
    [SerializeField]
    protected UIRect selection;

    [SerializeField]
    protected Transform container;

    /// <summary>
    /// Returns true when a should replace b as the best transform.
    /// </summary>
    public delegate bool Improved(Transform a, Transform b);
}
