/*
 * Plain data record of bonus icon type, country and Vector3 position.
 */
using UnityEngine;

public class ForcedBubble
{
    public ForcedBubble()
    {
    }

    public BonusIcon.EBonusIconType type;
    public Country country;
    public Vector3 position;
}
