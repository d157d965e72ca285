using UnityEngine;

/// <summary>
/// This class adds gameObjects after the combined mesh has been made to the combind mesh and then
/// updates them.
/// </summary>
public class MB2_TestUpdate : MonoBehaviour {

	public MB3_MeshBaker meshbaker;
	public GameObject[] objsToMove;
	public GameObject objWithChangingUVs;

	private Vector2[] uvs;
	private Mesh m;

	//add a few gameobjects to the combined meshes then bake it
	void Start () {
		meshbaker.AddDeleteGameObjects(objsToMove, null, false );

		meshbaker.AddDeleteGameObjects(new GameObject[] {objWithChangingUVs}, null, false);
		MeshFilter mf = objWithChangingUVs.GetComponent(typeof(MeshFilter)) as MeshFilter;
		m = mf.sharedMesh;
		uvs = m.uv;

		meshbaker.Apply();
	}

	//each frame update the objects that are important
	void LateUpdate () {
		meshbaker.UpdateGameObjects(objsToMove, false, true, true, true, false, false,false,false,false); //do not recalculate bounds



		//here I'll update a 3rd object in the combined mesh
		Vector2[] vs = m.uv;
		for (int i = 0; i < vs.Length; i++) {
			vs[i] = Mathf.Sin(Time.time) * uvs[i];
		}
		m.uv = vs;

		//update this object, including its mesh data
		meshbaker.UpdateGameObjects(new GameObject[] {objWithChangingUVs}, 	true, true, true, true, true, false, false, false, false);



		//apply the changes.  
		//Only update properties of meshes that are already in the combined meshes.
		//Adding and removing gameObjects requires calling apply()
		meshbaker.Apply(false, true, true, true, true, false , false, false, false);
	}
}
