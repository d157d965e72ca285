/*
 * Animates a UIPanel's clip range toward a target with spring easing. Once close enough, it snaps
 * to the target, disables itself and calls onFinished.
 */
using UnityEngine;

/// <summary>
/// Spring panel's size to the specified location. Attaching it to a game object makes it move.
/// </summary>

[RequireComponent(typeof(UIPanel))]
public class SpringPanelSize : MonoBehaviour
{
	public Vector4 target = Vector4.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIPanel mPanel;
	float mThreshold = 0;
	UIDraggablePanel mDrag;

	void Start () {
		mPanel = GetComponent<UIPanel>();
		mDrag = GetComponent<UIDraggablePanel>();
	}

	void Update ()
	{
		float delta = RealTime.deltaTime;

		Vector4 before = mPanel.clipRange;

		if (mThreshold == 0f)
		{
			// The stop distance is set once per run as 0.5% of the starting distance, at least
			// 0.00001, so a 200-unit gap stops within 1 unit.
			mThreshold = (target - before).magnitude * 0.005f;
			mThreshold = Mathf.Max (mThreshold, 0.00001f);
		}

		bool trigger = false;
		Vector4 after = Vector4.Lerp(before, target, NGUIMath.SpringLerp(strength, delta));

		if (mThreshold >= (after - target).magnitude)
		{
			after = target;
			enabled = false;
			trigger = true;
		}
		mPanel.clipRange = after;

		// fixup scrollviews
		if (mDrag != null) {
			// Scrollbars are refreshed after every step so they follow the changing clip range.
			mDrag.UpdateScrollbars (false);
		}

		// Notify the event listener
		if (trigger && onFinished != null) {
			onFinished();
		}
	}

    
	/// <summary>
	/// Reuses an existing component, resets the threshold so it is computed again, and clears
	/// onFinished, so a callback must be set after calling Begin.
	/// </summary>
	static public SpringPanelSize Begin (GameObject go, Vector4 clip, float strength)
	{
		SpringPanelSize current = go.GetComponent<SpringPanelSize>();
		if (current == null) current = go.AddComponent<SpringPanelSize>();
		current.target = clip;
		current.strength = strength;
		current.onFinished = null;
		current.mThreshold = 0;
		current.enabled = true;
		return current;
	}

	
	public delegate void OnFinished ();
}
