/*
 * Chooses the cure beaker tooltip from the icon's current sprite, so the text follows the active,
 * potential or destroyed state on show.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipBeakerObject : TooltipBase
{
    public enum FlaskState
    {
        Active,
        Potential,
        Destroyed,
    }

    public UISprite icon;

    [Tooltip("The naming scheme of the localisation tags for these tooltips, where {0} will be replaced with Active / Potential / Destroyed.")]
    public string localisationgTagFormat = "IG_MouseOver_Help_CureBeaker_{0}";

    static Dictionary<string, FlaskState> spriteNames = new Dictionary<string, FlaskState>
    {
        { "CureBeaker_Active", FlaskState.Active },
        { "CureBeaker_Potential", FlaskState.Potential },
        { "CureBeaker_Destroyed", FlaskState.Destroyed },
    };
    public override bool Refresh()
    {
        // A sprite outside the three listed names throws KeyNotFoundException;
        // CureBeaker_Potential gives the tag IG_MouseOver_Help_CureBeaker_Potential.
        FlaskState state = spriteNames[icon.spriteName];
        this.LocalisationTag = string.Format(localisationgTagFormat, state.ToString());

        return true;
    }
}
