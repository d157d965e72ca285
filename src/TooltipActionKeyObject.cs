/*
 * Builds tooltip text that adds the key bound to actionName in square brackets, or shows the base
 * text alone when no key is bound.
 */
using UnityEngine;

public class TooltipActionKeyObject : TooltipObject
{
    [Tooltip("Name of the relevant action in the Action Manager")]
    public string actionName;

    public override string Text
    {
        get 
        {
            KeyCode key = CActionManager.instance.ActionGetKey(actionName, false);
            string baseText = base.Text;
            if(key == KeyCode.None)
                return baseText;
            else
                return string.Format(format, baseText, CActionManager.FriendlyName(key));
        }
    }

    string format = "{0} [{1}]";
}
