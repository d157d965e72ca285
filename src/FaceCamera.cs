/*
 * Turns this object every late update to face the main camera.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour
{
	void LateUpdate () 
	{
        if(Camera.main)
		    transform.LookAt(Camera.main.transform.position, -Camera.main.transform.up);
    }
}
