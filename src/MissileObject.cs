/*
 * Flies a vehicle model along an arc from a source country to a destination. The model grows after
 * launch, shrinks before landing, and tilts to follow the arc. Initialise or InitialiseTargeted
 * sets the start and target points, then SetupMissile picks scale and speed from the vehicle
 * subtype, colours meshes and particles, and places the object. Update advances a 0..1 progress
 * factor by game time. On the frame after progress reaches 1, arrival is reported, a nuke strike
 * is created for Nuke vehicles on the server or in AI games, and Recycle hides the object,
 * finishing two seconds later.
 */
using UnityEngine;
using System.Collections;

public class MissileObject : VehicleObject
{
    /// <summary>
    /// Converts Atan2 radians into the degrees used for euler angles.
    /// </summary>
    private static float mfRadTofDeg = 57.295776f;
    /// <summary>
    /// Flight distance at each end over which the model grows or shrinks.
    /// </summary>
    private static float mfArcLength = 0.6f;
    private static float scaleCureVehicle = 1.2f;
    private static float scaleNeuraxVehicle = 1.5f;
    private static float scaleFortVehicle = 1.0f;
    private static float scaleMiniFortVehicle = 0.6f;
    private static float scaleApeLabVehicle = 1.2f;

    /// <summary>
    /// Shared by all missiles; SetupMissile overwrites it from the subtype just before using it in
    /// mfFactorSpeed.
    /// </summary>
    private static float speedModifier = 142f;
    private static float speedNormal = 142f;
    private static float speedCureVehicle = 60f;
    private static float speedNeuraxVehicle = 60f;
    private static float speedFortVehicle = 35f;
    private static float speedApeLabVehicle = 35f;

    /// <summary>
    /// Per-subtype size multiplier; default vehicles get a random value between 0.8 and 1.
    /// </summary>
    private float baseScale = 1.0f;

    public GameObject rotationObject;
    public MeshRenderer[] meshRenderers;
    public ParticleSystem[] particleSystems;

    private Vector3? targetPosition;
    public GameObject shadow;

    /// <summary>
    /// Arc parameters computed once per flight in SetupMissile and read by each Update.
    /// </summary>
    private float mfRotation;
    private float mfArcScale;
    private float mfArcFinish;
    private float mfArcHeight;

    /// <summary>
    /// Set once the mid-flight full scale has been applied, so the middle section writes the scale
    /// only once.
    /// </summary>
    private bool hasSetMax = false;

    /// <summary>
    /// Disease that launched the vehicle; used to find the player credited with a nuke strike.
    /// </summary>
    Disease sender = null;

    #region Initialisation

