using UnityEngine;

public class IntObject : MonoBehaviour {
	public int intVal;
}
