/*
 * Extends a toggle-driven show/hide group so each object keeps its own active state. Initialise
 * and Toggle record each group's activeSelf in onStates or offStates. Force then shows an object
 * only when its group is selected and its recorded state is true. SetObjectState changes a
 * recorded state without showing objects in a hidden group.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjectStates : UIToggledObjects
{

	public bool debugOutput;
	private bool toggleState;

	protected override void Initialise()
	{
		base.Initialise();
		
		// Cache the on states
		foreach(GameObject onObj in this.activate)
		{
			if(onObj != null)
			{
				onStates.Add(onObj, onObj.activeSelf);
			}
		}
		
		// Cache the off states
		foreach(GameObject offObj in this.deactivate)
		{
			if(offObj != null)
			{
				offStates.Add(offObj, offObj.activeSelf);				
			}			
		}
		
		//Initialise toggle values
		if(toggle != null)
		{
			toggleState = toggle.value;	
		}
		else
		{
			toggleState = false;
		}
	}

	override public void Toggle ()
	{
		// Turning off records the activate group while it is still visible, and turning on does
		// the same for the deactivate group, so each record holds the states from just before
		// hiding.
		bool on = UIToggle.current.value;
		
		if (!on)
		{
			onStates.Clear();
			if(debugOutput)
				UnityEngine.Debug.Log("On");
			
			foreach(GameObject onObj in this.activate)
			{
				if(debugOutput)
					UnityEngine.Debug.Log(onObj.name + " " + onObj.activeSelf);

				onStates.Add(onObj, onObj.activeSelf);
			}
		}
		else
		{
			offStates.Clear();
			if(debugOutput)
				UnityEngine.Debug.Log("Off");
			
			foreach(GameObject offObj in this.deactivate)
			{
				if(debugOutput)
					UnityEngine.Debug.Log(offObj.name + " " + offObj.activeSelf);
				offStates.Add(offObj, offObj.activeSelf);
			}
		}
		
		if(enabled)
		{	
			Force(on);
		}
		else
		{
			toggleState = on;
		}
	}
	
	override public void Force(bool val)
	{	
		toggleState = val;
		// For example, with val true and onStates false for an object, Set receives false and the
		// object stays hidden.
		for (int i = 0; i < activate.Count; ++i) Set(activate[i], val && onStates[activate[i]]);
		for (int i = 0; i < deactivate.Count; ++i) Set(deactivate[i], !val && offStates[deactivate[i]]);
		if (table != null) table.repositionNow = true;
	}
	
	public void SetObjectState(GameObject go, bool state)
	{
		if(onStates.ContainsKey(go))
		{
			onStates[go] = state;
			// With toggleState false and state true, only the stored value changes, and a later
			// Force(true) shows the object.
			if(!(!toggleState && state))
			{
				go.SetActive(state);
			}
		}
		else if(offStates.ContainsKey(go))
		{
			offStates[go] = state;
			if(!(toggleState && state))
			{
				go.SetActive(state);
			}
		}
		else
		{
			go.SetActive (state);
		}
	}

	protected Dictionary<GameObject, bool> onStates = new Dictionary<GameObject, bool>();
	protected Dictionary<GameObject, bool> offStates = new Dictionary<GameObject, bool>();
}
