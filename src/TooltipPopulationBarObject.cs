/*
 * A population bar tooltip with no behaviour beyond TooltipObject's.
 */
using UnityEngine;

public class TooltipPopulationBarObject : TooltipObject
{

}
