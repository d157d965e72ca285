using UnityEngine;

/// <summary>Shows the label's text in capitals whenever it is enabled.</summary>
public class UILabelAutoupper : MonoBehaviour
{
	private void OnEnable()
	{
		AutoUpper();
	}

	public void AutoUpper()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && label.text != null)
		{
			label.text = label.text.ToUpper();
		}
	}
}
