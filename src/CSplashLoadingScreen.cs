using System.Collections;
using UnityEngine;

public class CSplashLoadingScreen : IGameScreen
{
	public Animation splashAnimation;

	protected bool canContinue;

	public GameObject classicSplash;

	public GameObject cureSplash;

	public static CSplashLoadingScreen instance;

	public override void Initialise()
	{
		base.Initialise();
		CSplashLoadingScreen.instance = this;
		this.splashAnimation.Stop();
	}

	public override void SetActive(bool b)
	{
		base.SetActive(b);
		if (b)
		{
			// Stopped whenever shown, so the splash plays only from AnimHasFinished.
			this.splashAnimation.Stop();
		}
	}

	public IEnumerator AnimHasFinished()
	{
		this.splashAnimation.Play();
		// Callers resume once the clip's full length has elapsed.
		yield return new WaitForSeconds(this.splashAnimation.clip.length);
	}
}
