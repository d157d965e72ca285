/*
 * When useCountryLOD is on, Start pairs each child of this object with the same-named object under
 * lowPolyContainer and gives the child a two-level LODGroup. When it is off, Start destroys the
 * container. All the work happens once, at startup.
 */
using UnityEngine;

public class CountryLODManager : MonoBehaviour
{
	public float LODLevel = 0.2f;

	public GameObject lowPolyContainer;
	public bool useCountryLOD = false;

	// Use this for initialization
	public void Start ()
	{
		if (useCountryLOD)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				Transform parent = transform.GetChild (i);
				// Only children with a counterpart of the same name get an LODGroup; the others
				// are left as they are.
				Transform child = lowPolyContainer.transform.Find (parent.name);
				if (child)
				{
					child.parent = parent;
					child.name = child.name + " LOW POLY";
					child.position = parent.position;
					child.rotation = parent.rotation;
					child.GetComponent<Renderer> ().material = parent.GetComponent<Renderer> ().material;
					LODGroup lodGroup = parent.gameObject.AddComponent<LODGroup> ();

					LOD[] lods = new LOD[2];
					// The detailed renderer is used until the object's screen height drops below
					// LODLevel (0.2 by default). The low-poly renderer then shows at any smaller
					// size, because a last threshold of 0 means it is never culled.
					lods [0] = new LOD (LODLevel, new Renderer[1]{ parent.GetComponent<Renderer> () });
					lods [1] = new LOD (0, new Renderer[1]{ child.GetComponent<Renderer> () });
					lodGroup.SetLODs (lods);
					lodGroup.RecalculateBounds ();
				}
			}
		}
		else
		{
			Destroy (lowPolyContainer);
		}
	}
}
