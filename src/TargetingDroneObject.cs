/*
 * Animates a targeting drone that flies in an arc from a start point to its target, then circles
 * the target until a timer runs out or the local disease is consumed. Initialise resets all
 * per-flight state and calls Update once so the drone is placed immediately. Update then advances
 * it by game delta time each frame and does nothing while game speed is zero. The linear subtype
 * moves and grows the drone, and on reaching the target switches the vehicle to the circular
 * subtype, which orbits and shrinks it. Explode or the timer sets a flag that the next running
 * Update turns into Recycle.
 */
using UnityEngine;
using System.Collections;
public class TargetingDroneObject : VehicleObject
{
	public GameObject pivotObject;
	public GameObject scaleObject;
	public GameObject innerScaleObject;
	public GameObject explosion;
	public GameObject rotationObject;

	public MeshRenderer[] meshRenderers;
	public ParticleSystem[] particleSystems;

	public GameObject shadow;
    private float rotationSpeed = -100f;
    private float baseScale = 1.25f;
    private float mfRotation;
	private float timeLeft = 0;
	private float time = 0;
	private float maxDist = 0;
	private float maxTime = 1;
    private static float speedModifier = 25f;
    private float mfArcScale;


    private float mfArcFinish;
    private float mfArcHeight;

    static float mfArcLength = 0.6f;
    private bool hasSetMax = false;

    public override void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
    {
        base.Initialise(vehicle, source, destination, color, colorRef);
        destroyed = false;

        // The start point is chosen once and stored on the vehicle, so a later Initialise for the
        // same vehicle reuses it. A fort position wins over a random point inside the country.
        if (!vehicle.sourcePosition.HasValue)
        {
            Country country = source.GetCountry();
            if (country == null)
                country = vehicle.source;

            if (country.HasFort() && country.fortPosition.HasValue)
                vehicle.sourcePosition = country.fortPosition;
            else
                vehicle.sourcePosition = source.GetRandomPositionInsideCountry();



        }

        vehicle.currentPosition = vehicle.sourcePosition;

        mStartPos = vehicle.currentPosition.Value;
        transform.position = vehicle.sourcePosition.Value;

        innerScaleObject.gameObject.SetActive(true);

        CSoundManager.instance.PlaySFX("drone_fly", false, 1);

        base.enabled = true;

        mfFactor = 0f;

        mTargetPos = vehicle.destinationPosition.Value;

        mfDistance = Vector3.Distance(mStartPos, mTargetPos);

        // Speed is a random 0.9–1.1 jitter times global speed factors, divided by distance plus 5.
        // At distance 5 the divisor is 10 and at distance 15 it is 20, so longer trips take longer
        // but not in proportion.
        mfFactorSpeed = CUtils.FloatRand(0.9f, 1.1f) * speedModifier * World.instance.gameSpeedModifier * BASE_SPEED_MULTIPLIER / (mfDistance + 5);

        // Arc height is a tenth of the distance, kept within 0.05–0.7: distance 3 gives 0.3 and
        // distance 10 gives 0.7.
        mfArcHeight = Mathf.Clamp(mfDistance * 0.1f, 0.05f, 0.7f);
        mfArcScale = Mathf.Clamp(mfDistance / 3, 0.65f, 1f);

        shadow.SetActive(true);

        for (int i = 0; i < meshRenderers.Length; ++i)
        {
            meshRenderers[i].material.SetColor("_Color", color);
            meshRenderers[i].material.SetColor("_ReflectColor", colorRef);
        }

        for (int n = 0; n < particleSystems.Length; n++)
        {
            particleSystems[n].Clear();
            particleSystems[n].enableEmission = true;

            // Each particle system keeps its own alpha but takes the RGB of the disease colour.
            Color col = diseaseColor;
            col.a = particleSystems[n].startColor.a;
            particleSystems[n].startColor = col;
        }

        timeLeft = (float)vehicle.droneAttackTimer;
        time = 0;
        maxTime = 1;
        maxDist = (float)mpVehicle.circleRadius * BASE_SPEED_MULTIPLIER;
        rotationSpeed = -40;
        scaleObject.transform.localPosition = new Vector3(0, -1, 0);


        InitialiseDiseaseTrail();

        for (int a = 0; a < meshRenderers.Length; ++a)
            meshRenderers[a].enabled = true;

        gameObject.SetActive(true);

        name = "Targeting Drone";

        Update();
    }

