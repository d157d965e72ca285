/*
 * Every frame, copies the vehicle's name and its source and destination country names into
 * Variables. It leaves them unchanged when the VehicleObject or either end is missing.
 */
using UnityEngine;

public class TooltipVehicleInfo : TooltipObject
{
	public GameObject vehicle;
	
	public void Update ()
	{
		VehicleObject comp = vehicle.GetComponent<VehicleObject>();
		if (comp != null && comp.source != null && comp.destination != null)
		{
			Country source = comp.source;
			Country destination = comp.destination;
			
			Variables["name"] = comp.name;
			Variables["source"] = source.name;
			Variables["destination"] = destination.name;
		}
	}
}
