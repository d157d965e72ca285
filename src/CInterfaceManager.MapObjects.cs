using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects on the map besides bubbles: one vehicle object per vehicle of the game (made from
/// the prefab of its kind once the vehicle is due; it tells the game when it arrives), the
/// vampires, the nexus marks of the online games, the sea routes of the boats, the picked gem,
/// and the list of objects that scale with the camera's zoom.
/// </summary>
public partial class CInterfaceManager
{
	/// <summary>The map objects that scale with the zoom (Camera_Zoom sets their scale factor).</summary>
	[System.NonSerialized]
	public List<ScaleObject> mpScaleObjects = new List<ScaleObject>();

	/// <summary>The timed objects of the active abilities shown on the map.</summary>
	[System.NonSerialized]
	public List<TimedObject> aaObjects = new List<TimedObject>();

	/// <summary>Vehicle objects are made from these (a prefab left under this object is a hidden template).</summary>
	[Header("Map object prefabs")]
	public PlaneObject planePrefab;

	public PlaneObject helicopterPrefab;

	public BoatObject boatPrefab;

	public HordeObject hordePrefab;

	public VampireTravelObject vampireTravelPrefab;

	public MissileObject missilePrefab;

	public DroneObject dronePrefab;

	public TargetingDroneObject targetingDronePrefab;

	public VampireObject vampirePrefab;

	public NexusObject nexusPrefab;

	/// <summary>Seconds a destroyed nexus mark stays for its animation.</summary>
	public float nexusDestroyTime = 3f;

	private static readonly Color VehicleColour = Color.white;

	private static readonly Color VehicleSpecularColour = new Color(0.5f, 0.5f, 0.5f);

	/// <summary>
	/// The game's vehicles that have a map object; null once the object is gone (arrived,
	/// recycled, or none could be made) while the game still holds the vehicle.
	/// </summary>
	private readonly Dictionary<Vehicle, VehicleObject> vehicleObjects = new Dictionary<Vehicle, VehicleObject>();

	/// <summary>The day each vehicle waiting for its delay was first seen.</summary>
	private readonly Dictionary<Vehicle, int> vehicleSeenTurn = new Dictionary<Vehicle, int>();

	private readonly Dictionary<Vampire, VampireObject> vampireObjects = new Dictionary<Vampire, VampireObject>();

	private readonly Dictionary<Disease, NexusObject> nexusObjects = new Dictionary<Disease, NexusObject>();

	/// <summary>The boats' sea routes, by "source>destination".</summary>
	private readonly Dictionary<string, RouteBoat> boatRoutes = new Dictionary<string, RouteBoat>();

	/// <summary>Kinds of map objects that could not be made, so each is reported once.</summary>
	private readonly HashSet<string> reportedFailures = new HashSet<string>();

	/// <summary>The gem the player picked up to move.</summary>
	private GemObject heldGem;

	#region Vehicles

	/// <summary>The prefab of the vehicle's kind (null when the scene has none).</summary>
	public VehicleObject GetVehiclePrefab(Vehicle v)
	{
		switch (v.type)
		{
		case Vehicle.EVehicleType.Airplane:
			return planePrefab;
		case Vehicle.EVehicleType.Helicopter:
			return helicopterPrefab != null ? helicopterPrefab : planePrefab;
		case Vehicle.EVehicleType.Boat:
			return boatPrefab;
		case Vehicle.EVehicleType.ZombieHorde:
			if (v.subType == Vehicle.EVehicleSubType.VampireShort || v.subType == Vehicle.EVehicleSubType.VampireLong)
			{
				return vampireTravelPrefab;
			}
			return hordePrefab;
		case Vehicle.EVehicleType.Drone:
			return dronePrefab;
		case Vehicle.EVehicleType.TargetingDrone:
			return targetingDronePrefab;
		case Vehicle.EVehicleType.Missile:
			return missilePrefab;
		}
		return null;
	}

	/// <summary>
	/// The object no longer scales with the zoom (it is recycled, expired or removed); a
	/// vehicle's object is then done with its vehicle.
	/// </summary>
	public void RemoveScaleObject(ScaleObject scaleObject)
	{
		mpScaleObjects.Remove(scaleObject);
		VehicleObject vehicleObject = scaleObject as VehicleObject;
		VehicleObject tracked;
		if (vehicleObject != null && vehicleObject.mpVehicle != null && vehicleObjects.TryGetValue(vehicleObject.mpVehicle, out tracked) && tracked == vehicleObject)
		{
			vehicleObjects[vehicleObject.mpVehicle] = null;
		}
		if (heldGem != null && (ScaleObject)heldGem == scaleObject)
		{
			heldGem = null;
		}
	}

	/// <summary>
	/// Objects for the vehicles that are due (their delay in days after they were first seen), and
	/// the objects of vehicles the game no longer has are recycled.
	/// </summary>
	private void SyncVehicles(IGame game)
	{
		List<Vehicle> active = new List<Vehicle>(game.ActiveVehicles);
		HashSet<Vehicle> activeSet = new HashSet<Vehicle>(active);

		List<Vehicle> gone = null;
		foreach (KeyValuePair<Vehicle, VehicleObject> pair in vehicleObjects)
		{
			if (!activeSet.Contains(pair.Key))
			{
				(gone ??= new List<Vehicle>()).Add(pair.Key);
			}
		}
		foreach (Vehicle vehicle in new List<Vehicle>(vehicleSeenTurn.Keys))
		{
			if (!activeSet.Contains(vehicle))
			{
				vehicleSeenTurn.Remove(vehicle);
			}
		}
		if (gone != null)
		{
			foreach (Vehicle vehicle in gone)
			{
				VehicleObject vehicleObject = vehicleObjects[vehicle];
				vehicleObjects.Remove(vehicle);
				if (vehicleObject != null && vehicleObject.mpVehicle == vehicle)
				{
					vehicleObject.Recycle();
				}
			}
		}

		int turn = World.instance.DiseaseTurn;
		foreach (Vehicle vehicle in active)
		{
			if (vehicle == null || vehicleObjects.ContainsKey(vehicle))
			{
				continue;
			}
			int seen;
			if (!vehicleSeenTurn.TryGetValue(vehicle, out seen))
			{
				seen = turn;
				vehicleSeenTurn[vehicle] = turn;
			}
			if (turn - seen < vehicle.delay)
			{
				continue;
			}
			vehicleSeenTurn.Remove(vehicle);
			SpawnVehicle(game, vehicle);
		}
	}

	/// <summary>
	/// The vehicle's object sets off from its source (where it is now, for a loaded game) to its
	/// destination. Without countries on the map or a prefab for its kind, the vehicle arrives at
	/// once so the game goes on without it.
	/// </summary>
	private void SpawnVehicle(IGame game, Vehicle vehicle)
	{
		CountryView source = vehicle.source != null ? GetCountryView(vehicle.source.id) : null;
		CountryView destination = vehicle.destination != null ? GetCountryView(vehicle.destination.id) : null;
		if (source == null || destination == null || GetVehiclePrefab(vehicle) == null)
		{
			ArriveWithoutObject(game, vehicle);
			return;
		}
		VehicleObject vehicleObject = null;
		try
		{
			vehicleObject = VehicleObject.CreateVehicle(vehicle);
			// Templates and pooled objects are inactive; a vehicle sets off active.
			vehicleObject.gameObject.SetActive(true);
			BoatObject boat = vehicleObject as BoatObject;
			if (boat != null)
			{
				bool reverse;
				RouteBoat route = FindBoatRoute(vehicle.source.id, vehicle.destination.id, out reverse);
				boat.SetRoute(route, reverse);
			}
			Vector3? start = vehicle.currentPosition ?? vehicle.sourcePosition;
			if (start.HasValue || vehicle.destinationPosition.HasValue)
			{
				vehicleObject.InitialiseTargeted(vehicle, source, destination, VehicleColour, VehicleSpecularColour, start, vehicle.destinationPosition);
			}
			else
			{
				vehicleObject.Initialise(vehicle, source, destination, VehicleColour, VehicleSpecularColour);
			}
		}
		catch (Exception e)
		{
			ReportFailure(vehicle.type + "/" + vehicle.subType, e);
			if (vehicleObject != null)
			{
				Destroy(vehicleObject.gameObject);
			}
			ArriveWithoutObject(game, vehicle);
			return;
		}
		vehicleObjects[vehicle] = vehicleObject;
		if (!mpScaleObjects.Contains(vehicleObject))
		{
			mpScaleObjects.Add(vehicleObject);
		}
	}

	private void ArriveWithoutObject(IGame game, Vehicle vehicle)
	{
		vehicleObjects[vehicle] = null;
		game.VehicleArrived(vehicle, vehicle.destinationPosition);
	}

	private void ReportFailure(string kind, Exception e)
	{
		if (reportedFailures.Add(kind))
		{
			Debug.LogWarning("CInterfaceManager: no map object for " + kind + " (" + e.Message + "); such vehicles arrive at once");
		}
	}

	/// <summary>A boat route between the ports: the scene's route, or the one the other way round (reverse).</summary>
	public void AddRoute(string source, string destination, RouteBoat route)
	{
		if (!string.IsNullOrEmpty(source) && !string.IsNullOrEmpty(destination) && route != null)
		{
			boatRoutes[source + ">" + destination] = route;
		}
	}

	private RouteBoat FindBoatRoute(string source, string destination, out bool reverse)
	{
		RouteBoat route;
		reverse = false;
		if (boatRoutes.TryGetValue(source + ">" + destination, out route) && route != null)
		{
			return route;
		}
		if (boatRoutes.TryGetValue(destination + ">" + source, out route) && route != null)
		{
			reverse = true;
			return route;
		}
		return null;
	}

	#endregion

	#region Vampires

	/// <summary>
	/// The vampires on the map follow the model: each living vampire of the diseases has an
	/// object on its country (hidden while it flies), and objects of vampires that are gone go.
	/// </summary>
	public void UpdateVampires()
	{
		World world = World.instance;
		HashSet<Vampire> vampires = new HashSet<Vampire>();
		if (world != null)
		{
			foreach (Disease disease in world.diseases)
			{
				if (disease != null && disease.vampires != null)
				{
					vampires.UnionWith(disease.vampires);
				}
			}
		}

		foreach (Vampire vampire in new List<Vampire>(vampireObjects.Keys))
		{
			VampireObject vampireObject = vampireObjects[vampire];
			if (vampireObject == null)
			{
				vampireObjects.Remove(vampire);
			}
			else if (!vampires.Contains(vampire))
			{
				vampireObjects.Remove(vampire);
				vampireObject.Remove();
			}
			else
			{
				vampireObject.UpdateVampire();
			}
		}

		if (vampirePrefab == null)
		{
			return;
		}
		foreach (Vampire vampire in vampires)
		{
			if (vampire == null || vampireObjects.ContainsKey(vampire) || vampire.vampireHealth <= 0f)
			{
				continue;
			}
			VampireObject vampireObject = null;
			try
			{
				vampireObject = Instantiate(vampirePrefab);
				vampireObject.gameObject.SetActive(true);
				if (vampire.currentPosition.HasValue)
				{
					vampireObject.transform.position = vampire.currentPosition.Value;
				}
				vampireObject.Initialise(vampire);
			}
			catch (Exception e)
			{
				ReportFailure("vampire", e);
				if (vampireObject != null)
				{
					Destroy(vampireObject.gameObject);
				}
				continue;
			}
			vampireObjects[vampire] = vampireObject;
			mpScaleObjects.Add(vampireObject);
		}
	}

	#endregion

	#region Nexus marks

	/// <summary>
	/// The disease's nexus mark stands on the country (online games): made when the disease has
	/// none, moved when its nexus moved. The local player's own mark shows itself.
	/// </summary>
	public void SpawnAndUpdateNexus(Disease disease, Country nexus)
	{
		if (disease == null || nexus == null)
		{
			return;
		}
		NexusObject mark;
		if (nexusObjects.TryGetValue(disease, out mark) && mark != null)
		{
			if (mark.country == nexus)
			{
				return;
			}
			RemoveNexusMark(mark, 0f);
		}
		nexusObjects.Remove(disease);
		CountryView view = GetCountryView(nexus.id);
		if (view == null || nexusPrefab == null)
		{
			return;
		}
		try
		{
			mark = Instantiate(nexusPrefab);
			mark.gameObject.SetActive(true);
			mark.transform.position = nexus.initialSpawnPosition ?? view.transform.position;
			mark.Initialise(disease, view, disease == localPlayerDisease);
		}
		catch (Exception e)
		{
			ReportFailure("nexus", e);
			if (mark != null)
			{
				Destroy(mark.gameObject);
			}
			return;
		}
		nexusObjects[disease] = mark;
		mpScaleObjects.Add(mark);
	}

	/// <summary>The nexus on the country was found (versus): its mark shows it.</summary>
	public void SetNexusFound(Country country)
	{
		foreach (NexusObject mark in nexusObjects.Values)
		{
			if (mark != null && mark.country == country)
			{
				mark.SetFound();
			}
		}
	}

	/// <summary>The nexus on the country was smashed (co-op): its mark plays its end and goes.</summary>
	public void DestroyNexus(Country country)
	{
		foreach (KeyValuePair<Disease, NexusObject> pair in new List<KeyValuePair<Disease, NexusObject>>(nexusObjects))
		{
			if (pair.Value != null && pair.Value.country == country)
			{
				nexusObjects.Remove(pair.Key);
				pair.Value.DestroyNexus();
				RemoveNexusMark(pair.Value, nexusDestroyTime);
			}
		}
	}

	private void RemoveNexusMark(NexusObject mark, float delay)
	{
		mark.Cleanup();
		Destroy(mark.gameObject, delay);
	}

	#endregion

	#region Gems

	/// <summary>The player picked the gem up to move it; a gem picked before goes back to where it was.</summary>
	public void DoGemClick(GemObject gem)
	{
		if (heldGem != null && heldGem != gem && heldGem.gameObject.activeInHierarchy)
		{
			heldGem.CancelMove();
		}
		heldGem = gem;
	}

	/// <summary>A gem still held goes back to its place.</summary>
	private void ReleaseHeldGem()
	{
		if (heldGem != null && heldGem.gameObject.activeInHierarchy)
		{
			heldGem.CancelMove();
		}
		heldGem = null;
	}

	#endregion

	/// <summary>
	/// Prefabs kept in the scene under this object are templates: they are hidden so they don't
	/// act as vehicles themselves.
	/// </summary>
	private void HidePrefabs()
	{
		Component[] prefabs = { planePrefab, helicopterPrefab, boatPrefab, hordePrefab, vampireTravelPrefab, missilePrefab, dronePrefab, targetingDronePrefab, vampirePrefab, nexusPrefab };
		foreach (Component prefab in prefabs)
		{
			if (prefab != null && prefab.transform.IsChildOf(transform) && prefab.transform != transform)
			{
				prefab.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>The vehicles', vampires' and nexus marks' objects go, and the picked gem is let go.</summary>
	private void ClearMapObjects()
	{
		foreach (VehicleObject vehicleObject in vehicleObjects.Values)
		{
			if (vehicleObject != null)
			{
				mpScaleObjects.Remove(vehicleObject);
				Destroy(vehicleObject.gameObject);
			}
		}
		vehicleObjects.Clear();
		vehicleSeenTurn.Clear();
		foreach (VampireObject vampireObject in vampireObjects.Values)
		{
			if (vampireObject != null)
			{
				vampireObject.Remove();
			}
		}
		vampireObjects.Clear();
		foreach (NexusObject mark in nexusObjects.Values)
		{
			if (mark != null)
			{
				RemoveNexusMark(mark, 0f);
			}
		}
		nexusObjects.Clear();
		heldGem = null;
	}
}
