/*
 * Each frame sizes this object's label to match another widget's width, height or both, minus an
 * extra margin.
 */
using UnityEngine;

public class UILabelScaleToOther : MonoBehaviour
{
    public UIWidget other;

    public bool restrictX;
    public bool restrictY;

    public Vector2 additional = new Vector2(0, 0);




    void Update()
    {
        ScaleLabel ();
    }

    void ScaleLabel()
    {
        if (other != null)
        {
            UILabel label = GetComponent<UILabel> ();
            if (restrictX)
            {
                // Shrinking content with no line limit fits the text to the forced size; an other
                // width of 200 with additional.x of 10 gives 190.
                label.overflowMethod = UILabel.Overflow.ShrinkContent;
                label.maxLineCount = 0;
                label.width = other.width - (int)additional.x;
            }
            if (restrictY)
            {
                label.overflowMethod = UILabel.Overflow.ShrinkContent;
                label.maxLineCount = 0;
                label.height = other.height - (int)additional.y;
            }
        }
    }
}
