/*
 * Wraps the sibling UIPanel's alpha and clamps writes to 0..1; Awake must run before use.
 */
using UnityEngine;

public class AlphaPanel : MonoBehaviour
{
	private UIPanel panel;

	public float alpha
	{
		get
		{
			return panel.alpha;
		}
		set
		{
			panel.alpha = Mathf.Clamp01(value);
		}
	}

	private void Awake()
	{
		panel = GetComponent<UIPanel>();
	}
}
