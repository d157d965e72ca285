/*
 * Flies a vehicle model from a source to a destination country. Initialise and InitialiseTargeted
 * fix the start and target points: the airport if present, otherwise the country, shifted by -0.2
 * on z, with the target pushed 0.03 further along the route. SetupPlane then chooses scale and
 * speed by subtype, colours the meshes and particles, and derives the trip length, arc height and
 * scale, progress rate and heading, then runs Update once. Update moves mfFactor from 0 to 1 by
 * game delta time. Helicopters with takeoff settings fly in takeoff, cruise and landing phases,
 * while other vehicles follow a sine arc that grows and shrinks at the ends. Arrival is reported
 * on the next running frame, followed by Recycle, which hides the model and finishes after a
 * delay.
 */
using Epidemic;
using System.Collections;
using UnityEngine;

public class PlaneObject : VehicleObject
{
		/// <summary>
		/// Converts radians to degrees.
		/// </summary>
		private static float mfRadTofDeg = 57.295776f;
		/// <summary>
		/// Flown distance over which a plane grows after leaving and shrinks before arriving.
		/// </summary>
		private static float mfArcLength = 0.6f;
		private static float scaleCureVehicle = 1.2f;
		private static float scaleNeuraxVehicle = 1.5f;
		private static float scaleFortVehicle = 1f;
		private static float scaleMiniFortVehicle = 0.6f;
		private static float scaleApeLabVehicle = 1.2f;
		private static float scaleIntelVehicle = 1.2f;
		private static float scaleResponseTeam = 1f;

		private static float speedNormal = 142f;
		private static float speedCureVehicle = 60f;
		private static float speedNeuraxVehicle = 60f;
		private static float speedFortVehicle = 35f;
		private static float speedApeLabVehicle = 35f;
		private static float speedHelicopter = 30f;
		private static float speedIntelVehicleEasy = 40f;
		private static float speedIntelVehicle = 40f;
		private static float speedResponseTeam = 30f;

		/// <summary>
		/// Multiplied into mfFactorSpeed; the default applies to subtypes not matched in
		/// SetupPlane.
		/// </summary>
		private float speedModifier = speedNormal;
		private float baseScale = 1f;
		public GameObject rotationObject;
		public GameObject scaleObject;
		public MeshRenderer[] meshRenderers;
		public ParticleSystem[] particleSystems;
		private Vector3? targetPosition;
		public GameObject shadow;
		public MeshRenderer[] rotorRenderers;
		private float mfRotation;
		private float mfArcScale;
		private float mfArcFinish;
		private float mfArcHeight;
		private bool hasSetMax;
		/// <summary>
		/// Both are zero except for helicopters, and zero turns off the phased flight in Update.
		/// </summary>
		private float minimumTakeoffDistance;
		private float takeoffPercentage;
		private MaterialPropertyBlock rotorProperties;

