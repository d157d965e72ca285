/*
 * Serializable set of colour and ratio arrays plus line, infected and dead colours.
 */
using System;
using UnityEngine;

[Serializable]
public class DiseaseColourSet
{
	public Color[] colours;
	public int[] ratios;
	public Color lineColour;
	public Color infectedColour;
	public Color deadColour;
	public Color deadParticleColour;
}
