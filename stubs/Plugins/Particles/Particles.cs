// Stand-ins for the particle plug-in's components that the map's effects are made of: they hold values, nothing is drawn.
using UnityEngine;

/// <summary>The infection particle effect the effects manager keeps a template of.</summary>
public partial class InfectionParticleSystem : MonoBehaviour
{
}

/// <summary>A flow of particles along the map; speed scales how fast it flows.</summary>
public partial class FlowController : MonoBehaviour
{
	public float speed = 1f;
}
