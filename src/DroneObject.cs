/*
 * Animates a drone vehicle on the map. Initialise places it at a source point, colours its meshes
 * and particles, sizes its radius rings from the vehicle's circle radius, and starts a countdown
 * from the vehicle's drone attack timer. Each frame, Update advances the countdown in game time,
 * spins the pivot, grows and shrinks the inner model at the start and end, and switches the attack
 * ring when apes come in range. When the countdown ends, the next frame reports arrival to the
 * game and calls Recycle, which hides the drone and finishes recycling two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DroneObject : VehicleObject
{
    public GameObject pivotObject;
    public GameObject scaleObject;
    public GameObject innerScaleObject;
    public GameObject inactiveRadiusObject;
    public GameObject attackRadiusObject;
    public MeshRenderer[] meshRenderers;
    public ParticleSystem[] particleSystems;
    public GameObject shadow;

	/// <summary>
	/// Degrees per game second around z; Initialise sets it to -40.
	/// </summary>
	private float rotationSpeed = -100;
	private float baseScale = 1;

	private float mfRotation;
	/// <summary>
	/// Game seconds until the drone counts as arrived.
	/// </summary>
	private float timeLeft;
	private float time;

    /// <summary>
    /// Radius ring size in world units, also used by SetScaleFactor to offset the model.
    /// </summary>
    private float maxDist;

	/// <summary>
	/// Length in game seconds of the grow-in and shrink-out phases of the inner model.
	/// </summary>
	private float maxTime;

    bool isAttacking = false;
    float lastAttackCheck = 0;

	public override void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
	{
		base.Initialise(vehicle, source, destination, color, colorRef);

		// A missing source position is chosen once, preferring the ape colony, then the fort, then
		// a random point inside the source country.
		if (!vehicle.sourcePosition.HasValue)
        {
            Country sourceOwner = source.GetCountry();
            if (sourceOwner == null)
                sourceOwner = vehicle.source;
            if (sourceOwner.hasApeColony && sourceOwner.apeColonyPosition.HasValue)
                vehicle.sourcePosition = sourceOwner.apeColonyPosition;
            else if (sourceOwner.HasFort() && sourceOwner.fortPosition.HasValue)
                vehicle.sourcePosition = sourceOwner.fortPosition;
			else
				vehicle.sourcePosition = source.GetRandomPositionInsideCountry();
        }

        vehicle.currentPosition = vehicle.sourcePosition;
        transform.position = vehicle.sourcePosition.Value;

		CSoundManager.instance.PlaySFX("drone_fly");

		enabled = true;
		mfFactor = 0;
		shadow.SetActive(true);
		for (int i = 0; i < meshRenderers.Length; i++)
        {
			meshRenderers[i].material.SetColor("_Color", color);
			meshRenderers[i].material.SetColor("_ReflectColor", colorRef);
        }
		for(int i = 0; i < particleSystems.Length; i++)
        {
			particleSystems[i].Clear();
			particleSystems[i].enableEmission = true;
			Color pcol = diseaseColor;
			// Only the hue comes from the disease colour; each system keeps the alpha of its own
			// start colour.
			pcol.a = particleSystems[i].startColor.a;
			particleSystems[i].startColor = pcol;
		}

		timeLeft = vehicle.droneAttackTimer;
		time = 0;

		maxTime = 1;

        // Both rings share one scale with z fixed at 1.
        maxDist = mpVehicle.circleRadius * BASE_SPEED_MULTIPLIER;
		Vector3 scale = new Vector3(maxDist, maxDist, 1);

		rotationSpeed = -40;

		attackRadiusObject.transform.localScale = scale;
		inactiveRadiusObject.transform.localScale = scale;
		inactiveRadiusObject.SetActive(true);
		attackRadiusObject.SetActive(false);

		InitialiseDiseaseTrail();

		for (int i = 0; i < meshRenderers.Length; i++)
        {
			meshRenderers[i].enabled = true;
        }
		gameObject.SetActive(true);

		// Running one Update straight away applies the speed, rotation and scale before the first
		// rendered frame.
		Update();
	}

    public bool AnyTargetInRange()
    {
        // The current country is checked first, then every country except the source; each check
        // needs a living ape population before the horde or colony range test is made, and the
        // first hit returns true.
        LocalDisease dileaseAtCountry = mpVehicle.currentCountry.GetLocalDisease(mpVehicle.actingDisease);

        Vehicle target;

        if (dileaseAtCountry.apeTotalAlivePopulation > 0 && mpVehicle.CheckHordeInRange(mpVehicle.currentCountry, out target))
            return true;
        if (dileaseAtCountry.apeTotalAlivePopulation > 0 && mpVehicle.CheckColonyInRange(mpVehicle.currentCountry))
            return true;

        foreach (Country currentCountry in World.instance.countries)
        {
            if (currentCountry == mpVehicle.source)
                continue;

            LocalDisease diseaseAtCountry = currentCountry.GetLocalDisease(mpVehicle.actingDisease);
            if (diseaseAtCountry.apeTotalAlivePopulation > 0 && mpVehicle.CheckHordeInRange(currentCountry, out target))
                return true;
            if (diseaseAtCountry.apeTotalAlivePopulation > 0 && mpVehicle.CheckColonyInRange(currentCountry))
                return true;
        }

        return false;
    }

	void Update()
    {
		if (!CGameManager.game)
			return;

		if (CGameManager.game.CurrentGameState == IGame.GameState.EndGame)
			return;

		for (int i = 0; i < particleSystems.Length; i++)
		{
			// Particle playback follows game speed, so a paused game freezes the particles too.
			particleSystems[i].playbackSpeed = CGameManager.game.ActualSpeed;
		}

		if (CGameManager.game.ActualSpeed != 0)
        {
			// Arrival is flagged on one frame and handled on the next, so the vehicle is reported
			// before the object is recycled.
			if (arrived)
			{
				arrived = false;
				CGameManager.game.VehicleArrived(mpVehicle);
				Recycle();
			}
			else
			{
                bool attacking = isAttacking;

                // Targeting drones never show the attack ring.
                if (mpVehicle.type == Vehicle.EVehicleType.TargetingDrone)
                    attacking = false;
                else
                {
                    // The range scan walks every country, so it runs at most every half second of
                    // real time and reuses the last result in between.
                    if (Time.time - lastAttackCheck > 0.5f)
                    {
                        lastAttackCheck = Time.time;
                        attacking = AnyTargetInRange();
                    }

                    // The rings are toggled only on a change, not every frame.
                    if (attacking != isAttacking)
                    {
                        isAttacking = attacking;
                        attackRadiusObject.SetActive(isAttacking);
                        inactiveRadiusObject.SetActive(!isAttacking);
                    }
                }

				if (CGameManager.game.ActualSpeed != 0)
				{
					timeLeft -= CGameManager.game.DeltaGameTime;
					time += CGameManager.game.DeltaGameTime;

					pivotObject.transform.localRotation = Quaternion.Euler(0, 0, rotationSpeed * time);

					if (timeLeft <= 0) {
						arrived = true;
					}
					
					// With maxTime 1, the model is at 0.25 scale at time 0.25 and at 0.4 scale
					// when 0.4 seconds remain; with a timer under 1 second only the grow branch
					// applies.
					if (time < maxTime) {
						float scaleFac = time / maxTime;
						innerScaleObject.transform.localScale = new Vector3(scaleFac * baseScale, scaleFac * baseScale, scaleFac * baseScale);
					}
					else if (timeLeft < maxTime) {
						float scaleFac = timeLeft / maxTime;
						innerScaleObject.transform.localScale = new Vector3(scaleFac * baseScale, scaleFac * baseScale, scaleFac * baseScale);
					}

					UpdateDiseaseTrail();
				}
            }
		}
	}

	public override void Recycle()
	{
		base.Recycle();
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			meshRenderers[i].enabled = false;
		}
		for (int i = 0; i < particleSystems.Length; i++)
        {
			particleSystems[i].enableEmission = false;
        }
		shadow.SetActive(false);
		// Disabling the component stops Update, while the coroutine still runs because the
		// GameObject stays active.
		enabled = false;
		
		StartCoroutine(DoRecycle());
	}

	protected virtual IEnumerator DoRecycle() { 
		// Scaled wait of two seconds with emission off, so particles already emitted remain
		// visible before FinishRecycle.
		yield return new WaitForSeconds(2);
		FinishRecycle();
	}

	public override void SetScaleFactor(float factor)
	{
		// Factor 0 gives min and 1 gives max; the model sits half a ring radius along -x and its z
		// moves from -0.75 at factor 0 to -0.25 at factor 1.
		float scaleFactor = min + factor * (max - min);
		scaleObject.transform.localScale = Vector3.one * scaleFactor;
        scaleObject.transform.localPosition = new Vector3(-maxDist / 2, 0, (1.5f-factor) * -0.5f);
    }

    public void SetCirclePath()
    {
       
    }
}
