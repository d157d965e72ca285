using System.Collections;
using UnityEngine;

/// <summary>
/// Map vehicle for a ship: it sails from one country's port to the other's along the sea route
/// the scene registered for the two countries (RouteBoat, through CInterfaceManager.AddRoute),
/// or straight across when there is none, draws its disease trail, and tells the game when it
/// docks.
/// </summary>
public class BoatObject : VehicleObject
{
	/// <summary>Map units per game second, before the world's speed and the vehicle speed scale.</summary>
	public float speed = 20f;

	/// <summary>Turned to face the way the boat sails; the boat itself when unset.</summary>
	public GameObject rotationObject;

	private RouteBoat route;

	private bool reverse;

	/// <summary>Map distance sailed so far.</summary>
	private float sailed;

	private float currentSpeed;

	/// <summary>The sea route to follow (null: straight across); reverse sails it from its destination to its source.</summary>
	public void SetRoute(RouteBoat route, bool reverse)
	{
		this.route = route;
		this.reverse = reverse;
	}

	public override void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
	{
		base.Initialise(vehicle, source, destination, color, colorRef);
		mStartPos = source.transform.position;
		mTargetPos = destination.transform.position;
		SetupBoat();
	}

	/// <summary>Given points replace the countries' positions; a boat starting part way (a loaded game) sails straight on.</summary>
	public override void InitialiseTargeted(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef, Vector3? startPos = null, Vector3? endPos = null)
	{
		base.InitialiseTargeted(vehicle, source, destination, color, colorRef, startPos, endPos);
		mStartPos = startPos.HasValue ? startPos.Value : source.transform.position;
		mTargetPos = endPos.HasValue ? endPos.Value : destination.transform.position;
		if (startPos.HasValue || endPos.HasValue)
		{
			route = null;
		}
		SetupBoat();
	}

	/// <summary>Resets the per-voyage state, as pooled boats come back for new voyages.</summary>
	private void SetupBoat()
	{
		if (VehicleNameGenerator.Boat != null)
		{
			name = VehicleNameGenerator.Boat.Generate();
		}
		arrived = false;
		sailed = 0f;
		mfFactor = 0f;
		mfDistance = route != null ? route.Distance : Vector3.Distance(mStartPos, mTargetPos);
		// A ±10% jitter staggers boats on the same route.
		currentSpeed = CUtils.FloatRand(0.9f, 1.1f) * speed * World.instance.gameSpeedModifier * BASE_SPEED_MULTIPLIER;
		transform.position = PositionAt(0f);
		gameObject.SetActive(true);
		enabled = true;
		InitialiseDiseaseTrail();
	}

	private Vector3 PositionAt(float distance)
	{
		if (route != null)
		{
			return route.GetPosition(distance, reverse);
		}
		return Vector3.Lerp(mStartPos, mTargetPos, mfDistance > 0f ? distance / mfDistance : 1f);
	}

	private void Update()
	{
		IGame game = CGameManager.game;
		// Boats stop while the game is paused or over.
		if (game == null || mpVehicle == null || game.CurrentGameState == IGame.GameState.EndGame || game.ActualSpeed == 0)
		{
			return;
		}
		// Arrival is reported on the frame after the boat reached the port, so it is seen there.
		if (arrived)
		{
			arrived = false;
			game.VehicleArrived(mpVehicle, transform.position);
			Recycle();
			return;
		}
		sailed += currentSpeed * game.DeltaGameTime;
		if (sailed >= mfDistance)
		{
			sailed = mfDistance;
			arrived = true;
		}
		Vector3 position = PositionAt(sailed);
		Vector3 heading = position - transform.position;
		if (heading.sqrMagnitude > 0f)
		{
			// The model faces +y, so the angle from +x loses a quarter turn.
			float angle = Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg - 90f;
			Transform turned = rotationObject != null ? rotationObject.transform : transform;
			turned.localEulerAngles = new Vector3(0f, 0f, angle);
		}
		transform.position = position;
		mfFactor = mfDistance > 0f ? sailed / mfDistance : 1f;
		mpVehicle.currentPosition = position;
		mpVehicle.travelProgress = mfFactor;
		UpdateDiseaseTrail();
	}

	public override void Recycle()
	{
		base.Recycle();
		enabled = false;
		StartCoroutine(DoRecycle());
	}

	/// <summary>The boat stays two seconds after docking so its trail can fade, then waits in the pool.</summary>
	private IEnumerator DoRecycle()
	{
		yield return new WaitForSeconds(2f);
		FinishRecycle();
	}
}