    override public void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color,
        Color colorRef)
    {
        base.Initialise(vehicle, source, destination, color, colorRef);

        // add height offset
        Vector3 offset = new Vector3(0.0f, 0.0f, -0.2f);
        // Starts and ends at the country's airport when it has one, otherwise at the country view
        // itself.
        mStartPos = (source.mpAirport == null ? source.transform.position : source.mpAirport.transform.position) +
            offset;
        mTargetPos = (destination.mpAirport == null ? destination.transform.position : destination.mpAirport.transform.position) +
            offset;
        // The target is pushed 0.03 further along the flight direction.
        mTargetPos = mTargetPos + Vector3.Normalize(mTargetPos - mStartPos) * 0.03f;

        SetupMissile(vehicle, source, destination, color, colorRef);
    }

    override public void InitialiseTargeted(Vehicle vehicle, CountryView source, CountryView destination, Color color,
        Color colorRef, Vector3? startPos = null, Vector3? endPos = null)
    {
        base.InitialiseTargeted(vehicle, source, destination, color, colorRef, startPos, endPos);

        // add height offset
        Vector3 offset = new Vector3(0.0f, 0.0f, -0.2f);
        // Explicit start and end points replace the country or airport positions, and they get the
        // same height offset.
        if (startPos != null)
        {
            mStartPos = startPos.Value + offset;
        }
        else
        {
            mStartPos = (source.mpAirport == null ? source.transform.position : source.mpAirport.transform.position) + offset;
        }

        if (endPos != null)
        {
            mTargetPos = endPos.Value + offset;
        }
        else
        {
            mTargetPos = (destination.mpAirport == null ? destination.transform.position : destination.mpAirport.transform.position) + offset;
        }

        mTargetPos = mTargetPos + Vector3.Normalize(mTargetPos - mStartPos) * 0.03f;

        SetupMissile(vehicle, source, destination, color, colorRef);
    }

    private void SetupMissile(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
    {
        name = VehicleNameGenerator.Plane.Generate();

        // Resets progress and re-enables Update, so a recycled object can fly again.
        enabled = true;
        mfFactor = 0.0f;
        shadow.SetActive(true);

        // Each listed subtype has a fixed scale and speed; MiniFort and FortEscapees share the
        // mini scale and the fort speed.
        switch (meSType)
        {
            case Vehicle.EVehicleSubType.Cure:
                baseScale = MissileObject.scaleCureVehicle;
                MissileObject.speedModifier = MissileObject.speedCureVehicle;
                break;
            case Vehicle.EVehicleSubType.Fort:
                baseScale = MissileObject.scaleFortVehicle;
                MissileObject.speedModifier = MissileObject.speedFortVehicle;
                break;
            case Vehicle.EVehicleSubType.MiniFort:
                baseScale = MissileObject.scaleMiniFortVehicle;
                MissileObject.speedModifier = MissileObject.speedFortVehicle;
                break;
            case Vehicle.EVehicleSubType.FortEscapees:
                baseScale = MissileObject.scaleMiniFortVehicle;
                MissileObject.speedModifier = MissileObject.speedFortVehicle;
                break;
            case Vehicle.EVehicleSubType.ApeLabPlane:
                baseScale = MissileObject.scaleApeLabVehicle;
                MissileObject.speedModifier = MissileObject.speedApeLabVehicle;
                break;
            case Vehicle.EVehicleSubType.Neurax:
                baseScale = MissileObject.scaleNeuraxVehicle;
                MissileObject.speedModifier = MissileObject.speedNeuraxVehicle;
                break;
            default:
                baseScale = UnityEngine.Random.Range(0.8f, 1f);
                MissileObject.speedModifier = MissileObject.speedNormal;
                break;
        }

        for (int i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].material.SetColor("_Color", color);
            meshRenderers[i].material.SetColor("_SpecColor", colorRef);
        }

        // Particles are cleared of any previous flight and tinted with the disease colour, keeping
        // each system's own start alpha.
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Clear();
            particleSystems[i].enableEmission = true;
            Color psCol = diseaseColor;
            psCol.a = particleSystems[i].startColor.a;
            particleSystems[i].startColor = psCol;
        }

        mfDistance = Vector3.Distance(mStartPos, mTargetPos);

        // Distance at which the landing shrink begins.
        mfArcFinish = mfDistance - mfArcLength;
        // Progress added per unit of game time. Example, with the random, game-speed and base
        // factors all 1: distance 5 gives 142/10 = 14.2, and distance 1 gives 142/6 ≈ 23.7. The
        // extra 5 keeps flight times closer together: the short flight takes 0.6 times as long as
        // the longer one instead of 0.2.
        mfFactorSpeed = (CUtils.FloatRand(0.9f, 1.1f) * MissileObject.speedModifier *
            World.instance.gameSpeedModifier * VehicleObject.BASE_SPEED_MULTIPLIER) / (mfDistance + 5.0f);

        // Arc height is a tenth of the distance, held to 0.05..0.7, and mid-flight scale is a
        // third of it, held to 0.65..1. Example: distance 3 gives height 0.3 and scale 1; distance
        // 1.5 gives 0.15 and 0.65.
        mfArcHeight = Mathf.Clamp((mfDistance * 0.1f), 0.05f, 0.7f);
        mfArcScale = Mathf.Clamp(mfDistance / 3.0f, 0.65f, 1.0f);
        hasSetMax = false;

        Vector3 dir = mTargetPos - mStartPos;
        // Subtracting 90 degrees turns an angle measured from the x axis into one from the y axis,
        // so the object's local y axis points from start to target.
        mfRotation = Mathf.Atan2(dir.y, dir.x) * MissileObject.mfRadTofDeg - 90.0f;
        transform.localEulerAngles = new Vector3(0.0f, 0.0f, mfRotation);
        transform.position = mStartPos;

        InitialiseDiseaseTrail();

        // The model starts at zero scale and Update grows it.
        rotationObject.transform.localScale = Vector3.zero;

        for (int i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].enabled = true;
        }

        this.gameObject.SetActive(true);

        sender = vehicle.actingDisease;

        // Running Update once puts the object at its first arc position straight away.
        Update();
    }

    #endregion

    #region Update

    private void Update()
    {
        // Does nothing without a game or once the game has ended.
        if (!CGameManager.game)
           return;
 
        if (CGameManager.game.CurrentGameState == IGame.GameState.EndGame)
            return;

        // Particle playback follows game speed, so a paused game freezes the trail.
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].playbackSpeed = (float)CGameManager.game.ActualSpeed;
        }

        if (CGameManager.game.ActualSpeed != 0)
        {
            // Arrival is handled on the Update after progress reaches 1, so the final position is
            // drawn first. arrived is cleared before the report, so the report happens once.
            if (arrived)
            {
                // Nuke strikes are created only outside replays, and only by the server or in AI
                // games. The owning player is found by matching the sender disease by reference.
                if (!CGameManager.game.IsReplayActive && (CNetworkManager.network.IsServer || CGameManager.IsAIGame))
                {
                    if (meSType == Vehicle.EVehicleSubType.Nuke)
                        CGameManager.game.CreateNukeStrike(destination.id, mTargetPos, CNetworkManager.network.PlayerInfos.Find(p => ((object)p.disease == (object)sender)));
                }

                arrived = false;
                CGameManager.game.VehicleArrived(mpVehicle, mTargetPos);
                Recycle();
                return;
            }

            // The shadow sits at a fixed depth under the object's position from the previous step.
            Vector3 position = transform.position;
            position.z = -0.15f;
            shadow.transform.position = position;

            float step = mfFactorSpeed * CGameManager.game.DeltaGameTime;

            mfFactor += step;

            if (mfFactor >= 1.0f)
            {
                mfFactor = 1.0f;
                arrived = true;
            }

            float dist = mfFactor * mfDistance;
            Vector3 temp = Vector3.Lerp(mStartPos, mTargetPos,
                mfFactor);
            // Negative z is height here: the sine lifts the path by mfArcHeight at the midpoint
            // and brings it back to the straight line at both ends.
            temp.z -= Mathf.Sin(mfFactor * Mathf.PI) * mfArcHeight;

            float rScale;

            // Scale rises to full over the first 0.6 of distance and falls over the last 0.6,
            // never below 0.3. Example: with arc and base scale 1, distance 0.3 gives 0.5. On
            // flights shorter than 1.2 the two ramps overlap, and the growing branch wins while it
            // applies.
            if (dist < MissileObject.mfArcLength)
            {
                rScale = Mathf.Max(dist / MissileObject.mfArcLength *
                    mfArcScale*baseScale, 0.3f);
                rotationObject.transform.localScale = (Vector3.one * rScale);
            }
            else if (dist >
                this.mfArcFinish)
            {
                rScale = Mathf.Max((1.0f - ((dist - mfArcFinish) /
                    mfArcLength)) * mfArcScale*baseScale, 0.3f);
                rotationObject.transform.localScale = (Vector3.one * rScale);
            }
            else if (!hasSetMax)
            {
                hasSetMax = true;
                rotationObject.transform.localScale = (Vector3.one * mfArcScale * baseScale);
            }

            Vector3 dir = temp - transform.position;

            // Pitch is the angle of this step's motion above the xy plane: its z change over its
            // horizontal length.
            float angleVertical = Mathf.Atan2(dir.z, Mathf.Pow(Mathf.Pow(dir.x, 2) + Mathf.Pow(dir.y, 2), 0.5f));

            rotationObject.transform.localEulerAngles = new Vector3(angleVertical * mfRadTofDeg, 0.0f, 0.0f);

            transform.position = temp;

            UpdateDiseaseTrail();
        }
    }

    #endregion



    #region Recycling

    /// <summary>
    /// Hides the meshes and shadow and stops Update, but only stops particle emission, so particles
    /// already emitted remain during the two-second wait before FinishRecycle.
    /// </summary>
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
        enabled = false;
        StartCoroutine(DoRecycle());
    }

    protected virtual IEnumerator DoRecycle()
    {
        yield return new WaitForSeconds(2);
        FinishRecycle();
    }

    #endregion
}