		public override void Initialise(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
		{
				base.Initialise(vehicle, source, destination, color, colorRef);
				Vector3 lift = new Vector3(0.0f, 0.0f, -0.2f);
				this.mStartPos = ((Object) source.mpAirport == (Object) null ? source.transform.position : source.mpAirport.transform.position) + lift;
				this.mTargetPos = ((Object) destination.mpAirport == (Object) null ? destination.transform.position : destination.mpAirport.transform.position) + lift;
				// Vector3.Normalize returns zero for a tiny vector, so identical start and target
				// get no extra push.
				this.mTargetPos = this.mTargetPos + Vector3.Normalize(this.mTargetPos - this.mStartPos) * 0.03f;
				this.SetupPlane(vehicle, source, destination, color, colorRef);
		}

		public override void InitialiseTargeted(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef, Vector3? startPos = null, Vector3? endPos = null)
		{
				base.InitialiseTargeted(vehicle, source, destination, color, colorRef, startPos, endPos);
				Vector3 lift = new Vector3(0.0f, 0.0f, -0.2f);
				// Each explicit point overrides its airport or country position independently.
				if (startPos.HasValue)
						this.mStartPos = startPos.Value + lift;
				else
						this.mStartPos = ((Object) source.mpAirport == (Object) null ? source.transform.position : source.mpAirport.transform.position) + lift;
				if (endPos.HasValue)
						this.mTargetPos = endPos.Value + lift;
				else
						this.mTargetPos = ((Object) destination.mpAirport == (Object) null ? destination.transform.position : destination.mpAirport.transform.position) + lift;
				this.mTargetPos = this.mTargetPos + Vector3.Normalize(this.mTargetPos - this.mStartPos) * 0.03f;
				this.SetupPlane(vehicle, source, destination, color, colorRef);
		}

		private void SetupPlane(Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef)
		{
				this.name = VehicleNameGenerator.Plane.Generate();
				this.enabled = true;
				this.mfFactor = 0.0f;
				this.shadow.SetActive(true);
				Vehicle.EVehicleSubType subType = this.meSType;
				switch (subType)
				{
						case Vehicle.EVehicleSubType.Cure:
								this.baseScale = PlaneObject.scaleCureVehicle;
								this.speedModifier = PlaneObject.speedCureVehicle;
								break;
						case Vehicle.EVehicleSubType.Fort:
								this.baseScale = PlaneObject.scaleFortVehicle;
								this.speedModifier = PlaneObject.speedFortVehicle;
								break;
						case Vehicle.EVehicleSubType.MiniFort:
						case Vehicle.EVehicleSubType.FortEscapees:
								this.baseScale = PlaneObject.scaleMiniFortVehicle;
								this.speedModifier = PlaneObject.speedFortVehicle;
								break;
						case Vehicle.EVehicleSubType.ApeLabPlane:
								this.baseScale = PlaneObject.scaleApeLabVehicle;
								this.speedModifier = PlaneObject.speedApeLabVehicle;
								break;
						case Vehicle.EVehicleSubType.Neurax:
								this.baseScale = PlaneObject.scaleNeuraxVehicle;
								this.speedModifier = PlaneObject.speedNeuraxVehicle;
								break;
						case Vehicle.EVehicleSubType.Intel:
								if (vehicle.actingDisease != null && vehicle.actingDisease.easyIntel)
										this.speedModifier = PlaneObject.speedIntelVehicleEasy;
								else
										this.speedModifier = PlaneObject.speedIntelVehicle;
								this.baseScale = PlaneObject.scaleIntelVehicle;
								break;
						case Vehicle.EVehicleSubType.CureInvestigate:
								this.speedModifier = PlaneObject.speedResponseTeam;
								this.baseScale = PlaneObject.scaleResponseTeam;
								break;
						// Unlisted subtypes get a random scale between 0.8 and 1 per flight.
						default:
								this.baseScale = UnityEngine.Random.Range(0.8f, 1f);
								this.speedModifier = PlaneObject.speedNormal;
							break;
				}
				this.minimumTakeoffDistance = 0.0f;
				this.takeoffPercentage = 0.0f;
				// Applied after the switch, so it halves whatever speed the subtype chose.
				if (vehicle.subType == Vehicle.EVehicleSubType.MainVaccine && CGameManager.IsCureGame)
						this.speedModifier = this.speedModifier / 2f;
				if (vehicle.subType == Vehicle.EVehicleSubType.CureInvestigate)
				{
						// The flags do not stack: the fast-response flag wins with ×2, otherwise
						// the other flag gives ×3.5. Example: 30 becomes 60 or 105.
						if (vehicle.actingDisease != null && vehicle.actingDisease.HasFlag(Disease.EGenericDiseaseFlag.GeneFastResponseEMTs))
						{
								this.speedModifier *= 2f;
						}
						else if (vehicle.actingDisease != null && vehicle.actingDisease.HasFlag(Disease.EGenericDiseaseFlag.CheatTheAvengers))
						{
								this.speedModifier *= 3.5f;
					    }
						Debug.Log("INVESTIGATE SPEED: " + speedModifier);
				}
				// Runs last, so the helicopter speed replaces every earlier speed choice,
				// including the multipliers. minimumTakeoffDistance becomes 5/30 ≈ 0.167.
				if (vehicle.type == Vehicle.EVehicleType.Helicopter)
				{
						this.speedModifier = PlaneObject.speedHelicopter;
						this.minimumTakeoffDistance = 5f / this.speedModifier;
						this.takeoffPercentage = 0.25f;
				}
				for (int index = 0; index < this.meshRenderers.Length; ++index)
				{
						this.meshRenderers[index].material.SetColor("_Color", color);
						this.meshRenderers[index].material.SetColor("_SpecColor", colorRef);
				}
				Color diseaseColor = this.diseaseColor;
				if (vehicle.hiddenInfected)
						diseaseColor = Color.white;
				for (int index = 0; index < this.particleSystems.Length; ++index)
				{
						this.particleSystems[index].Clear();
						this.particleSystems[index].enableEmission = true;
						// Each system keeps its own start alpha while taking the disease colour,
						// or white for hidden infections.
						diseaseColor.a = this.particleSystems[index].startColor.a;
						this.particleSystems[index].startColor = diseaseColor;
				}
				this.mfDistance = Vector3.Distance(this.mStartPos, this.mTargetPos);
				// Distance flown after which the shrink starts. It is negative on routes shorter
				// than mfArcLength, but the grow branch is checked first.
				this.mfArcFinish = this.mfDistance - PlaneObject.mfArcLength;
				// Fraction of the trip per unit of game time. The +5 makes long routes take
				// longer, but not in proportion. Example: distance 5 with all other factors at 1
				// gives 142/10 = 14.2.
				this.mfFactorSpeed = CUtils.FloatRand(0.9f, 1.1f) * this.speedModifier * World.instance.gameSpeedModifier * VehicleObject.BASE_SPEED_MULTIPLIER / (this.mfDistance + 5f);
				// Example: distance 3 gives arc height 0.3, within 0.05–0.7, and arc scale 1,
				// within 0.65–1.
				this.mfArcHeight = Mathf.Clamp(this.mfDistance * 0.1f, 0.05f, 0.7f);
				this.mfArcScale = Mathf.Clamp(this.mfDistance / 3f, 0.65f, 1f);
				this.hasSetMax = false;
				Vector3 route = this.mTargetPos - this.mStartPos;
				// Atan2 measures from +x, and subtracting 90 makes a route along +y give rotation
				// 0.
				this.mfRotation = Mathf.Atan2(route.y, route.x) * PlaneObject.mfRadTofDeg - 90f;
				this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, this.mfRotation);
				this.transform.position = this.mStartPos;
				this.InitialiseDiseaseTrail();
				// The Unity bool test on an Object is false for null or destroyed objects. In that
				// case the rotation object is also scaled.
				if (!(bool) ((Object) this.scaleObject))
						this.scaleObject = this.rotationObject;
				// Starts invisible; the Update call below sets the first real scale and position.
				this.scaleObject.transform.localScale = Vector3.zero;
				for (int index = 0; index < this.meshRenderers.Length; ++index)
						this.meshRenderers[index].enabled = true;
				this.gameObject.SetActive(true);
				this.Update();
		}

