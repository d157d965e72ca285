/*
 * Keeps the last awakened instance in a static field for global access.
 */
using DW;
using Smooth;
using UnityEngine;
using UnityEngine.PostProcessing;

public class EffectsManager : MonoBehaviour
{
	public static EffectsManager instance;

	public InfectionParticleSystem infectionSystemPrefab;

	void Awake()
	{
		instance = this;
	}
}
