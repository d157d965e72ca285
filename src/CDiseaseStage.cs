/*
 * Shows the disease's current stage as a numbered sprite, cross-fading from the old image to the
 * new one and moving a glow to the matching entry of glows. Sprite names are prefix plus the stage
 * as two digits, so stage 3 gives prefix + "03". Stages start at 1: stage n lights glows[n-1], and
 * SetCurrentStage fades out the previous stage's glow first. When the object is inactive, the back
 * sprite is updated directly instead of running the fade coroutine.
 */
using UnityEngine;
using System.Collections;

public class CDiseaseStage : MonoBehaviour
{
	public float fadeTime = 1.0f;
	public float numStages = 7;
	public UISprite sprite;
	public UISprite spriteBack;
	public TweenAlpha tweenFront;
	public TweenAlpha tweenBack;
	public int currentStage = 1;

	public TweenPanel[] glows;

	public string prefix = "";

	void OnEnable()
	{
		// Re-enabling replays every glow, so only the current stage's glow ends up lit.
		for (int i = 0; i < glows.Length; i++)
		{
			if (currentStage == (i + 1))
			{
				glows[i].from = 0.0f;
				glows[i].to = 1.0f;
			}
			else
			{
				glows[i].from = 1.0f;
				glows[i].to = 0.0f;
			}

			glows[i].time = 0;
			glows[i].Start();
		}
	}

	public void Reset()
	{
		currentStage = 1;
		spriteBack.spriteName = prefix + currentStage.ToString("00");
	}

	public void Set()
	{
		tweenFront.from = 0;
		tweenFront.to = 1;
		tweenFront.duration = 0.01f;
		tweenFront.PlayReverse();

		tweenBack.from = 0;
		tweenBack.to = 1;
		tweenBack.duration = 0.01f;
		tweenBack.PlayForward();
	}

	public void SetCurrentStage(int i)
	{
		int g = currentStage - 1;

		glows[g].from = 1;
		glows[g].to = 0;
		glows[g].time = 1;
		glows[g].Start();

		currentStage = i;
		g = currentStage - 1;

		glows[g].from = 0;
		glows[g].to = 1;
		glows[g].time = 1;
		glows[g].Start();

		sprite.spriteName = prefix + currentStage.ToString("00");

		if(this.gameObject.activeInHierarchy)
			StartCoroutine(FadeInNext());
		else
			spriteBack.spriteName = sprite.spriteName;
	}

	IEnumerator FadeInNext()
	{
		tweenFront.from = 0;
		tweenFront.to = 1;
		tweenFront.duration = this.fadeTime;
		tweenFront.PlayForward();

		tweenBack.from = 0;
		tweenBack.to = 1;
		tweenBack.duration = this.fadeTime;
		tweenBack.PlayReverse();

		// After the fade, the back sprite takes the new image and both tweens snap back, ready for
		// the next change.
		yield return new WaitForSeconds(this.fadeTime);

		spriteBack.spriteName = sprite.spriteName;

		tweenFront.from = 0;
		tweenFront.to = 1;
		tweenFront.duration = 0.01f;
		tweenFront.PlayReverse();

		tweenBack.from = 0;
		tweenBack.to = 1;
		tweenBack.duration = 0.01f;
		tweenBack.PlayForward();
	}
}
