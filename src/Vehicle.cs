using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something travelling over the map between countries: a plane or boat on a route carrying
/// infected people, a zombie, ape or vampire horde, a drone, a missile. The model side only:
/// VehicleObject draws it, and the game calls VehicleArrived when it gets there. Per-disease
/// counts (infected, zombies, apes) are indexed like World.instance.diseases.
/// </summary>
public class Vehicle
{
	public enum EVehicleType
	{
		Airplane,
		Boat,
		Helicopter,
		ZombieHorde,
		Drone,
		TargetingDrone,
		Missile
	}

	public enum EVehicleSubType
	{
		Standard,
		Normal,
		Unscheduled,
		Cure,
		MainVaccine,
		CureInvestigate,
		Intel,
		Neurax,
		Zombies,
		Fort,
		MiniFort,
		FortEscapees,
		ApeHorde,
		ApeHordeNoColony,
		ApeLabPlane,
		VampireShort,
		VampireLong,
		VampireHordeFast,
		VampireHordeSlow,
		Nuke,
		TargetingDrone_Linear,
		TargetingDrone_Circular
	}

	/// <summary>
	/// Map units per unit of circleRadius: the drone's range ring is drawn at circleRadius times
	/// VehicleObject.BASE_SPEED_MULTIPLIER.
	/// </summary>
	private const float RANGE_SCALE = 0.07042254f;

	/// <summary>The last id handed out (ids start at 1). Saved games and co-op start messages carry it.</summary>
	private static int counter;

	public int id;

	public EVehicleType type;

	public EVehicleSubType subType;

	/// <summary>Game turns before the vehicle sets off; callers set 0 to send it at once.</summary>
	public int delay = 1;

	/// <summary>The disease the vehicle works for (cure planes, nukes, vampires, drones); may be null.</summary>
	public Disease actingDisease;

	public Country source;

	public Country destination;

	/// <summary>The country a horde or drone is over now; null over the sea.</summary>
	public Country currentCountry;

	/// <summary>The last country a horde was over before it reached the sea.</summary>
	public Country lastHordeCountry;

	public Vector3? sourcePosition;

	public Vector3? destinationPosition;

	/// <summary>Where the vehicle is now; the map object keeps it up to date.</summary>
	public Vector3? currentPosition;

	/// <summary>0 to 1 along the route, kept up to date by the map object.</summary>
	public float travelProgress;

	/// <summary>Infected people carried, per disease; null until some are added.</summary>
	public int[] infected;

	public int infectedTotal;

	/// <summary>The infection is carried unseen, so the plane shows no disease colour.</summary>
	public bool hiddenInfected;

	/// <summary>Zombies in a horde, per disease; null until some are added.</summary>
	public int[] zombies;

	public int zombieTotal;

	/// <summary>Infected apes in a horde, per disease; null until some are added.</summary>
	public long[] apes;

	/// <summary>Dead apes moving with the horde, per disease.</summary>
	public float[] apesEnteringDead;

	/// <summary>Share of the horde's apes that were infected when it left, per disease.</summary>
	public float[] apesHordeRatio;

	/// <summary>Apes held in the horde while it travels, per disease.</summary>
	public long[] apesStashed;

	/// <summary>The id of the vampire the vehicle carries; 0 when it carries none.</summary>
	public int vampireID;

	/// <summary>Speed of a horde on land; taken from the disease when the horde is filled.</summary>
	public float hordeSpeed = 1f;

	/// <summary>Multiplies hordeSpeed over water.</summary>
	public float hordeWaterSpeed = 1f;

	/// <summary>Range of a drone, in units of the range ring.</summary>
	public float circleRadius;

	/// <summary>Game seconds a drone stays out before it returns.</summary>
	public float droneAttackTimer;

	/// <summary>A new vehicle with the next id.</summary>
	public static Vehicle Create()
	{
		Vehicle vehicle = new Vehicle();
		counter++;
		vehicle.id = counter;
		return vehicle;
	}

	/// <summary>The last id handed out.</summary>
	public static int GetCounter()
	{
		return counter;
	}

	/// <summary>Sets the last id handed out (a loaded game, or the host's value in co-op).</summary>
	public static void ResetCounter(int value)
	{
		counter = value;
	}

	/// <summary>From source to destination; the map object picks the airports or ports.</summary>
	public void SetRoute(Country source, Country destination)
	{
		this.source = source;
		this.destination = destination;
		currentCountry = source;
	}

