using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HordeObject : VehicleObject
{
	private float randSpeed = 1f;

	public ParticleSystem particleSystem;
	public ParticleSystem smokeSystem;
	private float baseEmissionRate;
	private float baseSmokeEmissionRate;

	private LayerMask groundMask;

	public ParticleSystem[] particleSystemInitial;
	private float lastRate;

	public CountryView hordeContainer;

	private bool moving;
	private int lastPopCheckTurn = -1;

	private Vector3 mExtended;

	private IGame game;

	private void Awake()
	{
		baseEmissionRate = particleSystem.emissionRate;
		baseSmokeEmissionRate = smokeSystem.emissionRate;
	}

	public override void Initialise( Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef )
	{
		base.Initialise( vehicle, source, destination, color, colorRef );

		mStartPos = source.transform.position + new Vector3( 0f, 0f, -0.05f );
		mTargetPos = destination.transform.position + new Vector3( 0f, 0f, -0.05f );

		SetupHorde( vehicle, source, destination, color, colorRef );

		game = CGameManager.game;
	}

	public override void InitialiseTargeted( Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef, Vector3? startPos = null, Vector3? endPos = null )
	{
		base.InitialiseTargeted( vehicle, source, destination, color, colorRef, startPos, endPos );

		mStartPos = ( startPos == null ? source.transform.position : startPos.Value ) + new Vector3( 0f, 0f, -0.1f );
		mTargetPos = ( endPos == null ? destination.transform.position : endPos.Value ) + new Vector3( 0f, 0f, -0.1f );

		game = CGameManager.game;

		SetupHorde( vehicle, source, destination, color, colorRef );
	}

	private void SetupHorde( Vehicle vehicle, CountryView source, CountryView destination, Color color, Color colorRef )
	{
		groundMask =CInterfaceManager.instance.countryLayer;

		moving = false;

		mfFactor = 0f;
		diseaseDotCounter = 0f;

		diseased = true;

		Vector3 raycastPos = mStartPos;
		Vector3 raycastTarget = mTargetPos;

		Vector3 extendOffset = (raycastTarget - raycastPos).normalized * 0.1f;

		raycastPos.z -= 0.2f;
		raycastTarget.z -= 0.7f;

		float currentDistance = (raycastTarget - raycastPos).magnitude;

		if( vehicle.subType != Vehicle.EVehicleSubType.ApeHorde && vehicle.subType != Vehicle.EVehicleSubType.ApeHordeNoColony &&
			vehicle.subType != Vehicle.EVehicleSubType.VampireHordeFast && vehicle.subType != Vehicle.EVehicleSubType.VampireHordeSlow )
		{
			RaycastHit[] hits = Physics.CapsuleCastAll( raycastPos - Vector3.forward*2f, raycastTarget - Vector3.forward*2f, 0.01f, Vector3.forward, groundMask );
			for( var i = 0; i < hits.Length; i++ )
			{
				CountryView country = hits[ i ].collider.GetComponent<CountryView>();
				if( country && country.countryID == destination.countryID )
				{
					float newDistance = Vector3.Distance( hits[ i ].point, raycastPos );
					if( currentDistance < 0f || newDistance < currentDistance )
					{
						currentDistance = newDistance;
						mTargetPos = hits[ i ].point;
					}
				}
			}

			mExtended = mTargetPos + extendOffset;

			if( Physics.Raycast( mExtended + Vector3.back*2f, Vector3.forward, 4f ) )
			{
				mTargetPos = mExtended;
			}
		}

		mfDistance = Vector3.Distance( mStartPos, mTargetPos ); //how far we need to move

		Vector3 particlePos = ( mTargetPos - mStartPos ).normalized * 0.23f;
		particlePos.z = 0.1f;
		particleSystem.transform.localPosition = particlePos;
		smokeSystem.transform.localPosition = particlePos;

		transform.position = mStartPos;

		InitialiseDiseaseTrail();

		randSpeed = CUtils.FloatRand( 0.9f, 1.1f );
		mfFactorSpeed = mpVehicle.hordeSpeed * randSpeed; //speed the object moves at

		totalZombies = 0;

		if( mpVehicle.zombies != null )
			for( var i = 0; i < mpVehicle.zombies.Length; i++ )
			{
				totalZombies += mpVehicle.zombies[ i ];
			}

		totalApes = 0;

		if( mpVehicle.apes != null )
			for( var i = 0; i < mpVehicle.apes.Length; i++ )
			{
				totalApes += mpVehicle.apes[ i ];
			}

		float rateBasedOnPopulation = Mathf.Clamp( Mathf.Log10( totalZombies ) / 2.5f, 0.1f, 10f );

		particleSystem.emissionRate = rateBasedOnPopulation * baseEmissionRate;
		smokeSystem.emissionRate = rateBasedOnPopulation * baseSmokeEmissionRate;

		float scale = Mathf.Clamp( rateBasedOnPopulation / 2f, 0.25f, 1f );
		particleSystem.transform.localScale = scale * new Vector3( 1f, 1f, 0.001f );
		lastRate = rateBasedOnPopulation;

		if( rateBasedOnPopulation > 0f )
		{
			StartCoroutine( InitialEmission( rateBasedOnPopulation ) );
		}

		particleSystem.enableEmission = false;
		smokeSystem.enableEmission = false;

		gameObject.SetActive( true );
		enabled = true;

		StartCoroutine( EnableMovement() );
	}

	private long totalZombies;
	private long totalApes;

	private IEnumerator InitialEmission( float rate )
	{
		yield return null;
		for( var i = 0; i < particleSystemInitial.Length; i++ )
		{
			particleSystemInitial[ i ].Emit( Mathf.FloorToInt( rate * 0.5f * particleSystemInitial[ i ].emissionRate ) );
		}
	}

	private IEnumerator EnableMovement()
	{
		yield return new WaitForSeconds( 0.1f ); // waiting for particle systems to spawn - they need to spawn in correct place first
		moving = true;
	}

	private void UpdateContainerCountry( Country c )
	{
		if( mpVehicle.currentCountry != c )
		{
			if( mpVehicle.subType == Vehicle.EVehicleSubType.ApeHorde && mpVehicle.currentCountry != null && !mpVehicle.currentCountry.hasApeColony )
			{
				mpVehicle.currentCountry.apeColonyPosition = null;
			}

			game.HordeCountryChange( this, c );
			if( c != null )
			{
				mpVehicle.currentCountry = c;
			}
			else
			{
				if( mpVehicle.currentCountry != null )
				{
					mpVehicle.lastHordeCountry = mpVehicle.currentCountry;
				}
				mpVehicle.currentCountry = null;
			}
		}

		if( mpVehicle.subType == Vehicle.EVehicleSubType.ApeHorde && mpVehicle.currentCountry != null && !mpVehicle.currentCountry.hasApeColony )
		{
			mpVehicle.currentCountry.apeColonyPosition = transform.position;
		}
	}

	private void CheckApeHordePopulation()
	{
		if( mpVehicle.currentCountry != null )
		{
			totalApes = 0;
			Country mpCountry = mpVehicle.currentCountry;
			for( var diseaseIndex = 0; diseaseIndex < mpVehicle.apes.Length; diseaseIndex++ )
			{
				if( mpVehicle.apes[ diseaseIndex ] > 0 )
				{
					Disease disease = World.instance.GetDisease( diseaseIndex );
					totalApes += Mathf.Max( (int)mpVehicle.apes[ diseaseIndex ], (int)disease.GetLocalDisease( mpCountry ).apeInfectedPopulation );
				}
			}

			if( totalApes == 0 )
			{
				Debug.Log( "APES: " + mpVehicle.apes.Length );
				for( var diseaseIndex = 0; diseaseIndex < mpVehicle.apes.Length; diseaseIndex++ )
				{
					Disease disease = World.instance.GetDisease( diseaseIndex );
					Debug.Log( "COUNTRY: " + mpCountry.id + " APES: " + disease.GetLocalDisease( mpCountry ).apeInfectedPopulation );
				}

				if( !game.IsReplayActive )
				{
					if( game )
					{
						game.VehicleDisappeared( mpVehicle );
					}
					Recycle();
				}
			}
		}
	}

	private void Update()
	{
		if( !moving ) return;

		if( game == null ) return;

		if( game.CurrentGameState == IGame.GameState.EndGame ) return;

		particleSystem.playbackSpeed = game.ActualSpeed;
		smokeSystem.playbackSpeed = game.ActualSpeed;

		//pause when game is paused
		if( game.ActualSpeed == 0 ) return;

		mpVehicle.travelProgress = mfFactor;

		var ray = new Ray( transform.position - transform.forward*0.5f, transform.forward );

		RaycastHit hit;
		if( Physics.Raycast( ray, out hit, 10f, groundMask ) )
		{
			mfFactorSpeed = randSpeed*mpVehicle.hordeSpeed;
			if( !game.IsReplayActive )
			{
				var country = hit.collider.GetComponent<CountryView>();

				if( mpVehicle.subType == Vehicle.EVehicleSubType.ApeHorde || mpVehicle.subType == Vehicle.EVehicleSubType.ApeHordeNoColony )
				{
					UpdateContainerCountry( country.GetCountry() );
				}
			}
		}
		else
		{
			mfFactorSpeed = randSpeed*mpVehicle.hordeSpeed*mpVehicle.hordeWaterSpeed;
			if( !game.IsReplayActive )
			{
				if( mpVehicle.subType == Vehicle.EVehicleSubType.ApeHorde || mpVehicle.subType == Vehicle.EVehicleSubType.ApeHordeNoColony )
				{
					UpdateContainerCountry( null );
				}
			}
		}

		if( mpVehicle.subType == Vehicle.EVehicleSubType.ApeHorde || mpVehicle.subType == Vehicle.EVehicleSubType.ApeHordeNoColony ) // To sync with zombie hordes
		{
			if( World.instance.DiseaseTurn != lastPopCheckTurn )
			{
				lastPopCheckTurn = World.instance.DiseaseTurn;
				CheckApeHordePopulation();
			}
		}

		// keep updating the horde's position
		mpVehicle.currentPosition = transform.position;
		//prevent moving in pause
		if( game.ActualSpeed != 0 )
		{
			if( arrived )
			{
				arrived = false;
				game.VehicleArrived( mpVehicle, mTargetPos );

				// Recycle it
				Recycle();
			}
			else
			{
				long totalMovePop = totalZombies + totalApes;

				if( (int)mpVehicle.subType == (int)Vehicle.EVehicleSubType.Zombies )
				{
					if( totalMovePop > mpVehicle.currentCountry.totalZombie )
					{
						totalMovePop = mpVehicle.currentCountry.totalZombie;
					}
					if( totalMovePop < 1 )
					{
						totalMovePop = 1;
					}
				}

				float newRate = Mathf.Clamp( Mathf.Log10( totalMovePop ) / 2.5f, 0.1f, 10f );

				if( newRate != lastRate )
				{
					lastRate = newRate;
					particleSystem.emissionRate = newRate * baseEmissionRate;
					smokeSystem.emissionRate = newRate * baseSmokeEmissionRate;

					float scale = Mathf.Clamp( newRate / 2f, 0.25f, 1f );
					particleSystem.transform.localScale = scale * new Vector3( 1f, 1f, 0.001f );
				}

				float gameSpeed = game.DeltaGameTime;

				float speedModifier = mfFactorSpeed * World.instance.gameSpeedModifier * BASE_SPEED_MULTIPLIER;

				float distMoved = speedModifier * gameSpeed;

				mfFactor += distMoved / ( mfDistance + 0.01f );

				transform.position = Vector3.Lerp( mStartPos, mTargetPos, mfFactor );

				transform.localRotation = Camera_Zoom.instance.transform.localRotation;

				if( ( 1f - mfFactor ) * mfDistance < mfFactorSpeed * BASE_SPEED_MULTIPLIER * game.ActualSpeed * particleSystem.startLifetime / 6f )
				{
					//this sacrifices some detail when zoomed in, but results in a cleaner arrival
					particleSystem.enableEmission = false;
					smokeSystem.enableEmission = false;
				}
				else if( !particleSystem.enableEmission )
				{
					particleSystem.enableEmission = true;
					smokeSystem.enableEmission = true;
				}

				if( mfFactor >= 1f )
				{
					mfFactor = 1f;
					arrived = true;
					return;
				}

				UpdateDiseaseTrail();
			}
		}
	}

	public override void Recycle()
	{
		base.Recycle();

		Debug.Log( "RECYCLING HORDE OBJECT" );

		enabled = false;

		particleSystem.playbackSpeed = 1f;
		smokeSystem.playbackSpeed = 1f;

		particleSystem.enableEmission = false;
		smokeSystem.enableEmission = false;

		Invoke( "FinishRecycle", 4f );
	}

	protected override void FinishRecycle()
	{
		Destroy( gameObject );
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawLine( mStartPos, mTargetPos );

		Gizmos.DrawLine( mExtended - Vector3.forward*2f, mExtended + Vector3.forward*2f );
		Gizmos.DrawSphere( mExtended - Vector3.forward*2f, 1f );
	}
}
