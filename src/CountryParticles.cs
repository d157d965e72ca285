using UnityEngine;
public class CountryParticles : MonoBehaviour
{
	[System.Serializable]public class EmitEvent
	{
		public float time;
		public int amount;
	}

	public ParticleSystem mainSystem;
	private float baseSpeed;
	public ParticleSystem smokeSystem;
	private float baseSmokeSpeed;

	private float duration = 5f;
	private float timer;

	private float emitRateModifier = 1f;
	private int totalEmit;

	public EmitEvent[] smokeEmit;
	public EmitEvent[] mainEmit;
	private int mainEmitCounter;
	private int smokeEmitCounter;

	private void Awake()
	{
		if(smokeSystem)
		{
			baseSmokeSpeed = smokeSystem.playbackSpeed;
		}
		
		baseSpeed = mainSystem.playbackSpeed;

		gameObject.SetActive(false);

		for (int i = 0; i < mainEmit.Length; i++)
		{
			totalEmit += mainEmit[i].amount;
		}
	}

	private void Update()
	{
		if(CGameManager.game)
		{
			timer += CGameManager.game.DeltaGameTime;

			if(mainEmitCounter < mainEmit.Length && timer >= mainEmit[mainEmitCounter].time)
			{	
				float emission = mainEmit[mainEmitCounter].amount * emitRateModifier;
				
				if(mainEmitCounter == 0)
				{
					mainSystem.Emit(Mathf.CeilToInt(emission));
				}
				else
				{
					mainSystem.Emit(Mathf.FloorToInt(emission));
				}

				mainEmitCounter++;
			}

			if(smokeSystem && smokeEmitCounter < smokeEmit.Length && timer >= smokeEmit[smokeEmitCounter].time)
			{	
				float emission = smokeEmit[smokeEmitCounter].amount * emitRateModifier;
				
				if(smokeEmitCounter == 0)
				{
					smokeSystem.Emit(Mathf.CeilToInt(emission));
				}
				else
				{
					smokeSystem.Emit(Mathf.FloorToInt(emission));
				}

				smokeEmitCounter++;
			}

			if(timer > duration)
			{
				gameObject.SetActive(false);
			}
			else
			{
				mainSystem.playbackSpeed = baseSpeed * (CGameManager.game != null ? CGameManager.game.ActualSpeed : 1);

				if(smokeSystem)
				{
					smokeSystem.playbackSpeed = baseSmokeSpeed * (CGameManager.game != null ? CGameManager.game.ActualSpeed : 1);
				}
			}
		}
	}

	public void StartEffect(long amount, float area)
	{
		timer = 0f;
		gameObject.SetActive(true);
		
		int initialEmission = (int)Mathf.Clamp(Mathf.Log10(amount) / 5f, 1f, 20f);
		mainSystem.Emit(initialEmission);
		emitRateModifier = (Mathf.Log10(amount - initialEmission) / 5f * area) / 5000f; //corrects to emit more for larger areas and with greater total
		//not sure what causes it, likely values too high, force the amount pass to max output

		if(emitRateModifier * totalEmit > amount || emitRateModifier < 0.001f)
		{
			emitRateModifier = (amount * 1f) / totalEmit;
		}

		mainEmitCounter = 0;
		smokeEmitCounter = 0;
		
		float gameSpeed = 1.5f * CGameManager.game.ActualSpeed;
		GetComponent<ParticleSystem>().startLifetime = gameSpeed;
        
		if(smokeSystem)
		{
			smokeSystem.startLifetime = gameSpeed;
		}
	}
}
