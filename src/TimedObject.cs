using System;
using UnityEngine;

public class TimedObject :  ScaleObject
{
    public Action<TimedObject> OnTimerFinish;
	[HideInInspector]
	public float timer;

	[NonSerialized]
	public CountryView countryView;

	[NonSerialized]
	public EAbilityType abiltyType;

	/// <summary>
	/// Replaces any earlier callback; with the default null, the timer still runs down but its
	/// expiry fires nothing.
	/// </summary>
	public void SetTime(float time, Action<TimedObject> finishCallback = null)
	{
		timer = time; 
		OnTimerFinish = finishCallback;
	}

	protected virtual void Update()
	{
		if (CGameManager.game.CurrentGameState == IGame.GameState.EndGame)
			return;

		if (timer > 0 && CGameManager.game != null)
		{
			timer -= CGameManager.game.DeltaGameTime;

			// Fires once per SetTime, since after crossing zero the outer timer > 0 check stops
			// any further countdown.
			if (timer <= 0 && OnTimerFinish != null)
			{
				OnTimerFinish(this);
			}
		}
	}

    public virtual void CleanUp()
    {
        
    }
}
