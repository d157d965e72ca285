/*
 * Only holds inspector references to a mesh filter, renderers, a replacement mesh and a
 * replacement material.
 */
using UnityEngine;

public class GeometrySwitcher: MonoBehaviour
{
	public MeshFilter filter;
	public Mesh replacementMesh;
	public MeshRenderer meshRenderer;
	public UITexture textureRenderer;
	public Material replacementMaterial;
}
