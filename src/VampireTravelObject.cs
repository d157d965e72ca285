/*
 * Flies a vampire sprite in a straight line between two points at the vehicle's horde speed, then
 * reports arrival and destroys itself. Initialise uses the two country view positions, and
 * InitialiseTargeted uses optional explicit points. Either one sets the endpoints with a small
 * negative z and calls SetupVampire, which orients the sprite and starts movement. Update advances
 * the move by game delta time and re-reads horde speed every frame; arrival is flagged in one
 * frame and handled in the next.
 */
using UnityEngine;
using System.Collections;
public class VampireTravelObject : VehicleObject
{
    private IGame game = null;

    float randSpeed = 1f;
    bool moving = false;

    public GameObject landingEffect;
    public GameObject flyingEffect;

    public SpriteRenderer spriteRenderer;
    public Animator animator;
    public override void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
    {
        base.Initialise(vehicle, source, destination, color, colorRef);

        Vector3 v = new Vector3(0, 0, -0.05f);

        mStartPos = source.transform.position + v;
        mTargetPos = destination.transform.position + v;

        SetupVampire(vehicle, source, destination, color, colorRef);

        game = CGameManager.game;

        name = "Vampire Flying";
    }

    public override void InitialiseTargeted(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef, Vector3? startPos = null, Vector3? endPos = null)
    {
        base.InitialiseTargeted(vehicle, source, destination, color, colorRef, startPos, endPos);


        Vector3 v = new Vector3(0, 0, -0.1f);
        mStartPos = (startPos.HasValue ? startPos.Value : source.transform.position) + v;
        mTargetPos = (endPos.HasValue ? endPos.Value : destination.transform.position) + v;

        game = CGameManager.game;

        SetupVampire(vehicle, source, destination, color, colorRef);
    }

    void SetupVampire (Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
    {        
        moving = false;
        mfFactor = 0f;
        diseaseDotCounter = 0;
        diseased = true;

        Vector3 p0 = mStartPos;
        Vector3 p1 = mTargetPos;

        Vector3 dif = (p1 - p0).normalized;

        mfDistance = Vector3.Distance(mStartPos, mTargetPos);

        // The heading is tilted at most 40 degrees from horizontal. Direction (1,1) gives 45
        // degrees, clamped to 40; (-1,-1) gives -135, shifted to 225 and clamped to 220.
        float rad = Mathf.Atan2(dif.y, dif.x);
        float deg = rad * Mathf.Rad2Deg;

        float orientation = 0;
        float maxAngle = 40;
        if (dif.x >= 0)
        {
            if (deg > 180)
                deg -= 360;

            orientation = Mathf.Clamp(deg, -maxAngle, maxAngle);
        }
        else
        {
            if (deg < 0)
                deg += 360;

            orientation = Mathf.Clamp(deg, 180 - maxAngle, 180 + maxAngle);
        }

        // The sprite is mirrored when heading right; otherwise its rotation is taken relative to
        // 180, so 220 becomes a 40 degree tilt.
        if (dif.x > 0)
        {
            spriteRenderer.transform.localRotation = Quaternion.Euler(0, 0, orientation);                            
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.transform.localRotation = Quaternion.Euler(0, 0, orientation - 180);            
            spriteRenderer.flipX = false;
        }
        
        transform.position = mStartPos;

        InitialiseDiseaseTrail();

        // This random multiplier is kept and reused each frame in Update.
        randSpeed = CUtils.FloatRand(0.9f, 1.1f);
        mfFactorSpeed = (float)mpVehicle.hordeSpeed * randSpeed;

        flyingEffect.SetActive(true);
        landingEffect.SetActive(false);

        gameObject.SetActive(true);
        enabled = true;

        moving = true;
    }

    void Update ()
    {
        if (!moving)
            return;
        if (game == null)       
            return;

        if (game.CurrentGameState == IGame.GameState.EndGame)        
            return;

        // The animation stops below half game speed rather than playing very slowly.
        if (game.ActualSpeed > 0.5f)
            animator.speed = (float)game.ActualSpeed;
        else animator.speed = 0;

        if (game.ActualSpeed == 0)
            return;

        // Progress and position are published before this frame's move, so they trail the sprite
        // by one frame.
        mpVehicle.travelProgress = mfFactor;
        mfFactorSpeed = (float)(randSpeed * mpVehicle.hordeSpeed);

        mpVehicle.currentPosition = transform.position;

        if (game.ActualSpeed != 0)
        {
            if (arrived)
            {
                arrived = false;
                game.VehicleArrived(mpVehicle, mTargetPos);

                Recycle();

                CInterfaceManager.instance.UpdateVampires();
            }
            else
            {
                float fFactor = mfFactorSpeed * World.instance.gameSpeedModifier * VehicleObject.BASE_SPEED_MULTIPLIER * game.DeltaGameTime;
                // Dividing by distance turns a world-unit speed into a 0–1 factor, and the 0.01
                // keeps a zero-length trip finite.
                mfFactor += fFactor / (mfDistance + 0.01f);

                transform.position = Vector3.Lerp(mStartPos, mTargetPos, mfFactor);
                // Copies the camera's local rotation onto the sprite each frame.
                transform.localRotation = Camera_Zoom.instance.transform.localRotation;

                if (mfFactor >= 1)
                {
                    mfFactor = 1;
                    arrived = true;
                }
				else
				{					
					UpdateDiseaseTrail ();
				}
            }
        }
    }

    public override void Recycle()
    {
        base.Recycle();
        Debug.Log("RECYCLING HORDE OBJECT");

        // Disabling stops Update, so the object no longer moves while the landing effect plays.
        enabled = false;

        StartCoroutine(DoRecycle());
    }

    IEnumerator DoRecycle()
    {
        // The landing and flying effects overlap for one frame before the flying one is hidden,
        // and the one-second wait lets the landing effect play.
        landingEffect.SetActive(true);

        yield return null;

        flyingEffect.SetActive(false);

        yield return new WaitForSeconds(1f);

        FinishRecycle();
    }

    protected override void FinishRecycle()
    {
        // Finishing the recycle destroys the whole game object.
        Destroy(gameObject);
    }
}
