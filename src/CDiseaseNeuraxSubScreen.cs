/*
 * Shows a staged worm and glow image that follows evolution points spent, cross-fading from the
 * old stage to the new. EvolveTech moves the stage by at most one step per call and calls Refresh
 * on a change. Refresh names the front sprites for the new stage and starts a coroutine that fades
 * the front in, copies the front names to the back sprites, then snaps back to showing the back.
 */
using UnityEngine;
using System.Collections;

public class CDiseaseNeuraxSubScreen : CDiseaseBodySubScreen
{
	public UISprite wormSpriteBack;
	public UISprite glowSpriteBack;
	public UISprite wormSprite;
	public UISprite glowSprite;

	public TweenAlpha tweenFront;
	public TweenAlpha tweenBack;

	public UIPanel panelFront;
	public UIPanel panelBack;

	public float fadeTime = 1.0f;

	public float numStages = 7.0f;
	protected int currentStage = 1;

	/// <summary>
	/// The stage is the index of the highest reached threshold plus one: at stage 2, a cost of 40
	/// reaches costBounds[2] and advances to 3, while devolving at stage 3 with a cost of 39
	/// returns to 2.
	/// </summary>
	public int[] costBounds = { 0, 10, 40, 90, 180, 270, 350 };

	public string prefix = "";
	public string suffix = "";

	public override void SetActive(bool b)
	{
		base.SetActive(b);

		if (b)
		{
			// A 0.01 s tween hides the front and shows the back straight away.
			tweenFront.from = 0.0f;
			tweenFront.to = 1.0f;
			tweenFront.duration = 0.01f;
			tweenFront.PlayReverse();
			tweenBack.from = 0.0f;
			tweenBack.to = 1.0f;
			tweenBack.duration = 0.01f;
			tweenBack.PlayForward();
		}
	}
	
	public override void Setup()
	{
		base.Setup();
		
		currentStage = 1;
		string frontSpriteName = prefix + "01";

		wormSpriteBack.spriteName = frontSpriteName;
		glowSpriteBack.spriteName = frontSpriteName + suffix;
	}
	
	public override void Refresh()
	{
		base.Refresh();
		
		// Single digits are zero-padded, so stage 3 gives prefix plus "03".
		string frontSpriteName = prefix + (currentStage < 10 ? "0" : "") + currentStage.ToString();

		wormSprite.spriteName = frontSpriteName;
		glowSprite.spriteName = frontSpriteName + suffix;
		
		// Coroutines only run on active objects, so while inactive the back sprites keep their old
		// names.
		if(this.gameObject.activeInHierarchy)
			StartCoroutine(FadeInNeurax());

	}

	public override void ForceRefresh()
	{
		Disease d = CGameManager.localPlayerInfo.disease;
		EvolveTech(d, null, false, d.evoPointsSpent);
	}

	public override void EvolveTech(Disease d, Technology tech, bool devolve, int cost)
	{
		int oldStage = currentStage;
		if(devolve)
		{
			if(currentStage >= 2 && cost < costBounds[currentStage - 1])
				currentStage--;
		}
		else
		{
			if(currentStage < this.costBounds.Length && cost >= costBounds[currentStage])
				currentStage++;
		}

		if(oldStage != currentStage)
			Refresh();
	}
	
	protected IEnumerator FadeInNeurax()
	{

		tweenFront.from = 0.0f;
		tweenFront.to = 1.0f;
		tweenFront.duration = fadeTime;
		tweenFront.PlayForward();
		tweenBack.from = 0.0f;
		tweenBack.to = 1.0f;
		tweenBack.duration = fadeTime;
		tweenBack.PlayReverse();

		yield return new WaitForSeconds(fadeTime);

		// Once the fade has finished, the back sprites take the new images, so snapping back to
		// them shows no change.
		wormSpriteBack.spriteName = wormSprite.spriteName;
		glowSpriteBack.spriteName = glowSprite.spriteName;

		tweenFront.from = 0.0f;
		tweenFront.to = 1.0f;
		tweenFront.duration = 0.01f;
		tweenFront.PlayReverse();
		tweenBack.from = 0.0f;
		tweenBack.to = 1.0f;
		tweenBack.duration = 0.01f;
		tweenBack.PlayForward();

	}
	
}
