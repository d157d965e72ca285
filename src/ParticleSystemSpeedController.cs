/*
 * Sets the particle system's playback speed to baseSpeed times the game's actual speed,
 * recomputing on every game-speed change and once at start.
 */
using UnityEngine;

public class ParticleSystemSpeedController : MonoBehaviour
{
	private ParticleSystem system;

	public float baseSpeed = 1f;

	private void Awake()
	{
		system = GetComponent<ParticleSystem>();
		CGameManager.onGameSpeedChange += UpdateSpeed;
	}

	private void Start()
	{
		UpdateSpeed();
	}

	private void OnDestroy()
	{
		CGameManager.onGameSpeedChange -= UpdateSpeed;
	}

	public void UpdateSpeed()
	{
		// Uses a factor of 1 when no game exists.
		system.playbackSpeed = baseSpeed * ((CGameManager.game != null) ? CGameManager.game.ActualSpeed : 1);
	}
}
