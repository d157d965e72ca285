/*
 * Fades a group of renderers in and out by writing an _AlphaOutput value between 0 and 1 to each
 * material every frame while a direction is set. Show and Hide only set the direction; Update
 * moves alpha and deactivates the object when a fade-out ends, while HideNow skips the fade.
 */
using System.Collections.Generic;
using UnityEngine;
using Smooth;

public class DiseaseGeometryLayer : MonoBehaviour
{
	Renderer[] renderers;

	/// <summary>
	/// Excluded renderers still fade but are never recoloured by SetColors.
	/// </summary>
	public List<Renderer> excludeRenderers = new List<Renderer>();
	List<Renderer> colorRenderers = new List<Renderer>();

	void Awake()
	{
		renderers = GetComponentsInChildren<Renderer>();

		for (int i = 0; i < renderers.Length; i++)
		{
			if (!excludeRenderers.Contains(renderers[i]))
			{
				colorRenderers.Add(renderers[i]);
			}

			renderers[i].material.SetFloat("_AlphaOutput", 0f);
		}
	}

	int direction;

	float alpha;

	public void Show()
	{
		gameObject.SetActive(true);

		if (alpha < 1f)
			direction = 1;
	}

	public void Hide()
	{
		// Already fully transparent, so the object is deactivated at once instead of fading.
		if (alpha > 0f)
		{
			direction = -1;
			return;
		}

		gameObject.SetActive(false);
	}

	public void HideNow()
	{
		if(renderers!= null)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				if (renderers[i])
					renderers[i].material.SetFloat("_AlphaOutput", 0f);
			}
		}

		alpha = 0f;
		direction = 0;
		gameObject.SetActive(false);
	}

	public void SetColors(Color c, Color rim)
	{
		for (int i = 0; i < colorRenderers.Count; i++)
		{
			colorRenderers[i].material.SetColor("_Color", c);
			colorRenderers[i].material.SetColor("_RimColor", rim);
		}
	}

	void Update()
	{
		if (direction != 0)
		{
			// Alpha moves by frame time, so a full fade takes about one second.
			alpha += direction * Time.deltaTime;

			if (direction > 0 && alpha >= 1f)
			{
				direction = 0;
				alpha = 1f;
			}

			if (direction < 0 && alpha <= 0f)
			{
				direction = 0;
				alpha = 0f;
				gameObject.SetActive(false);
			}

			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].material.SetFloat("_AlphaOutput", alpha);
			}
		}
	}
}
