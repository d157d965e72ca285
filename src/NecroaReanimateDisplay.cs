using UnityEngine;
using System.Collections.Generic;

public class NecroaReanimateDisplay : ScaleObject {

	public UIPanel panel;
	public UILabel number;

	float timer;

	//maintain a list of display objects for reuse
	static List<NecroaReanimateDisplay> displayBuffer = new List<NecroaReanimateDisplay> ();
	/// <summary>
	/// Returns null when the pool is empty, so callers need another way to obtain a display.
	/// </summary>
	public static NecroaReanimateDisplay CreateDisplay ()
	{
		//if any are available return one, otherwise return null
		if(displayBuffer.Count > 0) {
			NecroaReanimateDisplay d = displayBuffer[0];
			displayBuffer.RemoveAt(0);
			return d;
		}
		return null;
	}

	//add a display to the buffer
	public static void BufferDisplay(NecroaReanimateDisplay display) {
		display.panel.alpha = 0f;
		display.enabled = false;
		display.gameObject.SetActive(false);
		displayBuffer.Add (display);
	}

	public void StartDisplay(long num, Vector3 pos) {
	
		this.transform.position = pos;
		this.number.text = num.ToString ();

		// Shown for 1.5 seconds at full alpha, fading linearly over the last 0.5 seconds.
		timer = 1.5f;
		panel.alpha = 1f;
		this.enabled = true;
		this.gameObject.SetActive (true);

	}

	void Update () {
	
		//chcek if it's time to end yet
		timer -= Time.deltaTime;
		if(timer <= 0f) {
			// The display goes back to the static pool instead of being destroyed. The pool is
			// shared by all instances.
			BufferDisplay(this);
			return;
		}
		//check if we need to start fading
		if(timer < 0.5f) {
			panel.alpha = timer / 0.5f;
		}
		
		//make sure billboard towards camera correctly
		Vector3 billboardPos = this.transform.position;
		// Drifts along world -z at one unit per second and takes the multiplayer camera's rotation
		// so it faces the view.
		billboardPos.z -= Time.deltaTime;
		this.transform.position = billboardPos;
		this.transform.rotation = CInterfaceManager.instance.mpWorldCamera.transform.rotation;

	}

}
