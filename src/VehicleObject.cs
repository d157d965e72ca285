/*
 * Represents a vehicle on the map: it picks its disease trail colour when initialised and drops
 * trail dots along the path it moves. Instances are pooled in a static table keyed by vehicle type
 * and then subtype. CreateVehicle reuses a pooled instance or instantiates a prefab, and
 * FinishRecycle deactivates an instance and returns it to the pool. Initialise must run on every
 * instance CreateVehicle returns, because reuse only clears its flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class VehicleObject : ScaleObject
{
	public static float BASE_SPEED_MULTIPLIER
	{
		get
		{
			return 0.07042254f;
		}
	}
	
	/// <summary>
	/// Pool keyed by type, then subtype. Inner dictionaries and lists are created lazily by
	/// BufferVehicle and are never removed.
	/// </summary>
	protected static Dictionary<Vehicle.EVehicleType,Dictionary<Vehicle.EVehicleSubType,List<VehicleObject>>> recycledVehicles = new Dictionary<Vehicle.EVehicleType,Dictionary<Vehicle.EVehicleSubType,List<VehicleObject>>>();
	
	/// <summary>
	/// This is the only place isTrailVisible can become true, so subclasses must call it directly;
	/// UpdateDiseaseTrail returns early while the flag is false. Visibility is only checked for the
	/// four listed subtypes, and only when the vehicle carries infection or zombies.
	/// </summary>
	protected  void InitialiseDiseaseTrail()
	{
		trailInitialised = true;
		if(meSType == Vehicle.EVehicleSubType.Standard || meSType == Vehicle.EVehicleSubType.Unscheduled || meSType == Vehicle.EVehicleSubType.Neurax || meSType == Vehicle.EVehicleSubType.VampireHordeSlow)
		{
			if(diseased || mpVehicle.infectedTotal > 0 || mpVehicle.zombieTotal > 0)
			{
				isTrailVisible = CGameManager.game.CanSeeDots(source);
			}
		}
		
		// Starts distance measurement at the current position rather than wherever a pooled
		// instance was last.
		lastTrail = transform.position;
	}
	
	/// <summary>
	/// Adds the distance moved since the last call to diseaseDotCounter, then spends it in steps of
	/// maxDot, placing one dot per step along this frame's direction. The remainder carries over to
	/// the next call.
	/// </summary>
	protected  void UpdateDiseaseTrail()
	{
		if(!isVehicleInitialised)
		{
			return;
		}
		
		if(!isTrailVisible)
		{
			return;
		}
		
		if(!trailInitialised)
		{
			InitialiseDiseaseTrail();
			return;
		}
		
		// If the object has not moved, Normalize leaves a zero vector and the counter is
		// unchanged, so no new dots appear.
		Vector3 dir = transform.position - lastTrail;
		diseaseDotCounter += dir.magnitude;
		dir.Normalize();
		
		// Keeps the step size positive so the loop below always terminates.
		if(diseaseDotDistance < 0.01f)
		{
			diseaseDotDistance = 0.01f;
		}
		
		float alongDist = 0.0f;
		// For example, with spacing 3, carried 1 and moved 7.5, the counter is 8.5 and maxDot is
		// max(3, 8.5/30) = 3. Dots land 3 and 6 along, and 2.5 carries over. After a jump of 300,
		// maxDot becomes 10, which caps the frame at about 30 dots.
		float maxDot = Mathf.Max(diseaseDotDistance, diseaseDotCounter / maxDotsPerFrame);
		while(diseaseDotCounter > maxDot)
		{
			diseaseDotCounter -= maxDot;
			alongDist += maxDot;
			if(mpVehicle.actingDisease != null)
			{
				DiseaseTrailParticles.instance.AddParticle(lastTrail + (alongDist * dir), diseaseColor, mpVehicle.actingDisease.id, mpVehicle.type);
			}
			else
			{
				// With no acting disease, one dot is placed for each disease index that has
				// infected, zombie or ape counts above zero. The set merges indices that appear in
				// several arrays.
				HashSet<int> diseaseIndexSet = new HashSet<int>();
				if(mpVehicle.infected != null)
				{
					for(int i = 0; i < mpVehicle.infected.Length; i++)
					{
						if(mpVehicle.infected[i] > 0)
						{
							diseaseIndexSet.Add(i);
						}
					}
				}
				if(mpVehicle.zombies != null)
				{
					for(int i = 0; i < mpVehicle.zombies.Length; i++)
					{
						if(mpVehicle.zombies[i] > 0)
						{
							diseaseIndexSet.Add(i);
						}
					}
				}
				if(mpVehicle.apes != null)
				{
					for(int i = 0; i < mpVehicle.apes.Length; i++)
					{
						if(mpVehicle.apes[i] > 0)
						{
							diseaseIndexSet.Add(i);
						}
					}
				}
				foreach(int index in diseaseIndexSet)
				{
					DiseaseTrailParticles.instance.AddParticle(lastTrail + (alongDist * dir), diseaseColor, index, mpVehicle.type);
				}
			}
		}
		
		// Measured from the current position, so the next call only counts new movement.
		lastTrail = transform.position;
	}
	
	public Vehicle mpVehicle;
	public Country source;
	public Country destination;
	public Vehicle.EVehicleType meType;
	public Vehicle.EVehicleSubType meSType;
	protected bool arrived = false;
	protected Vector3 mStartPos;
	protected Vector3 mTargetPos;
	protected float mfFactor = 0;
	protected float mfFactorSpeed = 1;
	protected float mfDistance;
	public float diseaseDotDistance = 3.0f;
	protected float diseaseDotCounter;
	protected bool diseased;
	/// <summary>
	/// Caps how many dots one call can emit by widening the step when the accumulated distance is
	/// large.
	/// </summary>
	int maxDotsPerFrame = 30;
	
	private bool trailInitialised = false;
	private bool isVehicleInitialised = false;
	private Vector3 lastTrail;
	public Color diseaseColor;
	bool isTrailVisible = false;
	
	/// <summary>
	/// Resets the trail and pooled-state flags, then picks diseaseColor, which defaults to white.
	/// The choice depends on whether a replay, a multiplayer game or a single-player game is
	/// running. A positive zombie count then overrides the colour. The source parameter shadows the
	/// field, so country lookups here go through the CountryView until the fields are assigned at
	/// the end.
	/// </summary>
	public virtual void Initialise (Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
	{
		diseased = false;
		
		mpVehicle = vehicle;
		meType = vehicle.type;
		meSType = vehicle.subType;
		
		trailInitialised = false;
		isVehicleInitialised = true;
		diseaseDotCounter = 0.0f;
		diseaseColor = Color.white;
		isTrailVisible = false;
		
		if(CGameManager.game != null && CGameManager.game.IsReplayActive)
		{
			if(mpVehicle.vampireID > 0)
			{
				var colourSet = CGameManager.game.GetColourSet(mpVehicle.actingDisease.id);
				diseaseColor = colourSet.deadColour;
			}
			else if(mpVehicle.infectedTotal > 0)
			{
				if(CGameManager.IsCoopMPGame)
				{
					Country country = source.GetCountry();
					LocalDisease playerDisease = country.GetLocalDisease(CInterfaceManager.instance.localPlayerDisease);
					// Co-op assumes exactly two local diseases per country and takes whichever one
					// is not the local player's.
					LocalDisease otherDisease = (playerDisease == country.localDiseases[0]) ? country.localDiseases[1] : country.localDiseases[0];
					// Ties go to the local player's disease colour.
					if(playerDisease.allInfected >= otherDisease.allInfected)
					{
						DiseaseColourSet colourSet = CGameManager.game.GetColourSet(playerDisease.disease.id);
						diseaseColor = colourSet.infectedColour;
					}
					else
					{
						DiseaseColourSet colourSet = CGameManager.game.GetColourSet(otherDisease.disease.id);
						diseaseColor = colourSet.infectedColour;
					}
				}
				else
				{
					for(int i = 0; i < mpVehicle.infected.Length; i++)
					{
						if(mpVehicle.infected[i] > 0)
						{
							DiseaseColourSet colourSet = CGameManager.game.GetColourSet(i);
							diseaseColor = colourSet.infectedColour;
							break;
						}
					}
				}
			}
		}
		else if(CGameManager.IsMultiplayerGame)
		{
			// In multiplayer, colour is only set when dots are visible at either end, or for a
			// nuke missile.
			if(mpVehicle.infectedTotal > 0 && (CGameManager.game.CanSeeDots(source.GetCountry()) || 
											   CGameManager.game.CanSeeDots(destination.GetCountry()) || 
											   (meType == Vehicle.EVehicleType.Missile && meSType == Vehicle.EVehicleSubType.Nuke)))
			{
				if(CGameManager.IsCoopMPGame)
				{
					Country country = source.GetCountry();
					LocalDisease playerDisease = country.GetLocalDisease(CInterfaceManager.instance.localPlayerDisease);
					LocalDisease otherDisease = (playerDisease == country.localDiseases[0]) ? country.localDiseases[1] : country.localDiseases[0];
					if(playerDisease.allInfected >= otherDisease.allInfected)
					{
						DiseaseColourSet colourSet = CGameManager.game.GetColourSet(playerDisease.disease.id);
						diseaseColor = colourSet.infectedColour;
					}
					else
					{
						DiseaseColourSet colourSet = CGameManager.game.GetColourSet(otherDisease.disease.id);
						diseaseColor = colourSet.infectedColour;
					}
				}
				else
				{
					for(int i = 0; i < mpVehicle.infected.Length; i++)
					{
						if(mpVehicle.infected[i] > 0)
						{
							DiseaseColourSet colourSet = CGameManager.game.GetColourSet(i);
							diseaseColor = colourSet.infectedColour;
							break;
						}
					}
				}
			}
		}
		else
		{
			// Single player only checks disease index 0, and uses its dead colour for any nonzero
			// vampireID.
			int diseaseIndex = 0;
			if(mpVehicle.infectedTotal > 0 && mpVehicle.infected[diseaseIndex] > 0)
			{
				DiseaseColourSet colourSet = CGameManager.game.GetColourSet(diseaseIndex);
				diseaseColor = colourSet.infectedColour;
			}
			else if(mpVehicle.vampireID != 0)
			{
				DiseaseColourSet colourSet = CGameManager.game.GetColourSet(diseaseIndex);
				diseaseColor = colourSet.deadColour;
			}
		}
		if(mpVehicle.zombieTotal > 0)
		{
			for(int i = 0; i < mpVehicle.zombies.Length; i++)
			{
				if(mpVehicle.zombies[i] > 0)
				{
					DiseaseColourSet colourSet = CGameManager.game.GetColourSet(i);
					diseaseColor = colourSet.infectedColour;
					break;
				}
			}
		}
		// Scales to the current camera zoom so a reused instance does not keep the scale it had
		// earlier.
		SetScaleFactor(Camera_Zoom.instance.currentZoomFactor);
		
		this.source = source.GetCountry();
		this.destination = destination.GetCountry();
		name = "Generic Vehicle";
	}
	
	/// <summary>
	/// This base version ignores startPos and endPos and just forwards to Initialise.
	/// </summary>
	public virtual void InitialiseTargeted (Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef, Vector3? startPos = null, Vector3? endPos = null)
	{
		Initialise(vehicle, source, destination, color, colorRef);
	}
	
	public static VehicleObject CreateVehicle (Vehicle v)
	{
		if(recycledVehicles.ContainsKey(v.type) && recycledVehicles[v.type].ContainsKey(v.subType) && recycledVehicles[v.type][v.subType].Count > 0)
		{
			VehicleObject vo = recycledVehicles[v.type][v.subType][0];
			// Clears these flags so UpdateDiseaseTrail does nothing until Initialise runs.
			// Instances pooled through FinishRecycle come back still inactive, because nothing
			// here reactivates them.
			vo.isVehicleInitialised = false;
			vo.isTrailVisible = false;
			recycledVehicles[v.type][v.subType].RemoveAt(0);
			return vo;
		}
		return GameObject.Instantiate(CInterfaceManager.instance.GetVehiclePrefab(v));
	}
	
	/// <summary>
	/// Pools under meType and meSType, which Initialise set, so the instance must have been
	/// initialised before it is buffered.
	/// </summary>
	public static void BufferVehicle (VehicleObject vo)
	{
		if(!recycledVehicles.ContainsKey(vo.meType))
		{
			recycledVehicles[vo.meType] = new Dictionary<Vehicle.EVehicleSubType, List<VehicleObject>>();
		}
		if(!recycledVehicles[vo.meType].ContainsKey(vo.meSType))
		{
			recycledVehicles[vo.meType][vo.meSType] = new List<VehicleObject>();
		}
		
		recycledVehicles[vo.meType][vo.meSType].Add(vo);
	}
	
	/// <summary>
	/// Stops trail updates and unregisters from scaling, but does not pool the instance; that
	/// happens only when FinishRecycle runs.
	/// </summary>
	public virtual void Recycle()
	{
		isTrailVisible = false;
		isVehicleInitialised = false;
		CInterfaceManager.instance.RemoveScaleObject(this);
	}
	
	protected virtual void FinishRecycle()
	{
		gameObject.SetActive(false);
		BufferVehicle(this);
	}
	
	public void OnEnable ()
	{
		var compInfo = GetComponentInChildren<TooltipVehicleInfo>();
		if(compInfo != null)
			compInfo.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides the first active TooltipVehicleInfo child along with this component.
	/// </summary>
	public void OnDisable ()
	{
		var compInfo = GetComponentInChildren<TooltipVehicleInfo>();
		if(compInfo != null)
			compInfo.gameObject.SetActive(false);
	}
}
