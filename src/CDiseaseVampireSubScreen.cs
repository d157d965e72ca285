/*
 * Counts researched ability techs, derives a stage from costBounds, and toggles per-ability images
 * and glow sprites. Setup clears the images, stage, count and glow. ForceRefresh runs Setup before
 * Refresh, so the count restarts at zero. EvolveTech refreshes only when the stage changes.
 */
using Assets.Scripts.Content;
using Assets.Scripts.Events;

public class CDiseaseVampireSubScreen : CDiseaseNeuraxSubScreen
{
	/// <summary>
	/// Changed only by ability-grid techs in EvolveTech; reset to zero by Setup.
	/// </summary>
	private int abilitiesResearched = 0;
	public UnityEngine.GameObject therianthropyImage;
	public UnityEngine.GameObject shadowBlessingImage;
	public UnityEngine.GameObject bloodRageImage;

	public override void ForceRefresh()
	{
		Setup();
		Refresh();
	}


	public override void Setup()
	{
		base.Setup();
		therianthropyImage.SetActive(false);
		shadowBlessingImage.SetActive(false);
		bloodRageImage.SetActive(false);
		currentStage = 0;
		abilitiesResearched = 0;
		glowSprite.enabled = false;
		glowSpriteBack.enabled = false;
	}

	public override void EvolveTech(Disease d, Technology tech, bool devolve, int cost)
	{
		int originalStage = currentStage;
		UnityEngine.Debug.Log("EVOLVETECH: " + tech.id + " DEVOLVE: " + devolve.ToString() + " abilities: " + abilitiesResearched);
		if (tech.gridType == Technology.ETechType.ability)
		{
			if (devolve)
			{
				abilitiesResearched--;
			}
			else
			{
				abilitiesResearched++;
			}

			// The stage is the number of leading bounds not above the count. With costBounds
			// {1,3,5} and 3 abilities, the loop stops at 5, giving stage 2.
			currentStage = 0;
			for (int i = 0; i < costBounds.Length; i++)
			{
				if (costBounds[i] > abilitiesResearched)
				{
					break;
				}

				currentStage = i + 1;
			}
		}

		if (tech.id == "therianthropy")
		{
			// These images show on evolve and hide on devolve, whatever the tech's grid type.
			therianthropyImage.SetActive(!devolve);
		}

		if (tech.id == "shadow_blessing")
		{
			glowSprite.enabled = !devolve;
			glowSpriteBack.enabled = !devolve;
			shadowBlessingImage.SetActive(!devolve);
		}

		if (tech.id == "blood_rage")
		{
			bloodRageImage.SetActive(!devolve);
		}

		if(originalStage != currentStage) {
			UnityEngine.Debug.Log("STAGE: " + currentStage);
			Refresh();
		}
	}
}
