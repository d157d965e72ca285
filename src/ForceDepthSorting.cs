/*
 * Each late update, places the object depth units from its stored starting local position, along
 * the direction toward the main camera.
 */
using UnityEngine;

public class ForceDepthSorting : MonoBehaviour
{
	public float depth;

	private Vector3 startingPosition;

	private void Awake()
	{
		startingPosition = base.transform.localPosition;
	}

	private void LateUpdate()
	{
		// Leaves the object unmoved on frames with no main camera.
		if ((bool)Camera.main)
		{
			Vector3 vector = (Camera.main.transform.position - base.transform.TransformPoint(startingPosition)).normalized;
			base.transform.localPosition = startingPosition + vector * depth;
			startingPosition = base.transform.localPosition - vector * depth;
		}
	}
}
