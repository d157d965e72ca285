/*
 * Sets the emission rate on a quadratic curve between min and max; with the defaults, factor 0.5
 * gives 0.25.
 */
using UnityEngine;

public class CureParticles : MonoBehaviour
{
	public ParticleSystem particles;
	public float max = 1.0f;
	public float min = 0;

	public void SetParticleRate(float factor)
	{
		float amt = Mathf.Clamp((max - min) * Mathf.Pow(factor, 2) + min, min, max);
		particles.emissionRate = amt;
	}
}
