/*
 * Shows the sibling TooltipObject's text while hovered and clears the tooltip on exit.
 */
using UnityEngine;

public class UIButtonCustom : UIButtonColor
{
    public override void OnHover(bool isOver)
    {
        if (isOver)
        {
            UITooltip.ShowText(GetComponent<TooltipObject>().GetText());
        }
        else
        {
            UITooltip.ShowText("");
        }
    }
}
