/*
 * Hides itself whenever enabled during play, but stays visible in edit mode.
 */
using UnityEngine;

public class GraphScaleIndicator : MonoBehaviour
{
	private void OnEnable()
	{
		if (Application.isPlaying)
		{
			base.gameObject.SetActive(false);
		}
	}
}