		private void Update()
		{
				if (!(bool) ((Object) CGameManager.game) || CGameManager.game.CurrentGameState == IGame.GameState.EndGame)
						return;
				for (int index = 0; index < this.particleSystems.Length; ++index)
						this.particleSystems[index].playbackSpeed = (float) CGameManager.game.ActualSpeed;
				// Arrival is flagged in one frame and handled in a later frame with non-zero
				// speed, so a paused game holds the plane at its target.
				if (this.arrived && CGameManager.game.ActualSpeed != IGame.ESpeedIndex.eSpeedIndex_0)
				{
						this.arrived = false;
						CGameManager.game.VehicleArrived(this.mpVehicle, new Vector3?(this.mTargetPos));
						this.Recycle();
				}
				else if (CGameManager.game.ActualSpeed != IGame.ESpeedIndex.eSpeedIndex_0)
				{
						Vector3 position = this.transform.position;
						// The shadow follows the plane's x and y at a fixed depth.
						position.z = -0.15f;
						this.shadow.transform.position = position;
						float step = this.mfFactorSpeed * CGameManager.game.DeltaGameTime;
						this.mfFactor += step;
						if ((double) this.mfFactor >= 1.0)
						{
								this.mfFactor = 1f;
								this.arrived = true;
						}
						float distanceFlown = this.mfFactor * this.mfDistance;
						Vector3 newPosition = Vector3.Lerp(this.mStartPos, this.mTargetPos, this.mfFactor);
						// takeoffPercentage must be at most 0.5 so that the takeoff and landing
						// windows do not overlap.
						if (this.mpVehicle.type == Vehicle.EVehicleType.Helicopter && (double) this.minimumTakeoffDistance > 0.0 && (double) this.takeoffPercentage <= 0.5)
						{
								if (this.rotorProperties == null)
										this.rotorProperties = new MaterialPropertyBlock();
								// Set to 3 while moving; the paused branch below sets it to 0.
								this.rotorProperties.SetFloat("_RotationSpeedMultiplier", 3f);
								float distance = this.mfDistance;
								// With p = 0.25 and minimumTakeoffDistance 5/30 this is distance ×
								// 1.5, so routes shorter than about 0.667 never reach full size.
								float maxScale = Mathf.Clamp(distance * this.takeoffPercentage / this.minimumTakeoffDistance, 0.0f, 1f);
								float progress = this.mfFactor;
								float tilt;
								if ((double) progress < (double) this.takeoffPercentage)
								{
										float phaseProgress = progress / this.takeoffPercentage;
										// Takeoff covers the first 5% of the route while climbing
										// to mfArcHeight and growing.
										newPosition = Vector3.Lerp(this.mStartPos, this.mTargetPos, phaseProgress * 0.05f);
										tilt = 15f * 0.1f * phaseProgress;
										this.scaleObject.transform.localScale = Vector3.one * Mathf.Min(maxScale, phaseProgress) * this.baseScale;
										this.rotorProperties.SetFloat("_Speed", 0.0f);
										for (int index = 0; index < this.rotorRenderers.Length; ++index)
												this.rotorRenderers[index].SetPropertyBlock(this.rotorProperties);
										newPosition.z -= this.mfArcHeight * phaseProgress;
								}
								else if ((double) progress >= 1.0 - (double) this.takeoffPercentage)
								{
										// Landing phase mirrors takeoff. phaseProgress falls from 1 to 0
										// over the last takeoffPercentage of the trip.
										float phaseProgress = (float) (1.0 - ((double) progress - (1.0 - (double) this.takeoffPercentage)) / (double) this.takeoffPercentage);
										// Landing covers the last 5%, from 0.95 to 1, while
										// descending and shrinking.
										newPosition = Vector3.Lerp(this.mStartPos, this.mTargetPos, 0.95f + (1f - phaseProgress) * 0.05f);
										tilt = 15f * 0.1f * phaseProgress;
										this.rotorProperties.SetFloat("_Speed", 0.0f);
										this.scaleObject.transform.localScale = Vector3.one * Mathf.Min(maxScale, phaseProgress) * this.baseScale;
										for (int index = 0; index < this.rotorRenderers.Length; ++index)
												this.rotorRenderers[index].SetPropertyBlock(this.rotorProperties);
										newPosition.z -= this.mfArcHeight * phaseProgress;
								}
								else
								{
										// Maps the middle of the trip to 5%–95% of the route.
										// Example: p = 0.25 and progress 0.4 give 0.3.
										float phaseProgress = (float) (((double) progress - (double) this.takeoffPercentage) / (1.0 - ((double) this.takeoffPercentage * 2.0)));
										newPosition = Vector3.Lerp(this.mStartPos, this.mTargetPos, 0.05f + phaseProgress * 0.9f);
										float fullScale = 1f;
										float scale = Mathf.Min(maxScale, fullScale);
										this.scaleObject.transform.localScale = Vector3.one * scale * this.baseScale;
										// Tilt and rotor speed peak at mid-route. Example: phaseProgress =
										// 0.3 gives endDistance = 0.3, a tilt of 15 × (0.1 + 1) and rotor
										// speed 0.6.
										float endDistance = (float) (0.5 - (double) Mathf.Abs(phaseProgress - 0.5f));
										tilt = 15f * (0.1f + Mathf.Clamp01(endDistance * 4f));
										// In the first and last 10% of cruise the rotor speed is
										// 0; elsewhere it is twice endDistance, capped at 1.
										if ((double) endDistance < 0.1)
										{
												endDistance = 0.0f;
										}
										else
										{
												endDistance = Mathf.Clamp01(endDistance * 2f);
										}
										this.rotorProperties.SetFloat("_Speed", endDistance);
										for (int index = 0; index < this.rotorRenderers.Length; ++index)
												this.rotorRenderers[index].SetPropertyBlock(this.rotorProperties);
										// Cruise height stays at mfArcHeight times the capped
										// scale.
										newPosition.z -= this.mfArcHeight * scale;
								}
								this.rotationObject.transform.localEulerAngles = new Vector3(tilt, 0.0f, 0.0f);
						}
						else
						{
								if ((double) distanceFlown < (double) PlaneObject.mfArcLength)
								{
										// Grows with the distance flown, with a floor of 0.3.
										// Example: arc scale 1, base 1 and 0.3 flown give 0.5.
										float scale = Mathf.Max(distanceFlown / PlaneObject.mfArcLength * this.mfArcScale * this.baseScale, 0.3f);
										this.scaleObject.transform.localScale = Vector3.one * scale;
								}
								else if ((double) distanceFlown > (double) this.mfArcFinish)
								{
										float scale = Mathf.Max((float) ((1.0 - ((double) distanceFlown - (double) this.mfArcFinish) / (double) PlaneObject.mfArcLength) * (double) this.mfArcScale * (double) this.baseScale), 0.3f);
										this.scaleObject.transform.localScale = Vector3.one * scale * this.baseScale;
								}
								else if (!this.hasSetMax)
								{
										this.hasSetMax = true;
										this.scaleObject.transform.localScale = Vector3.one * this.mfArcScale * this.baseScale;
								}
								// Height follows a half sine and peaks at mfFactor 0.5 with
								// mfArcHeight.
								newPosition.z -= Mathf.Sin(this.mfFactor * 3.1415927f) * this.mfArcHeight;
								Vector3 movement = newPosition - this.transform.position;
								// Pitch is the angle of this frame's z change over its horizontal
								// movement, so the nose follows climb and descent.
								float pitch = Mathf.Atan2(movement.z, Mathf.Pow(Mathf.Pow(movement.x, 2f) + Mathf.Pow(movement.y, 2f), 0.5f));
								this.rotationObject.transform.localEulerAngles = new Vector3(pitch * PlaneObject.mfRadTofDeg, 0.0f, 0.0f);
						}
						this.transform.position = newPosition;
						this.UpdateDiseaseTrail();
				}
				else
				{
						// While paused, only phased helicopters change anything: their rotors
						// stop.
						if (this.mpVehicle.type != Vehicle.EVehicleType.Helicopter || (double) this.minimumTakeoffDistance <= 0.0 || (double) this.takeoffPercentage > 0.5)
								return;
						if (this.rotorProperties == null)
								this.rotorProperties = new MaterialPropertyBlock();
						this.rotorProperties.SetFloat("_RotationSpeedMultiplier", 0.0f);
						for (int index = 0; index < this.rotorRenderers.Length; ++index)
								this.rotorRenderers[index].SetPropertyBlock(this.rotorProperties);
				}
		}

		public override void Recycle()
		{
				base.Recycle();
				for (int index = 0; index < this.meshRenderers.Length; ++index)
						this.meshRenderers[index].enabled = false;
				for (int index = 0; index < this.particleSystems.Length; ++index)
						this.particleSystems[index].enableEmission = false;
				this.shadow.SetActive(false);
				// Stops Update. The coroutine below still runs, because disabling a MonoBehaviour
				// does not stop its coroutines.
				this.enabled = false;
				this.StartCoroutine(this.DoRecycle());
		}

		protected virtual IEnumerator DoRecycle()
		{
				// WaitForSeconds uses scaled time, so the time scale stretches this delay.
				// Emission is already off during the wait.
				yield return (object) new WaitForSeconds(2f);
				this.FinishRecycle();
		}
}
