/*
 * Counts the timer down in game time, then fires the Death trigger and raises OnTimerFinish 1.5
 * seconds later unless CleanUp stops it.
 */
using System.Collections;
using UnityEngine;

public class AbilityTimedObject : TimedObject
{
	public Animator anim;

	protected override void Update()
	{
		if (!(timer > 0f) || !(CGameManager.game != null))
		{
			return;
		}
		timer -= CGameManager.game.DeltaGameTime;
		// Runs once, because the next frame fails the timer > 0 check.
		if (timer <= 0f)
		{
			StartCoroutine(CoFinish());
		}
	}

	protected IEnumerator CoFinish()
	{
		anim.SetTrigger("Death");
		yield return new WaitForSeconds(1.5f);
		if (this.OnTimerFinish != null)
		{
			this.OnTimerFinish(this);
		}
	}

	public override void CleanUp()
	{
		StopAllCoroutines();
	}
}
