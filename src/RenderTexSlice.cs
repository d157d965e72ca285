using UnityEngine;

/// <summary>
/// Shows part of a render texture on a UITexture. AspectRatios holds the slice: x and y are its
/// size and z and w its offset, as fractions of the texture (1, 1, 0, 0 is the whole texture).
/// </summary>
public class RenderTexSlice : MonoBehaviour
{
	public Vector4 AspectRatios = new Vector4(1f, 1f, 0f, 0f);

	/// <summary>The widget drawing the texture; the one on this object when left unset.</summary>
	public UITexture target;

	private Material sliceMaterial;

	private void Start()
	{
		if (target == null)
		{
			target = GetComponent<UITexture>();
		}
		Apply();
	}

	private void LateUpdate()
	{
		Apply();
	}

	/// <summary>
	/// Puts the slice on the widget's own copy of its material, so other widgets sharing the
	/// material keep the whole texture.
	/// </summary>
	private void Apply()
	{
		if (target == null || target.material == null)
		{
			return;
		}
		if (sliceMaterial == null || target.material != sliceMaterial)
		{
			sliceMaterial = new Material(target.material);
			target.material = sliceMaterial;
		}
		sliceMaterial.mainTextureScale = new Vector2(AspectRatios.x, AspectRatios.y);
		sliceMaterial.mainTextureOffset = new Vector2(AspectRatios.z, AspectRatios.w);
	}
}
