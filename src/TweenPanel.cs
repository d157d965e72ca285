using UnityEngine;

/// <summary>
/// Fades a panel's alpha from 'from' to 'to' over 'time' seconds. Start begins the fade with the
/// current values; a time of 0 or less sets the end value at once.
/// </summary>
public class TweenPanel : MonoBehaviour
{
	public float from;

	public float to = 1f;

	/// <summary>Length of the fade in seconds.</summary>
	public float time;

	/// <summary>The panel faded; the one on this object when left unset.</summary>
	public UIPanel panel;

	private float elapsed;

	private bool running;

	/// <summary>
	/// (Re)starts the fade at 'from'. Also run by the engine on the first frame, with the values
	/// set by then.
	/// </summary>
	public void Start()
	{
		if (panel == null)
		{
			panel = GetComponent<UIPanel>();
		}
		elapsed = 0f;
		running = time > 0f;
		SetAlpha(running ? from : to);
	}

	private void Update()
	{
		if (!running)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(elapsed / time);
		SetAlpha(Mathf.Lerp(from, to, t));
		if (t >= 1f)
		{
			running = false;
		}
	}

	private void SetAlpha(float alpha)
	{
		if (panel != null)
		{
			panel.alpha = alpha;
		}
	}
}
