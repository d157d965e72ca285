/*
 * Scrolls the material's main texture from elapsed time and enables the camera's depth texture
 * once the shader is supported.
 */
using UnityEngine;

public class UVScroller : MonoBehaviour
{
	public float scrollSpeed = 0.1f;

	private float offset;

	private bool doneDepth;

	private Camera cam;

	private Material material;

	private void Awake()
	{
		cam = Camera.main;
		// Renderer.material gives this renderer its own material instance, so offsets do not
		// affect other objects.
		material = GetComponent<Renderer>().material;
	}

	private void Update()
	{
		if (material.shader.isSupported && !doneDepth && (bool)cam)
		{
			doneDepth = true;
			cam.depthTextureMode |= DepthTextureMode.Depth;
		}
		// For example, scrollSpeed 0.1 at 20 seconds gives offset 2 and texture offset (0.2, 2).
		offset = Time.time * scrollSpeed;
		material.SetTextureOffset("_MainTex", new Vector2(offset / 10f, offset));
	}
}
