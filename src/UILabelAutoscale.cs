/*
 * Each time it is enabled, widens every child UIStretch of the label by the padding, relative to
 * the label's scaled width.
 */
using UnityEngine;

public class UILabelAutoscale : MonoBehaviour
{
	public int pixelPadding;
	private UILabel label;

	void AutoScale()
	{
		if (Application.isPlaying)
		{
			if (label == null)
				label = GetComponent<UILabel>();
			if (label != null)
			{
				float sizeKoef = label.localSize.x*label.transform.localScale.x;
				// For example, a 100-unit width with 20 padding gives 1.2.
				float scale = ((sizeKoef + pixelPadding)/(sizeKoef));

				UIStretch childStretch;
				for (int i = 0; i < label.transform.childCount; i++)
				{
					childStretch = label.transform.GetChild(i).gameObject.GetComponent<UIStretch>();
					if (childStretch != null)
						childStretch.relativeSize.x = scale;
				}
			}
		}
	}

	void OnEnable()
	{
		AutoScale();
	}
}
