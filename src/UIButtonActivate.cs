using UnityEngine;

/// <summary>
/// Very simple script that can be used to activate or deactivate a specified game object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Always sets the target to state, so clicking twice is the same as clicking once.
	/// </summary>
	void OnClick ()
	{
		if (target != null)
		{
			NGUITools.SetActive(target, state);
		}
	}
}