    void Update()
    {
        if (!CGameManager.game)      
            return;

        if (CGameManager.game.CurrentGameState == IGame.GameState.EndGame)        
            return;

        // Particle playback follows game speed, so effects freeze when the game is paused.
        for (int n = 0; n < particleSystems.Length; n++)
            particleSystems[n].playbackSpeed = (float)CGameManager.game.ActualSpeed;

        // At speed zero nothing below runs, so a pending explosion or arrival waits until the game
        // resumes.
        if (CGameManager.game.ActualSpeed != 0)
        {
            if (destroyed)
            {
                innerScaleObject.gameObject.SetActive(false);
                explosion.gameObject.SetActive(true);

                Recycle();
            }
            else if (arrived)
            {
                //recycle

                arrived = false;
                CGameManager.game.VehicleArrived(mpVehicle, null);

                Recycle();
            }
            else
            {
                if (mpVehicle.subType == Vehicle.EVehicleSubType.TargetingDrone_Linear)
                {
                    float fFactor = mfFactorSpeed * CGameManager.game.DeltaGameTime;

                    mfFactor += fFactor;
                    // Progress is clamped at 1 so the drone never overshoots the target.
                    if (mfFactor >= 1)
                    {
                        mfFactor = 1;
                    }

                    float travelled = mfFactor * mfDistance;

                    Vector3 vPos = Vector3.Lerp(mStartPos, mTargetPos, mfFactor);
                    // The sine term is zero at both ends and reaches mfArcHeight halfway, bending
                    // the path along z.
                    vPos.z -= Mathf.Sin(mfFactor * 180 * Mathf.Deg2Rad) * mfArcHeight;
                    transform.position = vPos;

                    if (travelled < mfArcLength)
                    {
                        // Scale grows with distance travelled and never drops below 0.3. After 0.3
                        // units it is 0.3/0.6*1.25 = 0.625.
                        float iScale = Mathf.Max((travelled / mfArcLength) * baseScale, 0.3f);

                        innerScaleObject.transform.localScale = new Vector3(iScale, iScale, iScale);
                    }
                    else
                        if (!hasSetMax)
                        {
                            // The full size is written once rather than every frame.
                            hasSetMax = true;
                            innerScaleObject.transform.localScale = new Vector3(baseScale, baseScale, baseScale);
                        }



                    // On arrival the vehicle moves to the circling phase, and from the next Update
                    // the else branch runs.
                    if (mfFactor >= 1)
                    {
                        mpVehicle.destination.GetLocalDisease(mpVehicle.actingDisease);

                        World.instance.DroneStartCircling(mpVehicle);

                        mpVehicle.subType = Vehicle.EVehicleSubType.TargetingDrone_Circular;
                    }

                    scaleObject.transform.localPosition = Vector3.Lerp(scaleObject.transform.localPosition, new Vector3(-1.4f,0,-1), CGameManager.game.DeltaGameTime);

                    // Moves the xy heading into xz so that LookRotation about up yields the
                    // heading as a yaw angle. For a target straight along +x the yaw is 90, and
                    // the pivot gets a z rotation of -90.
                    Vector3 vCirclePos = mTargetPos - mStartPos;
                    vCirclePos.z = vCirclePos.y;
                    vCirclePos.y = 0;

                    Quaternion rot = Quaternion.LookRotation(vCirclePos, Vector3.up);
                    Vector3 rotEuler = rot.eulerAngles;

                    pivotObject.transform.rotation = Quaternion.Euler(0, 0, -rotEuler.y);
                }
                else
                {
                    // When mfFactor is 0 or 1 the sine term is zero, so the drone sits on the
                    // target and only the pivot turns.
                    Vector3 vPos = mTargetPos;
                    vPos.z -= Mathf.Sin(mfFactor * 180 * Mathf.Deg2Rad) * mfArcHeight;
                    transform.position = vPos;

                    // If the target's local disease has been consumed, the drone blows up instead
                    // of waiting out its timer.
                    if (mpVehicle.destination.GetLocalDisease(mpVehicle.actingDisease).consumeFlag > 0)
                    {
                        //Blow up
                        CGameManager.game.DroneDestroyed(mpVehicle);

                        Explode();
                    }
                    else
                    {
                        timeLeft -= CGameManager.game.DeltaGameTime;
                        time += CGameManager.game.DeltaGameTime;

                        // The orbit offset is 1.4 while two or more seconds remain, then shrinks
                        // linearly to 0.7 at one second left and 0 at none.
                        float f = 1.4f * (1.0f - Mathf.Clamp01((2 - timeLeft) / 2));

                        scaleObject.transform.localPosition = Vector3.Lerp(scaleObject.transform.localPosition, new Vector3(-f, 0, -1), CGameManager.game.DeltaGameTime);
                        pivotObject.transform.Rotate(Vector3.forward, rotationSpeed * CGameManager.game.DeltaGameTime);

                        if (timeLeft <= 0)
                        {
                            arrived = true;
                        }

                        float scale;
                        // The drone stays at full size for the first maxTime seconds of circling.
                        // In the last maxTime seconds its scale follows the time left, so 0.5 s
                        // left gives 0.5*1.25 = 0.625.
                        if (time < maxTime)
                        {
                            innerScaleObject.transform.localScale = new Vector3(baseScale, baseScale, baseScale);
                        }
                        else
                        {
                            if (timeLeft < maxTime)
                            {
                                scale = timeLeft / maxTime;
                                innerScaleObject.transform.localScale = new Vector3(scale * baseScale, scale * baseScale, scale * baseScale);
                            }
                        }

                    }

                    UpdateDiseaseTrail();
                }
            }
        }
    }


    

    public void Explode()
    {
        // Explode only sets the flag; the explosion effect and Recycle happen in the next running
        // Update.
        Debug.Log("EXPLIDING: " + mpVehicle.id);
        CSoundManager.instance.PlaySFX("vampire_drone_destroyed", false, 1);
        destroyed = true;
    }

    private bool destroyed = false;

    public override void Recycle()
    {
        base.Recycle();

        // Disabling the component stops Update, so the still-set destroyed flag does not trigger
        // Recycle again on every frame during the delay.
        base.enabled = false;

        StartCoroutine(DoRecycle());
    }

    protected virtual IEnumerator DoRecycle()
    {
        // Waits four seconds so the explosion and trailing particles can play out before
        // everything is hidden.
        yield return new WaitForSeconds(4);

        for (int n = 0; n < particleSystems.Length; n++)
        {
            particleSystems[n].enableEmission = false;
            particleSystems[n].Simulate(0, true, true);
        }

        for (int a = 0; a < meshRenderers.Length; ++a)
            meshRenderers[a].enabled = false;

        shadow.SetActive(false);
        explosion.SetActive(false);

        FinishRecycle();
    }

    public override void SetScaleFactor(float factor)
    {
        float scale = min + (factor * (max - min));

        // Scale goes on the child scaleObject, which leaves the drone's own transform free for its
        // flight position.
        scaleObject.transform.localScale = Vector3.one * scale;
    }

    public void SetCirclePath()
    {

    }
}
