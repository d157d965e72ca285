// Stand-in for Mesh Baker's MB3_MeshBaker component: keeps the list of objects combined into one mesh; nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects added, deleted, shown or hidden are pending until Apply / ApplyShowHide; then
/// objsToMesh holds the combined objects and hiddenObjects the ones left out of the mesh.
/// </summary>
public partial class MB3_MeshBaker : MonoBehaviour
{
	public List<GameObject> objsToMesh = new List<GameObject>();
	public List<GameObject> hiddenObjects = new List<GameObject>();

	private readonly List<GameObject> m_PendingAdd = new List<GameObject>();
	private readonly List<GameObject> m_PendingDelete = new List<GameObject>();
	private readonly List<GameObject> m_PendingShow = new List<GameObject>();
	private readonly List<GameObject> m_PendingHide = new List<GameObject>();

	public bool AddDeleteGameObjects(GameObject[] gos, GameObject[] deleteGOs, bool disableRendererInSource)
	{
		if (gos != null)
		{
			m_PendingAdd.AddRange(gos);
		}
		if (deleteGOs != null)
		{
			m_PendingDelete.AddRange(deleteGOs);
		}
		return true;
	}

	/// <summary>Only objects already in the combined mesh can be updated.</summary>
	public bool UpdateGameObjects(GameObject[] gos, bool recalcBounds, bool updateVertices, bool updateNormals, bool updateTangents, bool updateUV, bool updateUV2, bool updateUV3, bool updateColors, bool updateSkinningInfo)
	{
		if (gos == null)
		{
			return false;
		}
		foreach (GameObject go in gos)
		{
			if (!objsToMesh.Contains(go))
			{
				return false;
			}
		}
		return true;
	}

	public bool ShowHide(GameObject[] showGOs, GameObject[] hideGOs)
	{
		if (showGOs != null)
		{
			m_PendingShow.AddRange(showGOs);
		}
		if (hideGOs != null)
		{
			m_PendingHide.AddRange(hideGOs);
		}
		return true;
	}

	public void ApplyShowHide()
	{
		foreach (GameObject go in m_PendingHide)
		{
			if (objsToMesh.Contains(go) && !hiddenObjects.Contains(go))
			{
				hiddenObjects.Add(go);
			}
		}
		hiddenObjects.RemoveAll(go => m_PendingShow.Contains(go));
		m_PendingShow.Clear();
		m_PendingHide.Clear();
	}

	public void Apply()
	{
		foreach (GameObject go in m_PendingAdd)
		{
			if (go != null && !objsToMesh.Contains(go))
			{
				objsToMesh.Add(go);
			}
		}
		objsToMesh.RemoveAll(go => m_PendingDelete.Contains(go));
		hiddenObjects.RemoveAll(go => !objsToMesh.Contains(go));
		m_PendingAdd.Clear();
		m_PendingDelete.Clear();
	}

	/// <summary>Applies changes to the chosen mesh channels of objects already combined; adding or deleting needs Apply().</summary>
	public void Apply(bool triangles, bool vertices, bool normals, bool tangents, bool uvs, bool uv2, bool uv3, bool colors, bool bones)
	{
	}
}