	/// <summary>From one map position in source to one in destination; the vehicle starts at the first.</summary>
	public void SetRoute(Country source, Country destination, Vector3 sourcePosition, Vector3 destinationPosition)
	{
		SetRoute(source, destination);
		this.sourcePosition = sourcePosition;
		this.destinationPosition = destinationPosition;
		currentPosition = sourcePosition;
	}

	public void AddInfected(Disease disease, int count)
	{
		int index = DiseaseIndex(disease);
		if (index < 0 || count <= 0)
		{
			return;
		}
		if (infected == null)
		{
			infected = new int[DiseaseCount()];
		}
		infected[index] += count;
		infectedTotal += count;
	}

	/// <summary>Fills a zombie horde; it moves at the disease's horde speeds.</summary>
	public void AddZombies(Disease disease, int count)
	{
		int index = DiseaseIndex(disease);
		if (index < 0)
		{
			return;
		}
		if (zombies == null)
		{
			zombies = new int[DiseaseCount()];
		}
		zombies[index] += count;
		zombieTotal += count;
		hordeSpeed = disease.hordeSpeed;
		hordeWaterSpeed = disease.hordeWaterSpeed;
	}

	/// <summary>
	/// Fills an ape horde with the infected apes leaving, the dead apes moving with them and the
	/// infected share; it moves at the disease's ape horde speed.
	/// </summary>
	public void AddApes(Disease disease, long infectedApes, long deadApes, float infectedRatio)
	{
		int index = DiseaseIndex(disease);
		if (index < 0)
		{
			return;
		}
		if (apes == null)
		{
			int count = DiseaseCount();
			apes = new long[count];
			apesEnteringDead = new float[count];
			apesHordeRatio = new float[count];
			apesStashed = new long[count];
		}
		apes[index] += infectedApes;
		apesStashed[index] += infectedApes;
		apesEnteringDead[index] += deadApes;
		apesHordeRatio[index] = infectedRatio;
		hordeSpeed = disease.apeHordeSpeed;
		hordeWaterSpeed = disease.hordeWaterSpeed;
	}

	/// <summary>The vehicle carries the vampire; it flies at its disease's horde speed.</summary>
	public void AddVampire(Vampire vampire)
	{
		vampireID = vampire.id;
		if (actingDisease == null)
		{
			actingDisease = vampire.actingDisease;
		}
		if (actingDisease != null)
		{
			hordeSpeed = actingDisease.hordeSpeed;
		}
	}

	/// <summary>
	/// True when a horde of the acting disease's apes over the country is inside this drone's
	/// range; target is the nearest one (null otherwise).
	/// </summary>
	public bool CheckHordeInRange(Country country, out Vehicle target)
	{
		target = null;
		if (country == null || !currentPosition.HasValue || CGameManager.game == null)
		{
			return false;
		}
		int index = DiseaseIndex(actingDisease);
		float range = circleRadius * RANGE_SCALE;
		float best = float.MaxValue;
		foreach (Vehicle vehicle in CGameManager.game.ActiveVehicles)
		{
			if (vehicle == this || vehicle.currentCountry != country || !vehicle.currentPosition.HasValue)
			{
				continue;
			}
			if (vehicle.subType != EVehicleSubType.ApeHorde && vehicle.subType != EVehicleSubType.ApeHordeNoColony)
			{
				continue;
			}
			if (vehicle.apes == null || (index >= 0 && (index >= vehicle.apes.Length || vehicle.apes[index] <= 0)))
			{
				continue;
			}
			float distance = FlatDistance(vehicle.currentPosition.Value, currentPosition.Value);
			if (distance <= range && distance < best)
			{
				best = distance;
				target = vehicle;
			}
		}
		return target != null;
	}

	/// <summary>True when the country's ape colony is inside this drone's range.</summary>
	public bool CheckColonyInRange(Country country)
	{
		if (country == null || !country.hasApeColony || !country.apeColonyPosition.HasValue || !currentPosition.HasValue)
		{
			return false;
		}
		return FlatDistance(country.apeColonyPosition.Value, currentPosition.Value) <= circleRadius * RANGE_SCALE;
	}

	/// <summary>Distance on the map plane (x, y); the map's depth (z) is ignored.</summary>
	private static float FlatDistance(Vector3 a, Vector3 b)
	{
		return Vector2.Distance(new Vector2(a.x, a.y), new Vector2(b.x, b.y));
	}

	private static int DiseaseIndex(Disease disease)
	{
		if (disease == null || World.instance == null)
		{
			return -1;
		}
		return World.instance.diseases.IndexOf(disease);
	}

	private static int DiseaseCount()
	{
		return World.instance.diseases.Count;
	}
}
